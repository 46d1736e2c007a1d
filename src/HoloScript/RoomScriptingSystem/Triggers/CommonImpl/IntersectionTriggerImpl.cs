/*
 * Implements two script triggers that raise a JavaScript-facing `trigger` event.
 * IntersectionTriggerCoreImpl runs a repeating timer; on each tick it gathers the world-space
 * geometry of two groups of property sets and compares every pair by distance, according to the
 * trigger's mode. Subclasses supply each property set's world matrix and bounds.
 * PropertyValueTriggerImpl binds to a property found relative to the script's originating
 * container and fires whenever that property's value changes. Both follow the Construct, Activate,
 * Deactivate, Deconstruct lifecycle, and the intersection lists exist only between Activate and
 * Deactivate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.Runtime.PV;
using Velletra.HoloScript.Runtime.Selectors;
using Jint.Native;
using Velletra.Base.Settings;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers.CommonImpl
{
    /// <summary>
    /// Base for intersection triggers; each side is a selector plus optional geometry, resolved on
    /// every poll rather than cached.
    /// </summary>
    public abstract class IntersectionTriggerCoreImpl :
        ITrigger<IntersectionTriggerEvent>
    {
        private readonly ScriptingSystem sys;
        private readonly IntersectionTrigger trig;
        private readonly RuntimeContextStackEntry context;

        //For affected volumes
        private readonly ViewSelector vsA;
        private readonly IGeometricObject geoA;
        private readonly ViewSelector vsB;
        private readonly IGeometricObject geoB;

        /// <summary>
        /// Supplies the matrix that moves a property set's geometry into world space before
        /// distances are measured.
        /// </summary>
        protected abstract Matrix34 WorldMatrixForPropertyView(PropertySetManager container);
        /// <summary>
        /// Supplies the fallback geometry for a property set when no explicit geometry was given
        /// for that side; returning null falls back to a default Sphere.
        /// </summary>
        protected abstract IGeometricObject BoundsForPropertyView(PropertySetManager container);

        private readonly double sampleRate = 0.1;
        private IPropertyValue<double> time;
        
        private TimerTriggerImpl pollingTimer;
        /// <summary>
        /// Last event fired in "state" mode, used to detect whether the set of intersectors
        /// changed; it is replaced only when an event actually fires.
        /// </summary>
        private IntersectionTriggerEvent previousStateEvent = null;

        protected IntersectionTriggerCoreImpl(ScriptingSystem sys, IntersectionTrigger trig, ViewSelector vsA, IGeometricObject geoA, ViewSelector vsB, IGeometricObject geoB)
        {
            this.sys = sys;
            this.trig = trig;
            context = sys.RuntimeImpl.ContextualContext;

            this.vsA = vsA;
            this.geoA = geoA;
            this.vsB = vsB;
            this.geoB = geoB;
            
            
            //Setup sub trigger for when we test for volume intersection
            var samplingDelay = Helpers.Clamp((trig.requiredTime ?? 0.2f) * 0.5f, 0.02f, 1f);// Determine sampling delay. sampling twice as fast
            pollingTimer = new TimerTriggerImpl(sys, new TimerTrigger()
            {
                delay = samplingDelay,
                repeatDelay = samplingDelay
            });
        }

        public void Construct()
        {
            // The time property must be fetched here because HandleTriggerConditionMet reads it,
            // so Construct has to run before any poll can meet a condition.
            time = sys.PropertiesRoot.GetScalarProperty(WellKnownGeneratorVariables.Time);
            pollingTimer.Construct();
        }

        public void Activate(bool isReactivationAfterTrigger)
        {
            pollingTimer.Activate(isReactivationAfterTrigger);

            // The lists are created before subscribing to the timer because DoTestIntersections
            // fills them in place and would fail on null.
            intersectionsAList = new List<Tuple<Matrix34, IGeometricObject, PropertySetManager>>();
            intersectionsBList = new List<Tuple<Matrix34, IGeometricObject, PropertySetManager>>();
            
            pollingTimer.trigger += PollingTimerOntrigger;

        }

        public void Deactivate()
        {
            // Unsubscribing before the lists are nulled keeps a late tick from reaching
            // DoTestIntersections with null lists.
            pollingTimer.trigger -= PollingTimerOntrigger;
            pollingTimer.Deactivate();

            intersectionsAList = null;
            intersectionsBList = null;
        }

        public void Deconstruct()
        {
            //Release property bindings
            pollingTimer.Deactivate();
            // Dropping the time reference means the trigger must be constructed again before it
            // can time conditions.
            time = null;
        }

        // *****************
        // Trigger
        // *****************
        public event EventHandler<JsValue> trigger;

        private void PollingTimerOntrigger(object sender, JsValue e)
        {
            DoTestIntersections();
        }

        protected void DoTestIntersections()
        {
            // Each call clears and refills its list, so the lists always reflect the current poll
            // only.
            FindVolumesFor(vsA, geoA, intersectionsAList);
            FindVolumesFor(vsB, geoB, intersectionsBList);

            // When both sides are empty, this returns without calling HandleTriggerConditionUnmet,
            // so any pending requiredTime count carries on. If only one side is empty, the pair
            // loops below do nothing: "nointersections" and "allintersecting" then count as met,
            // and "anyintersection" counts as unmet.
            if (intersectionsAList.Count == 0 && intersectionsBList.Count == 0)
            {
                return;
            }

            // Warns once per trigger instance when the pair count passes 64, for example 9 x 8 =
            // 72; warningMessageSent is never cleared afterwards.
            if (intersectionsAList.Count * intersectionsBList.Count > 64 && !warningMessageSent)
            {
                warningMessageSent = true;
                context.ContextScript.Messaging.Warning($"Warning; Large number of scripted intersection tests '{intersectionsAList.Count}x{intersectionsBList.Count} = {intersectionsAList.Count * intersectionsBList.Count}'. " +
                                                      $"This system is not built for large scale collision detection and this will likely cause serious performance issues.");
            }

            //We've got a list of property bundles that are conforming to the trigger, now we're gonna run them through the intersection tests
            if (trig.mode == "nointersections")
            {
                // 10000 acts as a sentinel: if no pair came closer, closestDistance is reported as
                // null and both intersector arrays are empty.
                var closestDist = 10000f;
                PropertySetManager closest_A = null;
                PropertySetManager closest_B = null;

                foreach (var (_, sphereA, manA) in intersectionsAList)
                {
                    foreach (var (_, sphereB, manB) in intersectionsBList)
                    {
                        // The modifier shifts the measured gap, and a result of zero or less
                        // counts as intersecting; for example, a distance of 0.3 with a modifier
                        // of -0.5 gives -0.2, which counts as a hit.
                        var dist = GeometryIntersection.DistanceBetween(sphereA, sphereB) + (trig.distanceModifier ?? 0);

                        // A single intersecting pair makes the whole condition fail and restarts
                        // the requiredTime count.
                        if (dist <= 0)
                        {
                            HandleTriggerConditionUnmet();
                            return;
                        }

                        if (dist < closestDist)
                        {
                            closestDist = dist;
                            closest_A = manA;
                            closest_B = manB;
                        }
                    }
                }

                //They have not intersected; trigger
                var evt = new IntersectionTriggerEvent()
                {
                    closestDistance = closestDist < 10000f ? closestDist : (float?)null,
                    intersectorsA = closest_A != null ? new PropertyId[] { closest_A.AbsoluteId } : new PropertyId[0],
                    intersectorsB = closest_B != null ? new PropertyId[] { closest_B.AbsoluteId } : new PropertyId[0],
                    trigger = trig
                };

                HandleTriggerConditionMet(evt);
            }
            else if (trig.mode == "anyintersection")
            {
                //Test any intersection
                foreach (var (_, sphereA, manA) in intersectionsAList)
                {
                    foreach (var (_, sphereB, manB) in intersectionsBList)
                    {
                        // Stops at the first intersecting pair in list order, and the event
                        // reports only that pair and its distance.
                        var dist = GeometryIntersection.DistanceBetween(sphereA, sphereB) + (trig.distanceModifier ?? 0);

                        if (dist <= 0)
                        {
                            var evt = new IntersectionTriggerEvent()
                            {
                                closestDistance = dist,
                                intersectorsA = new PropertyId[] { manA.AbsoluteId },
                                intersectorsB = new PropertyId[] { manB.AbsoluteId },
                                trigger = trig
                            };

                            HandleTriggerConditionMet(evt);
                            return;
                        }
                    }
                }

                //They have not intersected
                HandleTriggerConditionUnmet();
            }
            else if(trig.mode == "allintersecting")
            {
                //Test all intersecting
                foreach (var (_, sphereA, _) in intersectionsAList)
                {
                    foreach (var (_, sphereB, _) in intersectionsBList)
                    {
                        var dist = GeometryIntersection.DistanceBetween(sphereA, sphereB) + (trig.distanceModifier ?? 0);

                        // Here a distance of exactly 0 counts as not intersecting, whereas the
                        // other modes treat 0 as intersecting.
                        if (dist >= 0)
                        {
                            //Not all intersecting
                            HandleTriggerConditionUnmet();
                            return;
                        }
                    }
                }

                // Reports every property set on both sides, with a fixed closest distance of 0.
                var evt = new IntersectionTriggerEvent()
                {
                    closestDistance = 0f,
                    intersectorsA = intersectionsAList.Select(t => t.Item3.AbsoluteId).ToArray(),
                    intersectorsB = intersectionsBList.Select(t => t.Item3.AbsoluteId).ToArray(),
                    trigger = trig
                };

                HandleTriggerConditionMet(evt);
            }
            else if (trig.mode == "state")
            {
                // "state" mode skips requiredTime entirely and fires directly whenever the
                // intersecting sets change.
                var evt = new IntersectionTriggerEvent();

                evt.trigger = trig;

                var intersectorsADict = new Dictionary<PropertyId, double>();
                var intersectorsBDict = new Dictionary<PropertyId, double>();
                foreach (var (_, sphereA, manA) in intersectionsAList)
                {
                    foreach (var (_, sphereB, manB) in intersectionsBList)
                    {
                        var dist = GeometryIntersection.DistanceBetween(sphereA, sphereB) + (trig.distanceModifier ?? 0);
                        // Tracks the smallest adjusted distance over all pairs, intersecting or
                        // not, starting from 1000000 on the first pair.
                        evt.closestDistance = Math.Min(evt.closestDistance ?? 1000000.0f, dist);

                        if (dist <= 0)
                        {
                            // A property set that intersects several partners keeps its smallest,
                            // deepest distance.
                            if (intersectorsADict.TryGetValue(manA.AbsoluteId, out var existingDistA))
                            {
                                intersectorsADict[manA.AbsoluteId] = Math.Min(existingDistA, dist);
                            }
                            else
                            {
                                intersectorsADict.Add(manA.AbsoluteId, dist);
                            }
                            if (intersectorsBDict.TryGetValue(manB.AbsoluteId, out var existingDistB))
                            {
                                intersectorsBDict[manB.AbsoluteId] = Math.Min(existingDistB, dist);
                            }
                            else
                            {
                                intersectorsBDict.Add(manB.AbsoluteId, dist);
                            }
                        }
                    }
                }

                // Sorting ascending lists the deepest intersections first. Because the comparison
                // below is order-sensitive, a change in ordering alone also fires.
                evt.intersectorsA = intersectorsADict.OrderBy((kvp) => kvp.Value).Select(kvp => kvp.Key).ToArray();
                evt.intersectorsB = intersectorsBDict.OrderBy((kvp) => kvp.Value).Select(kvp => kvp.Key).ToArray();

                // The first poll always fires, even with empty lists. After that, the event fires
                // only when either ordered intersector list differs from the last one fired.
                if ((this.previousStateEvent == null || 
                        !this.previousStateEvent.intersectorsA.SequenceEqual(evt.intersectorsA) || 
                        !this.previousStateEvent.intersectorsB.SequenceEqual(evt.intersectorsB))) 
                {
                    this.previousStateEvent = evt;
                    trigger?.Invoke(this, evt.ToJs(sys.Engine));
                }
            }
        }

        /// <summary>
        /// With no selector, the side is the script's own root, using an identity matrix and the
        /// given geometry or a default Sphere. Otherwise, paths are enumerated relative to the
        /// originating container and each set's geometry is moved into world space. Shapes that
        /// fail IsExtant are dropped, so they never take part in distance tests.
        /// </summary>
        public void FindVolumesFor(ViewSelector vs, IGeometricObject geo, List<Tuple<Matrix34, IGeometricObject, PropertySetManager>> outList)
        {
            outList.Clear();
    
            if (vs == null)
            {
                //Assume self
                outList.Add(Tuple.Create<Matrix34, IGeometricObject, PropertySetManager>(Matrix34.Identity, geo ?? new Sphere(), sys.PropertiesRoot));
                return;
            }

            outList.
                AddRange(
                    vs.
                        EnumerateCurrentPropertyPaths(context.ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer).
                        Select(psm =>
                        {
                            //We've got the new PSM
                            var mat = WorldMatrixForPropertyView(psm);
                            // Explicit geometry takes precedence over the subclass bounds, which
                            // in turn take precedence over a default Sphere; whichever is chosen
                            // is then transformed by the set's world matrix.
                            var scaledGeo = (geo ?? BoundsForPropertyView(psm) ?? new Sphere()).TransformBy(mat);
                            return (Tuple.Create(mat, scaledGeo, psm));
                        }).
                        Where(tup => tup.Item2.IsExtant()));
        }

        /// <summary>
        /// Time at which the current run of met conditions began; null while the condition is unmet
        /// or just after firing.
        /// </summary>
        private double? beginConditionMet = null;
        private bool warningMessageSent;

        void HandleTriggerConditionMet(IntersectionTriggerEvent tv)
        {
            if (beginConditionMet == null)
            {
                beginConditionMet = time.Current.Value.Value;
            }

            // Worked example with requiredTime 1: the condition is first met at t = 5.0; a poll at
            // 5.5 gives 0.5, so nothing fires; a poll at 6.1 gives 1.1, which is greater than 1,
            // so it fires. The reset then restarts the count, so a condition that stays met fires
            // about once per requiredTime. A null or non-positive requiredTime fires on every met
            // poll.
            if (trig.requiredTime == null || trig.requiredTime<=0 || (time.Current.Value.Value - beginConditionMet.Value) > trig.requiredTime)
            {
                //We have spent 'requiredTime' seconds with the condition met, invoke
                beginConditionMet = null;
                trigger?.Invoke(this, tv.ToJs(this.sys.Engine));
            }
        }

        void HandleTriggerConditionUnmet()
        {
            // Any unmet poll discards the partial count, so the required time must pass without
            // interruption.
            beginConditionMet = null;
        }

        private List<Tuple<Matrix34, IGeometricObject, PropertySetManager>> intersectionsAList;
        private List<Tuple<Matrix34, IGeometricObject, PropertySetManager>> intersectionsBList;
    }

    /// <summary>
    /// Fires a PropertyValueTriggerEvent carrying the new and previous values each time the watched
    /// property's value changes.
    /// </summary>
    public class PropertyValueTriggerImpl<T> : 
        ITrigger<PropertyValueTriggerEvent>
    {
        private readonly ScriptingSystem sys;
        private readonly PropertyId propId;

        private readonly bool fireImmediately;

        private readonly RuntimeContextStackEntry context;
        public event EventHandler<JsValue> trigger;

        private IDisposable propertyHook;
        private IDisposable propertyValHook;

        private IReadonlySetting<IPropertyValue<T>> propertySetting;

        public PropertyValueTriggerImpl(ScriptingSystem sys, PropertyId propId, bool fireImmediately)
        {
            this.sys = sys;
            this.propId = propId;

            this.fireImmediately = fireImmediately;

            this.context = sys.RuntimeImpl.ContextualContext;
        }
        
        public void Construct()
        {
            // Resolved relative to the script's originating container; Construct must run before
            // Activate, which binds to this setting.
            propertySetting = context.ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer.SearchForValue<T>(propId);
        }

        public void Activate(bool isReactivationAfterTrigger)
        {
            // Guards against binding twice when Activate is called again while still active.
            if (propertyHook != null)
                return;
            
            // The setting can swap which property object it resolves to, so each callback drops
            // the hook on the old property before hooking the new one.
            propertyHook = propertySetting.Bind(p =>
            {
                propertyValHook?.Dispose();
                propertyValHook = null;

                if (p != null)
                {
                    // The value hook passes both the new and the old value, which become value and
                    // previousValue in the event.
                    propertyValHook = p.Current.Hook((v, ol) =>
                    {
                        trigger?.Invoke(this, (new PropertyValueTriggerEvent()
                        {
                            propertyId = propId,
                            error = v.Error?.Message,
                            value = v.ToJs(sys.Engine),
                            previousValue = ol.ToJs(sys.Engine)
                        }).ToJs(sys.Engine));
                    });

                    // Each time the binding delivers a non-null property, this sends the current
                    // value at once, with previousValue built from default(T).
                    if (fireImmediately)
                    {
                        trigger?.Invoke(this, (new PropertyValueTriggerEvent()
                        {
                            propertyId = propId,
                            error = p.Current.Value?.Error?.Message,
                            value = p.Current.Value.ToJs(sys.Engine),
                            previousValue = new Maybe<T>(default(T), null).ToJs(sys.Engine),
                        }).ToJs(sys.Engine));
                    }
                }
            });
        }

        public void Deactivate()
        {
            // The inner value hook is disposed before the outer binding, and both fields are
            // nulled so the guard in Activate lets a later activation bind again.
            propertyValHook?.Dispose();
            propertyValHook = null;
            propertyHook?.Dispose();
            propertyHook = null;
        }

        public void Deconstruct()
        {
            // Dropping the setting means Construct has to run again before the next Activate.
            propertySetting = null;
        }
    }
}
