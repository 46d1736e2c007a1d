/*
 * Presents an INotifyDataObjectMember to scripts as a read-only object with two string properties,
 * membershipSource and access, each mapped from an enum. Both are read from cm on every Get, so a
 * changed access value shows up on the next read. The same name set drives Get, GetOwnProperty and
 * GetOwnPropertyKeys, and writes are refused as in the other library wrappers.
 */
using Velletra.Comm.Comm.LiveTypes;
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
	public class LibraryContentMembershipInfo : ObjectInstance
	{
		INotifyDataObjectMember cm;
		/// <summary>
		/// Chains to the engine-only constructor so the base object is bound to the engine before
		/// the member is stored.
		/// </summary>
		public LibraryContentMembershipInfo(INotifyDataObjectMember cm, Engine e) : this(e) { this.cm = cm; }
		
		[JsBindProperty]
		public string membershipSource { get { 
			// An entity type not listed reads as "", unlike LibraryContent, which uses "unknown"
			// for unmapped values.
			switch(cm.EntityType)
			{
				case ObjectMemberEntityType.User: return "user";
				case ObjectMemberEntityType.Customer: return "customer";
				case ObjectMemberEntityType.System: return "system";
				default: return "";
			}
		} }
		[JsBindProperty]
		public string access { get { 
			// Access is read through its Value on each call and is not cached, so this reports
			// whatever access the member holds now.
			switch (cm.Access.Value)
			{
				case ObjectMemberAccess.Owner: return "owner";
				case ObjectMemberAccess.Viewer: return "viewer";
				case ObjectMemberAccess.None: return "none";
				default: return "";
			}
		

		} }

        PropertyDescriptor _membershipSource_property      = new PropertyDescriptor("membershipSource"          , writable: false, enumerable: true, configurable: false);
        PropertyDescriptor _access_property = new PropertyDescriptor("access"     , writable: false, enumerable: true, configurable: false);
		
		public LibraryContentMembershipInfo(Engine eng) : base(eng) { }
		public static void InitStatic(Engine e) { e.SetValue("LibraryContentMembershipInfo", new LibraryContentMembershipInfo(e)); }
		public static void InitModule(ModuleBuilder mb, Engine e) { mb.ExportValue("LibraryContentMembershipInfo", new LibraryContentMembershipInfo(e)); }
		
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if (property == "membershipSource") return new JsString(membershipSource ?? "");
			if (property == "access") return new JsString(access ?? "");

			// Reading toJSON yields the object itself rather than undefined.
			if (property == "toJSON") return this;
            return JsValue.Undefined;
		}
		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
            return false;
		}

        public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "membershipSource") return _membershipSource_property;
			if (property == "access") return _access_property;
            return PropertyDescriptor.Undefined;
        }

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        private List<JsValue> keys;
        /// <summary>
        /// Cached after the first call; this order is what scripts see when they enumerate the
        /// keys.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>
            {
				"membershipSource", 
				"access", 
            };
        }
	}
}
