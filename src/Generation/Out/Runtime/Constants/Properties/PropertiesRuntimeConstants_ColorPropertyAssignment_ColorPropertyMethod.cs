/*
 * Exposes three named integers to Jint scripts as a read-only object: Overriding = 0, Additive = 1
 * and UNRECOGNIZED = -1. The object can be placed in the global scope or in a module's exports.
 * Reads go through Get, which turns a known name into a JsNumber. GetOwnProperty and
 * GetOwnPropertyKeys answer from the same three names, and Set and SetOwnProperty turn writes
 * away.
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
    public class PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod : ObjectInstance
    {
        public PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod(Engine eng) : base(eng) { }

        /// <summary>
        /// Each call builds a new instance and binds it as a global under the full class name, so
        /// scripts use that whole name to reach the constants.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod", new PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod(e));
        }

        /// <summary>
        /// Exports a separate new instance under the same name; it shares no state with one
        /// registered by InitStatic.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod", new PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod(e));
        }

        /// <summary>
        /// Has no initializer, so it holds the int default 0.
        /// </summary>
        [JsBindProperty]
        public int Overriding { get; }

        [JsBindProperty]
        public int Additive { get; } = 1;

        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;

        
        /// <summary>
        /// Descriptors returned by GetOwnProperty; their boolean arguments mark them non-writable,
        /// enumerable and non-configurable.
        /// </summary>
        private PropertyDescriptor _Additive_property = new PropertyDescriptor("Additive", false, true, false);
        private PropertyDescriptor _Overriding_property = new PropertyDescriptor("Overriding", false, true, false);
        private PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        /// <summary>
        /// Tests the name against each constant in turn, e.g. "Additive" gives 1. Unknown names
        /// return undefined without consulting the base object or a prototype.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "Additive") 
            {
                return new JsNumber(Additive);
            }

            if (property == "Overriding") 
            {
                return new JsNumber(Overriding);
            }

            if (property == "UNRECOGNIZED") 
            {
                return new JsNumber(UNRECOGNIZED);
            }

            // Reading toJSON returns this object itself.
            if (property == "toJSON")
            {
                return this;
            }

            return JsValue.Undefined;
        }

        /// <summary>
        /// Reports failure for every assignment and stores nothing.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Filled on the first GetOwnPropertyKeys call and reused after that.
        /// </summary>
        List<JsValue> keys;
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "Additive")
            {
                return _Additive_property;
            }
            if(property == "Overriding")
            {
                return _Overriding_property;
            }
            if(property == "UNRECOGNIZED")
            {
                return _UNRECOGNIZED_property;
            }

            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Adding a property throws instead of extending the object.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Every call after the first returns the same list instance, whatever types filter is
        /// passed.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            keys ??= new List<JsValue>
            {
                "Additive",
                "Overriding",
                "UNRECOGNIZED",
            };
            return keys;
        }
    }
}
