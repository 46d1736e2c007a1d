/*
 * Holds a timer trigger's required delay and optional repeat delay, plus the event type that
 * carries that trigger.
 */
using Velletra.Base;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    [JsBindInterface]
    public class TimerTrigger
    {
        [JsBindProperty]
        public float delay { get; set; }

        /// <summary>
        /// Nullable, so a timer can be configured with no repeat delay at all.
        /// </summary>
        [JsBindProperty]
        public float? repeatDelay { get; set; }
    }

    [JsBindInterface]
    public class TimerTriggerEvent
    {
        [JsBindProperty]
        public TimerTrigger trigger { get; set; }
    }
}
