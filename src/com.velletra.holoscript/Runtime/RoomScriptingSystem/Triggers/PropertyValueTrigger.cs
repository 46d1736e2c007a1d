/*
 * Declares an empty bindable trigger type and the event that reports a property value, carrying
 * the property's id, its new and previous Jint script values, and an error text.
 */
using Velletra.Base;
using Velletra.Comm.Prop;
using Jint.Native;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Has no members, so it carries no configuration of its own.
    /// </summary>
    [JsBindInterface]
    public class PropertyValueTrigger
    {
    }

    [JsBindInterface]
    public class PropertyValueTriggerEvent
    {
        [JsBindProperty]
        public PropertyId propertyId { get; set; }
        
        [JsBindProperty]
        public JsValue value { get; set; }
        
        [JsBindProperty]
        public JsValue previousValue { get; set; }

        [JsBindProperty]
        public string error { get; set; }
    }
}
