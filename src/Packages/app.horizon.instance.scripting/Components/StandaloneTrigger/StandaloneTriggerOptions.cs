/*
 * Options object bound to JavaScript through the JsBind attributes, so scripts set these settings
 * by property name. The value-type settings are nullable, so each one can be absent instead of
 * falling back to false or zero.
 */
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger
{
    [JsBindInterface]
    public class StandaloneTriggerOptions
    {
        [JsBindProperty]
        public PropertyId activeWhile { get; set; }

        /// <summary>
        /// Only this property carries Optional = true; activeWhile takes a PropertyId reference
        /// rather than an expression string.
        /// </summary>
        [JsBindProperty(Optional = true)]
        public string activeWhileExpr { get; set; }

        [JsBindProperty]
        public bool? synced { get; set; }

        [JsBindProperty]
        public float? delay { get; set; }

        [JsBindProperty]
        public float? cooldown { get; set; }

        [JsBindProperty]
        public bool? buffered { get; set; }

        [JsBindProperty]
        public bool? replaceExisting { get; set; }
    }
}
