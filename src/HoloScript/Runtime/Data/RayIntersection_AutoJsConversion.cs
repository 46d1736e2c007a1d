/*
 * Converts a RayIntersection to and from a plain Jint object. hitPropertyId and hitObjectId are
 * optional. The two ray vectors, hitDistance, hitPosition and hitNormal are required. Nested
 * values go through the PropertyId, protobuf and Float3 converters in both directions. JsIs is a
 * shape test that returns false instead of throwing. FromJs builds a new instance and throws
 * FormatException naming the first required key it finds missing, checked in the order listed.
 */
#pragma warning disable 660, 661
using Jint;

namespace Velletra.HoloScript.Runtime.Data
{
	public static class RayIntersection_AutoJsConversions
	{
		public static Jint.Native.JsValue ToJs(this global::Velletra.HoloScript.Runtime.Data.RayIntersection v, Jint.Engine e)
		{
		    // A null intersection becomes undefined, which FromJs maps back to null.
		    if (v == null) return Jint.Native.JsValue.Undefined;
		
			Jint.Native.JsObject obj = new Jint.Native.JsObject(e);		
			Jint.Native.JsValue val__hitPropertyId = Jint.Native.JsValue.Undefined;
			val__hitPropertyId = Velletra.Comm.Prop.PropertyIdConverters.ToJs(v.hitPropertyId, e);
			// If a nested converter yields undefined, the key is left off the object. The reverse
			// direction accepts that for the two optional ids but rejects it for every required
			// field.
			if (!val__hitPropertyId.IsUndefined()) obj.Set("hitPropertyId", val__hitPropertyId);
			Jint.Native.JsValue val__hitObjectId = Jint.Native.JsValue.Undefined;
			val__hitObjectId = ProtobufConversions.ToJs(v.hitObjectId, e);
			if (!val__hitObjectId.IsUndefined()) obj.Set("hitObjectId", val__hitObjectId);
			Jint.Native.JsValue val__pointerRayOrigin = Jint.Native.JsValue.Undefined;
			val__pointerRayOrigin = Velletra.Base.Math.Float3_AutoJsConversions.ToJs(v.pointerRayOrigin, e);
			if (!val__pointerRayOrigin.IsUndefined()) obj.Set("pointerRayOrigin", val__pointerRayOrigin);
			Jint.Native.JsValue val__pointerRayVector = Jint.Native.JsValue.Undefined;
			val__pointerRayVector = Velletra.Base.Math.Float3_AutoJsConversions.ToJs(v.pointerRayVector, e);
			if (!val__pointerRayVector.IsUndefined()) obj.Set("pointerRayVector", val__pointerRayVector);
			Jint.Native.JsValue val__hitDistance = Jint.Native.JsValue.Undefined;
			val__hitDistance = new Jint.Native.JsNumber(v.hitDistance);
			if (!val__hitDistance.IsUndefined()) obj.Set("hitDistance", val__hitDistance);
			Jint.Native.JsValue val__hitPosition = Jint.Native.JsValue.Undefined;
			val__hitPosition = Velletra.Base.Math.Float3_AutoJsConversions.ToJs(v.hitPosition, e);
			if (!val__hitPosition.IsUndefined()) obj.Set("hitPosition", val__hitPosition);
			Jint.Native.JsValue val__hitNormal = Jint.Native.JsValue.Undefined;
			val__hitNormal = Velletra.Base.Math.Float3_AutoJsConversions.ToJs(v.hitNormal, e);
			if (!val__hitNormal.IsUndefined()) obj.Set("hitNormal", val__hitNormal);
			return obj;

		}
		public static bool JsIs(Jint.Native.JsValue v)
		{
			if (v.IsUndefined()) return false;
			if (!v.IsObject()) return false;
		
			Jint.Native.Object.ObjectInstance obj = (Jint.Native.Object.ObjectInstance)v;
			// The two ids are optional: an absent key passes, and a present hitPropertyId must
			// pass the PropertyId shape test.
			if (obj.HasOwnProperty("hitPropertyId") && !Velletra.Comm.Prop.PropertyIdConverters.JsIs(obj.Get("hitPropertyId"))) return false;
			
			// A present hitObjectId only has to be some object here; its protobuf fields are not
			// checked.
			if (obj.HasOwnProperty("hitObjectId") && !obj.Get("hitObjectId").IsObject()) return false;
			if (!obj.HasOwnProperty("pointerRayOrigin")) return false;
			if (!Velletra.Base.Math.Float3_AutoJsConversions.JsIs(obj.Get("pointerRayOrigin"))) return false;
			
			if (!obj.HasOwnProperty("pointerRayVector")) return false;
			if (!Velletra.Base.Math.Float3_AutoJsConversions.JsIs(obj.Get("pointerRayVector"))) return false;
			
			// hitDistance must be present and a JavaScript number, so a numeric string such as
			// "2.5" fails.
			if (!obj.HasOwnProperty("hitDistance")) return false;
			if (obj.HasOwnProperty("hitDistance") && !obj.Get("hitDistance").IsNumber()) return false;
			
			if (!obj.HasOwnProperty("hitPosition")) return false;
			if (!Velletra.Base.Math.Float3_AutoJsConversions.JsIs(obj.Get("hitPosition"))) return false;
			
			if (!obj.HasOwnProperty("hitNormal")) return false;
			if (!Velletra.Base.Math.Float3_AutoJsConversions.JsIs(obj.Get("hitNormal"))) return false;
			
			return true;

		}
		public static global::Velletra.HoloScript.Runtime.Data.RayIntersection FromJs(Jint.Native.JsValue v, Jint.Engine e)
		{
			if (v.IsUndefined()) return null;
			if (!v.IsObject()) throw new System.FormatException("Conversion from javascript to RayIntersection: Value must be an object.");

			Jint.Native.Object.ObjectInstance obj = (Jint.Native.Object.ObjectInstance)v;
			global::Velletra.HoloScript.Runtime.Data.RayIntersection result = new global::Velletra.HoloScript.Runtime.Data.RayIntersection();
			// Without hitPropertyId, the field keeps whatever value new RayIntersection() gave it.
			if (obj.HasOwnProperty("hitPropertyId")) result.hitPropertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(obj.Get("hitPropertyId"));
			// Without hitObjectId, the field is set explicitly to the default ObjectId.
			if (!obj.HasOwnProperty("hitObjectId")) result.hitObjectId = default(global::Velletra.Comm.Comm.LiveTypes.ObjectId);
			else result.hitObjectId = ProtobufConversions.FromJs<global::Velletra.Comm.Comm.LiveTypes.ObjectId>(obj.Get("hitObjectId"));
			
			// Required keys are checked in this order. For example, an object missing both
			// pointerRayVector and hitNormal is reported for pointerRayVector.
			if (!obj.HasOwnProperty("pointerRayOrigin")) throw new System.FormatException("Conversion from javascript to RayIntersection: Required property 'pointerRayOrigin' is not present.");
			// Validating the vector's own contents is left to the Float3 converter.
			result.pointerRayOrigin = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(obj.Get("pointerRayOrigin"), e);
			
			if (!obj.HasOwnProperty("pointerRayVector")) throw new System.FormatException("Conversion from javascript to RayIntersection: Required property 'pointerRayVector' is not present.");
			result.pointerRayVector = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(obj.Get("pointerRayVector"), e);
			
			if (!obj.HasOwnProperty("hitDistance")) throw new System.FormatException("Conversion from javascript to RayIntersection: Required property 'hitDistance' is not present.");
			// Checking the type before AsNumber means a non-number such as "2.5" is reported as a
			// FormatException naming hitDistance.
			if (!obj.Get("hitDistance").IsNumber()) throw new System.FormatException("Property 'hitDistance' for type 'RayIntersection' must be a Number.");
			result.hitDistance = obj.Get("hitDistance").AsNumber();
			
			if (!obj.HasOwnProperty("hitPosition")) throw new System.FormatException("Conversion from javascript to RayIntersection: Required property 'hitPosition' is not present.");
			result.hitPosition = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(obj.Get("hitPosition"), e);
			
			if (!obj.HasOwnProperty("hitNormal")) throw new System.FormatException("Conversion from javascript to RayIntersection: Required property 'hitNormal' is not present.");
			result.hitNormal = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(obj.Get("hitNormal"), e);
			
			return result;

		}
	}
}
#pragma warning restore 660, 661
