/*
 * Carries one settable error string, with binding attributes on the class and the property.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Jint.Native.Function;

namespace Velletra.HoloScript.Runtime.PV
{
    [JsBindInterface]
    public class PropertyViewValueErrorState
    {
        /// <summary>
        /// No initializer is given, so error stays null until something assigns it.
        /// </summary>
        [JsBindProperty]
        public string error { get; set; }
    }
}
