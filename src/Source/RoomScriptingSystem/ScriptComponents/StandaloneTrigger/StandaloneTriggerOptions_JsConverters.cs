/*
 * Converts StandaloneTriggerOptions to and from Jint JavaScript objects. ToJs builds a plain
 * object and leaves out each key whose value is unset. JsIs only checks whether a value has the
 * right shape. FromJs reads back only the object's own properties and leaves absent fields at
 * their defaults. Boolean and string keys are coerced rather than checked, while delay and
 * cooldown must be numbers in both JsIs and FromJs.
 */
using global::Jint;
using global::Jint.Native;
using global::Jint.Native.Object;
using global::Jint.Runtime;
using Velletra.Comm.Prop;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger
{
    /// <summary>
    ///     Auto-Generated Javascript converter code for 
    ///     <see cref="StandaloneTriggerOptions" />
    /// </summary>
    public static class StandaloneTriggerOptions_AutoJsConversions
    {
        /// <summary>
        ///     Converts a C# <see cref="StandaloneTriggerOptions" /> into Javascript
        ///     <see cref="JsValue" />. This conversion is performed automatically when need for deserialization
        ///     (See <see cref="FromJs(JsValue, Engine)" />)
        /// </summary>
        public static JsValue ToJs(this StandaloneTriggerOptions v, Engine e)
        {
            // Null options become undefined, which FromJs maps back to null.
            if (v == null)
                return JsValue.Undefined;

            var js = new JsObject(e);
            {
                /*Type: PropertyId*/
                var jsActiveWhile = JsValue.Undefined;

                // The PropertyId conversion is delegated to PropertyIdConverters, and an undefined
                // result leaves the key off the object.
                jsActiveWhile = PropertyIdConverters.ToJs(v.activeWhile, e);

                if (!jsActiveWhile.IsUndefined())
                    js.Set("activeWhile", jsActiveWhile);
            }

            {
                /*Type: String*/
                var jsActiveWhileExpr = JsValue.Undefined;

                // A null expression is written as an empty string, so this key is always present
                // and a round trip through FromJs yields "" rather than null.
                jsActiveWhileExpr = v.activeWhileExpr ?? "";

                if (!jsActiveWhileExpr.IsUndefined())
                    js.Set("activeWhileExpr", jsActiveWhileExpr);
            }

            {
                /*Type: Nullable`1[System.Boolean] => Boolean*/
                var jsSynced = JsValue.Undefined;

                // An unset flag stays undefined and is omitted, so FromJs leaves the field null
                // and the reader's own default applies.
                jsSynced = v.synced.HasValue ? (v.synced.Value ? JsBoolean.True : JsBoolean.False) : JsValue.Undefined;

                if (!jsSynced.IsUndefined())
                    js.Set("synced", jsSynced);
            }

            {
                /*Type: Nullable`1[System.Single] => Single*/
                var jsDelay = JsValue.Undefined;

                // The float is widened to a double for the JS number, so 0.5f is written as 0.5.
                jsDelay = v.delay.HasValue ? v.delay.Value : JsValue.Undefined;

                if (!jsDelay.IsUndefined())
                    js.Set("delay", jsDelay);
            }

            {
                /*Type: Nullable`1[System.Single] => Single*/
                var jsCooldown = JsValue.Undefined;

                jsCooldown = v.cooldown.HasValue ? v.cooldown.Value : JsValue.Undefined;

                if (!jsCooldown.IsUndefined())
                    js.Set("cooldown", jsCooldown);
            }

            {
                /*Type: Nullable`1[System.Boolean] => Boolean*/
                var jsBuffered = JsValue.Undefined;

                jsBuffered = v.buffered.HasValue ? (v.buffered.Value ? JsBoolean.True : JsBoolean.False) : JsValue.Undefined;

                if (!jsBuffered.IsUndefined())
                    js.Set("buffered", jsBuffered);
            }

            {
                /*Type: Nullable`1[System.Boolean] => Boolean*/
                var jsReplaceExisting = JsValue.Undefined;

                jsReplaceExisting = v.replaceExisting.HasValue ? (v.replaceExisting.Value ? JsBoolean.True : JsBoolean.False) : JsValue.Undefined;

                if (!jsReplaceExisting.IsUndefined())
                    js.Set("replaceExisting", jsReplaceExisting);
            }

            return js;
        }

        /// <summary>
        ///   Returns true if this Javascript <see cref="JsValue" /> can be deserialized into a
        ///     <see cref="StandaloneTriggerOptions" /> object with the
        ///     <see cref="FromJs(JsValue, Engine)" /> method. This function does not perform actual serialization, instead it
        ///     simply determines
        ///     whether deserialization is possible or not.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            // Undefined is rejected here, although FromJs accepts it and returns null.
            if (v.IsUndefined())
                return false;

            if (!v.IsObject())
                return false;

            var jsObj = (ObjectInstance)v;

            // Only activeWhile, delay and cooldown are validated, because FromJs coerces the
            // boolean and string keys from any value. HasOwnProperty means inherited properties
            // are ignored.
            if (jsObj.HasOwnProperty("activeWhile") && !PropertyIdConverters.JsIs(jsObj.Get("activeWhile")))
                return false;

            if (jsObj.HasOwnProperty("delay") && !jsObj.Get("delay").IsNumber())
                return false;

            if (jsObj.HasOwnProperty("cooldown") && !jsObj.Get("cooldown").IsNumber())
                return false;

            return true;
        }

        /// <summary>
        ///     Parses a Javascript <see cref="JsValue" /> into a <see cref="StandaloneTriggerOptions" /> object.
        /// </summary>
        public static StandaloneTriggerOptions FromJs(JsValue v, Engine e)
        {
            // Undefined means the options are absent. A JS null is not an object, so it throws
            // below instead.
            if (v.IsUndefined())
                return null;

            if (!v.IsObject())
                throw new FormatException("Conversion from javascript to StandaloneTriggerOptions: Value must be an object.");

            var jsObj = (ObjectInstance)v;
            // Keys missing from the object leave the matching fields at their initial values.
            var retObj = new StandaloneTriggerOptions();

            if (jsObj.HasOwnProperty("activeWhile")) /*Type: PropertyId*/
                retObj.activeWhile = PropertyIdConverters.FromJs(jsObj.Get("activeWhile"));

            if (jsObj.HasOwnProperty("activeWhileExpr")) /*Type: String*/
                retObj.activeWhileExpr = jsObj.Get("activeWhileExpr").ToString();

            if (jsObj.HasOwnProperty("synced")) /*Type: Nullable`1[System.Boolean]*/
                retObj.synced = TypeConverter.ToBoolean(jsObj.Get("synced"));

            /*Type: Single*/
            if (jsObj.HasOwnProperty("delay"))
            {
                // Unlike the boolean keys, a non-number here is an error rather than a coercion,
                // which matches the checks in JsIs.
                if (!jsObj.Get("delay").IsNumber())
                    throw new FormatException("Property 'delay' for type 'StandaloneTriggerOptions' must be a Number.");
                // The double is narrowed to float, so extra precision is lost.
                retObj.delay = (float?)jsObj.Get("delay").AsNumber();
            }

            /*Type: Single*/
            if (jsObj.HasOwnProperty("cooldown"))
            {
                if (!jsObj.Get("cooldown").IsNumber())
                    throw new FormatException("Property 'cooldown' for type 'StandaloneTriggerOptions' must be a Number.");
                retObj.cooldown = (float?)jsObj.Get("cooldown").AsNumber();
            }

            if (jsObj.HasOwnProperty("buffered")) /*Type: Nullable`1[System.Boolean]*/
                retObj.buffered = TypeConverter.ToBoolean(jsObj.Get("buffered"));

            if (jsObj.HasOwnProperty("replaceExisting")) /*Type: Nullable`1[System.Boolean]*/
                retObj.replaceExisting = TypeConverter.ToBoolean(jsObj.Get("replaceExisting"));

            return retObj;
        }
    }
}
