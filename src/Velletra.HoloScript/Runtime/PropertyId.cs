/*
 * Exposes operations on PropertyId values to Jint scripts as one read-only JavaScript object named
 * "PropertyId". The object holds no id itself: each function takes the id as its first argument,
 * as in PropertyId.pop(pid). InitStatic puts a new instance in the global scope, and InitModule
 * exports one from a module. Get and GetOwnProperty map each of the seven names to a ClrFunction
 * that is built on first use and then cached. Each ClrFunction calls a matching *FunctionImpl,
 * which checks the argument count, converts the arguments through PropertyIdConverters, calls the
 * typed method and converts the result back.
 */
using Velletra.Comm.Prop;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime
{
    [JsBindObject(JsName = "PropertyId")]
    public class PropertyIdJs : ObjectInstance
    {
        /// <summary>
        /// The engine goes to the base class, and base.Engine is later used both to build the
        /// ClrFunctions and to convert PropertyId results back to script values.
        /// </summary>
        public PropertyIdJs(Engine eng)
            : base(eng)
        { }

        /// <summary>
        /// Scripts reach this as PropertyId.new(...). NewFunctionImpl hands it null when the script
        /// argument is not a string.
        /// </summary>
        [JsBindMethod(JsName = "new")]
        public PropertyId New(string fullpropId)
        {
            return new PropertyId(fullpropId);
        }
        [JsBindMethod]
        public bool isAbsolute(PropertyId pid)
        {
            return pid.IsAbsolute;
        }
        [JsBindMethod]
        public PropertyId pop(PropertyId pid)
        {
            return pid.Pop();
        }
        /// <summary>
        /// Returns whatever pid.Push returns; scripts get that value back and are expected to use
        /// it.
        /// </summary>
        [JsBindMethod]
        public PropertyId push(PropertyId pid, string id)
        {
            return pid.Push(id);
        }
        [JsBindMethod]
        public string toString(PropertyId pid)
        {
            return pid.ToString();
        }
        [JsBindMethod]
        public string main(PropertyId pid)
        {
            return pid.MainId();
        }
        /// <summary>
        /// Scripts call this as PropertyId.sub(pid, "x"), and it returns the result of WithSubId.
        /// </summary>
        [JsBindMethod]
        public PropertyId sub(PropertyId pid, string sub)
        {
            return pid.WithSubId(sub);
        }

        /// <summary>
        /// Each call builds a new instance, so the global object and a module export are separate
        /// objects with separate function caches.
        /// </summary>
        public static void InitStatic(Engine e) { e.SetValue<PropertyIdJs>("PropertyId", new PropertyIdJs(e)); }
        public static void InitModule(ModuleBuilder mb, Engine e) { mb.ExportValue("PropertyId", new PropertyIdJs(e)); }

        #region Boilerplate(auto-generated code)

        /// <summary>
        /// Names are matched by comparing JsValues with string literals. An unknown name returns
        /// undefined at once, without checking a prototype, so inherited members such as
        /// hasOwnProperty can't be reached through this object.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "new")
            {
                return this.__New;
            }
            if (property == "isAbsolute")
            {
                return this.__isAbsolute;
            }
            if (property == "pop")
            {
                return this.__pop;
            }
            if (property == "push")
            {
                return this.__push;
            }
            if (property == "toString")
            {
                return this.__toString;
            }
            if (property == "main")
            {
                return this.__main;
            }
            if (property == "sub")
            {
                return this.__sub;
            }
            // Unlike the other names, "toJSON" gives back the object itself rather than a
            // function, and it has no entry in GetOwnProperty or in the key list.
            if (property == "toJSON")
            {
                return this;
            }
            return JsValue.Undefined;
        }

        /// <summary>
        /// Returning false rejects every assignment. Under ECMAScript rules this makes the write
        /// fail silently in sloppy code and throw a TypeError in strict code.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Returns the cached descriptor for each known name. Each descriptor is non-writable,
        /// enumerable and configurable, and wraps the same function instance that Get returns, so
        /// both paths agree.
        /// </summary>
        public override Jint.Runtime.Descriptors.PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "new")
            {
                return this.__New_property;
            }
            if (property == "isAbsolute")
            {
                return this.__isAbsolute_property;
            }
            if (property == "pop")
            {
                return this.__pop_property;
            }
            if (property == "push")
            {
                return this.__push_property;
            }
            if (property == "toString")
            {
                return this.__toString_property;
            }
            if (property == "main")
            {
                return this.__main_property;
            }
            if (property == "sub")
            {
                return this.__sub_property;
            }
            return Jint.Runtime.Descriptors.PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, Jint.Runtime.Descriptors.PropertyDescriptor desc)
        {
            // Object.defineProperty and similar calls end here with a CLR
            // InvalidOperationException rather than a script TypeError.
            throw new System.InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Built once on first request and kept in the same order as the names in Get.
        /// </summary>
        private System.Collections.Generic.List<JsValue> keys;

        /// <summary>
        /// The types filter is ignored. Every caller gets the same list instance, so changing it
        /// would change what later enumerations see.
        /// </summary>
        public override System.Collections.Generic.List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return this.keys ?? (this.keys = new System.Collections.Generic.List<JsValue>() {
            "new",
            "isAbsolute",
            "pop",
            "push",
            "toString",
            "main",
            "sub" });
        }

        #endregion Boilerplate(auto-generated code)

        /// <summary>
        /// Stays null until "new" is first looked up. The ?? in the getter then creates the
        /// function and keeps it.
        /// </summary>
        private Function __New_backingField;

        private Function __New
        {
            get
            {
                // The 0 sets the function's length property, so scripts see a length of 0 even
                // though the method needs an argument. AllForbidden keeps that length from being
                // changed.
                return __New_backingField ?? (__New_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "new", this.NewFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __New_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __New_property
        {
            get
            {
                // Wraps __New itself, so the descriptor and a plain property read give the same
                // function object.
                return __New_property_backingField ?? (__New_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__New, false, true, true));
            }
        }

        private Function __isAbsolute_backingField;

        private Function __isAbsolute
        {
            get
            {
                // Built the same way as __New. Each pair below caches its function and its
                // descriptor in the same two-step pattern.
                return __isAbsolute_backingField ?? (__isAbsolute_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "isAbsolute", this.isAbsoluteFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __isAbsolute_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __isAbsolute_property
        {
            get
            {
                return __isAbsolute_property_backingField ?? (__isAbsolute_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__isAbsolute, false, true, true));
            }
        }

        private Function __pop_backingField;

        private Function __pop
        {
            get
            {
                return __pop_backingField ?? (__pop_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "pop", this.popFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __pop_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __pop_property
        {
            get
            {
                return __pop_property_backingField ?? (__pop_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__pop, false, true, true));
            }
        }

        private Function __push_backingField;

        private Function __push
        {
            get
            {
                return __push_backingField ?? (__push_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "push", this.pushFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __push_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __push_property
        {
            get
            {
                return __push_property_backingField ?? (__push_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__push, false, true, true));
            }
        }

        private Function __toString_backingField;

        private Function __toString
        {
            get
            {
                return __toString_backingField ?? (__toString_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "toString", this.toStringFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __toString_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __toString_property
        {
            get
            {
                return __toString_property_backingField ?? (__toString_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__toString, false, true, true));
            }
        }

        private Function __main_backingField;

        private Function __main
        {
            get
            {
                return __main_backingField ?? (__main_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "main", this.mainFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __main_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __main_property
        {
            get
            {
                return __main_property_backingField ?? (__main_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__main, false, true, true));
            }
        }

        private Function __sub_backingField;

        private Function __sub
        {
            get
            {
                return __sub_backingField ?? (__sub_backingField = new Jint.Runtime.Interop.ClrFunction(base.Engine, "sub", this.subFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }

        private Jint.Runtime.Descriptors.PropertyDescriptor __sub_property_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __sub_property
        {
            get
            {
                return __sub_property_backingField ?? (__sub_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__sub, false, true, true));
            }
        }

        /// <summary>
        /// thisObject is never used, so a detached reference such as const f = PropertyId.new still
        /// works. Any arguments past the ones needed are ignored.
        /// </summary>
        private JsValue NewFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            string @string = default;
            if ((arguments.Length < 1))
            {
                // A missing argument raises a CLR ArgumentException that includes the count, not a
                // script error object.
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'new(string)\' ({0} provided).", arguments.Length));
            }
            // Anything that is not a string becomes null rather than being turned into text. For
            // example, PropertyId.new(5) passes null to New.
            @string = arguments[0].IsString() ? arguments[0].AsString() : default;
            // The new PropertyId is converted for the engine through PropertyIdConverters.ToJs.
            return PropertyIdConverters.ToJs(_this.New(@string), base.Engine);
        }

        private JsValue isAbsoluteFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'isAbsolute(Velletra.Comm.Prop.PropertyId)\' ({0} provided).", arguments.Length));
            }
            // The script value is turned back into a PropertyId by PropertyIdConverters.FromJs,
            // the reverse of the ToJs used for results.
            pid = PropertyIdConverters.FromJs(arguments[0]);
            if ((_this.isAbsolute(pid) == false))
            {
                // The shared JsBoolean constants are returned, so no new boolean object is
                // allocated per call.
                return JsBoolean.False;
            }
            return JsBoolean.True;
        }

        private JsValue popFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'pop(Velletra.Comm.Prop.PropertyId)\' ({0} provided).", arguments.Length));
            }
            pid = PropertyIdConverters.FromJs(arguments[0]);
            // pop checks only for one argument, then converts both ways through
            // PropertyIdConverters.
            return PropertyIdConverters.ToJs(_this.pop(pid), base.Engine);
        }

        private JsValue pushFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'push(Velletra.Comm.Prop.PropertyId,string)\' ({0} provided).", arguments.Length));
            }
            // The first argument is converted before the second count check, so a call such as
            // push(pid) still runs FromJs on pid before it throws for the missing id.
            pid = PropertyIdConverters.FromJs(arguments[0]);
            string id = default;
            if ((arguments.Length < 2))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'push(Velletra.Comm.Prop.PropertyId,string)\' ({0} provided).", arguments.Length));
            }
            // A non-string id becomes null, as in NewFunctionImpl. For example, push(pid, 3)
            // passes null to Push.
            id = arguments[1].IsString() ? arguments[1].AsString() : default;
            return PropertyIdConverters.ToJs(_this.push(pid, id), base.Engine);
        }

        private JsValue toStringFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'toString(Velletra.Comm.Prop.PropertyId)\' ({0} provided).", arguments.Length));
            }
            pid = PropertyIdConverters.FromJs(arguments[0]);
            // A null result from ToString becomes the empty string, so scripts never get null from
            // this function.
            return new JsString(_this.toString(pid) ?? "");
        }

        private JsValue mainFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'main(Velletra.Comm.Prop.PropertyId)\' ({0} provided).", arguments.Length));
            }
            pid = PropertyIdConverters.FromJs(arguments[0]);
            // Same null-to-empty mapping as toString, applied to the result of MainId.
            return new JsString(_this.main(pid) ?? "");
        }

        private JsValue subFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            PropertyId pid = default;
            if ((arguments.Length < 1))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'sub(Velletra.Comm.Prop.PropertyId,string)\' ({0} provided).", arguments.Length));
            }
            // Same order as push: pid is converted first, and only then is the second argument's
            // presence checked.
            pid = PropertyIdConverters.FromJs(arguments[0]);
            string sub = default;
            if ((arguments.Length < 2))
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'sub(Velletra.Comm.Prop.PropertyId,string)\' ({0} provided).", arguments.Length));
            }
            // A non-string sub-id becomes null before it reaches WithSubId.
            sub = arguments[1].IsString() ? arguments[1].AsString() : default;
            // The resulting PropertyId goes back to the script through PropertyIdConverters.ToJs,
            // like the results of new, pop and push.
            return PropertyIdConverters.ToJs(_this.sub(pid, sub), base.Engine);
        }
    }
}
