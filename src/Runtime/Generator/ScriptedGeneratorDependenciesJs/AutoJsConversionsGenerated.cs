/*
 * Declares eight holder classes, each pairing a default value, a metadata object and an optional
 * numeric order for one kind of generator sub-dependency. It also converts the scalar, string and
 * link variants between C# objects and Jint JavaScript values. Each conversion class has three
 * static methods of the same shape: ToJs builds a plain JS object, JsIs tests a JS value against
 * that shape without throwing, and FromJs rebuilds the C# object. The nested defaultValue and meta
 * values go through ProtobufConversions in both directions, so their JS format is decided there. A
 * caller that must not throw can call JsIs first, since FromJs raises FormatException for a
 * non-object input or a non-numeric order, and JsIs reports both as false.
 */
using System;
using Jint;
using Jint.Native;
using System.Text.Json;


namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{

    /// <summary>
    /// All three properties may be null. ToJs leaves a null order out of the JS object instead of
    /// writing a value for it.
    /// </summary>
    [JsBindInterface]
    public class ScriptedGeneratorScalarSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata meta { get; set; }

        /// <summary>
        /// This is double? so a JS number, which AsNumber returns as a double, can be stored
        /// without narrowing.
        /// </summary>
        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorStringSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.StringPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorLinkSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.LinkPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorVectorSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.VectorPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorColorSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ColorPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata meta { get; set; }

        /// <summary>
        /// Unlike the other variants, order is float? here, so a double read from a JS number must
        /// be explicitly narrowed to fit this property.
        /// </summary>
        [JsBindProperty]
        public float? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorBooleanSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.BooleanPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorJsonSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.JsonPropertyValue defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

    [JsBindInterface]
    public class ScriptedGeneratorTransformSubDependency
    {
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.TransformSet defaultValue { get; set; }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata meta { get; set; }

        [JsBindProperty]
        public double? order { get; set; }
    }

}

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// The three methods must agree on key names; renaming a key in one method and not the others
    /// breaks the round trip between C# and JS.
    /// </summary>
    public static class ScriptedGeneratorScalarSubDependency_AutoJsConversions
    {
        /// <summary>
        /// A null instance returns undefined, so a missing sub-dependency vanishes on the JS side
        /// instead of becoming an empty object. Each field is converted in its own block, and its
        /// key is written only when the result is not undefined.
        /// </summary>
        public static Jint.Native.JsValue ToJs(this Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorScalarSubDependency v, Jint.Engine e)
        {
            if (v == null)
              return Jint.Native.JsValue.Undefined;

            Jint.Native.JsObject obj = new Jint.Native.JsObject(e);
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                // Whether a null defaultValue yields undefined, and so no key, depends on
                // ProtobufConversions.ToJs; this block only skips the key when the result is
                // undefined.
                jsVal = ProtobufConversions.ToJs(v.defaultValue, e);
                if (!jsVal.IsUndefined())
                    obj.Set("defaultValue", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = ProtobufConversions.ToJs(v.meta, e);
                if (!jsVal.IsUndefined())
                    obj.Set("meta", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                // A null order becomes undefined and adds no key. An order of 2.5 becomes the JS
                // number 2.5.
                jsVal = v.order != null ? new Jint.Native.JsNumber(v.order.Value) : Jint.Native.JsValue.Undefined;
                if (!jsVal.IsUndefined())
                    obj.Set("order", jsVal, true);
            }
            return obj;
        }

        /// <summary>
        /// Returns false for undefined and for any non-object such as a number or string. Absent
        /// keys are accepted, so an empty object {} returns true.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();

            // Presence is tested with HasOwnProperty, not by value. An own key holding undefined
            // therefore counts as present and fails the object check, while inherited keys are
            // ignored.
            if (obj.HasOwnProperty("defaultValue"))
                if (!obj.Get("defaultValue").IsObject())
                    return false;
            if (obj.HasOwnProperty("meta"))
                if (!obj.Get("meta").IsObject())
                    return false;
            // For example, {order: "2"} returns false here because a string is not a number, even
            // though it looks numeric.
            if (obj.HasOwnProperty("order"))
                if (!obj.Get("order").IsNumber())
                    return false;

            return true;
        }

        /// <summary>
        /// Undefined maps back to null, mirroring ToJs, so a null instance survives a round trip.
        /// Any other non-object throws FormatException instead of returning null.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorScalarSubDependency FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if (v.IsUndefined())
                return null;
            if (!v.IsObject())
                throw new FormatException("Conversion from javascript to ScriptedGeneratorScalarSubDependency: Value must be an object.");

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();
            Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorScalarSubDependency newObj = new Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorScalarSubDependency();
            {
                // An absent key gives null, which matches ToJs omitting the key, so a null field
                // comes back as null.
                if (!obj.HasOwnProperty("defaultValue"))
                    newObj.defaultValue = null;
                else
                    newObj.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue>(obj.Get("defaultValue"));
            }
            {
                if (!obj.HasOwnProperty("meta"))
                    newObj.meta = null;
                else
                    newObj.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata>(obj.Get("meta"));
            }
            {
                // When the key is absent, order is not assigned and keeps its default of null.
                // {order: 2} yields 2.0, while {order: "2"} throws with the message below.
                if (obj.HasOwnProperty("order")) {
                    if (!obj.Get("order").IsNumber())
                        throw new FormatException("Property 'order' for type 'ScriptedGeneratorScalarSubDependency' must be a Number.");
                    // AsNumber returns a double, which fits the double? property directly.
                    newObj.order = obj.Get("order").AsNumber();
                }
            }
            return newObj;
        }

    }
}

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Behaves like the scalar conversions above; only the nested types passed to
    /// ProtobufConversions and the names in the exception messages differ.
    /// </summary>
    public static class ScriptedGeneratorStringSubDependency_AutoJsConversions
    {
        /// <summary>
        /// Returns undefined for null. Keys whose converted value is undefined are left off, so the
        /// JS object holds only the fields that produced a value.
        /// </summary>
        public static Jint.Native.JsValue ToJs(this Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorStringSubDependency v, Jint.Engine e)
        {
            if (v == null)
              return Jint.Native.JsValue.Undefined;

            Jint.Native.JsObject obj = new Jint.Native.JsObject(e);
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = ProtobufConversions.ToJs(v.defaultValue, e);
                if (!jsVal.IsUndefined())
                    obj.Set("defaultValue", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = ProtobufConversions.ToJs(v.meta, e);
                if (!jsVal.IsUndefined())
                    obj.Set("meta", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                // If order is 0 it is still written, because the test is against null and not
                // against zero.
                jsVal = v.order != null ? new Jint.Native.JsNumber(v.order.Value) : Jint.Native.JsValue.Undefined;
                if (!jsVal.IsUndefined())
                    obj.Set("order", jsVal, true);
            }
            return obj;
        }

        /// <summary>
        /// This only tests the shape: defaultValue and meta must be objects and order must be a
        /// number when present, and absent keys pass.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();

            if (obj.HasOwnProperty("defaultValue"))
                if (!obj.Get("defaultValue").IsObject())
                    return false;
            if (obj.HasOwnProperty("meta"))
                if (!obj.Get("meta").IsObject())
                    return false;
            if (obj.HasOwnProperty("order"))
                if (!obj.Get("order").IsNumber())
                    return false;

            return true;
        }

        /// <summary>
        /// The Engine argument is not read here; only the input value decides the result.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorStringSubDependency FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if (v.IsUndefined())
                return null;
            // A JS null does not take the undefined branch above, so it reaches this check rather
            // than returning null.
            if (!v.IsObject())
                throw new FormatException("Conversion from javascript to ScriptedGeneratorStringSubDependency: Value must be an object.");

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();
            Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorStringSubDependency newObj = new Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorStringSubDependency();
            {
                if (!obj.HasOwnProperty("defaultValue"))
                    newObj.defaultValue = null;
                else
                    newObj.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.StringPropertyValue>(obj.Get("defaultValue"));
            }
            {
                if (!obj.HasOwnProperty("meta"))
                    newObj.meta = null;
                else
                    newObj.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata>(obj.Get("meta"));
            }
            {
                if (obj.HasOwnProperty("order")) {
                    // The order key is checked before it is read so that a bad type gives a named
                    // FormatException instead of a conversion error from AsNumber.
                    if (!obj.Get("order").IsNumber())
                        throw new FormatException("Property 'order' for type 'ScriptedGeneratorStringSubDependency' must be a Number.");
                    newObj.order = obj.Get("order").AsNumber();
                }
            }
            return newObj;
        }

    }
}

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Same layout as the scalar and string conversions, bound to the link property value and link
    /// metadata types.
    /// </summary>
    public static class ScriptedGeneratorLinkSubDependency_AutoJsConversions
    {
        /// <summary>
        /// The resulting object has at most three keys: defaultValue, meta and order.
        /// </summary>
        public static Jint.Native.JsValue ToJs(this Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorLinkSubDependency v, Jint.Engine e)
        {
            if (v == null)
              return Jint.Native.JsValue.Undefined;

            Jint.Native.JsObject obj = new Jint.Native.JsObject(e);
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = ProtobufConversions.ToJs(v.defaultValue, e);
                if (!jsVal.IsUndefined())
                    obj.Set("defaultValue", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = ProtobufConversions.ToJs(v.meta, e);
                if (!jsVal.IsUndefined())
                    obj.Set("meta", jsVal, true);
            }
            {
                Jint.Native.JsValue jsVal = Jint.Native.JsValue.Undefined;
                jsVal = v.order != null ? new Jint.Native.JsNumber(v.order.Value) : Jint.Native.JsValue.Undefined;
                if (!jsVal.IsUndefined())
                    obj.Set("order", jsVal, true);
            }
            return obj;
        }

        /// <summary>
        /// A caller can use this to decide whether FromJs will accept the value. It rejects
        /// undefined, non-objects and a non-numeric order, which are the cases where FromJs returns
        /// null or throws here.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if (v.IsUndefined())
                return false;
            if (!v.IsObject())
                return false;

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();

            if (obj.HasOwnProperty("defaultValue"))
                if (!obj.Get("defaultValue").IsObject())
                    return false;
            if (obj.HasOwnProperty("meta"))
                if (!obj.Get("meta").IsObject())
                    return false;
            if (obj.HasOwnProperty("order"))
                if (!obj.Get("order").IsNumber())
                    return false;

            return true;
        }

        /// <summary>
        /// Nested values are passed to ProtobufConversions.FromJs without a local type check, so
        /// any error from a wrong nested shape comes from that call.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorLinkSubDependency FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if (v.IsUndefined())
                return null;
            if (!v.IsObject())
                throw new FormatException("Conversion from javascript to ScriptedGeneratorLinkSubDependency: Value must be an object.");

            Jint.Native.Object.ObjectInstance obj = v.As<Jint.Native.Object.ObjectInstance>();
            Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorLinkSubDependency newObj = new Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator.ScriptedGeneratorLinkSubDependency();
            {
                // Checking for the key, instead of reading it and testing for undefined, keeps an
                // absent key separate from one that is present.
                if (!obj.HasOwnProperty("defaultValue"))
                    newObj.defaultValue = null;
                else
                    newObj.defaultValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.LinkPropertyValue>(obj.Get("defaultValue"));
            }
            {
                if (!obj.HasOwnProperty("meta"))
                    newObj.meta = null;
                else
                    newObj.meta = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata>(obj.Get("meta"));
            }
            {
                // Unlike defaultValue and meta, order is validated here before it is stored.
                if (obj.HasOwnProperty("order")) {
                    if (!obj.Get("order").IsNumber())
                        throw new FormatException("Property 'order' for type 'ScriptedGeneratorLinkSubDependency' must be a Number.");
                    newObj.order = obj.Get("order").AsNumber();
                }
            }
            // The new object is fully built at this point. Fields with no matching key stay null.
            return newObj;
        }

    }
}
