/*
 * Fires a JavaScript trigger event when the room's scalar "time" property passes a scheduled
 * moment. Construct must run before Activate, because Activate reads timeSource. Activate
 * subscribes to the time changes and schedules the first firing. Each later time update that
 * passes the schedule raises trigger and reschedules it. Deactivate unsubscribes, and Deconstruct
 * drops the property reference.
 */
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger;
using Jint.Native;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers.CommonImpl
{
    public class TimerTriggerImpl : ITrigger<TimerTriggerEvent>
    {
        private readonly ScriptingSystem sys;
        private readonly TimerTrigger ops;
        /// <summary>
        /// Time value that the next update must strictly exceed; double.MaxValue leaves the trigger
        /// armed but unable to fire.
        /// </summary>
        double nextTriggerTime;
        IPropertyValue<double> timeSource;

        bool isActive;

        public event EventHandler<JsValue> trigger;

        public TimerTriggerImpl(ScriptingSystem sys, TimerTrigger ops)
        {
            this.sys = sys;
            this.ops = ops;
        }

        public void Construct()
        {
            timeSource = sys.PropertiesRoot.GetScalarProperty("time");
        }

        public void Activate(bool isReactivationAfterTrigger)
        {
            // Guard against subscribing the handler twice, which would make every time update fire
            // two events.
            if (isActive)
                return;

            isActive = true;

            timeSource.Current.ChangedEvent += CurrentOnChangedEvent;

            if (!isReactivationAfterTrigger)
            {
                // First activation waits ops.delay from now, so time 10 with delay 2 fires on the
                // first update above 12. ValueOrThrow throws here if time has no value.
                nextTriggerTime = timeSource.ValueOrThrow() + ops.delay;
            }
            else
            {
                // After a trigger, a missing repeatDelay disarms the timer instead of repeating
                // it.
                if (ops.repeatDelay.HasValue)
                    nextTriggerTime = timeSource.ValueOrThrow() + ops.repeatDelay.Value;
                else
                    nextTriggerTime = double.MaxValue;
            }
        }

        private void CurrentOnChangedEvent(Maybe<double> newvalue, Maybe<double> oldvalue)
        {
            if (!isActive)
                return;

            // An empty newvalue makes ValueOrThrow throw; the empty catch drops that update along
            // with any exception raised by the trigger handlers.
            try
            {
                var time = newvalue.ValueOrThrow();

                if (time > nextTriggerTime)
                {
                    // Rescheduling counts from the observed time, not the scheduled one: a firing
                    // at 12.5 with repeatDelay 5 sets the next firing at 17.5.
                    if (ops.repeatDelay.HasValue)
                        nextTriggerTime = time + ops.repeatDelay.Value;
                    else
                        nextTriggerTime = double.MaxValue;

                    trigger?.Invoke(this, TimerTriggerEvent_AutoJsConversions.ToJs(new TimerTriggerEvent { trigger = ops }, sys.Engine));
                }
            }
            catch
            {
            }
        }

        public void Deactivate()
        {
            if (!isActive)
                return;

            isActive = false;

            // The reference may already be null if Deconstruct ran while the trigger was still
            // active.
            if (timeSource != null)
                timeSource.Current.ChangedEvent -= CurrentOnChangedEvent;
        }

        public void Deconstruct()
        {
            timeSource = null;
        }
    }
}
