/*
 * Exposes four named integers to Jint scripts as a read-only object: Cartesian = 0, Spherical = 1,
 * Quaternion = 2 and UNRECOGNIZED = -1. The object is installed either as a global or as a module
 * export. Get turns a known name into a JsNumber. GetOwnProperty and GetOwnPropertyKeys answer
 * from the same four names, and Set and SetOwnProperty refuse writes.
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
    public class PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod : ObjectInstance
    {
        public PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod(Engine eng) : base(eng) { }

        /// <summary>
        /// Each call binds a fresh instance as a global under the full class name.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod", new PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod(e));
        }

        /// <summary>
        /// Exports a separate fresh instance under the same name; it is distinct from any instance
        /// made by InitStatic.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod", new PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod(e));
        }

        /// <summary>
        /// Has no initializer, so it holds the int default 0.
        /// </summary>
        [JsBindProperty]
        public int Cartesian { get; }

        [JsBindProperty]
        public int Spherical { get; } = 1;

        [JsBindProperty]
        public int Quaternion { get; } = 2;

        /// <summary>
        /// The only negative value among the four constants.
        /// </summary>
        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;

        
        /// <summary>
        /// Fixed descriptors reused on every GetOwnProperty call; their boolean arguments mark them
        /// non-writable, enumerable and non-configurable.
        /// </summary>
        private PropertyDescriptor _Cartesian_property = new PropertyDescriptor("Cartesian", false, true, false);
        private PropertyDescriptor _Spherical_property = new PropertyDescriptor("Spherical", false, true, false);
        private PropertyDescriptor _Quaternion_property = new PropertyDescriptor("Quaternion", false, true, false);
        private PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        /// <summary>
        /// Compares the name with each constant in turn and wraps the match in a JsNumber, so
        /// "Spherical" gives 1. Unknown names return undefined without falling back to the base
        /// object.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "Cartesian") 
            {
                return new JsNumber(Cartesian);
            }

            if (property == "Spherical") 
            {
                return new JsNumber(Spherical);
            }

            if (property == "Quaternion") 
            {
                return new JsNumber(Quaternion);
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
        /// Refuses every assignment by returning false and leaving the values untouched.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Cached key list, created on first use by GetOwnPropertyKeys.
        /// </summary>
        List<JsValue> keys;
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "Cartesian")
            {
                return _Cartesian_property;
            }
            if(property == "Spherical")
            {
                return _Spherical_property;
            }
            if(property == "Quaternion")
            {
                return _Quaternion_property;
            }
            if(property == "UNRECOGNIZED")
            {
                return _UNRECOGNIZED_property;
            }

            // Names outside the four constants report no own property.
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Any attempt to add a property throws InvalidOperationException.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Returns the four names in declaration order, whatever types filter is passed. The list
        /// is built once, and the same instance is returned on each later call.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            keys ??= new List<JsValue>
            {
                "Cartesian",
                "Spherical",
                "Quaternion",
                "UNRECOGNIZED",
            };
            return keys;
        }
    }
}
