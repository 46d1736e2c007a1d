/*
 * Contract for live script components: initialized with a script context, later terminated or shut
 * down.
 */
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public interface IScriptLiveComponent
    {
        void Initialize(ILiveScript scriptContext);
        void Terminate();
        void Shutdown();
    }
}
