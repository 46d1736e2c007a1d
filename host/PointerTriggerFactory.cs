// Stand-in for the 3D room client's pointer input: interaction triggers, fired by the console command "!interact <path> [type]".
using System;
using System.Collections.Generic;
using System.Linq;
using Jint.Native;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Host
{
    // Every other trigger kind is left to the library's CoreOnlyTriggerFactory.
    public class PointerTriggerFactory : ITriggerFactory
    {
        /// <summary>
        /// Holds only the currently active triggers: each PointerInteractionTrigger this factory
        /// creates gets this same list and adds or removes itself on Activate, Deactivate and
        /// Deconstruct.
        /// </summary>
        private readonly List<PointerInteractionTrigger> triggers = new List<PointerInteractionTrigger>();

        /// <summary>
        /// The new trigger gets the shared list but is not in it until the scripting system calls
        /// Activate, so Interact cannot reach it before then.
        /// </summary>
        public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus)
        {
            return new PointerInteractionTrigger(sys, trigger, focus, triggers);
        }

        /// <summary>
        /// These four trigger kinds return null from this factory.
        /// </summary>
        public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger) => null;
        public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false) => null;
        public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector) => null;
        public ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB) => null;

        // Fires the active interaction triggers of this type whose selector holds the pointed-at path; returns how many fired.
        public int Interact(PropertyId target, string interactionType)
        {
            // ToList takes a snapshot before any trigger fires, so a handler that activates or
            // deactivates a trigger, which changes the shared list, does not break the
            // enumeration.
            var fired = triggers.Where(t => t.Matches(target, interactionType)).ToList();
            fired.ForEach(t => t.Fire(target));
            // For example, two active interact triggers whose selectors both hold the target give
            // 2; with none active the result is 0.
            return fired.Count;
        }
    }

    /// <summary>
    /// One script interaction trigger, reachable from Interact only while it is in the shared
    /// active list.
    /// </summary>
    public class PointerInteractionTrigger : ITrigger<InteractionTriggerEvent>
    {
        private readonly ScriptingSystem sys;
        private readonly InteractionTrigger ops;
        private readonly ViewSelector focus;
        private readonly List<PointerInteractionTrigger> active;

        public event EventHandler<JsValue> trigger;

        public PointerInteractionTrigger(ScriptingSystem sys, InteractionTrigger ops, ViewSelector focus, List<PointerInteractionTrigger> active)
        {
            this.sys = sys;
            this.ops = ops;
            this.focus = focus;
            this.active = active;
        }

        public void Construct() { }
        /// <summary>
        /// The Contains guard keeps a reactivated trigger from being listed twice, which would make
        /// one Interact call fire it twice.
        /// </summary>
        public void Activate(bool isReactivationAfterTrigger = false) { if (!active.Contains(this)) active.Add(this); }
        public void Deactivate() => active.Remove(this);
        public void Deconstruct() => active.Remove(this);

        /// <summary>
        /// A trigger with no interactionType counts as the plain interact type. A null focus
        /// matches every target; otherwise the selector's paths are enumerated at each call, so
        /// later changes to the selector count.
        /// </summary>
        public bool Matches(PropertyId target, string interactionType) =>
            (ops.interactionType ?? InteractionTrigger.InteractionType_Interact) == interactionType &&
            (focus == null || focus.EnumerateCurrentPropertyPaths(sys.PropertiesRoot).Any(p => p.AbsoluteId.Equals(target)));

        /// <summary>
        /// Fire sends an event with the interactor type "pointer" and an intersection that holds
        /// only the hit property id, converted with the system's engine. It does nothing when no
        /// handler is subscribed.
        /// </summary>
        public void Fire(PropertyId target) =>
            trigger?.Invoke(this, InteractionTriggerEvent_AutoJsConversions.ToJs(new InteractionTriggerEvent
            {
                trigger = ops,
                interactorType = "pointer",
                intersection = new RayIntersection { hitPropertyId = target },
            }, sys.Engine));
    }
}
