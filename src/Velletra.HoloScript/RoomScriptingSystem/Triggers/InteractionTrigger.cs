/*
 * Converts trigger settings and trigger event payloads between C# objects and Jint JavaScript
 * values, with one static class per type that offers the same three operations. ToJs builds a new
 * JS object on the given engine and copies each field that has a value, leaving out nullable
 * fields that have none so scripts see them as missing keys. JsIs is a non-throwing shape test
 * that checks required keys and the types of number, array and nested-object fields. FromJs
 * rebuilds the C# object, returns null for undefined, and throws FormatException on a non-object,
 * a missing required key, or a wrongly typed number or array field. Event converters reuse the
 * trigger converters for their nested trigger and hand other nested values to the converters in
 * the data and property-id namespaces; no state is kept between calls.
 */
namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    using Velletra.Comm.Prop;
    using Velletra.HoloScript.Runtime.Data;
    using Jint;
    using Jint.Native;
    using Jint.Native.Object;
    using System;

    /// <summary>
    /// Maps InteractionTrigger to and from a JS object with the keys interactionType,
    /// enable2dInteractions, enableXrInteractions and hoverDuration; interactionType is the only
    /// key a script must supply.
    /// </summary>
    public static class InteractionTrigger_AutoJsConversions
    {
        /// <summary>
        /// Returns undefined for a null trigger, which lets a parent converter leave the property
        /// out; otherwise it fills a new object in field order. A nullable field with no value is
        /// omitted rather than written as null, so hasOwnProperty reports false for it in script.
        /// </summary>
        public static Jint.Native.JsValue ToJs(this InteractionTrigger v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsInteractionType = Jint.Native.JsValue.Undefined;
            // A null interactionType becomes the empty string, so this key is always written;
            // converting the result back with FromJs then yields "" rather than null.
            jsInteractionType = new Jint.Native.JsString(v.interactionType ?? "");
            if ((jsInteractionType.IsUndefined() != true))
            {
                jsResult.Set("interactionType", jsInteractionType, true);
            }
            Jint.Native.JsValue jsEnable2dInteractions = Jint.Native.JsValue.Undefined;
            // Maps a nullable bool to three outcomes: no value gives undefined and the key is
            // skipped, false writes JsBoolean.False and true writes JsBoolean.True. Example:
            // enable2dInteractions = null leaves the key off, while false writes
            // enable2dInteractions: false.
            jsEnable2dInteractions = (Jint.Native.JsValue)(((v.enable2dInteractions.HasValue != true) ? Jint.Native.JsValue.Undefined : ((v.enable2dInteractions.Value == false) ? Jint.Native.JsBoolean.False : Jint.Native.JsBoolean.True)));
            if ((jsEnable2dInteractions.IsUndefined() != true))
            {
                jsResult.Set("enable2dInteractions", jsEnable2dInteractions, true);
            }
            Jint.Native.JsValue jsEnableXrInteractions = Jint.Native.JsValue.Undefined;
            jsEnableXrInteractions = (Jint.Native.JsValue)(((v.enableXrInteractions.HasValue != true) ? Jint.Native.JsValue.Undefined : ((v.enableXrInteractions.Value == false) ? Jint.Native.JsBoolean.False : Jint.Native.JsBoolean.True)));
            if ((jsEnableXrInteractions.IsUndefined() != true))
            {
                jsResult.Set("enableXrInteractions", jsEnableXrInteractions, true);
            }
            Jint.Native.JsValue jsHoverDuration = Jint.Native.JsValue.Undefined;
            // hoverDuration is wrapped as a JS number without the double cast that the float
            // fields in this file use; a null value leaves the key out.
            jsHoverDuration = (v.hoverDuration.HasValue ?
                (Jint.Native.JsValue)(new Jint.Native.JsNumber(v.hoverDuration.Value)) :
                Jint.Native.JsValue.Undefined);
            if ((jsHoverDuration.IsUndefined() != true))
            {
                jsResult.Set("hoverDuration", jsHoverDuration, true);
            }
            return jsResult;
        }

        /// <summary>
        /// Answers false for undefined, for JS null or any other non-object, when interactionType
        /// is not an own property, or when hoverDuration is present but not a number. The two
        /// boolean keys are not inspected because FromJs accepts any value for them.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            // HasOwnProperty ignores the prototype chain, so an interactionType inherited from a
            // prototype does not count as present here or in FromJs.
            if ((jsObj.HasOwnProperty("interactionType") != true))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("hoverDuration") == true) && (jsObj.Get("hoverDuration").IsNumber() != true)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for undefined, mirroring ToJs, and throws FormatException for any other
        /// non-object, including JS null, for which IsObject is false. Keys that are absent leave
        /// the defaults of a newly constructed InteractionTrigger in place.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to InteractionTrigger: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger csInteractionTrigger = new Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger();
            // The required key is checked after the instance is created, so a failure discards the
            // partly built object and nothing is returned.
            if ((jsObj.HasOwnProperty("interactionType") != true))
            {
                throw new FormatException("Conversion from javascript to InteractionTrigger: Required property \'"
                                + ("interactionType"
                                + "\' is not present."));
            }
            // ToString is applied without a type check, so a non-string interactionType, such as a
            // number, is accepted and stored as the text ToString gives for it.
            csInteractionTrigger.interactionType = jsObj.Get("interactionType").ToString();
            if ((jsObj.HasOwnProperty("enable2dInteractions") == true))
            {
                // TypeConverter.ToBoolean applies JavaScript truthiness instead of requiring a
                // boolean: 0, NaN, "", null and undefined give false and anything else gives true,
                // so the string "false" sets the flag to true. enableXrInteractions below is
                // coerced the same way.
                csInteractionTrigger.enable2dInteractions = Jint.Runtime.TypeConverter.ToBoolean(jsObj.Get("enable2dInteractions"));
            }
            if ((jsObj.HasOwnProperty("enableXrInteractions") == true))
            {
                csInteractionTrigger.enableXrInteractions = Jint.Runtime.TypeConverter.ToBoolean(jsObj.Get("enableXrInteractions"));
            }
            if ((jsObj.HasOwnProperty("hoverDuration") == true))
            {
                Jint.Native.JsValue jsHoverDuration = jsObj.Get("hoverDuration");
                // Unlike the flags, numbers are not coerced: a numeric string such as "2" is
                // rejected with FormatException instead of being parsed.
                if ((jsHoverDuration.IsNumber() != true))
                {
                    throw new FormatException("Property \'hoverDuration\' for type \'InteractionTrigger\' must be a Number.");
                }
                csInteractionTrigger.hoverDuration = jsHoverDuration.AsNumber();
            }
            return csInteractionTrigger;
        }
    }

    /// <summary>
    /// Maps InteractionTriggerEvent to and from a JS object that holds the trigger settings, the
    /// ray intersection, the interactor type and the modifier state; interactorType is the only
    /// required key.
    /// </summary>
    public static class InteractionTriggerEvent_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this InteractionTriggerEvent v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsTrigger = Jint.Native.JsValue.Undefined;
            // This resolves to the InteractionTrigger extension method above. Because it is an
            // extension method it can be called on a null trigger, and it then returns undefined,
            // so the trigger key is left off.
            jsTrigger = v.trigger.ToJs(e);
            if ((jsTrigger.IsUndefined() != true))
            {
                jsResult.Set("trigger", jsTrigger, true);
            }
            Jint.Native.JsValue jsIntersection = Jint.Native.JsValue.Undefined;
            // intersection and modifiers are delegated to converters in the runtime data
            // namespace, and each key is written only when its converter returns something other
            // than undefined.
            jsIntersection = Velletra.HoloScript.Runtime.Data.RayIntersection_AutoJsConversions.ToJs(v.intersection, e);
            if ((jsIntersection.IsUndefined() != true))
            {
                jsResult.Set("intersection", jsIntersection, true);
            }
            Jint.Native.JsValue jsInteractorType = Jint.Native.JsValue.Undefined;
            // interactorType is always written, with null becoming the empty string.
            jsInteractorType = new Jint.Native.JsString(v.interactorType ?? "");
            if ((jsInteractorType.IsUndefined() != true))
            {
                jsResult.Set("interactorType", jsInteractorType, true);
            }
            Jint.Native.JsValue jsModifiers = Jint.Native.JsValue.Undefined;
            jsModifiers = Velletra.HoloScript.Runtime.Data.InteractorModifierState_AutoJsConversions.ToJs(v.modifiers, e);
            if ((jsModifiers.IsUndefined() != true))
            {
                jsResult.Set("modifiers", jsModifiers, true);
            }
            return jsResult;
        }

        /// <summary>
        /// Checks the nested trigger, intersection and modifiers through their own JsIs tests, but
        /// only when the key is present, so a missing nested key passes. Example: { interactorType:
        /// "x", trigger: {} } gives false because the nested trigger lacks interactionType.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            if (((jsObj.HasOwnProperty("trigger") == true) && (InteractionTrigger_AutoJsConversions.JsIs(jsObj.Get("trigger")) != true)))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("intersection") == true) && (Velletra.HoloScript.Runtime.Data.RayIntersection_AutoJsConversions.JsIs(jsObj.Get("intersection")) != true)))
            {
                return false;
            }
            if ((jsObj.HasOwnProperty("interactorType") != true))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("modifiers") == true) && (Velletra.HoloScript.Runtime.Data.InteractorModifierState_AutoJsConversions.JsIs(jsObj.Get("modifiers")) != true)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the event key by key, and absent optional keys leave the field at its default.
        /// Nested values go through the matching FromJs, so a malformed trigger, such as one
        /// without interactionType, throws its FormatException out of this method.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTriggerEvent FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to InteractionTriggerEvent: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTriggerEvent csInteractionTriggerEvent = new Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTriggerEvent();
            if ((jsObj.HasOwnProperty("trigger") == true))
            {
                // An explicit trigger: undefined passes HasOwnProperty, and the nested FromJs then
                // returns null, so the field ends up null as it would if the key were missing.
                csInteractionTriggerEvent.trigger = Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger_AutoJsConversions.FromJs(jsObj.Get("trigger"), e);
            }
            if ((jsObj.HasOwnProperty("intersection") == true))
            {
                csInteractionTriggerEvent.intersection = Velletra.HoloScript.Runtime.Data.RayIntersection_AutoJsConversions.FromJs(jsObj.Get("intersection"), e);
            }
            // The required key is checked only after trigger and intersection have been converted,
            // so an exception from a malformed nested value surfaces before a missing
            // interactorType is reported.
            if ((jsObj.HasOwnProperty("interactorType") != true))
            {
                throw new FormatException("Conversion from javascript to InteractionTriggerEvent: Required property \'"
                                + ("interactorType"
                                + "\' is not present."));
            }
            csInteractionTriggerEvent.interactorType = jsObj.Get("interactorType").ToString();
            if ((jsObj.HasOwnProperty("modifiers") == true))
            {
                csInteractionTriggerEvent.modifiers = Velletra.HoloScript.Runtime.Data.InteractorModifierState_AutoJsConversions.FromJs(jsObj.Get("modifiers"), e);
            }
            return csInteractionTriggerEvent;
        }
    }

    /// <summary>
    /// Maps IntersectionTrigger to and from a JS object with a required mode string and two
    /// optional numbers, requiredTime and distanceModifier, that are held as floats on the C# side.
    /// </summary>
    public static class IntersectionTrigger_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this IntersectionTrigger v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsMode = Jint.Native.JsValue.Undefined;
            jsMode = new Jint.Native.JsString(v.mode ?? "");
            if ((jsMode.IsUndefined() != true))
            {
                jsResult.Set("mode", jsMode, true);
            }
            Jint.Native.JsValue jsRequiredTime = Jint.Native.JsValue.Undefined;
            // The float is widened to double for the JS number. Widening is exact, but the script
            // sees the float's rounding: 0.1f arrives as 0.10000000149011612. distanceModifier
            // below is widened the same way.
            jsRequiredTime = (v.requiredTime.HasValue ?
                (Jint.Native.JsValue)(new Jint.Native.JsNumber((double)v.requiredTime.Value)) :
                Jint.Native.JsValue.Undefined);
            if ((jsRequiredTime.IsUndefined() != true))
            {
                jsResult.Set("requiredTime", jsRequiredTime, true);
            }
            Jint.Native.JsValue jsDistanceModifier = Jint.Native.JsValue.Undefined;
            jsDistanceModifier = (v.distanceModifier.HasValue ?
                (Jint.Native.JsValue)(new Jint.Native.JsNumber((double)v.distanceModifier.Value)) :
                Jint.Native.JsValue.Undefined);
            if ((jsDistanceModifier.IsUndefined() != true))
            {
                jsResult.Set("distanceModifier", jsDistanceModifier, true);
            }
            return jsResult;
        }

        /// <summary>
        /// Fails on a non-object, a missing mode, or a requiredTime or distanceModifier that is
        /// present but not a number; NaN and Infinity still count as numbers here.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            if ((jsObj.HasOwnProperty("mode") != true))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("requiredTime") == true) && (jsObj.Get("requiredTime").IsNumber() != true)))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("distanceModifier") == true) && (jsObj.Get("distanceModifier").IsNumber() != true)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Follows the same contract as the other FromJs methods: null for undefined, and
        /// FormatException for other non-objects, a missing mode or a non-number optional field.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to IntersectionTrigger: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger csIntersectionTrigger = new Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger();
            if ((jsObj.HasOwnProperty("mode") != true))
            {
                throw new FormatException("Conversion from javascript to IntersectionTrigger: Required property \'"
                                + ("mode"
                                + "\' is not present."));
            }
            csIntersectionTrigger.mode = jsObj.Get("mode").ToString();
            if ((jsObj.HasOwnProperty("requiredTime") == true))
            {
                Jint.Native.JsValue jsRequiredTime = jsObj.Get("requiredTime");
                if ((jsRequiredTime.IsNumber() != true))
                {
                    throw new FormatException("Property \'requiredTime\' for type \'IntersectionTrigger\' must be a Number.");
                }
                // Narrowing to float can lose precision or range: 0.1 becomes the nearest float,
                // and a magnitude above about 3.4e38, such as 1e39, becomes float infinity without
                // any error. distanceModifier below is narrowed the same way.
                csIntersectionTrigger.requiredTime = ((float)(jsRequiredTime.AsNumber()));
            }
            if ((jsObj.HasOwnProperty("distanceModifier") == true))
            {
                Jint.Native.JsValue jsDistanceModifier = jsObj.Get("distanceModifier");
                if ((jsDistanceModifier.IsNumber() != true))
                {
                    throw new FormatException("Property \'distanceModifier\' for type \'IntersectionTrigger\' must be a Number.");
                }
                csIntersectionTrigger.distanceModifier = ((float)(jsDistanceModifier.AsNumber()));
            }
            return csIntersectionTrigger;
        }
    }

    /// <summary>
    /// Maps IntersectionTriggerEvent to and from a JS object holding the trigger, two collections
    /// of property ids and an optional closest distance; none of its keys is required.
    /// </summary>
    public static class IntersectionTriggerEvent_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this IntersectionTriggerEvent v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsTrigger = Jint.Native.JsValue.Undefined;
            jsTrigger = v.trigger.ToJs(e);
            if ((jsTrigger.IsUndefined() != true))
            {
                jsResult.Set("trigger", jsTrigger, true);
            }
            Jint.Native.JsValue jsIntersectorsA = Jint.Native.JsValue.Undefined;
            // A null collection is written as an empty JS array, not left out, so scripts can
            // always iterate intersectorsA. Each element goes through PropertyIdConverters.ToJs,
            // and ToArray materialises the results before the array is constructed. In a round
            // trip, a null collection comes back from FromJs as an empty C# array, not null.
            jsIntersectorsA = ((v.intersectorsA != null) ?
                e.Intrinsics.Array.Construct(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(v.intersectorsA, (i) => Velletra.Comm.Prop.PropertyIdConverters.ToJs(i, e)))) :
                e.Intrinsics.Array.Construct(0));
            if ((jsIntersectorsA.IsUndefined() != true))
            {
                jsResult.Set("intersectorsA", jsIntersectorsA, true);
            }
            Jint.Native.JsValue jsIntersectorsB = Jint.Native.JsValue.Undefined;
            // intersectorsB gets the same handling: null becomes [], and each element goes through
            // PropertyIdConverters.ToJs.
            jsIntersectorsB = ((v.intersectorsB != null) ?
                e.Intrinsics.Array.Construct(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(v.intersectorsB, (i) => Velletra.Comm.Prop.PropertyIdConverters.ToJs(i, e)))) :
                e.Intrinsics.Array.Construct(0));
            if ((jsIntersectorsB.IsUndefined() != true))
            {
                jsResult.Set("intersectorsB", jsIntersectorsB, true);
            }
            Jint.Native.JsValue jsClosestDistance = Jint.Native.JsValue.Undefined;
            jsClosestDistance = (v.closestDistance.HasValue ?
                (Jint.Native.JsValue)(new Jint.Native.JsNumber((double)v.closestDistance.Value)) :
                Jint.Native.JsValue.Undefined);
            if ((jsClosestDistance.IsUndefined() != true))
            {
                jsResult.Set("closestDistance", jsClosestDistance, true);
            }
            return jsResult;
        }

        /// <summary>
        /// For intersectorsA and intersectorsB this only checks that a present key holds an array.
        /// The elements are not examined, so whether each item is a valid property id is settled
        /// only when FromJs converts it.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            // A present trigger must itself pass the IntersectionTrigger test, so it needs a mode
            // key.
            if (((jsObj.HasOwnProperty("trigger") == true) && (IntersectionTrigger_AutoJsConversions.JsIs(jsObj.Get("trigger")) != true)))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("intersectorsA") == true) && (jsObj.Get("intersectorsA").IsArray() != true)))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("intersectorsB") == true) && (jsObj.Get("intersectorsB").IsArray() != true)))
            {
                return false;
            }
            if (((jsObj.HasOwnProperty("closestDistance") == true) && (jsObj.Get("closestDistance").IsNumber() != true)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the keys in the order trigger, intersectorsA, intersectorsB, closestDistance,
        /// so the first key that fails decides which exception is thrown.
        /// </summary>
        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTriggerEvent FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to IntersectionTriggerEvent: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTriggerEvent csIntersectionTriggerEvent = new Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTriggerEvent();
            if ((jsObj.HasOwnProperty("trigger") == true))
            {
                csIntersectionTriggerEvent.trigger = Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger_AutoJsConversions.FromJs(jsObj.Get("trigger"), e);
            }
            // A missing key sets the field to null explicitly, while an empty JS array yields an
            // empty C# array, so null and zero length stay distinct after conversion.
            if ((jsObj.HasOwnProperty("intersectorsA") != true))
            {
                csIntersectionTriggerEvent.intersectorsA = null;
            }
            else
            {
                Jint.Native.JsValue jsIntersectorsA = jsObj.Get("intersectorsA");
                if ((jsIntersectorsA.IsArray() != true))
                {
                    throw new FormatException("Property \'intersectorsA\' for type \'IntersectionTriggerEvent\' must be an Array.");
                }
                Jint.Native.JsArray jsIntersectorsAArray = jsIntersectorsA.AsArray();
                // Length is a uint. The cast to int sizes the C# array, and the loop bound reads
                // the same length, so each index from 0 to Length-1 is filled. Example: a
                // three-element array gives a PropertyId[3] filled at 0, 1 and 2, and an empty
                // array gives PropertyId[0].
                Velletra.Comm.Prop.PropertyId[] csIntersectorsArray = new Velletra.Comm.Prop.PropertyId[((int)(jsIntersectorsAArray.Length))];
                for (int i = 0; (i < ((long)(((ulong)(jsIntersectorsAArray.Length))))); i = (i + 1))
                {
                    // A hole in a sparse array reads as undefined and is passed to
                    // PropertyIdConverters.FromJs as it is; how that converter handles undefined
                    // or a non-id element decides whether this method throws.
                    Velletra.Comm.Prop.PropertyId csIntersectorsAItem = Velletra.Comm.Prop.PropertyIdConverters.FromJs(jsIntersectorsAArray.Get(i));
                    csIntersectorsArray[i] = csIntersectorsAItem;
                }
                csIntersectionTriggerEvent.intersectorsA = csIntersectorsArray;
            }
            if ((jsObj.HasOwnProperty("intersectorsB") != true))
            {
                csIntersectionTriggerEvent.intersectorsB = null;
            }
            else
            {
                // Repeats the intersectorsA steps with its own newly allocated array, so the two
                // fields never share storage.
                Jint.Native.JsValue jsIntersectorsB = jsObj.Get("intersectorsB");
                if ((jsIntersectorsB.IsArray() != true))
                {
                    throw new FormatException("Property \'intersectorsB\' for type \'IntersectionTriggerEvent\' must be an Array.");
                }
                Jint.Native.JsArray jsIntersectorsBArray = jsIntersectorsB.AsArray();
                Velletra.Comm.Prop.PropertyId[] csIntersectorsArray = new Velletra.Comm.Prop.PropertyId[((int)(jsIntersectorsBArray.Length))];
                for (int i = 0; (i < ((long)(((ulong)(jsIntersectorsBArray.Length))))); i = (i + 1))
                {
                    Velletra.Comm.Prop.PropertyId csIntersectorsBItem = Velletra.Comm.Prop.PropertyIdConverters.FromJs(jsIntersectorsBArray.Get(i));
                    csIntersectorsArray[i] = csIntersectorsBItem;
                }
                csIntersectionTriggerEvent.intersectorsB = csIntersectorsArray;
            }
            if ((jsObj.HasOwnProperty("closestDistance") == true))
            {
                Jint.Native.JsValue jsClosestDistance = jsObj.Get("closestDistance");
                if ((jsClosestDistance.IsNumber() != true))
                {
                    throw new FormatException("Property \'closestDistance\' for type \'IntersectionTriggerEvent\' must be a Number.");
                }
                // closestDistance is narrowed to float like requiredTime, with the same loss of
                // precision and range.
                csIntersectionTriggerEvent.closestDistance = ((float)(jsClosestDistance.AsNumber()));
            }
            return csIntersectionTriggerEvent;
        }
    }

    /// <summary>
    /// PropertyValueTrigger carries no fields across: ToJs yields an empty object, JsIs accepts any
    /// object and FromJs returns a default instance, so every key a script sets on it is ignored.
    /// </summary>
    public static class PropertyValueTrigger_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this PropertyValueTrigger v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            return jsResult;
        }

        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            return true;
        }

        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTrigger FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to PropertyValueTrigger: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTrigger csPropertyValueTrigger = new Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTrigger();
            return csPropertyValueTrigger;
        }
    }

    /// <summary>
    /// Maps PropertyValueTriggerEvent to and from a JS object. value and previousValue are held as
    /// raw JsValue on the C# side and pass through without conversion, and error is the only
    /// required key.
    /// </summary>
    public static class PropertyValueTriggerEvent_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this PropertyValueTriggerEvent v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsPropertyId = Jint.Native.JsValue.Undefined;
            // propertyId is delegated to PropertyIdConverters.ToJs, and the key is written only
            // when the result is not undefined.
            jsPropertyId = Velletra.Comm.Prop.PropertyIdConverters.ToJs(v.propertyId, e);
            if ((jsPropertyId.IsUndefined() != true))
            {
                jsResult.Set("propertyId", jsPropertyId, true);
            }
            Jint.Native.JsValue jsValue = Jint.Native.JsValue.Undefined;
            // The stored JsValue is placed on the result object as it is. A C# null and a JS
            // undefined are both left out, while JS null is a real value and is written, so value:
            // null survives a round trip but value: undefined does not; previousValue below
            // follows the same rule.
            jsValue = ((v.value != null) ? v.value : Jint.Native.JsValue.Undefined);
            if ((jsValue.IsUndefined() != true))
            {
                jsResult.Set("value", jsValue, true);
            }
            Jint.Native.JsValue jsPreviousValue = Jint.Native.JsValue.Undefined;
            jsPreviousValue = ((v.previousValue != null) ? v.previousValue : Jint.Native.JsValue.Undefined);
            if ((jsPreviousValue.IsUndefined() != true))
            {
                jsResult.Set("previousValue", jsPreviousValue, true);
            }
            Jint.Native.JsValue jsError = Jint.Native.JsValue.Undefined;
            // error is always written, with null becoming the empty string, so an object produced
            // here always has the key that JsIs and FromJs require.
            jsError = new Jint.Native.JsString(v.error ?? "");
            if ((jsError.IsUndefined() != true))
            {
                jsResult.Set("error", jsError, true);
            }
            return jsResult;
        }

        /// <summary>
        /// Requires error as an own property and, when propertyId is present, that
        /// PropertyIdConverters.JsIs accepts it; value and previousValue may hold anything.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            if (((jsObj.HasOwnProperty("propertyId") == true) && (Velletra.Comm.Prop.PropertyIdConverters.JsIs(jsObj.Get("propertyId")) != true)))
            {
                return false;
            }
            if ((jsObj.HasOwnProperty("error") != true))
            {
                return false;
            }
            return true;
        }

        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTriggerEvent FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to PropertyValueTriggerEvent: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTriggerEvent csPropertyValueTriggerEvent = new Velletra.HoloScript.RoomScriptingSystem.Triggers.PropertyValueTriggerEvent();
            if ((jsObj.HasOwnProperty("propertyId") == true))
            {
                csPropertyValueTriggerEvent.propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(jsObj.Get("propertyId"));
            }
            // A missing key gives C# null, while a key explicitly set to undefined stores the
            // undefined JsValue itself; ToJs drops both again.
            if ((jsObj.HasOwnProperty("value") != true))
            {
                csPropertyValueTriggerEvent.value = null;
            }
            else
            {
                csPropertyValueTriggerEvent.value = jsObj.Get("value");
            }
            if ((jsObj.HasOwnProperty("previousValue") != true))
            {
                csPropertyValueTriggerEvent.previousValue = null;
            }
            else
            {
                csPropertyValueTriggerEvent.previousValue = jsObj.Get("previousValue");
            }
            // error is checked after propertyId, value and previousValue have been read, so any
            // exception from PropertyIdConverters.FromJs comes before the missing-key
            // FormatException.
            if ((jsObj.HasOwnProperty("error") != true))
            {
                throw new FormatException("Conversion from javascript to PropertyValueTriggerEvent: Required property \'"
                                + ("error"
                                + "\' is not present."));
            }
            // Read through ToString without a type check, so a non-string error is stored as text.
            csPropertyValueTriggerEvent.error = jsObj.Get("error").ToString();
            return csPropertyValueTriggerEvent;
        }
    }

    /// <summary>
    /// Maps SelectorSetTrigger to and from a JS object with an optional float bufferedSeconds and
    /// two optional flags; none of its keys is required.
    /// </summary>
    public static class SelectorSetTrigger_AutoJsConversions
    {
        public static Jint.Native.JsValue ToJs(this SelectorSetTrigger v, Jint.Engine e)
        {
            if ((v == null))
            {
                return Jint.Native.JsValue.Undefined;
            }
            Jint.Native.JsObject jsResult = new Jint.Native.JsObject(e);
            Jint.Native.JsValue jsBufferedSeconds = Jint.Native.JsValue.Undefined;
            // The nullable float is widened to double, and a null value leaves bufferedSeconds off
            // the object.
            jsBufferedSeconds = (v.bufferedSeconds.HasValue ?
                (Jint.Native.JsValue)(new Jint.Native.JsNumber((double)v.bufferedSeconds.Value)) :
                Jint.Native.JsValue.Undefined);
            if ((jsBufferedSeconds.IsUndefined() != true))
            {
                jsResult.Set("bufferedSeconds", jsBufferedSeconds, true);
            }
            Jint.Native.JsValue jsWatchWhileInactive = Jint.Native.JsValue.Undefined;
            // Uses the same three-way mapping as the interaction flags: no value omits the key,
            // and otherwise the JsBoolean instance for false or true is written; fireImmediately
            // below follows the same rule.
            jsWatchWhileInactive = (Jint.Native.JsValue)(((v.watchWhileInactive.HasValue != true) ? Jint.Native.JsValue.Undefined : ((v.watchWhileInactive.Value == false) ? Jint.Native.JsBoolean.False : Jint.Native.JsBoolean.True)));
            if ((jsWatchWhileInactive.IsUndefined() != true))
            {
                jsResult.Set("watchWhileInactive", jsWatchWhileInactive, true);
            }
            Jint.Native.JsValue jsFireImmediately = Jint.Native.JsValue.Undefined;
            jsFireImmediately = (Jint.Native.JsValue)(((v.fireImmediately.HasValue != true) ? Jint.Native.JsValue.Undefined : ((v.fireImmediately.Value == false) ? Jint.Native.JsBoolean.False : Jint.Native.JsBoolean.True)));
            if ((jsFireImmediately.IsUndefined() != true))
            {
                jsResult.Set("fireImmediately", jsFireImmediately, true);
            }
            return jsResult;
        }

        /// <summary>
        /// Accepts any object whose bufferedSeconds, if present, is a number. The two flags are not
        /// checked, which matches FromJs, where they are coerced.
        /// </summary>
        public static bool JsIs(Jint.Native.JsValue v)
        {
            if ((v.IsUndefined() == true))
            {
                return false;
            }
            if ((v.IsObject() != true))
            {
                return false;
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            if (((jsObj.HasOwnProperty("bufferedSeconds") == true) && (jsObj.Get("bufferedSeconds").IsNumber() != true)))
            {
                return false;
            }
            return true;
        }

        public static Velletra.HoloScript.RoomScriptingSystem.Triggers.SelectorSetTrigger FromJs(Jint.Native.JsValue v, Jint.Engine e)
        {
            if ((v.IsUndefined() == true))
            {
                return null;
            }
            if ((v.IsObject() != true))
            {
                throw new FormatException("Conversion from javascript to SelectorSetTrigger: Value must be an object.");
            }
            Jint.Native.Object.ObjectInstance jsObj = (Jint.Native.Object.ObjectInstance)v;
            Velletra.HoloScript.RoomScriptingSystem.Triggers.SelectorSetTrigger csSelectorSetTrigger = new Velletra.HoloScript.RoomScriptingSystem.Triggers.SelectorSetTrigger();
            // A non-number bufferedSeconds throws, and a number is narrowed to float, so 0.25 is
            // kept exactly while 0.1 becomes the nearest float.
            if ((jsObj.HasOwnProperty("bufferedSeconds") == true))
            {
                Jint.Native.JsValue jsBufferedSeconds = jsObj.Get("bufferedSeconds");
                if ((jsBufferedSeconds.IsNumber() != true))
                {
                    throw new FormatException("Property \'bufferedSeconds\' for type \'SelectorSetTrigger\' must be a Number.");
                }
                csSelectorSetTrigger.bufferedSeconds = ((float)(jsBufferedSeconds.AsNumber()));
            }
            if ((jsObj.HasOwnProperty("watchWhileInactive") == true))
            {
                // Truthiness coercion applies here: watchWhileInactive set to 1 or "yes" gives
                // true, and 0 or "" gives false. fireImmediately is read the same way.
                csSelectorSetTrigger.watchWhileInactive = Jint.Runtime.TypeConverter.ToBoolean(jsObj.Get("watchWhileInactive"));
            }
            if ((jsObj.HasOwnProperty("fireImmediately") == true))
            {
                csSelectorSetTrigger.fireImmediately = Jint.Runtime.TypeConverter.ToBoolean(jsObj.Get("fireImmediately"));
            }
            return csSelectorSetTrigger;
        }
    }
}
