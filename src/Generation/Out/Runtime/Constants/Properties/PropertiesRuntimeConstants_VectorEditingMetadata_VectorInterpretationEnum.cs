/*
 * Exposes nine named integers to Jint scripts as a read-only object, plus UNRECOGNIZED = -1. It
 * can be installed as a global or as a module export. Get maps each name to its number as a
 * JsNumber. GetOwnProperty returns a fixed descriptor for each name, and GetOwnPropertyKeys lists
 * the names. Set and SetOwnProperty turn writes away. The only state filled after construction is
 * the cached key list.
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
    public class PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum : ObjectInstance
    {
        public PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum(Engine eng) : base(eng) { }

        /// <summary>
        /// Each call creates a new instance and binds it as a global named after the class,
        /// replacing whatever that global held.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum", new PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum(e));
        }

        /// <summary>
        /// Exports a separate new instance under the same name from the module being built; it
        /// shares nothing with an instance from InitStatic.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum", new PropertiesRuntimeConstants_VectorEditingMetadata_VectorInterpretationEnum(e));
        }

        /// <summary>
        /// Has no initializer, so it is the int default 0.
        /// </summary>
        [JsBindProperty]
        public int Point { get; }

        [JsBindProperty]
        public int Scale { get; } = 3;

        [JsBindProperty]
        public int Quaternion { get; } = 4;

        [JsBindProperty]
        public int Direction { get; } = 1;

        [JsBindProperty]
        public int Direction2D { get; } = 6;

        [JsBindProperty]
        public int Eulers { get; } = 2;

        /// <summary>
        /// The values run 0 through 7 across Point, Direction, Eulers, Scale, Quaternion, Point2D,
        /// Direction2D and Scale2D. This one is 10, so no member holds 8 or 9.
        /// </summary>
        [JsBindProperty]
        public int OffsetScale { get; } = 10;

        [JsBindProperty]
        public int Point2D { get; } = 5;

        [JsBindProperty]
        public int Scale2D { get; } = 7;

        /// <summary>
        /// Lies outside the 0 to 10 range of the other members.
        /// </summary>
        [JsBindProperty]
        public int UNRECOGNIZED { get; } = -1;

        
        /// <summary>
        /// One descriptor per constant, built once per instance and handed out as-is by
        /// GetOwnProperty. Their boolean arguments mark them non-writable, enumerable and
        /// non-configurable.
        /// </summary>
        private PropertyDescriptor _Point_property = new PropertyDescriptor("Point", false, true, false);
        private PropertyDescriptor _Scale_property = new PropertyDescriptor("Scale", false, true, false);
        private PropertyDescriptor _Quaternion_property = new PropertyDescriptor("Quaternion", false, true, false);
        private PropertyDescriptor _Direction_property = new PropertyDescriptor("Direction", false, true, false);
        private PropertyDescriptor _Direction2D_property = new PropertyDescriptor("Direction2D", false, true, false);
        private PropertyDescriptor _Eulers_property = new PropertyDescriptor("Eulers", false, true, false);
        private PropertyDescriptor _OffsetScale_property = new PropertyDescriptor("OffsetScale", false, true, false);
        private PropertyDescriptor _Point2D_property = new PropertyDescriptor("Point2D", false, true, false);
        private PropertyDescriptor _Scale2D_property = new PropertyDescriptor("Scale2D", false, true, false);
        private PropertyDescriptor _UNRECOGNIZED_property = new PropertyDescriptor("UNRECOGNIZED", false, true, false);

        /// <summary>
        /// Checks the requested name against each constant in declaration order and wraps the
        /// matching int in a JsNumber. For example, "Direction2D" gives 6 and "Eulers" gives 2. The
        /// names are distinct, so the order of the checks does not change any result.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "Point") 
            {
                return new JsNumber(Point);
            }

            if (property == "Scale") 
            {
                return new JsNumber(Scale);
            }

            if (property == "Quaternion") 
            {
                return new JsNumber(Quaternion);
            }

            if (property == "Direction") 
            {
                return new JsNumber(Direction);
            }

            if (property == "Direction2D") 
            {
                return new JsNumber(Direction2D);
            }

            if (property == "Eulers") 
            {
                return new JsNumber(Eulers);
            }

            if (property == "OffsetScale") 
            {
                return new JsNumber(OffsetScale);
            }

            if (property == "Point2D") 
            {
                return new JsNumber(Point2D);
            }

            if (property == "Scale2D") 
            {
                return new JsNumber(Scale2D);
            }

            if (property == "UNRECOGNIZED") 
            {
                return new JsNumber(UNRECOGNIZED);
            }

            // Reading toJSON gives back this object itself.
            if (property == "toJSON")
            {
                return this;
            }

            // Names that match nothing, including ones in the base object or a prototype, read as
            // undefined here.
            return JsValue.Undefined;
        }

        /// <summary>
        /// Every assignment reports failure, and no value changes.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Stays null until the first GetOwnPropertyKeys call.
        /// </summary>
        List<JsValue> keys;
        /// <summary>
        /// Uses the same name checks as Get, but returns descriptors instead of numbers.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if(property == "Point")
            {
                return _Point_property;
            }
            if(property == "Scale")
            {
                return _Scale_property;
            }
            if(property == "Quaternion")
            {
                return _Quaternion_property;
            }
            if(property == "Direction")
            {
                return _Direction_property;
            }
            if(property == "Direction2D")
            {
                return _Direction2D_property;
            }
            if(property == "Eulers")
            {
                return _Eulers_property;
            }
            if(property == "OffsetScale")
            {
                return _OffsetScale_property;
            }
            if(property == "Point2D")
            {
                return _Point2D_property;
            }
            if(property == "Scale2D")
            {
                return _Scale2D_property;
            }
            if(property == "UNRECOGNIZED")
            {
                return _UNRECOGNIZED_property;
            }

            // Any name outside the ten constants reports no own property.
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining any new property throws InvalidOperationException instead of adding it.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Builds the list of ten names on the first call, in declaration order rather than numeric
        /// order. Every later call returns that same list instance, whatever types filter is
        /// passed.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            keys ??= new List<JsValue>
            {
                "Point",
                "Scale",
                "Quaternion",
                "Direction",
                "Direction2D",
                "Eulers",
                "OffsetScale",
                "Point2D",
                "Scale2D",
                "UNRECOGNIZED",
            };
            return keys;
        }
    }
}
