/*
 * Exposes groups of integer enum constants to JavaScript running in a Jint engine as a read-only
 * object tree: a root object whose members are one object per enum group, each group mapping
 * member names to fixed numbers. Reads go through the overridden Get, which matches the requested
 * key against a fixed set of names in order and returns a child object or a fresh JsNumber, or
 * Undefined for anything else. GetOwnProperty and GetOwnPropertyKeys report the same names, so key
 * listing and own-property checks see them. Writes are refused: Set returns false and
 * SetOwnProperty throws. Only the two-argument root constructor fills in the children, and
 * InitStatic or InitModule build such a populated root and publish it as a global or as a module
 * export named Properties.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime.Constants
{
    /// <summary>
    /// Root of the tree, holding one child object per enum group and handing each out by name. Its
    /// JsName matches the name that InitStatic and InitModule register it under.
    /// </summary>
    [JsBindObject(JsName = "Properties")]
    public class PropertiesRuntimeProtobufConstants : ObjectInstance
    {
        /// <summary>
        /// Builds a populated root. It chains to the one-argument constructor for base setup, then
        /// creates every child against the same engine. The bool is never read. It only gives this
        /// overload a signature distinct from the one-argument constructor, which leaves every
        /// child null.
        /// </summary>
        public PropertiesRuntimeProtobufConstants(Engine e, bool thisparamdoesnothingbutneedstodisambiguatethepartialconstructoreventhoughwedontneedanotherparam) : this(e)
        {
// The properties are get-only, so this constructor is the only place they can be assigned. A child
// added here also needs its own branch in Get, a descriptor field, a branch in GetOwnProperty and
// an entry in the key list, or script will not see it consistently.
KeyframeLoopingEnum = new PropertiesRuntimeConstants_KeyframeLoopingEnum(e);
TangentsAutocomputeMethodEnum = new PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum(e);
ScalarPropertyAssignment_ScalarPropertyMethod = new PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod(e);
ScalarEditingMetadata_ScalarInterpretationEnum = new PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum(e);
VectorPropertyAssignment_VectorPropertyMethod = new PropertiesRuntimeConstants_VectorPropertyAssignment_VectorPropertyMethod(e);
VectorPropertyKeyframed_VectorInterpolationMethod = new PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod(e);
VectorEditingMetadata_VectorInterpretationEnum = new PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum(e);
ColorPropertyAssignment_ColorPropertyMethod = new PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod(e);
StringEditingMetadata_ContentLibraryTypeEnum = new PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum(e);
LinkContentTypeSpecifier_TextureType = new PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType(e);
LinkContentTypeSpecifier_MaterialType = new PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType(e);

        }
        /// <summary>
        /// Children that Get returns under their own names. They are null when the instance came
        /// from the one-argument constructor, and Get turns that null into Undefined.
        /// </summary>
        [JsBindProperty]public PropertiesRuntimeConstants_KeyframeLoopingEnum KeyframeLoopingEnum { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum TangentsAutocomputeMethodEnum { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod ScalarPropertyAssignment_ScalarPropertyMethod { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_ScalarEditingMetadata_ScalarInterpretationEnum ScalarEditingMetadata_ScalarInterpretationEnum { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_VectorPropertyAssignment_VectorPropertyMethod VectorPropertyAssignment_VectorPropertyMethod { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_VectorPropertyKeyframed_VectorInterpolationMethod VectorPropertyKeyframed_VectorInterpolationMethod { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum VectorEditingMetadata_VectorInterpretationEnum { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_ColorPropertyAssignment_ColorPropertyMethod ColorPropertyAssignment_ColorPropertyMethod { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_StringEditingMetadata_ContentLibraryTypeEnum StringEditingMetadata_ContentLibraryTypeEnum { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_LinkContentTypeSpecifier_TextureType LinkContentTypeSpecifier_TextureType { get; }
        [JsBindProperty]public PropertiesRuntimeConstants_LinkContentTypeSpecifier_MaterialType LinkContentTypeSpecifier_MaterialType { get; }

        /// <summary>
        /// Descriptors created once per instance and returned as the same object on every
        /// GetOwnProperty lookup. Each marks its key as enumerable but neither writable nor
        /// configurable.
        /// </summary>
        PropertyDescriptor _KeyframeLoopingEnum_property = new PropertyDescriptor("KeyframeLoopingEnum", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _TangentsAutocomputeMethodEnum_property = new PropertyDescriptor("TangentsAutocomputeMethodEnum", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _ScalarPropertyAssignment_ScalarPropertyMethod_property = new PropertyDescriptor("ScalarPropertyAssignment_ScalarPropertyMethod", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _ScalarEditingMetadata_ScalarInterpretationEnum_property = new PropertyDescriptor("ScalarEditingMetadata_ScalarInterpretationEnum", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _VectorPropertyAssignment_VectorPropertyMethod_property = new PropertyDescriptor("VectorPropertyAssignment_VectorPropertyMethod", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _VectorPropertyKeyframed_VectorInterpolationMethod_property = new PropertyDescriptor("VectorPropertyKeyframed_VectorInterpolationMethod", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _VectorEditingMetadata_VectorInterpretationEnum_property = new PropertyDescriptor("VectorEditingMetadata_VectorInterpretationEnum", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _ColorPropertyAssignment_ColorPropertyMethod_property = new PropertyDescriptor("ColorPropertyAssignment_ColorPropertyMethod", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _StringEditingMetadata_ContentLibraryTypeEnum_property = new PropertyDescriptor("StringEditingMetadata_ContentLibraryTypeEnum", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _LinkContentTypeSpecifier_TextureType_property = new PropertyDescriptor("LinkContentTypeSpecifier_TextureType", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _LinkContentTypeSpecifier_MaterialType_property = new PropertyDescriptor("LinkContentTypeSpecifier_MaterialType", configurable: false, enumerable: true, writable: false);
        
        /// <summary>
        /// Only runs base setup, so an instance made this way has every child null. The
        /// two-argument constructor calls it as its first step.
        /// </summary>
        public PropertiesRuntimeProtobufConstants(Engine eng) : base(eng)
        {
        }
        
        /// <summary>
        /// Publishes a fully populated root as the global Properties in the given engine. Each call
        /// builds a new tree rather than reusing an existing one.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<PropertiesRuntimeProtobufConstants>("Properties", new PropertiesRuntimeProtobufConstants(e, true));
        }


        /// <summary>
        /// Exports the same kind of populated root from a module under the name Properties instead
        /// of as a global. A root built here is a separate object from one published by InitStatic.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("Properties", new PropertiesRuntimeProtobufConstants(e, true));
        }
        /// <summary>
        /// Keys are tested one after another in declaration order, so a lookup makes up to twelve
        /// comparisons. Example: for Properties.KeyframeLoopingEnum.Mirror, this returns the
        /// KeyframeLoopingEnum child, and that child's Get then returns 3. The receiver is ignored
        /// and no inherited lookup happens, so any unmatched key yields Undefined.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
                if (property == "KeyframeLoopingEnum")
                {
                    // The null-coalescing covers a root built by the one-argument constructor,
                    // where this child was never created.
                    return KeyframeLoopingEnum ?? Undefined;
                }
                if (property == "TangentsAutocomputeMethodEnum")
                {
                    return TangentsAutocomputeMethodEnum ?? Undefined;
                }
                if (property == "ScalarPropertyAssignment_ScalarPropertyMethod")
                {
                    return ScalarPropertyAssignment_ScalarPropertyMethod ?? Undefined;
                }
                if (property == "ScalarEditingMetadata_ScalarInterpretationEnum")
                {
                    return ScalarEditingMetadata_ScalarInterpretationEnum ?? Undefined;
                }
                if (property == "VectorPropertyAssignment_VectorPropertyMethod")
                {
                    return VectorPropertyAssignment_VectorPropertyMethod ?? Undefined;
                }
                if (property == "VectorPropertyKeyframed_VectorInterpolationMethod")
                {
                    return VectorPropertyKeyframed_VectorInterpolationMethod ?? Undefined;
                }
                if (property == "VectorEditingMetadata_VectorInterpretationEnum")
                {
                    return VectorEditingMetadata_VectorInterpretationEnum ?? Undefined;
                }
                if (property == "ColorPropertyAssignment_ColorPropertyMethod")
                {
                    return ColorPropertyAssignment_ColorPropertyMethod ?? Undefined;
                }
                if (property == "StringEditingMetadata_ContentLibraryTypeEnum")
                {
                    return StringEditingMetadata_ContentLibraryTypeEnum ?? Undefined;
                }
                if (property == "LinkContentTypeSpecifier_TextureType")
                {
                    return LinkContentTypeSpecifier_TextureType ?? Undefined;
                }
                if (property == "LinkContentTypeSpecifier_MaterialType")
                {
                    return LinkContentTypeSpecifier_MaterialType ?? Undefined;
                }
            // toJSON is answered with the object itself, even though it is not among the own keys
            // or descriptors.
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Every assignment, to a known or an unknown key, is reported as failed and nothing is
        /// stored. The engine decides whether that failure is silent or raises an error in the
        /// script.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;
        
        /// <summary>
        /// Descriptor lookup covers the same names as Get, minus toJSON. Any other key gets
        /// PropertyDescriptor.Undefined, meaning the object claims no such own property.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
                if (property == "KeyframeLoopingEnum")
                {
                    return _KeyframeLoopingEnum_property;
                }
                if (property == "TangentsAutocomputeMethodEnum")
                {
                    return _TangentsAutocomputeMethodEnum_property;
                }
                if (property == "ScalarPropertyAssignment_ScalarPropertyMethod")
                {
                    return _ScalarPropertyAssignment_ScalarPropertyMethod_property;
                }
                if (property == "ScalarEditingMetadata_ScalarInterpretationEnum")
                {
                    return _ScalarEditingMetadata_ScalarInterpretationEnum_property;
                }
                if (property == "VectorPropertyAssignment_VectorPropertyMethod")
                {
                    return _VectorPropertyAssignment_VectorPropertyMethod_property;
                }
                if (property == "VectorPropertyKeyframed_VectorInterpolationMethod")
                {
                    return _VectorPropertyKeyframed_VectorInterpolationMethod_property;
                }
                if (property == "VectorEditingMetadata_VectorInterpretationEnum")
                {
                    return _VectorEditingMetadata_VectorInterpretationEnum_property;
                }
                if (property == "ColorPropertyAssignment_ColorPropertyMethod")
                {
                    return _ColorPropertyAssignment_ColorPropertyMethod_property;
                }
                if (property == "StringEditingMetadata_ContentLibraryTypeEnum")
                {
                    return _StringEditingMetadata_ContentLibraryTypeEnum_property;
                }
                if (property == "LinkContentTypeSpecifier_TextureType")
                {
                    return _LinkContentTypeSpecifier_TextureType_property;
                }
                if (property == "LinkContentTypeSpecifier_MaterialType")
                {
                    return _LinkContentTypeSpecifier_MaterialType_property;
                }
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Reached when the engine tries to store a descriptor on this object. Throwing keeps the
        /// fixed key set from growing or being redefined.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Key list built on the first request and reused after that. It is null until then.
        /// </summary>
        List<JsValue> keys;
        /// <summary>
        /// The types filter is not consulted. Every request gets the same string keys, in the same
        /// order in which Get checks them.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ?? (keys = new() {
"KeyframeLoopingEnum",
"TangentsAutocomputeMethodEnum",
"ScalarPropertyAssignment_ScalarPropertyMethod",
"ScalarEditingMetadata_ScalarInterpretationEnum",
"VectorPropertyAssignment_VectorPropertyMethod",
"VectorPropertyKeyframed_VectorInterpolationMethod",
"VectorEditingMetadata_VectorInterpretationEnum",
"ColorPropertyAssignment_ColorPropertyMethod",
"StringEditingMetadata_ContentLibraryTypeEnum",
"LinkContentTypeSpecifier_TextureType",
"LinkContentTypeSpecifier_MaterialType"
});
        }
    }
    /// <summary>
    /// One enum group: member names map to fixed integers that script can read but not change. It
    /// repeats the root's Get, Set, GetOwnProperty and key-list pattern, with numbers instead of
    /// child objects.
    /// </summary>
    [JsBindObject]
    public class PropertiesRuntimeConstants_KeyframeLoopingEnum : ObjectInstance
    {
        /// <summary>
        /// Clamp has no initializer, so it holds the int default 0. The members after it count up
        /// 1, 2, 3.
        /// </summary>
        [JsBindProperty]public int Clamp { get; }
        [JsBindProperty]public int Loop { get; } = 1;
        [JsBindProperty]public int LoopOffset { get; } = 2;
        [JsBindProperty]public int Mirror { get; } = 3;
        /// <summary>
        /// UNRECOGNIZED is -1, below the 0-based members, so it cannot equal any of them.
        /// </summary>
        [JsBindProperty]public int UNRECOGNIZED { get; } = -1;

        /// <summary>
        /// These descriptors follow the same flags as the root's: each is enumerable, not writable
        /// and not configurable. They are reused across lookups on this instance.
        /// </summary>
        PropertyDescriptor _Clamp_property = new PropertyDescriptor("Clamp", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _Loop_property = new PropertyDescriptor("Loop", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _LoopOffset_property = new PropertyDescriptor("LoopOffset", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _Mirror_property = new PropertyDescriptor("Mirror", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", configurable: false, enumerable: true, writable: false);
        
        /// <summary>
        /// No setup beyond the base. The values come from the property initializers, so every
        /// instance, including the one the root creates, carries the same numbers.
        /// </summary>
        public PropertiesRuntimeConstants_KeyframeLoopingEnum(Engine eng) : base(eng)
        {
        }
        
        /// <summary>
        /// Registers a standalone instance as a global under the full class name. It is a separate
        /// object from the one reachable as Properties.KeyframeLoopingEnum, although the values
        /// match.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<PropertiesRuntimeConstants_KeyframeLoopingEnum>("PropertiesRuntimeConstants_KeyframeLoopingEnum", new PropertiesRuntimeConstants_KeyframeLoopingEnum(e));
        }


        /// <summary>
        /// Module counterpart of InitStatic. It exports a fresh instance under the same full class
        /// name.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_KeyframeLoopingEnum", new PropertiesRuntimeConstants_KeyframeLoopingEnum(e));
        }
        /// <summary>
        /// Each matched read wraps the int in a new JsNumber, so script sees plain numbers.
        /// Example: Get("LoopOffset") returns 2 and Get("Clamp") returns 0. An unlisted name
        /// returns Undefined rather than throwing.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
                if (property == "Clamp")
                {
                    return new JsNumber(Clamp);
                }
                if (property == "Loop")
                {
                    return new JsNumber(Loop);
                }
                if (property == "LoopOffset")
                {
                    return new JsNumber(LoopOffset);
                }
                if (property == "Mirror")
                {
                    return new JsNumber(Mirror);
                }
                if (property == "UNRECOGNIZED")
                {
                    return new JsNumber(UNRECOGNIZED);
                }
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// An assignment such as KeyframeLoopingEnum.Loop = 5 fails, so Loop still reads as 1
        /// afterwards.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;
        
        /// <summary>
        /// Answers own-property queries for exactly the five member names. Everything else, toJSON
        /// included, is reported as absent.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
                if (property == "Clamp")
                {
                    return _Clamp_property;
                }
                if (property == "Loop")
                {
                    return _Loop_property;
                }
                if (property == "LoopOffset")
                {
                    return _LoopOffset_property;
                }
                if (property == "Mirror")
                {
                    return _Mirror_property;
                }
                if (property == "UNRECOGNIZED")
                {
                    return _UNRECOGNIZED_property;
                }
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Throwing here stops new members from being attached to the constant group at run time.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        List<JsValue> keys;
        /// <summary>
        /// The cached list is in the same order as the properties. Whatever types value is
        /// requested, the five names come back.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ?? (keys = new() {
"Clamp",
"Loop",
"LoopOffset",
"Mirror",
"UNRECOGNIZED"
});
        }
    }
    /// <summary>
    /// Three tangent modes plus the UNRECOGNIZED marker, wired with the same read-only pattern as
    /// the keyframe looping group.
    /// </summary>
    [JsBindObject]
    public class PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum : ObjectInstance
    {
        /// <summary>
        /// Zero gets 0 from default int initialization, Linear is 1 and Cubic is 2.
        /// </summary>
        [JsBindProperty]public int Zero { get; }
        [JsBindProperty]public int Linear { get; } = 1;
        [JsBindProperty]public int Cubic { get; } = 2;
        /// <summary>
        /// The -1 marker sits outside the member range 0 to 2.
        /// </summary>
        [JsBindProperty]public int UNRECOGNIZED { get; } = -1;

        /// <summary>
        /// One shared descriptor per member name, with the same flags as the other groups.
        /// </summary>
        PropertyDescriptor _Zero_property = new PropertyDescriptor("Zero", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _Linear_property = new PropertyDescriptor("Linear", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _Cubic_property = new PropertyDescriptor("Cubic", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", configurable: false, enumerable: true, writable: false);
        
        /// <summary>
        /// Values are fixed by the initializers. The engine is only passed on to the base.
        /// </summary>
        public PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum(Engine eng) : base(eng)
        {
        }
        
        /// <summary>
        /// Global registration under the full class name, independent of the child held by the
        /// root.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum>("PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum", new PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum(e));
        }


        /// <summary>
        /// Module export of a fresh instance under the same full class name.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum", new PropertiesRuntimeConstants_TangentsAutocomputeMethodEnum(e));
        }
        /// <summary>
        /// Example: Get("Cubic") yields 2 and Get("Zero") yields 0. Any other key except toJSON
        /// yields Undefined.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
                if (property == "Zero")
                {
                    return new JsNumber(Zero);
                }
                if (property == "Linear")
                {
                    return new JsNumber(Linear);
                }
                if (property == "Cubic")
                {
                    return new JsNumber(Cubic);
                }
                if (property == "UNRECOGNIZED")
                {
                    return new JsNumber(UNRECOGNIZED);
                }
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Rejects every write, so the members keep their initial numbers.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;
        
        /// <summary>
        /// Own-property answers cover the four member names only.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
                if (property == "Zero")
                {
                    return _Zero_property;
                }
                if (property == "Linear")
                {
                    return _Linear_property;
                }
                if (property == "Cubic")
                {
                    return _Cubic_property;
                }
                if (property == "UNRECOGNIZED")
                {
                    return _UNRECOGNIZED_property;
                }
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Refuses any attempt to store a new descriptor on this group.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        List<JsValue> keys;
        /// <summary>
        /// Built lazily once. It returns the same four names in declaration order for every types
        /// value.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ?? (keys = new() {
"Zero",
"Linear",
"Cubic",
"UNRECOGNIZED"
});
        }
    }
    /// <summary>
    /// Two assignment modes plus the UNRECOGNIZED marker, with the same read-only wiring as the
    /// other groups.
    /// </summary>
    [JsBindObject]
    public class PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod : ObjectInstance
    {
        /// <summary>
        /// Overriding has no initializer, so it is 0. Additive is 1.
        /// </summary>
        [JsBindProperty]public int Overriding { get; }
        [JsBindProperty]public int Additive { get; } = 1;
        /// <summary>
        /// -1, distinct from both modes.
        /// </summary>
        [JsBindProperty]public int UNRECOGNIZED { get; } = -1;

        /// <summary>
        /// Descriptors reused for every own-property lookup on this instance.
        /// </summary>
        PropertyDescriptor _Overriding_property = new PropertyDescriptor("Overriding", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _Additive_property = new PropertyDescriptor("Additive", configurable: false, enumerable: true, writable: false);
        PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", configurable: false, enumerable: true, writable: false);
        
        /// <summary>
        /// The numbers come from the initializers, so this needs nothing beyond base setup.
        /// </summary>
        public PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod(Engine eng) : base(eng)
        {
        }
        
        /// <summary>
        /// Global registration under the full class name. This creates an object separate from
        /// Properties.ScalarPropertyAssignment_ScalarPropertyMethod.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod>("PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod", new PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod(e));
        }


        /// <summary>
        /// Module export of a new instance under the full class name.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod", new PropertiesRuntimeConstants_ScalarPropertyAssignment_ScalarPropertyMethod(e));
        }
        /// <summary>
        /// Example: Properties.ScalarPropertyAssignment_ScalarPropertyMethod.Additive first goes
        /// through the root's Get to reach this instance, then through this method to reach 1.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
                if (property == "Overriding")
                {
                    return new JsNumber(Overriding);
                }
                if (property == "Additive")
                {
                    return new JsNumber(Additive);
                }
                if (property == "UNRECOGNIZED")
                {
                    return new JsNumber(UNRECOGNIZED);
                }
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Writes fail for every key, so Overriding stays 0 and Additive stays 1.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;
        
        /// <summary>
        /// Reports the three member names as own properties and reports nothing else.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
                if (property == "Overriding")
                {
                    return _Overriding_property;
                }
                if (property == "Additive")
                {
                    return _Additive_property;
                }
                if (property == "UNRECOGNIZED")
                {
                    return _UNRECOGNIZED_property;
                }
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Throwing keeps script from attaching extra members to this group.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Built on the first call and cached. The three names come back in declaration order
            // regardless of the requested types.
            return keys ?? (keys = new() {
"Overriding",
"Additive",
"UNRECOGNIZED"
});
        }
    }
}
