/*
 * Holds a runtime contextual state and a live script together as one record.
 */
namespace Velletra.HoloScript.Runtime
{
	public class RuntimeContextStackEntry
	{
		public IVelletraRuntimeImplContextualState ContextState;
		public HoloScript.RoomScriptingSystem.ILiveScript ContextScript;
	}
}
