using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Data
{
	/// <summary>
	/// Static data and information about a given type-aware scalar property <br></br>
	/// (Construct the static data of property backed by IPropertyValue ScalarType)
	/// </summary>
	[JsBindObject(JsName = "ScalarPropertyInfo")]
	public class ScalarPropertyInfoJs : ObjectInstance
	{
		/// <summary>
		/// Null for instances made with the engine-only constructor, including the ones InitStatic
		/// and InitModule publish, yet every getter below reads it.
		/// </summary>
		private readonly IPropertyValue<double> p;

		public ScalarPropertyInfoJs(IPropertyValue<double> p, Engine e) : this(e)
        {
			this.p = p;
		}

		/// <summary>
		/// A string used for debug inspection. Probably best avoided in scripting code.
		/// </summary>
		[JsBindProperty]
		public string generation
		{
			get
			{
				// Any p without the diagnostics interface, including a null p, reports
				// "subproperty" instead of failing.
				var v = p as IScalarPropertyDiagnostics;
				if (v == null)
					return "subproperty";

				return v.DescribeGeneration();
			}
		}


		/// <summary>
		/// A generative description of how this property is currently determined, if it is live?
		/// </summary>
		[JsBindProperty]
		public ScalarPropertyValue liveGenerator
		{
			get
			{
				// Null comes back at each stage: no diagnostics interface, no generator currently
				// set, or a generator that unwraps to nothing.
				var v = p as IScalarPropertyDiagnostics;
				if (v == null)
					return null;

				var jgen = v.LiveGenerator.Value;
				if (jgen == null)
					return null;

				var gen = jgen.Unwrap();
				if (gen == null)
					return null;

				return ScalarPropertyConverter.ToPb(gen);
			}
		}

		/// <summary>
		/// The property ID (understood by the server) for this property.
		/// </summary>
		[JsBindProperty]
		public PropertyId propertyId =>	p.AbsoluteId;

		/// <summary>
		/// Additional typed schema data about this property.
		/// </summary>
		[JsBindProperty]
		public Velletra.Comm.Comm.LiveTypes.ScalarPropertyMetadata meta
		{
			get
			{
				// Only full scalar properties carry metadata. Other IPropertyValue implementations
				// give null here.
				var v = p as IScalarProperty;
				if (v == null)
					return null;

				var m = v.Meta.Value;
				if (m == null)
					return null;

				return m.ToPb();
			}
		}

		/// <summary>
		/// Scalar current value.
		/// </summary>
		[JsBindProperty]
		public double value => p.Current.Value.Value;

		/// <summary>
		/// A string to display if this property is in an error state. AVOID if possible in main execution because this should probably be out of the business of displaying errors on a global scale.
		/// </summary>
		[JsBindProperty]
		public string errorState => p.Current.Value.Error?.Message ?? "";

		/// <summary>
		/// Each descriptor is non-writable, enumerable and non-configurable, and holds the key name
		/// as its value. The live value comes only from Get.
		/// </summary>
		PropertyDescriptor _generation_property = new PropertyDescriptor("generation", false, true, false);
		PropertyDescriptor _liveGenerator_property = new PropertyDescriptor("liveGenerator", false, true, false);
		PropertyDescriptor _propertyId_property = new PropertyDescriptor("propertyId", false, true, false);
		PropertyDescriptor _meta_property = new PropertyDescriptor("meta", false, true, false);
		PropertyDescriptor _value_property = new PropertyDescriptor("value", false, true, false);
		PropertyDescriptor _errorState_property = new PropertyDescriptor("errorState", false, true, false);

		public ScalarPropertyInfoJs(Engine eng) : base(eng)
		{
		}
		public static void InitStatic(Engine e)
		{
			e.SetValue<ScalarPropertyInfoJs>("ScalarPropertyInfo", new ScalarPropertyInfoJs(e));
		}
		public static void InitModule(ModuleBuilder mb, Engine e)
		{
			mb.ExportValue("ScalarPropertyInfo", new ScalarPropertyInfoJs(e));
		}
		#region Get
		/// <summary>
		/// Names outside the six keys read as undefined, except toJSON, which yields this object.
		/// toJSON is not listed among the own keys.
		/// </summary>
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if (property == "generation")
				return new JsString(this.generation ?? "");
			else if (property == "liveGenerator")
				return this.liveGenerator.ToJs(base.Engine);
			else if (property == "propertyId")
				return this.propertyId.ToJs(base.Engine);
			else if (property == "meta")
				return this.meta.ToJs(base.Engine);
			else if (property == "value")
				return new JsNumber(this.value);
			else if (property == "errorState")
				return new JsString(this.errorState ?? "");
			else if (property == "toJSON")
				return this;
			else return JsValue.Undefined;
		}
		#endregion

		#region Set
		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
			// Returning false makes assignments fail: they are ignored in sloppy mode and throw a
			// TypeError in strict mode.
			return false;
		}
		#endregion

		#region GetOwnProperty
		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "generation")
				return this._generation_property;
			else if (property == "liveGenerator")
				return this._liveGenerator_property;
			else if (property == "propertyId")
				return this._propertyId_property;
			else if (property == "meta")
				return this._meta_property;
			else if (property == "value")
				return this._value_property;
			else if (property == "errorState")
				return this._errorState_property;
			else return PropertyDescriptor.Undefined;
		}
		#endregion

		#region SetOwnProperty
		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
		{
			throw new InvalidOperationException("Instance does not support setting new properties.");
		}

		#endregion

		#region GetOwnPropertyKeys
		List<JsValue> keys = null;

		public override List<JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol)
		{
			// Built once and then shared. Every caller gets the same list whatever the types
			// filter asks for, so the list must not be modified.
			var ret = this.keys ?? new List<JsValue>()
			{
				"generation",
				"liveGenerator",
				"propertyId",
				"meta",
				"value",
				"errorState",

			};
			this.keys = ret;

			return ret;
		}
		#endregion
	}


}
