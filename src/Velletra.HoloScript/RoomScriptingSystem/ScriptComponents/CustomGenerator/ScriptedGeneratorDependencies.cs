/*
 * Converts five generator sub-dependency types between their C# form and Jint JavaScript values,
 * with one static class and the same three methods per type. ToJs builds a plain JS object holding
 * defaultValue, meta and order, leaving out any that convert to undefined. JsIs checks whether a
 * JS value has that shape without converting it. FromJs builds a new C# instance from a JS object,
 * handing defaultValue and meta to ProtobufConversions and reading order directly. The classes
 * differ only in the protobuf types they pass to ProtobufConversions and in the color variant
 * narrowing order to float; none keeps state between calls.
 */
using static Jint.JsValueExtensions;
using Jint.Native.Object;
using Jint;
using Google.Protobuf;
using Jint.Native;
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

//
// Auto-generated support for external JS API types
//
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Vector variant: defaultValue converts as VectorPropertyValue and meta as
    /// VectorGeneratorMetadata.
    /// </summary>
    public static class ScriptedGeneratorVectorSubDependency_AutoJsConversions {
        /// <summary>
        /// Extension method; a null instance maps to undefined rather than to an empty object, so a
        /// missing dependency stays distinct from one with no fields.
        /// </summary>
        public static JsValue ToJs(this ScriptedGeneratorVectorSubDependency v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;

            var o = new JsObject(e);

            JsValue _defaultValue = JsValue.Undefined;
            _defaultValue = ProtobufConversions.ToJs(v.defaultValue, e);
            // A key is only created when its converted value is not undefined, so absent fields
            // become missing keys rather than keys holding undefined.
            if (!_defaultValue.IsUndefined()) o.Set("defaultValue", _defaultValue, true);

            JsValue _meta = JsValue.Undefined;
            _meta = ProtobufConversions.ToJs(v.meta, e);
            if (!_meta.IsUndefined()) o.Set("meta", _meta, true);

            JsValue _order = JsValue.Undefined;
            // Only a null order is skipped; an order of 0 is still written as the number 0.
            _order = v.order != null ? new JsNumber(v.order.Value) : JsValue.Undefined;
            if (!_order.IsUndefined()) o.Set("order", _order, true);

            return o;
        }

        /// <summary>
        /// Shape test only: it checks own properties and their JS types and never looks inside
        /// defaultValue or meta.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = (ObjectInstance)v;

            // A key present but set to undefined, as in { defaultValue: undefined }, fails here
            // because undefined is not an object.
            if (o.HasOwnProperty("defaultValue") && !o.Get("defaultValue").IsObject())
                return false;
            if (o.HasOwnProperty("meta") && !o.Get("meta").IsObject())
                return false;
            if (o.HasOwnProperty("order") && !o.Get("order").IsNumber())
                return false;
            return true;
        }

        public static ScriptedGeneratorVectorSubDependency FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;

            // JS null and primitives such as strings land here and throw; only undefined counts as
            // an absent dependency.
            if (!v.IsObject())
                throw new System.FormatException("Conversion from javascript to ScriptedGeneratorVectorSubDependency: Value must be an object.");

            var o = (ObjectInstance)v;
            var res = new ScriptedGeneratorVectorSubDependency();

            // A missing key sets the field to null explicitly; a present key, whatever its value,
            // goes to ProtobufConversions.
            if (!o.HasOwnProperty("defaultValue"))
                res.defaultValue = null;
            else
            {
                res.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.VectorPropertyValue>(o.Get("defaultValue"));
            }

            if (!o.HasOwnProperty("meta"))
                res.meta = null;
            else
            {
                res.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata>(o.Get("meta"));
            }

            // Unlike the two fields above, a missing order leaves res.order as constructed, and a
            // present non-number throws instead of being skipped.
            if (o.HasOwnProperty("order"))
            {
                JsValue ___temp_order = o.Get("order");
                if (!___temp_order.IsNumber())
                    throw new FormatException("Property 'order' for type 'ScriptedGeneratorVectorSubDependency' must be a Number.");
                res.order = ___temp_order.AsNumber();
            }
            return res;
        }
    }
}

//
// Auto-generated support for external JS API types
//
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Color variant: defaultValue converts as ColorPropertyValue and meta as
    /// ColorGeneratorMetadata.
    /// </summary>
    public static class ScriptedGeneratorColorSubDependency_AutoJsConversions {
        public static JsValue ToJs(this ScriptedGeneratorColorSubDependency v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;

            var o = new JsObject(e);

            JsValue _defaultValue = JsValue.Undefined;
            _defaultValue = ProtobufConversions.ToJs(v.defaultValue, e);
            if (!_defaultValue.IsUndefined()) o.Set("defaultValue", _defaultValue, true);

            JsValue _meta = JsValue.Undefined;
            _meta = ProtobufConversions.ToJs(v.meta, e);
            if (!_meta.IsUndefined()) o.Set("meta", _meta, true);

            JsValue _order = JsValue.Undefined;
            _order = v.order != null ? new JsNumber(v.order.Value) : JsValue.Undefined;
            if (!_order.IsUndefined()) o.Set("order", _order, true);

            return o;
        }

        /// <summary>
        /// Returns false for JS null and primitives without throwing, where FromJs throws for the
        /// same inputs.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = (ObjectInstance)v;

            if (o.HasOwnProperty("defaultValue") && !o.Get("defaultValue").IsObject())
                return false;
            if (o.HasOwnProperty("meta") && !o.Get("meta").IsObject())
                return false;
            if (o.HasOwnProperty("order") && !o.Get("order").IsNumber())
                return false;
            return true;
        }

        public static ScriptedGeneratorColorSubDependency FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;

            if (!v.IsObject())
                throw new System.FormatException("Conversion from javascript to ScriptedGeneratorColorSubDependency: Value must be an object.");

            var o = (ObjectInstance)v;
            var res = new ScriptedGeneratorColorSubDependency();

            if (!o.HasOwnProperty("defaultValue"))
                res.defaultValue = null;
            else
            {
                // Unlike JsIs, no object check happens here; whatever value the key holds is
                // passed on unchanged.
                res.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ColorPropertyValue>(o.Get("defaultValue"));
            }

            if (!o.HasOwnProperty("meta"))
                res.meta = null;
            else
            {
                res.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata>(o.Get("meta"));
            }

            if (o.HasOwnProperty("order"))
            {
                JsValue ___temp_order = o.Get("order");
                if (!___temp_order.IsNumber())
                    throw new FormatException("Property 'order' for type 'ScriptedGeneratorColorSubDependency' must be a Number.");
                // The JS number is a double cast to float, so an order of 0.1 is stored as the
                // nearest float and a magnitude beyond the float range becomes infinity.
                res.order = (float)___temp_order.AsNumber();
            }
            return res;
        }
    }
}

//
// Auto-generated support for external JS API types
//
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Boolean variant: defaultValue converts as BooleanPropertyValue and meta as
    /// BooleanGeneratorMetadata.
    /// </summary>
    public static class ScriptedGeneratorBooleanSubDependency_AutoJsConversions {
        public static JsValue ToJs(this ScriptedGeneratorBooleanSubDependency v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;

            var o = new JsObject(e);

            JsValue _defaultValue = JsValue.Undefined;
            // Whether the key appears depends only on ProtobufConversions.ToJs returning
            // undefined, including when defaultValue is null.
            _defaultValue = ProtobufConversions.ToJs(v.defaultValue, e);
            if (!_defaultValue.IsUndefined()) o.Set("defaultValue", _defaultValue, true);

            JsValue _meta = JsValue.Undefined;
            _meta = ProtobufConversions.ToJs(v.meta, e);
            if (!_meta.IsUndefined()) o.Set("meta", _meta, true);

            JsValue _order = JsValue.Undefined;
            _order = v.order != null ? new JsNumber(v.order.Value) : JsValue.Undefined;
            if (!_order.IsUndefined()) o.Set("order", _order, true);

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = (ObjectInstance)v;

            // The same three checks are made here as in every variant, so one accepted JS shape
            // fits all five types.
            if (o.HasOwnProperty("defaultValue") && !o.Get("defaultValue").IsObject())
                return false;
            if (o.HasOwnProperty("meta") && !o.Get("meta").IsObject())
                return false;
            if (o.HasOwnProperty("order") && !o.Get("order").IsNumber())
                return false;
            return true;
        }

        public static ScriptedGeneratorBooleanSubDependency FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;

            if (!v.IsObject())
                throw new System.FormatException("Conversion from javascript to ScriptedGeneratorBooleanSubDependency: Value must be an object.");

            var o = (ObjectInstance)v;
            var res = new ScriptedGeneratorBooleanSubDependency();

            if (!o.HasOwnProperty("defaultValue"))
                res.defaultValue = null;
            else
            {
                res.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.BooleanPropertyValue>(o.Get("defaultValue"));
            }

            if (!o.HasOwnProperty("meta"))
                res.meta = null;
            else
            {
                res.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata>(o.Get("meta"));
            }

            if (o.HasOwnProperty("order"))
            {
                JsValue ___temp_order = o.Get("order");
                if (!___temp_order.IsNumber())
                    throw new FormatException("Property 'order' for type 'ScriptedGeneratorBooleanSubDependency' must be a Number.");
                // The double is assigned as is, without the float narrowing of the color variant.
                res.order = ___temp_order.AsNumber();
            }
            return res;
        }
    }
}

//
// Auto-generated support for external JS API types
//
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// JSON variant: defaultValue converts as JsonPropertyValue and meta as JsonGeneratorMetadata,
    /// both through ProtobufConversions.
    /// </summary>
    public static class ScriptedGeneratorJsonSubDependency_AutoJsConversions {
        public static JsValue ToJs(this ScriptedGeneratorJsonSubDependency v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;

            var o = new JsObject(e);

            JsValue _defaultValue = JsValue.Undefined;
            _defaultValue = ProtobufConversions.ToJs(v.defaultValue, e);
            if (!_defaultValue.IsUndefined()) o.Set("defaultValue", _defaultValue, true);

            JsValue _meta = JsValue.Undefined;
            _meta = ProtobufConversions.ToJs(v.meta, e);
            if (!_meta.IsUndefined()) o.Set("meta", _meta, true);

            JsValue _order = JsValue.Undefined;
            _order = v.order != null ? new JsNumber(v.order.Value) : JsValue.Undefined;
            if (!_order.IsUndefined()) o.Set("order", _order, true);

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = (ObjectInstance)v;

            // defaultValue must be a JS object here as well, so a bare string or number default
            // fails the test.
            if (o.HasOwnProperty("defaultValue") && !o.Get("defaultValue").IsObject())
                return false;
            if (o.HasOwnProperty("meta") && !o.Get("meta").IsObject())
                return false;
            if (o.HasOwnProperty("order") && !o.Get("order").IsNumber())
                return false;
            return true;
        }

        public static ScriptedGeneratorJsonSubDependency FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;

            if (!v.IsObject())
                throw new System.FormatException("Conversion from javascript to ScriptedGeneratorJsonSubDependency: Value must be an object.");

            var o = (ObjectInstance)v;
            var res = new ScriptedGeneratorJsonSubDependency();

            if (!o.HasOwnProperty("defaultValue"))
                res.defaultValue = null;
            else
            {
                res.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.JsonPropertyValue>(o.Get("defaultValue"));
            }

            if (!o.HasOwnProperty("meta"))
                res.meta = null;
            else
            {
                res.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata>(o.Get("meta"));
            }

            // Example: { order: "3" } throws because a numeric string is not a Number, while {
            // order: 3 } sets order to 3.
            if (o.HasOwnProperty("order"))
            {
                JsValue ___temp_order = o.Get("order");
                if (!___temp_order.IsNumber())
                    throw new FormatException("Property 'order' for type 'ScriptedGeneratorJsonSubDependency' must be a Number.");
                res.order = ___temp_order.AsNumber();
            }
            return res;
        }
    }
}

//
// Auto-generated support for external JS API types
//
namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Transform variant: defaultValue converts as TransformSet and meta as
    /// TransformGeneratorMetadata.
    /// </summary>
    public static class ScriptedGeneratorTransformSubDependency_AutoJsConversions {
        public static JsValue ToJs(this ScriptedGeneratorTransformSubDependency v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;

            var o = new JsObject(e);

            JsValue _defaultValue = JsValue.Undefined;
            _defaultValue = ProtobufConversions.ToJs(v.defaultValue, e);
            if (!_defaultValue.IsUndefined()) o.Set("defaultValue", _defaultValue, true);

            JsValue _meta = JsValue.Undefined;
            _meta = ProtobufConversions.ToJs(v.meta, e);
            if (!_meta.IsUndefined()) o.Set("meta", _meta, true);

            JsValue _order = JsValue.Undefined;
            // order keeps the same key name and numeric form in every variant, so scripts read it
            // the same way whatever the dependency type.
            _order = v.order != null ? new JsNumber(v.order.Value) : JsValue.Undefined;
            if (!_order.IsUndefined()) o.Set("order", _order, true);

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;
            var o = (ObjectInstance)v;

            if (o.HasOwnProperty("defaultValue") && !o.Get("defaultValue").IsObject())
                return false;
            if (o.HasOwnProperty("meta") && !o.Get("meta").IsObject())
                return false;
            if (o.HasOwnProperty("order") && !o.Get("order").IsNumber())
                return false;
            return true;
        }

        /// <summary>
        /// Fields are read in the order defaultValue, meta, order, so a bad order throws only after
        /// the first two have been converted into a result that is then dropped.
        /// </summary>
        public static ScriptedGeneratorTransformSubDependency FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
                return null;

            if (!v.IsObject())
                throw new System.FormatException("Conversion from javascript to ScriptedGeneratorTransformSubDependency: Value must be an object.");

            var o = (ObjectInstance)v;
            var res = new ScriptedGeneratorTransformSubDependency();

            if (!o.HasOwnProperty("defaultValue"))
                res.defaultValue = null;
            else
            {
                res.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSet>(o.Get("defaultValue"));
            }

            if (!o.HasOwnProperty("meta"))
                res.meta = null;
            else
            {
                res.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata>(o.Get("meta"));
            }

            if (o.HasOwnProperty("order"))
            {
                JsValue ___temp_order = o.Get("order");
                if (!___temp_order.IsNumber())
                    throw new FormatException("Property 'order' for type 'ScriptedGeneratorTransformSubDependency' must be a Number.");
                res.order = ___temp_order.AsNumber();
            }
            // A fresh instance is returned on each call, and no result is cached.
            return res;
        }
    }
}
