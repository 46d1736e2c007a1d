/*
 * Exposes one color property to the Jint JavaScript engine as a read-only object with six
 * properties whose values are recomputed on every read. Get maps each property name to a C# getter
 * and converts the result to a JsValue. GetOwnProperty and GetOwnPropertyKeys report the same six
 * names with fixed descriptors, so enumeration and JSON serialization see them. Writes are
 * refused: Set returns false and SetOwnProperty throws. InitStatic and InitModule register an
 * instance built from the engine alone, either as a global or as a module export.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;

using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;

namespace Velletra.HoloScript.Runtime.Data
{
    [JsBindObject(JsName = "ColorPropertyInfo")]
    public class ColorPropertyInfoJs : ObjectInstance
    {
        /// <summary>
        /// Set only by the two-argument constructor; instances built from the engine alone leave it
        /// unassigned.
        /// </summary>
        private readonly IPropertyValue<Color4F> p;
        /// <summary>
        /// Built on the first GetOwnPropertyKeys call and reused afterwards.
        /// </summary>
        private List<JsValue> keys;

        public ColorPropertyInfoJs(IPropertyValue<Color4F> p, Engine e) : this(e)
        {
            this.p = p;
        }

        [JsBindProperty]
        public string generation
        {
            get
            {
                // Only properties with the diagnostics interface can describe their generation;
                // any other property reports "subproperty".
                if (p is IColorPropertyDiagnostics x)
                    return x.DescribeGeneration();
                return "subproperty";
            }
        }

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ColorPropertyValue liveGenerator
        {
            get
            {
                // Yields null when p has no diagnostics, when there is no live generator, or when
                // unwrapping gives nothing. Otherwise the generator is converted to its protobuf
                // form.
                if (!(p is IColorPropertyDiagnostics x)) return null;
                IGenerator<Color4F> generator = x.LiveGenerator.Value;
                if (generator == null) return null;
                var result = generator.Unwrap();
                return result == null ? null : ColorPropertyConverter.ToPb(result, null);
            }
        }

        [JsBindProperty]
        public PropertyId propertyId => p.AbsoluteId;

        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.ColorPropertyMetadata meta
        {
            get
            {
                // Metadata exists only on IColorProperty; null is returned for other properties
                // and when the metadata value is unset.
                if (!(p is IColorProperty cp)) return null;
                var metaVal = cp.Meta.Value;
                return metaVal == null ? null : metaVal.ToPb();
            }
        }

        /// <summary>
        /// Current holds a result whose Value is the color and whose Error records a failure.
        /// </summary>
        [JsBindProperty] public Color4F value => p.Current.Value.Value;
        [JsBindProperty]
        public string errorState
        {
            // An empty string means no error, so scripts can test the result for truthiness.
            get { return p.Current.Value.Error?.Message ?? ""; }
        }

        /// <summary>
        /// These descriptors carry only flags; the actual values come from Get, which recomputes
        /// them on each access.
        /// </summary>
        private PropertyDescriptor _generation_property = new PropertyDescriptor("generation", writable: false, enumerable: true, configurable: false);
        private PropertyDescriptor _liveGenerator_property = new PropertyDescriptor("liveGenerator", writable: false, enumerable: true, configurable: false);
        private PropertyDescriptor _propertyId_property = new PropertyDescriptor("propertyId", writable: false, enumerable: true, configurable: false);
        private PropertyDescriptor _meta_property = new PropertyDescriptor("meta", writable: false, enumerable: true, configurable: false);
        private PropertyDescriptor _value_property = new PropertyDescriptor("value", writable: false, enumerable: true, configurable: false);
        private PropertyDescriptor _errorState_property = new PropertyDescriptor("errorState", writable: false, enumerable: true, configurable: false);

        public ColorPropertyInfoJs(Engine eng) : base(eng) { }

        public static void InitStatic(Engine e)
        {
            e.SetValue("ColorPropertyInfo", new ColorPropertyInfoJs(e));
        }

        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("ColorPropertyInfo", new ColorPropertyInfoJs(e));
        }

        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Names are checked in turn, and each type goes through its own converter to a
            // JsValue.
            if (property == "generation") return new JsString(this.generation ?? "");
            if (property == "liveGenerator") return ProtobufConversions.ToJs(this.liveGenerator, Engine);
            if (property == "propertyId") return PropertyIdConverters.ToJs(this.propertyId, Engine);
            if (property == "meta") return ProtobufConversions.ToJs(this.meta, Engine);
            if (property == "value") return Color4F_AutoJsConversions.ToJs(this.value, Engine);
            if (property == "errorState") return new JsString(this.errorState ?? "");

            // toJSON yields the object itself; any other name, inherited ones included, gives
            // undefined.
            if (property == "toJSON") return this;

            return Undefined;
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Returning false rejects every assignment; in strict-mode scripts the engine then
            // raises a TypeError.
            return false;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "generation") return _generation_property;
            if (property == "liveGenerator") return _liveGenerator_property;
            if (property == "propertyId") return _propertyId_property;
            if (property == "meta") return _meta_property;
            if (property == "value") return _value_property;
            if (property == "errorState") return _errorState_property;
            // Unknown names get the undefined descriptor, so hasOwnProperty is true only for the
            // six names above.
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Defining a new property, for example through Object.defineProperty, ends here with
            // an exception.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // The types filter is ignored: the same six string keys are returned every time, and
            // no symbols.
            return keys ?? (keys = new List<JsValue>
            {
                "generation",
                "liveGenerator",
                "propertyId",
                "meta",
                "value",
                "errorState"
            });
        }
    }
}
