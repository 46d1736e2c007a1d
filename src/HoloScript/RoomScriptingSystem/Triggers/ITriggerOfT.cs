/*
 * Generic form of ITrigger, keyed by an event type, that adds no members.
 */
namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    public interface ITrigger<TEvent> : ITrigger
    {
    }
}
