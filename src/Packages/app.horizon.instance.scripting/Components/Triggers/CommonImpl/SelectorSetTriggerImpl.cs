/*
 * Turns changes in a live selector's result set into batched trigger events. Construct builds the
 * live collection once and subscribes to its add and remove events; each change is netted against
 * the opposite pending dictionary, and PotentialTrigger then either fires at once or schedules a
 * fire on the "time" property after bufferedSeconds. TriggerNow fires only while active: it
 * reports removed ids, all current views and added views, clears the pending sets and raises
 * trigger. Activate can fire once with every view reported as added. Deactivate cancels a pending
 * timer, and Deconstruct unhooks and disposes the selector.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger;
using Velletra.HoloScript.Runtime.Selectors;
using Jint.Native;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers.CommonImpl
{
    public class SelectorSetTriggerImpl : ITrigger<SelectorSetTriggerEvent>
    {
        private readonly ScriptingSystem sys;
        private readonly SelectorSetTrigger ops;
        private readonly ViewSelector selector;
        IDisposable selectorSetHook;
        IReadonlyNotifyDictionary<PropertyId, PropertySetManager> selectorSetColl;
        /// <summary>
        /// These two dictionaries hold net changes since the last fire, and the add and remove
        /// handlers keep any key in at most one of them.
        /// </summary>
        Dictionary<PropertyId, PropertySetManager> accumulatedAdditions = new Dictionary<PropertyId, PropertySetManager>();
        Dictionary<PropertyId, PropertySetManager> accumulatedRemovals = new Dictionary<PropertyId, PropertySetManager>();
        /// <summary>
        /// This is null when no buffered fire is pending; PotentialTrigger schedules only while it
        /// is null, so later changes inside the window join the same fire.
        /// </summary>
        double? nextTriggerTime;
        IPropertyValue<double> timeSource;

        bool isActive;
        /// <summary>
        /// It is reset on every Construct, so fireImmediately can fire again after the trigger is
        /// rebuilt.
        /// </summary>
        bool firstFire = true;

        public event EventHandler<JsValue> trigger;

        public SelectorSetTriggerImpl(ScriptingSystem sys, SelectorSetTrigger ops, ViewSelector selector)
        {
            this.sys = sys;
            this.ops = ops;
            this.selector = selector;
        }

        public void Construct()
        {
            timeSource = sys.PropertiesRoot.GetScalarProperty("time");

            firstFire = true;

            // The null check stops a repeated Construct from building a second live selector or
            // subscribing the handlers twice.
            if (selectorSetHook == null)
            {
                selectorSetHook = selector.ConstructLiveSelector(sys.ContextualPropertyContext, out selectorSetColl);

                selectorSetColl.ItemAddedEvent += SelectorSetCollOnItemAddedEvent;
                selectorSetColl.ItemRemovedEvent += SelectorSetCollOnItemRemovedEvent;
            }
        }

        private void SelectorSetCollOnItemRemovedEvent(PropertyId key, PropertySetManager val)
        {
            // Removing a key that was added since the last fire cancels both, so the event shows
            // neither; PotentialTrigger still runs, and TriggerNow skips the fire if nothing else
            // is pending.
            if (accumulatedAdditions.ContainsKey(key))
            {
                accumulatedAdditions.Remove(key);
            }
            else
            {
                // A repeated removal of the same key before a fire is a duplicate and schedules
                // nothing.
                if (!accumulatedRemovals.ContainsKey(key))
                {
                    accumulatedRemovals.Add(key, val);
                }
                else
                {
                    // don't need to deal with it
                    return;
                }
            }

            PotentialTrigger();
        }

        private void SelectorSetCollOnItemAddedEvent(PropertyId key, PropertySetManager val)
        {
            if (accumulatedRemovals.ContainsKey(key))
            {
                accumulatedRemovals.Remove(key);
            }
            else
            {
                if (!accumulatedAdditions.ContainsKey(key))
                {
                    accumulatedAdditions.Add(key, val);
                }
                else
                {
                    // don't need to deal with it
                    return;
                }
            }

            PotentialTrigger();
        }

        private void PotentialTrigger()
        {
            if (!nextTriggerTime.HasValue)
            {
                // With ops or bufferedSeconds null the window is 0.2 s, and windows of 0.001 s or
                // less fire synchronously. Example: time 10.0 gives nextTriggerTime 10.2, and the
                // fire happens at the first time value above 10.2.
                var coalesceSeconds = ops?.bufferedSeconds ?? 0.2;

                if (coalesceSeconds > 0.001)
                {
                    nextTriggerTime = timeSource.Current.Value.Value + coalesceSeconds;
                    timeSource.Current.ChangedEvent += CurrentOnChangedEvent;
                }
                else
                {
                    TriggerNow(false);
                }
            }
        }

        private void TriggerNow(bool allAsAdded)
        {
            // While inactive this returns early, so pending changes are kept and go out with the
            // next fire after activation.
            nextTriggerTime = null;

            // before we trigger - make sure we are active.
            if (!isActive)
                return;

            // or if we are already triggered with nothing - skip.
            if (!allAsAdded && accumulatedRemovals.Count == 0 && accumulatedAdditions.Count == 0)
                return;

            try
            {
                SelectorSetTriggerEvent ev = new SelectorSetTriggerEvent();
                ev.trigger = ops;
                ev.removedViewIds = accumulatedRemovals.Values.Select(v => v.AbsoluteId).ToArray();
                // allViews is taken from the whole live collection and wrapped as engine-bound
                // views, not just from the changes.
                ev.allViews = ((IDictionary<PropertyId, PropertySetManager>)selectorSetColl).Values.Select(v => new HoloScript.Runtime.Data.PropertyView(v, sys.Engine)).ToArray();

                if (allAsAdded)
                {
                    ev.addedViews = ev.allViews;
                }
                else
                {
                    ev.addedViews = accumulatedAdditions.Values.Select(v => new HoloScript.Runtime.Data.PropertyView(v, sys.Engine)).ToArray();
                }

                accumulatedAdditions.Clear();
                accumulatedRemovals.Clear();

                // Any exception raised while building the event or inside a handler is caught here
                // and not rethrown.
                trigger?.Invoke(this, SelectorSetTriggerEvent_AutoJsConversions.ToJs(ev, sys.Engine));
            }
            catch (System.Exception)
            {
            }
        }

        public void Activate(bool isReactivationAfterTrigger)
        {
            if (isActive)
                return;

            isActive = true;

            // With watchWhileInactive true, changes gathered while inactive are discarded on
            // activation; otherwise they stay pending.
            if (ops?.watchWhileInactive == true)
            {
                accumulatedAdditions.Clear();
                accumulatedRemovals.Clear();
            }

            // This fires once per Construct, reports every current view as added and skips the
            // empty check, so it runs even when the selection is empty.
            if (firstFire && ops?.fireImmediately == true)
            {
                firstFire = false;
                TriggerNow(true);
                return;
            }
        }

        private void CurrentOnChangedEvent(Maybe<double> newvalue, Maybe<double> oldvalue)
        {
            // The comparison is strict, so a time value equal to the target does not fire yet.
            if (!nextTriggerTime.HasValue || newvalue.Value <= nextTriggerTime)
                return;

            timeSource.Current.ChangedEvent -= CurrentOnChangedEvent;
            nextTriggerTime = null;
            TriggerNow(false);
        }

        /// <summary>
        /// Deactivation cancels the pending timer but keeps accumulated changes.
        /// </summary>
        public void Deactivate()
        {
            if (!isActive)
                return;

            isActive = false;

            if (timeSource != null)
                timeSource.Current.ChangedEvent -= CurrentOnChangedEvent;

            nextTriggerTime = null;
        }

        /// <summary>
        /// Because the hook is set to null, a later Construct builds and subscribes a fresh live
        /// selector.
        /// </summary>
        public void Deconstruct()
        {
            timeSource = null;
            selectorSetColl.ItemAddedEvent -= SelectorSetCollOnItemAddedEvent;
            selectorSetColl.ItemRemovedEvent -= SelectorSetCollOnItemRemovedEvent;
            selectorSetHook?.Dispose();
            selectorSetHook = null;
        }
    }
}
