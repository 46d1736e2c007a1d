/*
 * Converts ViewSelectorStringMatchOptions to and from Jint JavaScript objects. ToJs writes only
 * the flags that hold a value, and FromJs reads only own properties that are present, so an unset
 * flag stays unset across a round trip. JsIs checks only that the value is an object.
 */
using System;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public static class ViewSelectorStringMatchOptions_AutoJsConversions
    {
        public static JsValue ToJs(this ViewSelectorStringMatchOptions v, Engine e)
        {
            // A null options object maps to undefined, which FromJs turns back into null.
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var ao = new JsObject(e);

            var p_allowNonExact = JsValue.Undefined;
            // A null flag leaves the property off the object rather than writing false, e.g.
            // allowNonExact = null gives {} while false gives { allowNonExact: false }.
            p_allowNonExact = !v.allowNonExact.HasValue ? JsValue.Undefined : (v.allowNonExact.Value == false) ? JsBoolean.False : JsBoolean.True;
            if (!p_allowNonExact.IsUndefined()) { ao.Set("allowNonExact", p_allowNonExact, true); }
            var p_ignoreCase = JsValue.Undefined;
            p_ignoreCase = !v.ignoreCase.HasValue ? JsValue.Undefined : (v.ignoreCase.Value == false) ? JsBoolean.False : JsBoolean.True;
            if (!p_ignoreCase.IsUndefined()) { ao.Set("ignoreCase", p_ignoreCase, true); }
            return ao;
        }

        /// <summary>
        /// Accepts any JS object, even one with neither flag or with unrelated properties; only
        /// undefined and non-object values are rejected.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined()) { return false; }
            if (!v.IsObject()) { return false; }
            var ao = (ObjectInstance)v;
            return true;
        }

        public static ViewSelectorStringMatchOptions FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to ViewSelectorStringMatchOptions: Value must be an object.");
            }

            var ao = (ObjectInstance)v;

            var r = new ViewSelectorStringMatchOptions();

			// Inherited properties are ignored, and present values are coerced by JS truthiness,
			// so 0 or null becomes false and 1 or a nonempty string becomes true.
			if(ao.HasOwnProperty("allowNonExact"))
			{
                r.allowNonExact = TypeConverter.ToBoolean(ao.Get("allowNonExact"));
			}
			if(ao.HasOwnProperty("ignoreCase"))
			{
                r.ignoreCase = TypeConverter.ToBoolean(ao.Get("ignoreCase"));
			}

			return r;
		}
    }
}
