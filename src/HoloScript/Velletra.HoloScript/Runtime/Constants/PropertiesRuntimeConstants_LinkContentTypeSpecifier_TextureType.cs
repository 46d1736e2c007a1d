/*
 * Exposes texture category constants to Jint scripts as a read-only object: AllTextures 0,
 * ColorMaps 1, NormalMaps 2, Skyboxes 3, Profiles 5 and UNRECOGNIZED -1. InitStatic registers a
 * new instance as a global, and InitModule exports a new instance from a module. Get,
 * GetOwnProperty and GetOwnPropertyKeys all answer from the same six names, in the same order.
 * Writes and new properties are refused.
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
    public class PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType : ObjectInstance
    {
        /// <summary>
        /// Filled on the first GetOwnPropertyKeys call and reused afterwards, so the same list
        /// instance is returned each time.
        /// </summary>
        private List<JsValue> keys = null;


        [JsBindProperty]
        public int AllTextures { get; } = 0;
        [JsBindProperty]
        public int ColorMaps { get; } = 1;
        [JsBindProperty]
        public int NormalMaps { get; } = 2;
        [JsBindProperty]
        public int Skyboxes { get; } = 3;
        /// <summary>
        /// The values skip 4, so a script must use the named value rather than count up from
        /// ColorMaps.
        /// </summary>
        [JsBindProperty]
        public int Profiles { get; } = 5;
        /// <summary>
        /// Negative, which keeps it apart from every other value in this set.
        /// </summary>
        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;
       

        public PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType(Engine eng) : base(eng)
        {
            
        }


        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType", new PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType(e) );
        }
        public static void InitModule(ModuleBuilder mb, Engine e) 
        {
            mb.ExportValue("PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType", new PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType(e));
        }


        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Tests the names in order and returns a fresh JsNumber. For example, "Skyboxes" fails
            // the first three checks and returns 3. "toJSON" returns this object, and any other
            // name, including inherited ones, yields undefined.
            if(property == "AllTextures") return new JsNumber(AllTextures);
            if(property == "ColorMaps") return new JsNumber(ColorMaps);
            if(property == "NormalMaps") return new JsNumber(NormalMaps);
            if(property == "Skyboxes") return new JsNumber(Skyboxes);
            if(property == "Profiles") return new JsNumber(Profiles);
            if(property == "UNRECOGNIZED") return new JsNumber(UNRECOGNIZED);
            if(property == "toJSON") return this;
            return JsValue.Undefined;
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Always returns false, so script assignments leave every value unchanged.
            return false;
        }

        /// <summary>
        /// One descriptor per constant, created once per instance with writable false, enumerable
        /// true and configurable false.
        /// </summary>
        PropertyDescriptor _AllTextures_property = new PropertyDescriptor("AllTextures", false, true, false);
        PropertyDescriptor _ColorMaps_property = new PropertyDescriptor("ColorMaps", false, true, false);
        PropertyDescriptor _NormalMaps_property = new PropertyDescriptor("NormalMaps", false, true, false);
        PropertyDescriptor _Skyboxes_property = new PropertyDescriptor("Skyboxes", false, true, false);
        PropertyDescriptor _Profiles_property = new PropertyDescriptor("Profiles", false, true, false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "AllTextures") return _AllTextures_property;
            if(property == "ColorMaps") return _ColorMaps_property;
            if(property == "NormalMaps") return _NormalMaps_property;
            if(property == "Skyboxes") return _Skyboxes_property;
            if(property == "Profiles") return _Profiles_property;
            if(property == "UNRECOGNIZED") return _UNRECOGNIZED_property;

            // Names outside the six report no own property.
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Throws for any property definition, so scripts cannot add members to this object.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }



        /// <summary>
        /// Keeps declaration order. The types filter is ignored, so symbols are never listed.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ?? (keys = new List<JsValue>()
        {
            "AllTextures", 
            "ColorMaps", 
            "NormalMaps", 
            "Skyboxes", 
            "Profiles", 
            "UNRECOGNIZED"
        });
    }
}
