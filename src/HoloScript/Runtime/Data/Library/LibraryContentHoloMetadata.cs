/*
 * Wraps a NotifyHoloMetadata for scripts as a read-only object with two properties, aabb and
 * metadata. It uses the same Get, GetOwnProperty and GetOwnPropertyKeys pattern as the other
 * library wrappers, so the name lists must stay in step. The MetadataMap is built once in the
 * constructor and returned on every read. The bounding box is rebuilt from m.Bounds and converted
 * to a new plain object on every read.
 */
using Velletra.Comm.Comm.NotifyApi;

using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Descriptors.Specialized;
using Jint.Runtime.Modules;

using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Data.Library
{
	[JsBindObject]
	public class LibraryContentHoloMetadata : ObjectInstance
	{
		NotifyHoloMetadata m;
		MetadataMap mm;
		public LibraryContentHoloMetadata(NotifyHoloMetadata m, Engine e) : this(e) {
			this.m = m;
			// Created once per wrapper, so repeated reads of metadata return the same script
			// object.
			mm = new MetadataMap(m.Metadata, e);
		}
		
		[JsBindProperty]
		public Comm.ScriptCore.AABBJs aabb => new Comm.ScriptCore.AABBJs() { min = m.Bounds.min, max = m.Bounds.max };

		[JsBindProperty]
		public MetadataMap metadata => mm;
		
        PropertyDescriptor _aabb_property      = new PropertyDescriptor("aabb"          , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _metadata_property = new PropertyDescriptor("metadata"     , writable: false, enumerable: true, configurable: false);
		
		public LibraryContentHoloMetadata(Engine eng) : base(eng) { }
		public static void InitStatic(Engine e) { e.SetValue("LibraryContentHoloMetadata", new LibraryContentHoloMetadata(e)); }
		public static void InitModule(ModuleBuilder mb, Engine e) { mb.ExportValue("LibraryContentHoloMetadata", new LibraryContentHoloMetadata(e)); }
		
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			// Converts the copy to a new plain JavaScript object, so a script that edits the
			// returned box changes only its own copy, not m.Bounds.
			if (property == "aabb") return Comm.ScriptCore.AABBJs_AutoJsConversions.ToJs(aabb, Engine);
			// Only an instance built with the engine alone has no map, and for it this yields
			// undefined.
			if (property == "metadata") return metadata ?? JsValue.Undefined;
			if (property == "toJSON") return this;
            return JsValue.Undefined;
		}
		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
            return false;
		}

        public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "aabb") return _aabb_property;
			if (property == "metadata") return _metadata_property;
            return PropertyDescriptor.Undefined;
        }

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        private List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>
            {
				"aabb", 
				"metadata", 
            };
        }
	}
}
