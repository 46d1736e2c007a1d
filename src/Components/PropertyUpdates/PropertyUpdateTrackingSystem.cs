using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.RoomScriptingSystem.Triggers.ScalarPropertyTriggers;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public class PropertyUpdateTrackingSystem
    {
    }
}
