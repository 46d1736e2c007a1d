/*
 * Wraps one property value keyed by PropertyId as a read-only Jint object named LinkPropertyInfo,
 * reporting its generation, live generator, id, link metadata, current value and error. Each
 * getter reads the wrapped property on every access. Get converts the result, using the protobuf
 * converters for the generator and metadata and the PropertyId converters for ids. Link details
 * appear only when the wrapped property implements the diagnostics or link interfaces; otherwise
 * they fall back to the string "subproperty" or null. Writes and new properties are refused.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop.JournalInterop;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
#pragma warning disable
namespace Velletra.HoloScript.Runtime.Data
{
    #pragma warning disable
    [JsBindObject(JsName = "LinkPropertyInfo")]
    public class LinkPropertyInfoJs : Jint.Native.Object.ObjectInstance
    {
        /// <summary>
        /// Stores the property for scripts on engine e; nothing is read until a getter runs.
        /// </summary>
        public LinkPropertyInfoJs(IPropertyValue<PropertyId> p, Jint.Engine e)
            : this(e)
        {
            this.p = p;
        }

        /// <summary>
        /// Set only by the two-argument constructor; the engine-only constructor leaves it null.
        /// </summary>
        private readonly IPropertyValue<PropertyId> p;

        /// <summary> The level of generation in the property. </summary>
        [JsBindProperty]
        public string generation => p is ILinkPropertyDiagnostics diagnostics ? diagnostics.DescribeGeneration() : "subproperty";

        /// <summary> The live generator of a link property, in its serialized form. </summary>
        [JsBindProperty]
        public LinkPropertyValue liveGenerator => ((p as ILinkPropertyDiagnostics)?.LiveGenerator?.Value)?.Unwrap()?.ToPb(); // This ToPb function converts to the type that serializes over the line

        /// <summary> The absolute id of the property. </summary>
        [JsBindProperty]
        public PropertyId propertyId => p.AbsoluteId;

        /// <summary> Metadata of the link property being interacted with. </summary>
        [JsBindProperty]
        public Velletra.Comm.Comm.LiveTypes.LinkPropertyMetadata meta => (p as ILinkProperty)?.Meta.Value?.ToPb();

        /// <summary> The current value of the property. </summary>
        [JsBindProperty]
        public PropertyId value => p.Current.Value.Value;

        /// <summary> The current error message of the property, or an empty string.</summary>
        [JsBindProperty]
        public string errorState => p.Current.Value.Error?.Message ?? "";

        /// <summary>
        /// Registers a global instance built by the engine-only constructor, so it wraps no
        /// property.
        /// </summary>
        public static void InitStatic(Jint.Engine e) { e.SetValue("LinkPropertyInfo", new LinkPropertyInfoJs(e)); }

        /// <summary>
        /// Exports a module value built the same way as InitStatic.
        /// </summary>
        public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, Jint.Engine e) { mb.ExportValue("LinkPropertyInfo", new LinkPropertyInfoJs(e)); }

        public LinkPropertyInfoJs(Jint.Engine eng) : base(eng) { }

        public override Jint.Native.JsValue Get(Jint.Native.JsValue property, Jint.Native.JsValue receiver)
        {
            // A null text is replaced by an empty string, so scripts see a string for generation
            // and errorState.
            if (property == "generation") return new Jint.Native.JsString(generation ?? "");
            // A null generator or null metadata is passed to the converter as is, so the converter
            // decides what scripts see for it.
            if (property == "liveGenerator") return ProtobufConversions.ToJs(liveGenerator, this.Engine);
            if (property == "propertyId") return Velletra.Comm.Prop.PropertyIdConverters.ToJs(propertyId, this.Engine);
            if (property == "meta") return ProtobufConversions.ToJs(meta, this.Engine);
            if (property == "value") return Velletra.Comm.Prop.PropertyIdConverters.ToJs(value, this.Engine);
            if (property == "errorState") return new Jint.Native.JsString(errorState ?? "");
            // toJSON returns the instance itself and is not listed among the own properties.
            if (property == "toJSON") return this;
            return Jint.Native.JsValue.Undefined;
        }
        /// <summary>
        /// Assignments report failure and change nothing.
        /// </summary>
        public override bool Set(Jint.Native.JsValue property, Jint.Native.JsValue value, Jint.Native.JsValue receiver) { return false; }

        /// <summary>
        /// Each descriptor's value is the property's name string, not the live value, which only
        /// Get computes; all six are non-writable, enumerable and non-configurable.
        /// </summary>
        Jint.Runtime.Descriptors.PropertyDescriptor _generation_property = new Jint.Runtime.Descriptors.PropertyDescriptor("generation", false, true, false);
        Jint.Runtime.Descriptors.PropertyDescriptor _liveGenerator_property = new Jint.Runtime.Descriptors.PropertyDescriptor("liveGenerator", false, true, false);
        Jint.Runtime.Descriptors.PropertyDescriptor _propertyId_property = new Jint.Runtime.Descriptors.PropertyDescriptor("propertyId", false, true, false);
        Jint.Runtime.Descriptors.PropertyDescriptor _meta_property = new Jint.Runtime.Descriptors.PropertyDescriptor("meta", false, true, false);
        Jint.Runtime.Descriptors.PropertyDescriptor _value_property = new Jint.Runtime.Descriptors.PropertyDescriptor("value", false, true, false);
        Jint.Runtime.Descriptors.PropertyDescriptor _errorState_property = new Jint.Runtime.Descriptors.PropertyDescriptor("errorState", false, true, false);

        /// <summary>
        /// Unknown names give PropertyDescriptor.Undefined.
        /// </summary>
        public override Jint.Runtime.Descriptors.PropertyDescriptor GetOwnProperty(Jint.Native.JsValue property)
        {
            if (property == "generation") return _generation_property;
            if (property == "liveGenerator") return _liveGenerator_property;
            if (property == "propertyId") return _propertyId_property;
            if (property == "meta") return _meta_property;
            if (property == "value") return _value_property;
            if (property == "errorState") return _errorState_property;
            return Jint.Runtime.Descriptors.PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining a new property throws instead of storing it.
        /// </summary>
        protected override void SetOwnProperty(Jint.Native.JsValue property, Jint.Runtime.Descriptors.PropertyDescriptor desc) { throw new System.InvalidOperationException("Instance does not support setting new properties."); }

        /// <summary>
        /// Builds the key list once and returns the same list afterwards; the types filter is
        /// ignored.
        /// </summary>
        public override List<Jint.Native.JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol) => keys ?? (keys = new List<Jint.Native.JsValue>() { "generation", "liveGenerator", "propertyId", "meta", "value", "errorState" });

        private List<Jint.Native.JsValue> keys;
    }
}
