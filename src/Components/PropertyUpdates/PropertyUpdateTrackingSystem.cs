/*
 * Declares an empty class in the script components namespace, with no fields, methods or state.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public class PropertyUpdateTrackingSystem
    {
    }
}
