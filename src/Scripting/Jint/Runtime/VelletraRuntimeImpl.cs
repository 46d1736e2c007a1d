/*
 * Exposes two helpers to the Jint script engine: a context object whose currentPath reports the
 * absolute id of an optional property-set manager, and a read-only JS object that builds a
 * quadratic vector property value running from a start point to an end point. PropertyGenHelpers
 * answers property lookups itself instead of storing properties. Get and GetOwnProperty hand out a
 * lazily created ClrFunction, which converts four JS arguments to CLR types, calls the C# builder
 * and converts the protobuf result back to JS. InitStatic installs an instance as a global, and
 * InitModule exports one from a module; each creates a new instance bound to the given engine.
 */
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Journal;
using Velletra.Comm.Prop;
using Velletra.Comm.ScriptCore;
using Velletra.HoloScript.RoomScriptingSystem;
using Google.Protobuf;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using System;
using System.Collections.Generic;
using static Velletra.Comm.Journal.SelfJournalUpdateResult;
using Velletra.Base.Math;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Jint.Native.Json;
using System.Security.Cryptography.X509Certificates;
using static Velletra.HoloScript.Runtime.DataRunContext;
using Jint.Native.Array;
using Velletra.Base;
using Velletra.HoloScript.Runtime.PV;
using Velletra.HoloScript.Runtime.Constants;

namespace Velletra.HoloScript.Runtime
{
    [JsBindInterface]
    public class DataRunContext
    {
        public PropertySetManager ContextContainer { get; private set; }


        [JsBindProperty]
        public PropertyId currentPath => ContextContainer == null ? default(PropertyId) : ContextContainer.AbsoluteId;

        public DataRunContext()
        {
            ContextContainer = null;
        }

        public DataRunContext(PropertySetManager containerCtx)
        {
            ContextContainer = containerCtx;
        }
    }

    [JsBindObject(JsName = "propertyGenHelpers")]
    public class PropertyGenHelpers : ObjectInstance
    {
        [JsBindMethod]
        public VectorPropertyValue vectorQuadraticPointToPoint(Float3 start, Float3 end, float time, Float3 acceleration)
        {
            // Example: start 0, end 10, time 2, acceleration 1 gives V = 10 * 0.5 - 1 * 2 = 3 per
            // axis. A time of zero makes 1/time infinite, so components become non-finite rather
            // than throwing.
            var V = (end - start) * (1.0f / time) - acceleration * time;

            // Start is packed with XYZ1 while velocity and acceleration use XYZ0. T is a reference
            // to the property "t", so time is looked up by id rather than fixed here.
            return new VectorPropertyValue
            {
                Quadratic = new VectorPropertyQuadratic
                {
                    P = new VectorPropertyValue
                    {
                        Constant = start.XYZ1.ToPb()
                    },
                    V = new VectorPropertyValue { Constant = V.XYZ0.ToPb() },
                    A = new VectorPropertyValue { Constant = acceleration.XYZ0.ToPb() },
                    T = new ScalarPropertyValue { Ref = new PropertyId("t").ToPb() }
                }

            };
        }

        public PropertyGenHelpers(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Jint.Engine e)
        {
            e.SetValue<PropertyGenHelpers>("propertyGenHelpers", new PropertyGenHelpers(e));
        }

        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("propertyGenHelpers", new PropertyGenHelpers(e));
        }

        private List<JsValue> keys;

        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Only these two names resolve, and "toJSON" returns the object itself. Every other
            // name, including anything a prototype would supply, yields undefined.
            if (property == "vectorQuadraticPointToPoint")
                return __vectorQuadraticPointToPoint;
            if (property == "toJSON")
                return this;
            return Undefined;
        }
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Writes from script are rejected by returning false, so the object stays read-only.
            return false;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "vectorQuadraticPointToPoint")
                return __vectorQuadraticPointToPoint_property;
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Defining new own properties throws, so the only own property is the one
            // GetOwnProperty reports.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // The key list is built on first call and cached, and it names just the one method.
            return keys ?? (keys = new List<JsValue> {
                        "vectorQuadraticPointToPoint"
                });
        }

        private Function __vectorQuadraticPointToPoint_backingField;

        /// <summary>
        /// The function is created once per instance, so repeated reads return the same JS function
        /// object.
        /// </summary>
        private Function __vectorQuadraticPointToPoint => __vectorQuadraticPointToPoint_backingField ?? (__vectorQuadraticPointToPoint_backingField = new ClrFunction(Engine, "vectorQuadraticPointToPoint", vectorQuadraticPointToPointFunctionImpl));

        private PropertyDescriptor __vectorQuadraticPointToPoint_property_backingField;

        /// <summary>
        /// The descriptor wraps that same cached function and is marked non-writable, enumerable
        /// and configurable.
        /// </summary>
        private PropertyDescriptor __vectorQuadraticPointToPoint_property => __vectorQuadraticPointToPoint_property_backingField ?? (__vectorQuadraticPointToPoint_property_backingField = new PropertyDescriptor(__vectorQuadraticPointToPoint, writable: false, enumerable: true, configurable: true));

        private JsValue vectorQuadraticPointToPointFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            Float3 __start = default;
            // Each argument is checked in turn, so a call with fewer than four throws with the
            // count supplied. Any extra arguments are ignored.
            if (arguments.Length < 1)
                throw new ArgumentException($"Insufficient Argument Count for function 'vectorQuadraticPointToPoint(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,float,Velletra.Base.Math.Float3)' ({arguments.Length} provided).");
            __start = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[0], Engine);

            Float3 __end = default;
            if (arguments.Length < 2)
                throw new ArgumentException($"Insufficient Argument Count for function 'vectorQuadraticPointToPoint(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,float,Velletra.Base.Math.Float3)' ({arguments.Length} provided).");
            __end = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[1], Engine);

            float __time = 0;
            if (arguments.Length < 3)
                throw new ArgumentException($"Insufficient Argument Count for function 'vectorQuadraticPointToPoint(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,float,Velletra.Base.Math.Float3)' ({arguments.Length} provided).");
            // The JS number is read as a double and narrowed to float.
            __time = (float)arguments[2].AsNumber();

            Float3 __acceleration = default;
            if (arguments.Length < 4)
                throw new ArgumentException($"Insufficient Argument Count for function 'vectorQuadraticPointToPoint(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,float,Velletra.Base.Math.Float3)' ({arguments.Length} provided).");
            __acceleration = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[3], Engine);


            // The protobuf message is turned back into a JS value for the script.
            return ProtobufConversions.ToJs(vectorQuadraticPointToPoint(__start, __end, __time, __acceleration), Engine);
        }
    }
}
