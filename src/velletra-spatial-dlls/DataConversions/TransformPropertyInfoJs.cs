/*
 * Exposes one transform property to Jint scripts as a read-only object with six fields:
 * generation, liveGenerator, propertyId, meta, value and errorState. The C# getters read the
 * wrapped IPropertyValue on each access. The overridden Get converts their results to JS values,
 * so scripts see the property's state at the moment of reading. GetOwnProperty and
 * GetOwnPropertyKeys report the same six names, so enumeration matches Get, while Set and
 * SetOwnProperty refuse writes.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

using Velletra.Comm.Prop;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Base.Math;
using Velletra.Base;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.JournalInterop;

namespace Velletra.HoloScript.Runtime.Data
{
    [JsBindObject(JsName = "TransformPropertyInfo")]
    public class TransformPropertyInfoJs : ObjectInstance
    {
        /// <summary>
        /// The wrapped property that most getters dereference. It is assigned only by the
        /// two-argument constructor.
        /// </summary>
        private readonly IPropertyValue<TransformComplete> p;
        public TransformPropertyInfoJs(IPropertyValue<TransformComplete> p, Engine e) : this(e)
        {
            this.p = p;
        }
        [JsBindProperty]
        public string generation
        {
            get {
                // Properties that lack the diagnostics interface are reported as the literal
                // "subproperty" instead of a described generation.
                if (!(p is ITransformPropertyDiagnostics d))
                    return "subproperty";
                return d.DescribeGeneration();
            }
        }
        [JsBindProperty]
        public TransformSet liveGenerator
        {
            get {
                if (!(p is ITransformPropertyDiagnostics d))
                    return null;
                // Either unwrapping step may come back empty, and null is returned at the first
                // gap rather than a partial result.
                var gen1 = d.LiveGenerator.Value;
                if (gen1 == null)
                    return null;
                var gen2 = gen1.Unwrap();
                if (gen2 == null)
                    return null;
                return TransformSetGeneratorTranslator.ToPb(gen2, null);
            }
        }
        [JsBindProperty]
        public PropertyId propertyId
        {
            get { return p.AbsoluteId; }
        }
[JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.TransformPropertyMetadata meta
        {
            get {
                // Metadata is available only when the value also implements ITransformProperty.
                // Otherwise, or when no metadata is present yet, meta is null.
                if (!(p is ITransformProperty m))
                    return null;
                var md = m.Meta.Value;
                if (md == null)
                    return null;
                return md.ToPb();            }
        }
        [JsBindProperty]
        public TransformComplete value
        {
            // Reads the current value without inspecting its error, which errorState reports
            // separately.
            get { return p.Current.Value.Value; }
        }
        [JsBindProperty]
        public string errorState
        {
            // When there is no error this yields "" rather than null.
            get { return p.Current.Value.Error?.Message ?? ""; }
        }
        /// <summary>
        /// Shared descriptors that are not writable, enumerable and not configurable. Each one
        /// stores the property name as its value, and Get supplies the real values.
        /// </summary>
        private PropertyDescriptor _generation_property = new PropertyDescriptor(new JsString("generation"), false, true, false);
        private PropertyDescriptor _liveGenerator_property = new PropertyDescriptor(new JsString("liveGenerator"), false, true, false);
        private PropertyDescriptor _propertyId_property = new PropertyDescriptor(new JsString("propertyId"), false, true, false);
        private PropertyDescriptor _meta_property = new PropertyDescriptor(new JsString("meta"), false, true, false);
        private PropertyDescriptor _value_property = new PropertyDescriptor(new JsString("value"), false, true, false);
        private PropertyDescriptor _errorState_property = new PropertyDescriptor(new JsString("errorState"), false, true, false);
        
    public TransformPropertyInfoJs(Engine eng) : base(eng)
    {
            
    }

    /// <summary>
    /// Registers a global instance that has no wrapped property, under the same name as the
    /// JsBindObject attribute. InitModule exports the same kind of instance for module imports.
    /// </summary>
    public static void InitStatic(Engine e)
    {
        e.SetValue("TransformPropertyInfo", new TransformPropertyInfoJs(e));
    }

    public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, Engine e)
    {
        mb.ExportValue("TransformPropertyInfo", new TransformPropertyInfoJs(e));
    }

        /// <summary>
        /// Dispatches by name and converts each getter's result with ToJs on every call, so nothing
        /// is cached. toJSON returns the object itself. Any other name, including inherited ones,
        /// gives undefined because the base Get is never consulted.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "generation")
            {
                return new JsString(generation ?? "");
            }
            if (property == "liveGenerator")
            {
                return liveGenerator.ToJs(Engine);
            }
            if (property == "propertyId")
            {
                return propertyId.ToJs(Engine);
            }
            if (property == "meta")
            {
                return meta.ToJs(Engine);
            }
            if (property == "value")
            {
                return value.ToJs(Engine);
            }
            if (property == "errorState")
            {
                return new JsString(errorState ?? "");
            }
            if (property == "toJSON")
                return this;
            return JsValue.Undefined;
        }
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            /* Read only type */
            return false;
        }
        /// <summary>
        /// Unknown names give PropertyDescriptor.Undefined, so only the six listed names count as
        /// own properties.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "generation")
                return _generation_property;
            if (property == "liveGenerator")
                return _liveGenerator_property;
            if (property == "propertyId")
                return _propertyId_property;
            if (property == "meta")
                return _meta_property;
            if (property == "value")
                return _value_property;
            if (property == "errorState")
                return _errorState_property;
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }
        private List<JsValue> keys;
        /// <summary>
        /// Builds the key list on the first call and reuses it afterwards. The types filter is
        /// ignored, and the order matches the descriptors above.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys = keys ?? new List<JsValue> {
        new JsString("generation"),
        new JsString("liveGenerator"),
        new JsString("propertyId"),
        new JsString("meta"),
        new JsString("value"),
        new JsString("errorState")
            };
        }
    }
}
