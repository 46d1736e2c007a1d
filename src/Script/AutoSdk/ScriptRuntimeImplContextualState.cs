using Velletra.HoloScript.Js;
using Velletra.Utils;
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
			return new JsObject(e);
		}
	}

}
