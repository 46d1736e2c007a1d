/*
 * Exposes one library item, read from an INotifyDataObject, to Jint scripts as a read-only
 * JavaScript object. Get, GetOwnProperty and GetOwnPropertyKeys each answer from the same eight
 * names, so adding a property means updating all three lists and its descriptor field together.
 * Values are read from ndo on every access rather than cached. Enums become lowercase strings, and
 * membership and metadata are wrapped in new nested script objects. Assignment is refused, and
 * defining new properties throws.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;

using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Modules;

using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Data.Library
{
	[JsBindObject]
	public class LibraryContent : ObjectInstance
	{
		/// <summary>
		/// The item whose current values every property getter reads.
		/// </summary>
		INotifyDataObject ndo;
		/// <summary>
		/// The engine handed to the nested metadata wrappers; it is the same engine the base
		/// ObjectInstance was given.
		/// </summary>
		Engine e;
		/// <summary>
		/// Chains to the engine-only constructor so the base object is bound to the engine before
		/// the data object is stored.
		/// </summary>
		public LibraryContent(INotifyDataObject ndo, Engine e) : this(e) { this.ndo = ndo; this.e = e; }
		
		[JsBindProperty]
		public string id => ndo.Id;
		
		[JsBindProperty]
		public string category { get {
			// Any category not listed, including values added to the enum later, reads as
			// "unknown".
			switch (ndo.Category.Value)
			{
				case ObjectCategoryEnum.holo: return "holo";
				case ObjectCategoryEnum.image: return "image";
				case ObjectCategoryEnum.pdf: return "pdf";
				case ObjectCategoryEnum.video: return "video";
				case ObjectCategoryEnum.script: return "script";
				default: return "unknown";
			}
		} }
		
		[JsBindProperty]
		public string usage { get {
			switch (ndo.Usage.Value)
			{
				// The standard usage is shown to scripts as "object", not "standard", so script
				// comparisons must use "object".
				case ObjectUsageEnum.standard: return "object";
				case ObjectUsageEnum.avatarBody: return "avatarbody";
				case ObjectUsageEnum.avatarHands: return "avatarhands";
				case ObjectUsageEnum.lighting: return "lighting";
				case ObjectUsageEnum.artracker: return "artracker";
				case ObjectUsageEnum.imageTag: return "imagetag";
				case ObjectUsageEnum.texture: return "texture";
				case ObjectUsageEnum.normalmap: return "normalmap";
				default: return "unknown";
			}
		}}
	
		[JsBindProperty]
		public string filename => ndo.Filename;

		[JsBindProperty]
		public string name => ndo.Name.Value;

		[JsBindProperty]
		public LibraryContentMembershipInfo membership => new LibraryContentMembershipInfo(ndo.ConnectedMember.Value, Engine);

		[JsBindProperty]
		public LibraryContentHoloMetadata holoMetadata => ndo.HoloMetadata.Value == null ? default : new LibraryContentHoloMetadata(ndo.HoloMetadata.Value, e);

		[JsBindProperty]
		public LibraryContentScriptMetadata scriptMetadata => ndo.ScriptMetadata.Value == null ? default : new LibraryContentScriptMetadata(ndo.ScriptMetadata.Value, e);



        /// <summary>
        /// GetOwnProperty reports these descriptors so every name appears read-only, enumerable and
        /// non-configurable; the values scripts read come from Get instead.
        /// </summary>
        PropertyDescriptor _id_property      = new PropertyDescriptor("id"          , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _category_property      = new PropertyDescriptor("category"          , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _usage_property      = new PropertyDescriptor("usage"          , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _filename_property = new PropertyDescriptor("filename"     , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _name_property     = new PropertyDescriptor("name"    , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _membership_property     = new PropertyDescriptor("membership"    , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _holoMetadata_property     = new PropertyDescriptor("holoMetadata"    , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _scriptMetadata_property     = new PropertyDescriptor("scriptMetadata"    , writable: false, enumerable: true, configurable: false);
		
		public LibraryContent(Engine eng) : base(eng) { }
		/// <summary>
		/// Registers an engine-only instance under the global name LibraryContent; InitModule
		/// exports the same kind of instance from a module instead.
		/// </summary>
		public static void InitStatic(Engine e) { e.SetValue("LibraryContent", new LibraryContent(e)); }
		public static void InitModule(ModuleBuilder mb, Engine e) { mb.ExportValue("LibraryContent", new LibraryContent(e)); }

		public override JsValue Get(JsValue property, JsValue receiver)
		{
			// A null string becomes an empty string. For example, an item without a filename reads
			// filename as "".
			if (property == "id") return new JsString(id ?? ""); 
			if (property == "category") return new JsString(category ?? ""); 
			if (property == "usage") return new JsString(usage ?? ""); 
			if (property == "filename") return new JsString(filename ?? ""); 
			if (property == "name") return new JsString(name ?? ""); 
			if (property == "membership") return membership ?? JsValue.Undefined;
			if (property == "holoMetadata") return holoMetadata ?? JsValue.Undefined;
			if (property == "scriptMetadata") return scriptMetadata ?? JsValue.Undefined;
			// Reading toJSON yields the object itself rather than undefined.
			if (property == "toJSON") return this;
            return JsValue.Undefined;
		}
		/// <summary>
		/// Refusing every write keeps the object read-only; in strict-mode scripts, the false
		/// result makes the assignment throw a TypeError.
		/// </summary>
		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
            return false;
		}

        public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "id") return _id_property;
			if (property == "category") return _category_property;
			if (property == "usage") return _usage_property;
			if (property == "filename") return _filename_property;
			if (property == "name") return _name_property;
			if (property == "membership") return _membership_property;
			if (property == "holoMetadata") return _holoMetadata_property;
			if (property == "scriptMetadata") return _scriptMetadata_property;
            // Any name outside the eight reads as having no own property, even if Get answers it,
            // as with toJSON.
            return PropertyDescriptor.Undefined;
        }

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Built on first request and then reused by this instance; its order is the order scripts
        /// see from Object.keys and for...in.
        /// </summary>
        private List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>
            {
				"id", 
				"category", 
				"usage", 
				"filename", 
				"name", 
				"membership",
				"holoMetadata",
				"scriptMetadata",
            };
        }
	}
}
