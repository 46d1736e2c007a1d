/*
 * Contract for turning a fired trigger into a JsValue within a given engine.
 */
using Jint;
using Jint.Native;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    public interface ITriggerReceiver
    {
        JsValue ReceiveTrigger(ITrigger trig, Engine e);
    }
}
