/*
 * Builds a trigger response from script through a chained builder. ReceiveTrigger stores the
 * trigger and returns this object as the value script receives; script then calls when and
 * postWhen to store predicates and then to store the action. The then call signals the readiness
 * callback passed to the constructor, so predicates set after then are stored only after that
 * callback has run. The JsBind region exposes exactly three methods to Jint, creates their
 * function wrappers lazily, refuses writes and new properties, and turns JavaScript function
 * arguments into CLR delegates.
 */
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger
{
    [JsBindObject]
    public class StandaloneTriggerResponseContext : Jint.Native.Object.ObjectInstance, ITriggerReceiver
    {
        /// <summary>
        /// These public fields are how the owner reads what script configured; a predicate stays
        /// null if script never calls its method.
        /// </summary>
        public ITrigger trigger;
        public Func<JsValue, bool> predicateFn;
        public Func<JsValue, bool> postDelayPredicateFn;
        public Action<JsValue> doFn;

        /// <summary>
        /// This is null when the instance is made through the engine-only constructor, as in
        /// InitStatic and InitModule, so then only stores the action.
        /// </summary>
        Action initializationComplete;

        public StandaloneTriggerResponseContext(Action whenReady, Jint.Engine e)
            : this(e)
        {
            initializationComplete = whenReady;
        }

        public JsValue ReceiveTrigger(ITrigger trig, Jint.Engine e)
        {
            trigger = trig;

            return this;
        }

        [JsBindMethod]
        public StandaloneTriggerResponseContext when(Func<JsValue, bool> predicate)
        {
            predicateFn = predicate;
            return this;
        }

        [JsBindMethod]
        public StandaloneTriggerResponseContext postWhen(Func<JsValue, bool> predicate)
        {
            postDelayPredicateFn = predicate;
            return this;
        }

        [JsBindMethod]
        public void then(Action<JsValue> doFn)
        {
            this.doFn = doFn;
            initializationComplete?.Invoke();
        }

        #region JsBind Code

        public StandaloneTriggerResponseContext(Jint.Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// This registers a global instance that has no readiness callback.
        /// </summary>
        public static void InitStatic(Jint.Engine e)
        {
            e.SetValue("StandaloneTriggerResponseContext", new StandaloneTriggerResponseContext(e));
        }

        public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, Jint.Engine e)
        {
            mb.ExportValue("StandaloneTriggerResponseContext", new StandaloneTriggerResponseContext(e));
        }

        /// <summary>
        /// Only the three method names resolve, and each read of a name returns the same cached
        /// function object; "toJSON" yields this object itself rather than a function, and every
        /// other name, including inherited ones such as toString, reads as undefined.
        /// </summary>
        public override Jint.Native.JsValue Get(Jint.Native.JsValue property, Jint.Native.JsValue receiver)
        {
            if (property == "when")
                return __when;
            if (property == "postWhen")
                return __postWhen;
            if (property == "then")
                return __then;
            if (property == "toJSON")
                return this;

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Returning false means an assignment from script never changes this object.
        /// </summary>
        public override bool Set(Jint.Native.JsValue property, Jint.Native.JsValue value, Jint.Native.JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// "toJSON" is absent here, so it can be read through Get but is not reported as an own
        /// property.
        /// </summary>
        public override Jint.Runtime.Descriptors.PropertyDescriptor GetOwnProperty(Jint.Native.JsValue property)
        {
            if (property == "when")
                return __when_property;
            if (property == "postWhen")
                return __postWhen_property;
            if (property == "then")
                return __then_property;

            return Jint.Runtime.Descriptors.PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining new properties on the object from script throws here.
        /// </summary>
        protected override void SetOwnProperty(Jint.Native.JsValue property, Jint.Runtime.Descriptors.PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// The list is built on first call and cached, and the same three names come back whatever
        /// type filter is passed.
        /// </summary>
        public override List<Jint.Native.JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol)
        {
            return keys ?? (keys = new List<Jint.Native.JsValue>
            {
                "when",
                "postWhen",
                "then",
            });
        }

        List<Jint.Native.JsValue> keys = null;

        Jint.Native.Function.Function __when_backingField = null;
        Jint.Runtime.Descriptors.PropertyDescriptor __when_property_backingField = null;

        /// <summary>
        /// The wrapper is created on first read and then reused, so ctx.when === ctx.when holds;
        /// its declared length is 0 and its own attributes are all locked.
        /// </summary>
        Jint.Native.Function.Function __when => __when_backingField ?? (__when_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "when", whenFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        /// <summary>
        /// The descriptor holds the function as a non-writable, enumerable, configurable value.
        /// </summary>
        Jint.Runtime.Descriptors.PropertyDescriptor __when_property => __when_property_backingField ?? (__when_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__when, false, true, true));
        Jint.Native.Function.Function __postWhen_backingField = null;
        Jint.Runtime.Descriptors.PropertyDescriptor __postWhen_property_backingField = null;

        Jint.Native.Function.Function __postWhen => __postWhen_backingField ?? (__postWhen_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "postWhen", postWhenFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        Jint.Runtime.Descriptors.PropertyDescriptor __postWhen_property => __postWhen_property_backingField ?? (__postWhen_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__postWhen, false, true, true));
        Jint.Native.Function.Function __then_backingField = null;
        Jint.Runtime.Descriptors.PropertyDescriptor __then_property_backingField = null;

        Jint.Native.Function.Function __then => __then_backingField ?? (__then_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "then", thenFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        Jint.Runtime.Descriptors.PropertyDescriptor __then_property => __then_property_backingField ?? (__then_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__then, false, true, true));

        /// <summary>
        /// A missing argument throws ArgumentException and a non-function throws FormatException;
        /// extra arguments are ignored.
        /// </summary>
        private Jint.Native.JsValue whenFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            System.Func<Jint.Native.JsValue, bool> argumentCasted0 = null;

            if (arguments.Length == 0) throw new System.ArgumentException($"Insufficient Argument Count for function 'when(System.Func<Jint.Native.JsValue, bool>)' ({arguments.Length} provided).");
            {
                var argument0 = arguments[0];
                if (argument0 is Jint.Native.Function.Function argument0Function)
                {
                    // Each C# call passes exactly one argument, with a C# null sent as undefined,
                    // and AsBoolean requires the script predicate to return an actual boolean
                    // rather than a merely truthy value.
                    argumentCasted0 = darg0 => Jint.JsValueExtensions.Call(argument0Function, new Jint.Native.JsValue[] { darg0 ?? Jint.Native.JsValue.Undefined }).AsBoolean();
                }
                else
                {
                    throw new System.FormatException($"Assigning Property 'arg0' must be a Function.");
                }
            }
            {
                // when returns this, so script gets the same object back to keep chaining.
                return this.when(argumentCasted0) ?? Jint.Native.JsValue.Undefined;
            }
        }

        /// <summary>
        /// This works like whenFunctionImpl but stores the post-delay predicate.
        /// </summary>
        private Jint.Native.JsValue postWhenFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            System.Func<Jint.Native.JsValue, bool> argumentCasted0 = null;

            if (arguments.Length == 0) throw new System.ArgumentException($"Insufficient Argument Count for function 'postWhen(System.Func<Jint.Native.JsValue, bool>)' ({arguments.Length} provided).");
            {
                var argument0 = arguments[0];
                if (argument0 is Jint.Native.Function.Function argument0Function)
                {
                    argumentCasted0 = darg0 => Jint.JsValueExtensions.Call(argument0Function, new Jint.Native.JsValue[] { darg0 ?? Jint.Native.JsValue.Undefined }).AsBoolean();
                }
                else
                {
                    throw new System.FormatException($"Assigning Property 'arg0' must be a Function.");
                }
            }
            {
                return this.postWhen(argumentCasted0) ?? Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue thenFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            System.Action<Jint.Native.JsValue> argumentCasted0 = null;

            if (arguments.Length == 0) throw new System.ArgumentException($"Insufficient Argument Count for function 'then(System.Action<Jint.Native.JsValue>)' ({arguments.Length} provided).");
            {
                var argument0 = arguments[0];
                if (argument0 is Jint.Native.Function.Function argument0Function)
                {
                    // Whatever the script action returns is discarded.
                    argumentCasted0 = darg0 => Jint.JsValueExtensions.Call(argument0Function, new Jint.Native.JsValue[] { darg0 ?? Jint.Native.JsValue.Undefined });
                }
                else
                {
                    throw new System.FormatException($"Assigning Property 'arg0' must be a Function.");
                }
            }
            {
                // The readiness callback runs synchronously inside this call, before control
                // returns to script.
                this.then(argumentCasted0);
                return Jint.Native.JsValue.Undefined;
            }
        }

        #endregion
    }
}
