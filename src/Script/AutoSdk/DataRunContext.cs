/*
 * Converts DataRunContext values to and from Jint JavaScript values. ToJs emits only currentPath,
 * through the PropertyId converter. FromJs accepts any object but builds an empty DataRunContext
 * without reading its properties.
 */
using Jint;
using Jint.Native;
using Jint.Native.Object;
using System;
using System.Linq;

namespace Velletra.HoloScript.Runtime
{
	public static class DataRunContext_AutoJsConversions
	{
		public static JsValue ToJs(this DataRunContext v, Engine e)
		{
			// A null context becomes undefined, which FromJs maps back to null.
			if (v == null) { return JsValue.Undefined; }
			var obj = new JsObject(e);
			var js_currentPath = Velletra.Comm.Prop.PropertyIdConverters.ToJs(v.currentPath, e);
			if (!js_currentPath.IsUndefined()) obj.Set("currentPath", js_currentPath, true);
			return obj;
		}

		public static bool JsIs(JsValue v)
		{
			if (v.IsUndefined()) { return false; }
			if (!v.IsObject()) { return false; }
			var vObj = v.AsObject();
			// Any object passes, since no property is checked.
			return true;
		}

		public static DataRunContext FromJs(JsValue v, Engine e)
		{
			if (v.IsUndefined()) { return null; }
			// A JavaScript null also lands here, because it is not an object.
			if (!v.IsObject()) { throw new FormatException("Conversion from javascript to DataRunContext: Value must be an object."); }
			var vObj = v.AsObject();

			return new DataRunContext();
		}
	}
}
