/*
 * Wraps a boolean property value as a Jint object that scripts can read but not change. Each
 * readable member is computed on demand from the wrapped value. The Get, GetOwnProperty and
 * GetOwnPropertyKeys overrides route the same six names to those members, to fixed descriptors and
 * to a cached key list. Writes from script are refused: Set returns false and SetOwnProperty
 * throws. InitStatic and InitModule register an instance made with only the engine, which holds no
 * wrapped value.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.Shim;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.Runtime.PV;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Environments;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using ArrayList = System.Collections.ArrayList;
using Comm_Shim_Shims = Velletra.Comm.Comm.Shim.Comm_Shim_Shims;

namespace Velletra.HoloScript.Runtime.Data;

[JsBindObject(JsName = "BooleanPropertyInfo")]
public class BooleanPropertyInfoJs : ObjectInstance {
	private readonly IPropertyValue<bool> p;

	public BooleanPropertyInfoJs(IPropertyValue<bool> p, Engine e) : this(e) {
		this.p = p;
	}

	/// <summary>
	/// Values that carry boolean diagnostics describe their own generation; any other value reports
	/// the fixed text "subproperty".
	/// </summary>
	[JsBindProperty] public string generation =>
		p is IBooleanPropertyDiagnostics d ? d.DescribeGeneration() : "subproperty";

	/// <summary>
	/// Yields null at each step where the value has no diagnostics, has no live generator, or its
	/// generator unwraps to nothing; otherwise it converts the unwrapped generator with no override
	/// passed for generator conversion.
	/// </summary>
	[JsBindProperty] public Velletra.Comm.Comm.LiveTypes.BooleanPropertyValue liveGenerator {
		get {
			if(p is not IBooleanPropertyDiagnostics d)
				return null;
			var gen = d.LiveGenerator.Value;
			if(gen == null)
				return null;
			var unwrapped = gen.Unwrap();
			if(unwrapped == null)
				return null;
			return BooleanPropertyConverter.ToPb(
				unwrapped,
				override_gen_to_pb: null
			);
		}
	}

	[JsBindProperty] public PropertyId propertyId {
		get {
			// Assigned to the non-generic interface so that AbsoluteId is read as that interface
			// defines it.
			IPropertyValue value = p;
			return value.AbsoluteId;
		}
	}

	[JsBindProperty] public Velletra.Comm.Comm.LiveTypes.BooleanPropertyMetadata meta {
		get {
			// Only values that are full boolean properties carry metadata; other values, and
			// properties whose metadata is empty, give null.
			if(p is not IBooleanProperty d)
				return null;
			var metaValue = d.Meta.Value;
			if(metaValue == null)
				return null;
			return BooleanMetadataExtensions.ToPb(metaValue);
		}
	}

	/// <summary>
	/// This and errorState read the same current result, one for its boolean and one for its error
	/// message; with no error, the message falls back to an empty string.
	/// </summary>
	[JsBindProperty] public bool value => p.Current.Value.Value;

	[JsBindProperty] public string errorState => p.Current.Value.Error?.Message ?? "";

	// Instance properties to be exposed to the JavaScript
	private PropertyDescriptor _generation_property = new(
		"generation", false, true, false
	);

	/// <summary>
	/// Like the other descriptors here, this one is enumerable but neither writable nor
	/// configurable, and it is what GetOwnProperty returns for its name.
	/// </summary>
	private PropertyDescriptor _liveGenerator_property = new(
		"liveGenerator", false, true, false
	);

	private PropertyDescriptor _propertyId_property = new(
		"propertyId", false, true, false
	);

	private PropertyDescriptor _meta_property = new(
		"meta", false, true, false
	);

	private PropertyDescriptor _value_property = new(
		"value", false, true, false
	);

	private PropertyDescriptor _errorState_property = new(
		"errorState", false, true, false
	);

	/// <summary>
	/// Used by InitStatic, InitModule and the wrapping constructor; it does not assign the wrapped
	/// value.
	/// </summary>
	public BooleanPropertyInfoJs(Engine eng) : base(eng) { }

	// Exposes the type globally in the JavaScript environment
	public static void InitStatic(Engine e) {
		e.SetValue("BooleanPropertyInfo", new BooleanPropertyInfoJs(e));
	}

	// Exports the type from a JavaScript module
	public static void InitModule(ModuleBuilder mb, Engine e) {
		mb.ExportValue("BooleanPropertyInfo", new BooleanPropertyInfoJs(e));
	}

	// Overriding the Get method to return the instance properties when accessed from JavaScript
	public override JsValue Get(JsValue property, JsValue receiver) {
		// Each name maps to its matching member; string results fall back to an empty string and
		// the boolean maps to the shared JS true or false values.
		if(property == "generation")
			return new JsString(generation ?? "");
		if(property == "liveGenerator")
			return liveGenerator.ToJs(Engine);
		if(property == "propertyId")
			return propertyId.ToJs(Engine);
		if(property == "meta")
			return meta.ToJs(Engine);
		if(property == "value")
			return value ? JsBoolean.True : JsBoolean.False;
		if(property == "errorState")
			return new JsString(errorState ?? "");
		// For toJSON the object returns itself. Any other name yields undefined, including
		// inherited ones, because no prototype lookup is made.
		if(property == "toJSON") {
			return this;
		}

		return JsValue.Undefined;
	}

	// Properties are read-only from JavaScript
	public override bool Set(JsValue property, JsValue value, JsValue receiver) {
		return false;
	}

	// Overriding the GetOwnProperty method to return the instance property descriptors when accessed from JavaScript
	public override PropertyDescriptor GetOwnProperty(JsValue property) {
		// Returns the fixed descriptor for each of the six names and Undefined otherwise, so
		// property checks see the same set of names that Get answers.
		if(property == "generation")
			return _generation_property;
		if(property == "liveGenerator")
			return _liveGenerator_property;
		if(property == "propertyId")
			return _propertyId_property;
		if(property == "meta")
			return _meta_property;
		if(property == "value")
			return _value_property;
		if(property == "errorState")
			return _errorState_property;
		return PropertyDescriptor.Undefined;
	}

	protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) {
		throw new InvalidOperationException("Instance does not support setting new properties.");
	}

	/// <summary>
	/// Built on the first call to GetOwnPropertyKeys and reused afterwards; the same list is
	/// returned whatever types are requested.
	/// </summary>
	private List<JsValue> keys = null;

	// Overriding the GetOwnPropertyKeys method to return the keys of the instance properties when accessed from JavaScript
	public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) {
		return keys ??= new List<JsValue> {
			"generation",
			"liveGenerator",
			"propertyId",
			"meta",
			"value",
			"errorState",
		};
	}
}
