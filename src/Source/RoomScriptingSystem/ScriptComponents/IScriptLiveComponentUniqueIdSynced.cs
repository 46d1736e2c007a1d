/*
 * A live script component that also exposes a string unique identifier.
 */
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public interface IScriptLiveComponentUniqueIdSynced : IScriptLiveComponent
    {
        string UniqueId { get; }
    }
}
