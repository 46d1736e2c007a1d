/*
 * Exposes a fixed set of integer constants to scripts run by a Jint engine as a read-only
 * JavaScript object. An instance is either registered as a global or exported from a module under
 * the class's name. Lookups go through the overridden Get and GetOwnProperty, which compare the
 * requested name against each constant in turn. Writes are refused, and key enumeration returns
 * the constant names in declaration order from a list built once and cached.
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
    public class PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum : ObjectInstance
    {
        /// <summary>
        /// Cache for GetOwnPropertyKeys; it stays null until the first enumeration.
        /// </summary>
        private List<JsValue> keys = null;


        /// <summary>
        /// Get reads these get-only values, so an initializer here is exactly what scripts see;
        /// UNRECOGNIZED is -1, outside the 0 to 5 range of the others.
        /// </summary>
        [JsBindProperty]
        public int AllObjects { get; } = 0;
        [JsBindProperty]
        public int ImageTags { get; } = 1;
        [JsBindProperty]
        public int ArTrackers { get; } = 2;
        [JsBindProperty]
        public int AvatarBodies { get; } = 3;
        [JsBindProperty]
        public int AvatarHands { get; } = 4;
        [JsBindProperty]
        public int SKyboxes { get; } = 5;
        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;
       

        public PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum(Engine eng) : base(eng)
        {
            
        }


        /// <summary>
        /// InitStatic and InitModule each create their own instance, so a global and a module
        /// export are separate objects.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum", new PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum(e) );
        }
        public static void InitModule(ModuleBuilder mb, Engine e) 
        {
            mb.ExportValue("PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum", new PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum(e));
        }


        /// <summary>
        /// Names are matched by value, so "ImageTags" yields the number 1. "toJSON" returns the
        /// object itself. Any other name, including inherited ones, gives undefined because the
        /// base lookup is never consulted.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if(property == "AllObjects") return new JsNumber(AllObjects);
            if(property == "ImageTags") return new JsNumber(ImageTags);
            if(property == "ArTrackers") return new JsNumber(ArTrackers);
            if(property == "AvatarBodies") return new JsNumber(AvatarBodies);
            if(property == "AvatarHands") return new JsNumber(AvatarHands);
            if(property == "SKyboxes") return new JsNumber(SKyboxes);
            if(property == "UNRECOGNIZED") return new JsNumber(UNRECOGNIZED);
            if(property == "toJSON") return this;
            return JsValue.Undefined;
        }

        /// <summary>
        /// Returning false marks every assignment as failed, so the constants keep their values.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// The flags make each property non-writable, enumerable and non-configurable.
        /// </summary>
        PropertyDescriptor _AllObjects_property = new PropertyDescriptor("AllObjects", false, true, false);
        PropertyDescriptor _ImageTags_property = new PropertyDescriptor("ImageTags", false, true, false);
        PropertyDescriptor _ArTrackers_property = new PropertyDescriptor("ArTrackers", false, true, false);
        PropertyDescriptor _AvatarBodies_property = new PropertyDescriptor("AvatarBodies", false, true, false);
        PropertyDescriptor _AvatarHands_property = new PropertyDescriptor("AvatarHands", false, true, false);
        PropertyDescriptor _SKyboxes_property = new PropertyDescriptor("SKyboxes", false, true, false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        /// <summary>
        /// Unknown names get PropertyDescriptor.Undefined, so scripts see them as not being own
        /// properties.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "AllObjects") return _AllObjects_property;
            if(property == "ImageTags") return _ImageTags_property;
            if(property == "ArTrackers") return _ArTrackers_property;
            if(property == "AvatarBodies") return _AvatarBodies_property;
            if(property == "AvatarHands") return _AvatarHands_property;
            if(property == "SKyboxes") return _SKyboxes_property;
            if(property == "UNRECOGNIZED") return _UNRECOGNIZED_property;

            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining a new property raises an InvalidOperationException instead of quietly adding
        /// it.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }



        /// <summary>
        /// The types argument is ignored and no symbol keys are listed; the same cached list is
        /// returned on every call.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ?? (keys = new List<JsValue>()
        {
            "AllObjects", 
            "ImageTags", 
            "ArTrackers", 
            "AvatarBodies", 
            "AvatarHands", 
            "SKyboxes", 
            "UNRECOGNIZED"
        });
    }
}
