/*
 * Exposes a fixed set of named integer constants to the Jint script engine as one read-only
 * object. InitStatic installs a new instance as a global and InitModule exports a new instance
 * from a module, so each call builds its own object. Reads go through Get, property inspection
 * through GetOwnProperty and GetOwnPropertyKeys, and all three answer from the same hard-coded
 * names. Writes are refused: Set reports failure and SetOwnProperty throws.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Number;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Modules;
using Jint.Runtime.Descriptors;

namespace Velletra.HoloScript.Runtime.Constants
{
    [JsBindObject]
    public class PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType : ObjectInstance
    {
        /// <summary>
        /// Key list cached by GetOwnPropertyKeys on its first call and returned again on every
        /// later call.
        /// </summary>
        private List<JsValue> keys = null;


        [JsBindProperty]
        public int AllMaterials { get; } = 0;
        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;
       

        public PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType(Engine eng) : base(eng)
        {
            
        }


        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType", new PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType(e) );
        }
        public static void InitModule(ModuleBuilder mb, Engine e) 
        {
            mb.ExportValue("PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType", new PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType(e));
        }


        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Each name is checked in turn and a new JsNumber is built per read, so
            // Get("AllMaterials") yields 0. "toJSON" returns the object itself, and any other name
            // yields undefined.
            if(property == "AllMaterials") return new JsNumber(AllMaterials);
            if(property == "UNRECOGNIZED") return new JsNumber(UNRECOGNIZED);
            if(property == "toJSON") return this;
            return JsValue.Undefined;
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Reports failure for every property, so no constant can be overwritten from script.
            return false;
        }

        /// <summary>
        /// Built once per instance with writable false, enumerable true and configurable false.
        /// </summary>
        PropertyDescriptor _AllMaterials_property = new PropertyDescriptor("AllMaterials", false, true, false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "AllMaterials") return _AllMaterials_property;
            if(property == "UNRECOGNIZED") return _UNRECOGNIZED_property;

            // Unknown names report no own property.
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }



        /// <summary>
        /// Names are listed in declaration order. The types argument is not consulted.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ?? (keys = new List<JsValue>()
        {
            "AllMaterials"
           ,
            "UNRECOGNIZED"
        });
    }
}
