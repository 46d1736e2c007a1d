/*
 * Converts an InteractorModifierState to and from a plain Jint object with three boolean keys:
 * ctrlDown, altDown and shiftDown. ToJs builds a new object on each call. JsIs tests the shape
 * without converting anything. FromJs creates a new instance and throws FormatException at the
 * first required key that is missing. JsIs checks only that the keys exist, not their types,
 * because FromJs coerces each value to a boolean anyway.
 */
#pragma warning disable 660, 661
using Jint;

namespace Velletra.HoloScript.Runtime.Data
{
	public static class InteractorModifierState_AutoJsConversions
	{
		public static Jint.Native.JsValue ToJs(this global::Velletra.HoloScript.Runtime.Data.InteractorModifierState v, Jint.Engine e)
		{
		    // A null state becomes undefined, and FromJs turns undefined back into null, so null
		    // survives a round trip.
		    if (v == null) return Jint.Native.JsValue.Undefined;
		
			Jint.Native.JsObject obj = new Jint.Native.JsObject(e);		
			Jint.Native.JsValue val__ctrlDown = Jint.Native.JsValue.Undefined;
			val__ctrlDown = (v.ctrlDown ? Jint.Native.JsBoolean.True : Jint.Native.JsBoolean.False);
			// A boolean never converts to undefined, so this check always passes and all three
			// keys are always written.
			if (!val__ctrlDown.IsUndefined()) obj.Set("ctrlDown", val__ctrlDown);
			Jint.Native.JsValue val__altDown = Jint.Native.JsValue.Undefined;
			val__altDown = (v.altDown ? Jint.Native.JsBoolean.True : Jint.Native.JsBoolean.False);
			if (!val__altDown.IsUndefined()) obj.Set("altDown", val__altDown);
			Jint.Native.JsValue val__shiftDown = Jint.Native.JsValue.Undefined;
			val__shiftDown = (v.shiftDown ? Jint.Native.JsBoolean.True : Jint.Native.JsBoolean.False);
			if (!val__shiftDown.IsUndefined()) obj.Set("shiftDown", val__shiftDown);
			return obj;

		}
		public static bool JsIs(Jint.Native.JsValue v)
		{
			// A key holding any value, even a string or null, passes this shape test.
			if (v.IsUndefined()) return false;
			if (!v.IsObject()) return false;
		
			Jint.Native.Object.ObjectInstance obj = (Jint.Native.Object.ObjectInstance)v;
			if (!obj.HasOwnProperty("ctrlDown")) return false;
			
			if (!obj.HasOwnProperty("altDown")) return false;
			
			if (!obj.HasOwnProperty("shiftDown")) return false;
			
			return true;

		}
		public static global::Velletra.HoloScript.Runtime.Data.InteractorModifierState FromJs(Jint.Native.JsValue v, Jint.Engine e)
		{
			// A JavaScript null is neither undefined nor an object, so it reaches the
			// FormatException below rather than returning null.
			if (v.IsUndefined()) return null;
			if (!v.IsObject()) throw new System.FormatException("Conversion from javascript to InteractorModifierState: Value must be an object.");

			Jint.Native.Object.ObjectInstance obj = (Jint.Native.Object.ObjectInstance)v;
			global::Velletra.HoloScript.Runtime.Data.InteractorModifierState result = new global::Velletra.HoloScript.Runtime.Data.InteractorModifierState();
			if (!obj.HasOwnProperty("ctrlDown")) throw new System.FormatException("Conversion from javascript to InteractorModifierState: Required property 'ctrlDown' is not present.");
			// ToBoolean applies JavaScript truthiness. For example, 0, "", null and undefined give
			// false, while the string "false" and any object give true.
			result.ctrlDown = Jint.Runtime.TypeConverter.ToBoolean(obj.Get("ctrlDown"));
			
			if (!obj.HasOwnProperty("altDown")) throw new System.FormatException("Conversion from javascript to InteractorModifierState: Required property 'altDown' is not present.");
			result.altDown = Jint.Runtime.TypeConverter.ToBoolean(obj.Get("altDown"));
			
			if (!obj.HasOwnProperty("shiftDown")) throw new System.FormatException("Conversion from javascript to InteractorModifierState: Required property 'shiftDown' is not present.");
			result.shiftDown = Jint.Runtime.TypeConverter.ToBoolean(obj.Get("shiftDown"));
			
			return result;

		}
	}
}
#pragma warning restore 660, 661
