using Velletra.Comm.ScriptCore;
using Velletra.Base.Collections;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Runtime.Op
{
	/// <summary>
	/// Options for playing a playable (such as a clip within a playback track or section of a timeline).
	/// </summary>
	[JsBindInterface]
	public class OpContextPropertiesPlaybackOptions
	{
		public OpContextPropertiesPlaybackOptions()
		{
		}

		/// <summary>
		/// How do we treat OTHER playables (those not us) which are contained within the same context (layer).
		/// Defaults to "stop". Other provided behaviors: "ignore" and "blend".
		/// </summary>
		[JsBindProperty]
		public string otherPlayablesOnLayerBehavior { get; set; }
		public const string LayerBehavior_Ignore = "ignore";
		public const string LayerBehavior_Stop = "stop";
		public const string LayerBehavior_Blend = "blend";
		public const string LayerBehavior_Default = LayerBehavior_Stop;
		
		/// <summary>
		/// Defaults to 0.0f.
		/// </summary>
		[JsBindProperty]
		public float? otherPlayablesInLayerBlendTime { get; set; }
	}
}
