/*
 * Declares the options a script can pass with an operation: an id for reusing a pending operation,
 * and a flag to skip local application.
 */
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.HoloScript.RoomScriptingSystem;

namespace Velletra.HoloScript.Runtime.Op
{
	[JsBindInterface]
	public class OpOptions
	{
		[JsBindProperty(Optional = true)]  public string transientUniqueId { get; set; }
		[JsBindProperty]  public bool? bypassLocalApplication { get; set; }
	}
}
