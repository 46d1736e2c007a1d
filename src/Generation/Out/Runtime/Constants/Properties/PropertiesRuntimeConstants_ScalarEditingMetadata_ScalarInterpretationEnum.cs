/*
 * Exposes three fixed integer values to Jint scripts as a read-only object, either as a global
 * through InitStatic or as a module export through InitModule. Reads, descriptor lookups and key
 * listing are each answered by explicit name checks, and every write path is refused, so scripts
 * see the same three numbers.
 */
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System;
using System.Collections.Generic;

/// ********************************************************
/// ********************************************************
/// ***   Warning! This file is code generated. Do not   ***
/// ***             modify its contents manually.        ***
/// ********************************************************
/// ********************************************************
namespace Velletra.HoloScript.Runtime.Constants
{
    [JsBindObject]
    public class PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum : ObjectInstance
    {
        public PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum(Engine eng) : base(eng) { }

        /// <summary>
        /// Each call creates a new instance and binds it as a global under the class name.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum", new PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum(e));
        }

        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum", new PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum(e));
        }

        /// <summary>
        /// No initializer, so Standard is the int default 0, next to Time at 1 and UNRECOGNIZED at
        /// -1.
        /// </summary>
        [JsBindProperty]
        public int Standard { get; }

        [JsBindProperty]
        public int Time { get; } = 1;

        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;

        
        /// <summary>
        /// Built once per instance as non-writable, enumerable and non-configurable; GetOwnProperty
        /// hands back these same objects each time.
        /// </summary>
        private PropertyDescriptor _Standard_property = new PropertyDescriptor("Standard", false, true, false);
        private PropertyDescriptor _Time_property = new PropertyDescriptor("Time", false, true, false);
        private PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        /// <summary>
        /// Compares the name directly and wraps the int as a JS number, so reading Time gives 1.
        /// Nothing is looked up on a prototype, so any other name reads as undefined.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "Standard") 
            {
                return new JsNumber(Standard);
            }

            if (property == "Time") 
            {
                return new JsNumber(Time);
            }

            if (property == "UNRECOGNIZED") 
            {
                return new JsNumber(UNRECOGNIZED);
            }

            // toJSON yields the object itself, not a function.
            if (property == "toJSON")
            {
                return this;
            }

            return JsValue.Undefined;
        }

        /// <summary>
        /// Returning false means no assignment ever changes a value.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        List<JsValue> keys;
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "Standard")
            {
                return _Standard_property;
            }
            if(property == "Time")
            {
                return _Time_property;
            }
            if(property == "UNRECOGNIZED")
            {
                return _UNRECOGNIZED_property;
            }

            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining or redefining a property throws instead of being ignored.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// The types filter is not used; the list is built on the first call and reused afterwards,
        /// ordered Standard, Time, UNRECOGNIZED.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            keys ??= new List<JsValue>
            {
                "Standard",
                "Time",
                "UNRECOGNIZED",
            };
            return keys;
        }
    }
}
