/*
 * Exposes a fixed set of trigger-building functions to Jint-hosted JavaScript as a host object
 * whose members can be read but not written. Each JS call lands in a wrapper that checks the
 * argument count, converts the arguments, and calls a typed C# method. That method asks the
 * scripting system's TriggerFactory for a trigger and passes the result to the ITriggerReceiver,
 * whose return value goes back to the script. Get and GetOwnProperty answer property lookups by
 * name from function objects and descriptors that each instance creates lazily, while writes are
 * refused. Only the two-argument constructor sets sys and receiver; InitStatic and InitModule
 * publish instances built from the engine alone.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.ScriptCore;
using Velletra.HoloScript.Runtime.Selectors;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Property access bypasses the base object's property storage: Get, GetOwnProperty and
    /// GetOwnPropertyKeys list the twelve function names explicitly. Any new bound method needs a
    /// matching branch in each of the three, plus its own function and descriptor pair.
    /// </summary>
    [JsBindObject]
    public class TriggerContext : ObjectInstance
    {
        /// <summary>
        /// Supplies the engine, the TriggerFactory and the runtime's contextual property id that
        /// the default selectors use.
        /// </summary>
        ScriptingSystem sys;
        /// <summary>
        /// Turns each factory result into the JS value the script gets back; every public bound
        /// method ends in a call to it.
        /// </summary>
        ITriggerReceiver receiver;
        
        /// <summary>
        /// Chains to the engine-only constructor with sys.Engine, so the Jint base object and the
        /// factory calls share one engine.
        /// </summary>
        public TriggerContext(ScriptingSystem sys, ITriggerReceiver recvr) : this(sys.Engine)
        {
            this.sys = sys;
            receiver = recvr;
        }
        /// <summary>
        /// Creates a timer trigger from the converted TimerTrigger; if TriggerFactory is null, the
        /// receiver is handed null instead.
        /// </summary>
        [JsBindMethod]
        public JsValue timer(TimerTrigger trigger) 
        {
            var result = sys.TriggerFactory?.Timer(sys, trigger);
            return receiver.ReceiveTrigger(result, Engine);
        }
        
        /// <summary>
        /// The focus argument is optional in meaning: anything that is not an IViewSelectorJs falls
        /// back to a default selector.
        /// </summary>
        [JsBindMethod]
        public JsValue interaction(InteractionTrigger trigger,
            JsValue focus) 
        {
            var cfocus = focus as IViewSelectorJs;
            // The fallback selector holds exactly one id, the runtime's contextual absolute id, so
            // focusing on "the current context" needs no selector from the script.
            var intFocusSelector = cfocus != null ? cfocus.Impl : new ViewSelectorDirectSource(new PropertyId[] { sys.RuntimeImpl.ContextualPropertyContext.AbsoluteId });
            
            var result = sys.TriggerFactory?.Interaction(sys, trigger, intFocusSelector);
            return receiver.ReceiveTrigger(result, Engine);
        }
        
        /// <summary>
        /// Both sides of the test are a selector and a shape; unlike interaction and selectorSet, a
        /// missing selector here becomes null rather than a default.
        /// </summary>
        [JsBindMethod]
        public JsValue intersection(IntersectionTrigger trigger,
            JsValue selectorA,
            JsValue shapeA,
            JsValue selectorB,
            JsValue shapeB) 
        {
            // A plain JS object, undefined or null is not an IViewSelectorJs, so each of these
            // yields a null selector.
            var cselectorA = selectorA as IViewSelectorJs;
            var intSelectorA = cselectorA != null ? cselectorA.Impl : null;
            var cselectorB = selectorB as IViewSelectorJs;
            var intSelectorB = cselectorB != null ? cselectorB.Impl : null;
            
            // Both shapes are converted before the factory is asked, so a conversion failure in
            // ToGeometricObject surfaces before any trigger is created.
            var cshapeA = shapeA.ToGeometricObject();
            var cshapeB = shapeB.ToGeometricObject();
            
            // Passes the arguments in A, shape A, B, shape B order, which matches the parameter
            // order of the JS call.
            var result = sys.TriggerFactory?.Intersection(sys, trigger, intSelectorA,cshapeA,intSelectorB,cshapeB);
            return receiver.ReceiveTrigger(result, Engine);
        }
        
        /// <summary>
        /// Uses the same default-selector rule as interaction: a non-selector focus becomes the
        /// contextual absolute id.
        /// </summary>
        [JsBindMethod]
        public JsValue selectorSet(SelectorSetTrigger trigger,
            JsValue selectorFocus) 
        {
            var cselectorFocus = selectorFocus as IViewSelectorJs;
            var intSelectorFocus = cselectorFocus != null ? cselectorFocus.Impl : new ViewSelectorDirectSource(new PropertyId[] { sys.RuntimeImpl.ContextualPropertyContext.AbsoluteId });
            
            var result = sys.TriggerFactory?.SelectorSet(sys, trigger, intSelectorFocus);
            return receiver.ReceiveTrigger(result, Engine);
        }
        
        /// <summary>
        /// The eight value* methods differ only in the type argument given to valueGeneric: double,
        /// string, PropertyId, bool, Float4, Color4F, TransformComplete and JsonObject.
        /// </summary>
        [JsBindMethod]
        public JsValue valueScalar(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<double>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueString(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<string>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueLink(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<PropertyId>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueBoolean(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<bool>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueVector(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<Float4>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueColor(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<Color4F>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueTransform(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<TransformComplete>(property, fireImmediately);
        }
        
        [JsBindMethod]
        public JsValue valueJson(PropertyId property,
            bool fireImmediately = false) 
        {
            return valueGeneric<JsonObject>(property, fireImmediately);
        }
        
        /// <summary>
        /// Shared body for all typed property triggers; the type parameter only selects which
        /// Property&lt;T&gt; overload of the factory is used.
        /// </summary>
        JsValue valueGeneric<T>(
            PropertyId property,
            bool fireImmediately = false)
        {
            // fireImmediately goes to the factory unchanged; when the script omits it the default
            // false is used.
            var result = sys.TriggerFactory?.Property<T>(sys, property, fireImmediately);
            // As in the other methods, a null factory gives ReceiveTrigger a null result.
            return receiver.ReceiveTrigger(result, Engine);
        }
        
        /// <summary>
        /// Leaves sys and receiver null; only the base Jint object is set up.
        /// </summary>
        public TriggerContext(Engine eng) : base(eng) 
        {
        }
        
        /// <summary>
        /// Registers a TriggerContext under the global name "TriggerContext" in the given engine.
        /// </summary>
        public static void InitStatic(Engine e) 
        {
            e.SetValue<TriggerContext>("TriggerContext", new TriggerContext(e));
        }
        
        /// <summary>
        /// Exports the same kind of engine-only instance from a module under the name
        /// "TriggerContext".
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e) 
        {
            mb.ExportValue("TriggerContext", new TriggerContext(e));
        }
        
        /// <summary>
        /// Inside this method the name receiver refers to the parameter, which shadows the field of
        /// the same name. Each name returns a cached ClrFunction; for example, reading "timer"
        /// twice gives the same function object both times.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver) 
        {
            if (property == "timer") 
            {
                return __timer;
            }
            if (property == "interaction") 
            {
                return __interaction;
            }
            if (property == "intersection") 
            {
                return __intersection;
            }
            if (property == "selectorSet") 
            {
                return __selectorSet;
            }
            if (property == "valueScalar") 
            {
                return __valueScalar;
            }
            if (property == "valueString") 
            {
                return __valueString;
            }
            if (property == "valueLink") 
            {
                return __valueLink;
            }
            if (property == "valueBoolean") 
            {
                return __valueBoolean;
            }
            if (property == "valueVector") 
            {
                return __valueVector;
            }
            if (property == "valueColor") 
            {
                return __valueColor;
            }
            if (property == "valueTransform") 
            {
                return __valueTransform;
            }
            if (property == "valueJson") 
            {
                return __valueJson;
            }

            // "toJSON" resolves to the instance itself rather than to a function, and it is absent
            // from GetOwnProperty and GetOwnPropertyKeys.
            if (property == "toJSON") 
            {
                return this;
            }
            
            // Every other name, including inherited ones such as toString, reads as undefined
            // because the prototype chain is not consulted.
            return Undefined;
        }
        
        /// <summary>
        /// Returning false rejects every assignment; in strict-mode JS such an assignment raises a
        /// TypeError.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) 
        {
            return false;
        }
        
        /// <summary>
        /// Must list the same twelve names as Get, or the lookups made through the two paths will
        /// disagree.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property) 
        {
            if (property == "timer") 
            {
                return __timer_property;
            }
            if (property == "interaction") 
            {
                return __interaction_property;
            }
            if (property == "intersection") 
            {
                return __intersection_property;
            }
            if (property == "selectorSet") 
            {
                return __selectorSet_property;
            }
            if (property == "valueScalar") 
            {
                return __valueScalar_property;
            }
            if (property == "valueString") 
            {
                return __valueString_property;
            }
            if (property == "valueLink") 
            {
                return __valueLink_property;
            }
            if (property == "valueBoolean") 
            {
                return __valueBoolean_property;
            }
            if (property == "valueVector") 
            {
                return __valueVector_property;
            }
            if (property == "valueColor") 
            {
                return __valueColor_property;
            }
            if (property == "valueTransform") 
            {
                return __valueTransform_property;
            }
            if (property == "valueJson") 
            {
                return __valueJson_property;
            }

            // Unknown names report no own property.
            return PropertyDescriptor.Undefined;
        }
        
        /// <summary>
        /// Any attempt to define a property, for instance via Object.defineProperty, ends in
        /// InvalidOperationException.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) 
        {
            throw new System.InvalidOperationException("Instance does not support setting new properties.");
        }
        
        /// <summary>
        /// Built on the first call and then reused, so every call returns the same list instance.
        /// </summary>
        List<JsValue> keys;
        /// <summary>
        /// The types filter is not consulted; string keys are returned even when only symbols are
        /// requested.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = (Types.String | Types.Symbol)) 
        {
            return keys ?? (keys = new List<JsValue>() 
            {
                "timer",
                "interaction",
                "intersection",
                "selectorSet",
                "valueScalar",
                "valueString",
                "valueLink",
                "valueBoolean",
                "valueVector",
                "valueColor",
                "valueTransform",
                "valueJson",
            });
        }


        /// <summary>
        /// Each bound method uses the same pattern: a lazily built ClrFunction field, a wrapper
        /// that unpacks the arguments, and a lazily built descriptor.
        /// </summary>
        Function __backing_field_timer;
        Function __timer 
        {
            // Declared length is 0 and the flags forbid changes, so the JS function reports length
            // 0 even though it needs arguments.
            get => __backing_field_timer ?? (__backing_field_timer = new ClrFunction(Engine, "timer", timerFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        JsValue timerFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            TimerTrigger trigger = default;
            // With no arguments the call throws before any conversion, naming the expected
            // signature and "0 provided".
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'timer(Velletra.HoloScript.RoomScriptingSystem.Triggers.TimerTrigger)' ({arguments.Length} provided).");
            }
            // Converts the JS value with the generated TimerTrigger conversion; errors from that
            // conversion propagate to the script.
            trigger = TimerTrigger_AutoJsConversions.FromJs(arguments[0], Engine);
            // A null C# result becomes JS undefined rather than null.
            return timer(trigger) ?? Undefined;
        }
        
        /// <summary>
        /// The descriptor wraps the cached function with writable false and enumerable and
        /// configurable true, and it is reused for every GetOwnProperty call.
        /// </summary>
        PropertyDescriptor __backing_field_timer_property;
        PropertyDescriptor __timer_property
        {
            get => __backing_field_timer_property ?? (__backing_field_timer_property = new PropertyDescriptor(__timer, false, true, true));
        }
        
        Function __backing_field_interaction;
        Function __interaction 
        {
            get => __backing_field_interaction ?? (__backing_field_interaction = new ClrFunction(Engine, "interaction", interactionFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Arguments are checked and converted one at a time, so a call with one argument converts
        /// the trigger first and then throws "(1 provided)".
        /// </summary>
        JsValue interactionFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            InteractionTrigger trigger = default;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'interaction(Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            trigger = InteractionTrigger_AutoJsConversions.FromJs(arguments[0], Engine);
            JsValue focus = default;
            // focus is required by count but may be any JS value; undefined passes this check and
            // leads to the default selector.
            if (arguments.Length <= 1) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'interaction(Velletra.HoloScript.RoomScriptingSystem.Triggers.InteractionTrigger,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            // focus is passed on raw, and interaction decides whether it is a selector.
            focus = arguments[1];
            return interaction(trigger, focus) ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_interaction_property;
        PropertyDescriptor __interaction_property
        {
            get => __backing_field_interaction_property ?? (__backing_field_interaction_property = new PropertyDescriptor(__interaction, false, true, true));
        }
        
        /// <summary>
        /// intersection takes five required arguments, all checked in order.
        /// </summary>
        Function __backing_field_intersection;
        Function __intersection 
        {
            get => __backing_field_intersection ?? (__backing_field_intersection = new ClrFunction(Engine, "intersection", intersectionFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// For example, a call with four arguments converts the trigger, stores three raw values,
        /// then throws "(4 provided)" at the last check.
        /// </summary>
        JsValue intersectionFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            IntersectionTrigger trigger = default;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'intersection(Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            trigger = IntersectionTrigger_AutoJsConversions.FromJs(arguments[0], Engine);
            JsValue selectorA = default;
            if (arguments.Length <= 1) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'intersection(Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            selectorA = arguments[1];
            JsValue shapeA = default;
            if (arguments.Length <= 2) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'intersection(Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            shapeA = arguments[2];
            JsValue selectorB = default;
            if (arguments.Length <= 3) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'intersection(Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            selectorB = arguments[3];
            JsValue shapeB = default;
            // Every missing argument gives the same message, differing only in the count shown.
            if (arguments.Length <= 4) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'intersection(Velletra.HoloScript.RoomScriptingSystem.Triggers.IntersectionTrigger,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            // The selectors and shapes are passed on unconverted; intersection performs those
            // conversions.
            shapeB = arguments[4];
            return intersection(trigger, selectorA, shapeA, selectorB, shapeB) ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_intersection_property;
        PropertyDescriptor __intersection_property
        {
            get => __backing_field_intersection_property ?? (__backing_field_intersection_property = new PropertyDescriptor(__intersection, false, true, true));
        }
        
        /// <summary>
        /// selectorSet follows the interaction pattern: a trigger and a required focus value.
        /// </summary>
        Function __backing_field_selectorSet;
        Function __selectorSet 
        {
            get => __backing_field_selectorSet ?? (__backing_field_selectorSet = new ClrFunction(Engine, "selectorSet", selectorSetFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Throws "(0 provided)" or "(1 provided)" when the trigger or the focus is missing.
        /// </summary>
        JsValue selectorSetFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            SelectorSetTrigger trigger = default;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'selectorSet(Velletra.HoloScript.RoomScriptingSystem.Triggers.SelectorSetTrigger,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            trigger = SelectorSetTrigger_AutoJsConversions.FromJs(arguments[0], Engine);
            JsValue selectorFocus = default;
            if (arguments.Length <= 1) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'selectorSet(Velletra.HoloScript.RoomScriptingSystem.Triggers.SelectorSetTrigger,Jint.Native.JsValue)' ({arguments.Length} provided).");
            }
            selectorFocus = arguments[1];
            return selectorSet(trigger, selectorFocus) ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_selectorSet_property;
        PropertyDescriptor __selectorSet_property
        {
            get => __backing_field_selectorSet_property ?? (__backing_field_selectorSet_property = new PropertyDescriptor(__selectorSet, false, true, true));
        }
        
        Function __backing_field_valueScalar;
        Function __valueScalar 
        {
            get => __backing_field_valueScalar ?? (__backing_field_valueScalar = new ClrFunction(Engine, "valueScalar", valueScalarFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same argument handling as the other value* wrappers: one required PropertyId and an
        /// optional boolean.
        /// </summary>
        JsValue valueScalarFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            // __length records how many arguments were actually used, choosing between the one-
            // and two-argument calls below.
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueScalar(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            // PropertyIdConverters.FromJs turns the first argument into a PropertyId before the
            // optional flag is read.
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            // Any second argument, even an explicit undefined, counts as supplied and goes through
            // AsBoolean; extra arguments beyond two are ignored.
            if (arguments.Length > 1) 
            {
                // AsBoolean is used rather than ToBoolean, so no truthiness coercion is applied to
                // the flag.
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            // With __length 1 the default of false applies; for example, valueScalar(id) and
            // valueScalar(id, false) reach the factory with the same flag.
            if (__length == 1)
            {
                __result = valueScalar(property);
            }
            else
            {
                __result = valueScalar(property, fireImmediately);
            }
            // A null result maps to JS undefined, as in the other wrappers.
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueScalar_property;
        PropertyDescriptor __valueScalar_property
        {
            get => __backing_field_valueScalar_property ?? (__backing_field_valueScalar_property = new PropertyDescriptor(__valueScalar, false, true, true));
        }
        
        Function __backing_field_valueString;
        Function __valueString 
        {
            get => __backing_field_valueString ?? (__backing_field_valueString = new ClrFunction(Engine, "valueString", valueStringFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; ends in Property&lt;string&gt; through valueGeneric.
        /// </summary>
        JsValue valueStringFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueString(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueString(property);
            }
            else
            {
                __result = valueString(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueString_property;
        PropertyDescriptor __valueString_property
        {
            get => __backing_field_valueString_property ?? (__backing_field_valueString_property = new PropertyDescriptor(__valueString, false, true, true));
        }
        
        Function __backing_field_valueLink;
        Function __valueLink 
        {
            get => __backing_field_valueLink ?? (__backing_field_valueLink = new ClrFunction(Engine, "valueLink", valueLinkFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; the trigger watches a property holding a PropertyId.
        /// </summary>
        JsValue valueLinkFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueLink(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueLink(property);
            }
            else
            {
                __result = valueLink(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueLink_property;
        PropertyDescriptor __valueLink_property
        {
            get => __backing_field_valueLink_property ?? (__backing_field_valueLink_property = new PropertyDescriptor(__valueLink, false, true, true));
        }
        
        Function __backing_field_valueBoolean;
        Function __valueBoolean 
        {
            get => __backing_field_valueBoolean ?? (__backing_field_valueBoolean = new ClrFunction(Engine, "valueBoolean", valueBooleanFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; ends in Property&lt;bool&gt;.
        /// </summary>
        JsValue valueBooleanFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueBoolean(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueBoolean(property);
            }
            else
            {
                __result = valueBoolean(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueBoolean_property;
        PropertyDescriptor __valueBoolean_property
        {
            get => __backing_field_valueBoolean_property ?? (__backing_field_valueBoolean_property = new PropertyDescriptor(__valueBoolean, false, true, true));
        }
        
        Function __backing_field_valueVector;
        Function __valueVector 
        {
            get => __backing_field_valueVector ?? (__backing_field_valueVector = new ClrFunction(Engine, "valueVector", valueVectorFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; ends in Property&lt;Float4&gt;.
        /// </summary>
        JsValue valueVectorFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueVector(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueVector(property);
            }
            else
            {
                __result = valueVector(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueVector_property;
        PropertyDescriptor __valueVector_property
        {
            get => __backing_field_valueVector_property ?? (__backing_field_valueVector_property = new PropertyDescriptor(__valueVector, false, true, true));
        }
        
        Function __backing_field_valueColor;
        Function __valueColor 
        {
            get => __backing_field_valueColor ?? (__backing_field_valueColor = new ClrFunction(Engine, "valueColor", valueColorFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; ends in Property&lt;Color4F&gt;.
        /// </summary>
        JsValue valueColorFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueColor(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueColor(property);
            }
            else
            {
                __result = valueColor(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueColor_property;
        PropertyDescriptor __valueColor_property
        {
            get => __backing_field_valueColor_property ?? (__backing_field_valueColor_property = new PropertyDescriptor(__valueColor, false, true, true));
        }
        
        Function __backing_field_valueTransform;
        Function __valueTransform 
        {
            get => __backing_field_valueTransform ?? (__backing_field_valueTransform = new ClrFunction(Engine, "valueTransform", valueTransformFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Same shape as the scalar wrapper; ends in Property&lt;TransformComplete&gt;.
        /// </summary>
        JsValue valueTransformFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueTransform(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueTransform(property);
            }
            else
            {
                __result = valueTransform(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        PropertyDescriptor __backing_field_valueTransform_property;
        PropertyDescriptor __valueTransform_property
        {
            get => __backing_field_valueTransform_property ?? (__backing_field_valueTransform_property = new PropertyDescriptor(__valueTransform, false, true, true));
        }
        
        Function __backing_field_valueJson;
        Function __valueJson 
        {
            get => __backing_field_valueJson ?? (__backing_field_valueJson = new ClrFunction(Engine, "valueJson", valueJsonFunctionImpl, 0, PropertyFlag.AllForbidden));
        }
        /// <summary>
        /// Last of the value* wrappers, ending in Property&lt;JsonObject&gt;; the argument rules
        /// match valueScalar.
        /// </summary>
        JsValue valueJsonFunctionImpl(JsValue thisObject, JsValue[] arguments) 
        {
            var __length = 0;
            PropertyId property = default;
            __length = 1;
            if (arguments.Length == 0) 
            {
                throw new System.ArgumentException($"Insufficient Argument Count for function 'valueJson(Velletra.Comm.Prop.PropertyId,bool)' ({arguments.Length} provided).");
            }
            // Only the property id is converted here; the JSON typing is applied by the factory
            // call.
            property = PropertyIdConverters.FromJs(arguments[0]);
            bool fireImmediately = default;
            if (arguments.Length > 1) 
            {
                fireImmediately = arguments[1].AsBoolean();
                __length = 2;
            }

            JsValue __result;
            if (__length == 1)
            {
                __result = valueJson(property);
            }
            else
            {
                __result = valueJson(property, fireImmediately);
            }
            return __result ?? Undefined;
        }
        
        /// <summary>
        /// Like every descriptor here, it is created on the first GetOwnProperty lookup for its
        /// name and reused on later lookups.
        /// </summary>
        PropertyDescriptor __backing_field_valueJson_property;
        PropertyDescriptor __valueJson_property
        {
            get => __backing_field_valueJson_property ?? (__backing_field_valueJson_property = new PropertyDescriptor(__valueJson, false, true, true));
        }
    }
}
