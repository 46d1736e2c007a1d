/*
 * Converts PropertyMetadataJs between its C# form and plain Jint script objects with eight fields:
 * name, category, categoryOrder, internalOrder, description, isReadonly, isAdvanced and
 * syncMethod. ToJs builds a JS object from an instance, JsIs tests whether a script value has that
 * shape, and FromJs parses one back. FromJs applies the same presence and number checks as JsIs
 * but throws FormatException instead of returning false, except that undefined gives null. A null
 * instance and an undefined value map to each other, so absence survives a round trip.
 */
using System;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;

using Velletra.Comm.Prop;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Base.Math;
using Velletra.Base;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.BoolProp;

namespace Velletra.HoloScript.Runtime.Data
{
    public static class PropertyMetadataJs_AutoJsConversions
    {
        /// <summary>
        /// A null instance yields undefined rather than an object. Every field is written, so the
        /// result always has all eight own properties and passes JsIs. Null strings become ""
        /// rather than being left out.
        /// </summary>
        public static JsValue ToJs(this PropertyMetadataJs v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;
            var o = new JsObject(e);
            var j_name = JsValue.Undefined;
            j_name = new JsString(v.name ?? "");
            if (!j_name.IsUndefined())
                o.Set("name", j_name, true);
            var j_category = JsValue.Undefined;
            j_category = new JsString(v.category ?? "");
            if (!j_category.IsUndefined())
                o.Set("category", j_category, true);
            var j_categoryOrder = JsValue.Undefined;
            // The order fields are floats widened to JS numbers (doubles), so this direction is
            // exact.
            j_categoryOrder = new JsNumber(v.categoryOrder);
            if (!j_categoryOrder.IsUndefined())
                o.Set("categoryOrder", j_categoryOrder, true);
            var j_internalOrder = JsValue.Undefined;
            j_internalOrder = new JsNumber(v.internalOrder);
            if (!j_internalOrder.IsUndefined())
                o.Set("internalOrder", j_internalOrder, true);
            var j_description = JsValue.Undefined;
            j_description = new JsString(v.description ?? "");
            if (!j_description.IsUndefined())
                o.Set("description", j_description, true);
            var j_isReadonly = JsValue.Undefined;
            j_isReadonly = v.isReadonly ? JsBoolean.True : JsBoolean.False;
            if (!j_isReadonly.IsUndefined())
                o.Set("isReadonly", j_isReadonly, true);
            var j_isAdvanced = JsValue.Undefined;
            j_isAdvanced = v.isAdvanced ? JsBoolean.True : JsBoolean.False;
            if (!j_isAdvanced.IsUndefined())
                o.Set("isAdvanced", j_isAdvanced, true);
            var j_syncMethod = JsValue.Undefined;
            j_syncMethod = new JsString(v.syncMethod ?? "");
            if (!j_syncMethod.IsUndefined())
                o.Set("syncMethod", j_syncMethod, true);
            return o;
        }
        /// <summary>
        /// Requires an object with all eight own properties; inherited properties do not count.
        /// Only the two order fields are type-checked, and the others may hold any value because
        /// FromJs coerces them. JS null and other primitives fail the IsObject check.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = v.AsObject();
            if (!o.HasOwnProperty("name"))
                return false;
            if (!o.HasOwnProperty("category"))
                return false;
            if (!o.HasOwnProperty("categoryOrder"))
                return false;
            // HasOwnProperty is already known to be true here, so this only checks that the value
            // is a number. For example, the string "3" fails.
            if (o.HasOwnProperty("categoryOrder") && !o.Get("categoryOrder").IsNumber())
                return false;
            if (!o.HasOwnProperty("internalOrder"))
                return false;
            if (o.HasOwnProperty("internalOrder") && !o.Get("internalOrder").IsNumber())
                return false;
            if (!o.HasOwnProperty("description"))
                return false;
            if (!o.HasOwnProperty("isReadonly"))
                return false;
            if (!o.HasOwnProperty("isAdvanced"))
                return false;
            if (!o.HasOwnProperty("syncMethod"))
                return false;
            return true;
        }
        
/// <summary>
/// Undefined gives null, while any other non-object, including JS null, throws. Properties are
/// checked in declaration order, so the exception names the first missing one.
/// </summary>
public static PropertyMetadataJs FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;
            if (!v.IsObject())
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Value must be an object.");
            var o = v.AsObject();
            var r = new PropertyMetadataJs();
            if (!o.HasOwnProperty("name"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'name' is not present.");
            // String fields are not type-checked. Whatever value is present is turned into text by
            // JsValue.ToString, so a number here still converts.
            r.name = o.Get("name").ToString();
            if (!o.HasOwnProperty("category"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'category' is not present.");
            r.category = o.Get("category").ToString();
            if (!o.HasOwnProperty("categoryOrder"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'categoryOrder' is not present.");
            if (!o.Get("categoryOrder").IsNumber())
                throw new FormatException("Property 'categoryOrder' for type 'PropertyMetadataJs' must be a Number.");
            // The double is narrowed to float, so large or precise values are rounded. For
            // example, 16777217 becomes 16777216.
            r.categoryOrder = (float)o.Get("categoryOrder").AsNumber();
            if (!o.HasOwnProperty("internalOrder"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'internalOrder' is not present.");
            if (!o.Get("internalOrder").IsNumber())
                throw new FormatException("Property 'internalOrder' for type 'PropertyMetadataJs' must be a Number.");
            r.internalOrder = (float)o.Get("internalOrder").AsNumber();
            if (!o.HasOwnProperty("description"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'description' is not present.");
            r.description = o.Get("description").ToString();
            if (!o.HasOwnProperty("isReadonly"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'isReadonly' is not present.");
            // Uses JavaScript truthiness rather than requiring a boolean. 0, "" and undefined give
            // false, while any object or any non-empty string, such as "false", gives true.
            r.isReadonly = TypeConverter.ToBoolean(o.Get("isReadonly"));
            if (!o.HasOwnProperty("isAdvanced"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'isAdvanced' is not present.");
            r.isAdvanced = TypeConverter.ToBoolean(o.Get("isAdvanced"));
            if (!o.HasOwnProperty("syncMethod"))
                throw new FormatException("Conversion from javascript to PropertyMetadataJs: Required property 'syncMethod' is not present.");
            r.syncMethod = o.Get("syncMethod").ToString();
            return r;
        }
        
    }
}
