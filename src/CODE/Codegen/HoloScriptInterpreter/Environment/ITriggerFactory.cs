/*
 * Declares how the scripting system creates triggers: timers, interactions on a view's focus,
 * property changes, selector set changes, and intersections between two selected geometric
 * objects. Each method receives the ScriptingSystem and returns an ITrigger.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Environment
{
    public interface ITriggerFactory
    {
        ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger);
        ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus);
        ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false);
        ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector);
        ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB);
    }
}
