/*
 * Converts RayTestOptions to and from Jint JavaScript values. ToJs maps null to undefined and
 * writes onlySolidSurfaces only when it has a value. FromJs maps undefined to null and rejects
 * non-objects with FormatException. It reads the property only when the object owns it.
 */
using System;
using Velletra.Base.Math;
using Velletra.HoloScript.Runtime.Data;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;

namespace Velletra.HoloScript.Environment
{
  public static class RayTestOptions_AutoJsConversions
  {
    public static JsValue ToJs(this RayTestOptions v, Engine e)
    {
      if (v == null) { return JsValue.Undefined; }
      var jso = new JsObject(e);
      var onlySolidSurfaces = v.onlySolidSurfaces == null ? JsValue.Undefined : v.onlySolidSurfaces.Value == false ? JsBoolean.False : JsBoolean.True;
      if (!onlySolidSurfaces.IsUndefined()) jso.Set("onlySolidSurfaces", onlySolidSurfaces, true);
      return jso;
    }

    /// <summary>
    /// Checks only the JavaScript type, so any object passes, including one without
    /// onlySolidSurfaces.
    /// </summary>
    public static bool JsIs(JsValue v)
    {
        if (v.IsUndefined()) return false;
        
        if (!v.IsObject()) return false;
        var jso = (ObjectInstance) v;
        
        return true;
    }

    public static RayTestOptions FromJs(JsValue v, Engine e)
    {
      if (v.IsUndefined()) return null;
      if (!v.IsObject()) throw new FormatException("Conversion from javascript to RayTestOptions: Value must be an object.");
      var jso = (ObjectInstance)v;
      var ret = new RayTestOptions();
      // The property is coerced with JavaScript truthiness, so 1 becomes true and 0 becomes false.
      // An absent property stays null and leaves the field unset.
      var onlySolidSurfaces = jso.HasOwnProperty("onlySolidSurfaces") ? (bool?)Jint.Runtime.TypeConverter.ToBoolean(jso.Get("onlySolidSurfaces")) : null;
      if (onlySolidSurfaces != null) ret.onlySolidSurfaces = onlySolidSurfaces.Value;
      return ret;
    }
  }
}
