/*
 * Exposes the runtime's permission flags to Jint scripts as a plain object with one boolean per
 * flag, under the same names. Conversion runs one way, and a null state becomes undefined.
 */
using Google.Protobuf;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using System.Runtime.CompilerServices;
using System.Text.Json;


namespace Velletra.HoloScript.Runtime
{
	public static class IVelletraRuntimeImplContextualState_AutoJsConversions
	{
		public static JsValue ToJs(this IVelletraRuntimeImplContextualState v, Engine e)
		{
			if (v == null) { return JsValue.Undefined; }
			var obj = new JsObject(e);
			// Each flag reuses the shared JsBoolean.True or False instance, and the final true
			// makes Set throw if the property cannot be written.
			obj.Set("allowJournalOperations", v.allowJournalOperations ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowTransientOperations", v.allowTransientOperations ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowSetupFunctions", v.allowSetupFunctions ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowStartStateMachine", v.allowStartStateMachine ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowPropertyGenRegistration", v.allowPropertyGenRegistration ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowPropertyBinding", v.allowPropertyBinding ? JsBoolean.True : JsBoolean.False, true);
			obj.Set("allowStandaloneTriggerSetup", v.allowStandaloneTriggerSetup ? JsBoolean.True : JsBoolean.False, true);
			return obj;
		}
	}

}
