/*
 * Supplies trigger and loading-status implementations for a scripting environment that runs on
 * core services only. The trigger factory hands out timer, intersection, property-value and
 * selector-set triggers, and gives null for interaction triggers. The intersection trigger places
 * each property view by resolving its world matrix and bounding volume, walking up parent
 * containers where needed. The loading status reports the room as already loaded and runs
 * callbacks through a scheduler when one is supplied. RayTestOptions carries one nullable flag
 * bound for scripts.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Runtime.Selectors;
using Jint;
using Velletra.HoloScript.Runtime.Data;
using Velletra.Comm.Prop.TransformProp;
using System.Linq;
using Velletra.HoloScript.RoomScriptingSystem.Triggers.CommonImpl;
using System.Text.Json.Nodes;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Base.Scheduler;
using System;
using Velletra.Base.Core;
using Jint.Native.Json;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Intersection trigger for the core-only environment; only the two hooks that place and size a
    /// property view are overridden, everything else comes from IntersectionTriggerCoreImpl.
    /// </summary>
    public class CoreIntersectionTrigger : IntersectionTriggerCoreImpl
    {
        public CoreIntersectionTrigger(ScriptingSystem sys, IntersectionTrigger trig, ViewSelector vsA, IGeometricObject geoA, ViewSelector vsB, IGeometricObject geoB) : base(sys, trig, vsA, geoA, vsB, geoB)
        {
        }

        /// <summary>
        /// Chooses whose world matrix stands for a view; outside the "part" path type the container
        /// itself is used.
        /// </summary>
        protected override Matrix34 WorldMatrixForPropertyView(PropertySetManager container)
        {
            if (container.GetPropPathType() == "part")
            {
                string partType = container.GetPartType();
                // Only these three part types are placed by their own matrix; a part of any other
                // type is placed by its Parent's matrix.
                if (partType is "importtransform" or "holoroot" or "transformpart")
                    return BaseTransformResolver.ResolveWorldMatrixFor(container);
                else
                    return BaseTransformResolver.ResolveWorldMatrixFor(container.Parent);
            }
            else
                return BaseTransformResolver.ResolveWorldMatrixFor(container);
        }

        /// <summary>
        /// Tries, in order, a null container, a user context, a "bounds" JSON value on this
        /// container or an ancestor, and last a sphere of radius 1 at the origin.
        /// </summary>
        protected override IGeometricObject BoundsForPropertyView(PropertySetManager container)
        {
            if (container == null)
                return new Sphere(Float3.Origin, 1);

            // A user container never reaches the JSON lookup below, and an absent copresence gives
            // an empty box rather than the fallback sphere.
            var user = container.ContainerContexts.FirstOrDefault(cc => cc is UserPropertyContainerContext) as UserPropertyContainerContext;
            if (user != null)
            {
                var cp = user.User.LatestCoPresence.Value;
                if (cp != null)
                {
                    // The box spans -0.5 to 0.5 in x and z and 0 to 1 in y: a unit cube standing
                    // on the local origin.
                    var rad = 0.5f;
                    var min = new Float3(-rad, 0, -rad);
                    var max = new Float3(rad, 1, rad);
                    return new AxisAlignedBoundingBox(min, max);
                }
                else
                    return AxisAlignedBoundingBox.Empty;
            }

            // Any null link in this chain, or a value that is not a JsonObject, gives null and
            // moves the search to the parent.
            var bounds = container.SearchForJsonValue(new PropertyId("bounds"))?.Value?.Current?.Value?.Value as JsonObject;
            
            if (bounds != null)
                return bounds.JsonObjectToBounds();

            // Each call climbs one Parent, so the nearest ancestor with bounds wins; a root
            // without bounds ends at the sphere below.
            if (container.Parent != null)
                return BoundsForPropertyView(container.Parent);

            return new Sphere(Float3.Origin, 1);
        }
    }

    /// <summary>
    /// Maps each trigger kind to a core implementation; Interaction yields null instead of a
    /// trigger.
    /// </summary>
    public class CoreOnlyTriggerFactory : ITriggerFactory
    {
        public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger)
        {
            return new TimerTriggerImpl(sys, trigger);
        }
        
        public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus)
        {
            return null;
        }

        public ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger,
            ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB)
        {
            return new CoreIntersectionTrigger(sys, trigger, vsa, geoA, vsb, geoB);
        }

        public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false)
        {
            return new PropertyValueTriggerImpl<T>(sys, propId, immediatelyFire);
        }

        public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector)
        {
            return new SelectorSetTriggerImpl(sys, trigger, selector);
        }
    }

    /// <summary>
    /// Treats loading as finished from the start, so OnRoomLoadingComplete never waits for a load
    /// event.
    /// </summary>
    public class LoadingStatusAlwaysComplete : ILoadingStatus
    {
        private readonly IScheduler sched;
        
        public LoadingStatusAlwaysComplete(IScheduler sched)
        {
            this.sched = sched;
        }

        public bool IsRoomLoadComplete => true;
        /// <summary>
        /// With a scheduler the callback is queued as an immediate task and disposing the result
        /// removes that task; without one it runs synchronously and null is returned, so callers
        /// have to null-check before disposing.
        /// </summary>
        public IDisposable OnRoomLoadingComplete(Action callme)
        {
            if (sched != null)
            {
                var shandle = sched.InsertTaskImmediate(callme, "OnRoomLoadingComplete");
                return new DelegatedDisposalHelper(()=> sched.RemoveTask(shandle));
            }
            else
            {
                callme?.Invoke();
                return null;
            }
        }
    }

    /// <summary>
    /// Nullable, so a script can leave the option unset rather than false.
    /// </summary>
    [JsBindInterface]
    public class RayTestOptions
    {
        [JsBindProperty]
        public bool? onlySolidSurfaces { get; set; }
    }
}
