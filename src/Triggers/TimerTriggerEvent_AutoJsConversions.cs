/*
 * Converts TimerTriggerEvent values to and from Jint JavaScript objects. The only property,
 * trigger, is handed to TimerTrigger_AutoJsConversions in each direction. ToJs maps null to
 * undefined and FromJs maps undefined back to null, JsIs checks shape without throwing, and FromJs
 * throws FormatException for a value that is not an object.
 */
#pragma warning disable 1591

using System;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Object;
using Velletra.Base;
using Velletra.Comm;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers {
public static class TimerTriggerEvent_AutoJsConversions
{

               public static JsValue ToJs(this TimerTriggerEvent v, Engine e)
        {
               if (v == null) { return JsValue.Undefined; }
                   
               var obj = new JsObject(e);
               
               JsValue prop = JsValue.Undefined;
               
               
               // The trigger key is left off when the nested conversion returns undefined, as it
               // does for a null trigger, giving an empty object.
               prop = TimerTrigger_AutoJsConversions.ToJs(v.trigger, e);
               if (!prop.IsUndefined())
               {
                   obj.Set("trigger", prop, true);
               }
                
               return obj;
        }

        public static bool JsIs(JsValue v)
        {
               if (v.IsUndefined()) { return false; }

               if (!v.IsObject()) { return false; }
               
               var jsObj = (ObjectInstance)v;
                               
               // A missing trigger passes; a present one must satisfy TimerTrigger's own check,
               // which requires a numeric delay.
               if (jsObj.HasOwnProperty("trigger") && !TimerTrigger_AutoJsConversions.JsIs(jsObj.Get("trigger"))) { return false; }
               
               return true;
        }
        public static TimerTriggerEvent FromJs(JsValue v, Engine e)
        {
               if (v.IsUndefined()) { return null; }

               if (!v.IsObject())
               {
                   throw new FormatException("Conversion from javascript to TimerTriggerEvent: Value must be an object.");
               }

               var jsObj = (ObjectInstance)v;
               var result = new TimerTriggerEvent();
               
               
               // Without a trigger key the field keeps its default; a present but malformed
               // trigger throws from the nested FromJs.
               if (jsObj.HasOwnProperty("trigger"))
               {
                   result.trigger = TimerTrigger_AutoJsConversions.FromJs(jsObj.Get("trigger"),e);
               }

               return result;
        }
    
}

}
