/*
 * Holds the options a script sets for an interaction trigger, exposed through the JS binding
 * attributes; the nullable fields let a script leave an option unset.
 */
namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
	[JsBindInterface]
	public class InteractionTrigger
	{
		public const string InteractionType_Point = "point";
		public const string InteractionType_Hover = "hover";
		public const string InteractionType_Interact = "interact";
		public const string InteractionType_Execute = "execute";

		[JsBindProperty]
		public string interactionType { get; set; }
		[JsBindProperty]
		public bool? enable2dInteractions { get; set; }
		[JsBindProperty]
		public bool? enableXrInteractions { get; set; }
		[JsBindProperty]
		public double? hoverDuration { get; set; }
	}
}
