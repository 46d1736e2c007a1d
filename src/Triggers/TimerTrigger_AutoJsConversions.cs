/*
 * Converts TimerTrigger values between C# and Jint JavaScript objects with a required numeric
 * delay and an optional numeric repeatDelay. ToJs always writes delay and writes repeatDelay only
 * when it has a value. JsIs checks that shape without throwing. FromJs rebuilds the object and
 * throws FormatException for a non-object, a missing or non-numeric delay, or a non-numeric
 * repeatDelay.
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
public static class TimerTrigger_AutoJsConversions
{

               public static JsValue ToJs(this TimerTrigger v, Engine e)
        {
               if (v == null) { return JsValue.Undefined; }
                   
               var obj = new JsObject(e);
               
               JsValue prop = JsValue.Undefined;
               
               
               // delay is a float widened into a JavaScript number, so it is always written.
               prop = new JsNumber(v.delay);
               if (!prop.IsUndefined())
               {
                   obj.Set("delay", prop, true);
               }
               

               prop = JsValue.Undefined;
               
               
               prop = v.repeatDelay.HasValue ? new JsNumber(v.repeatDelay.Value) : JsValue.Undefined; // is an opt-type conversion
               // With no repeat delay the key is omitted, so a one-shot timer comes out as {delay:
               // 2}.
               if (!prop.IsUndefined())
               {
                   obj.Set("repeatDelay", prop, true);
               }
                
               return obj;
        }

        public static bool JsIs(JsValue v)
        {
               if (v.IsUndefined()) { return false; }

               if (!v.IsObject()) { return false; }
               
               var jsObj = (ObjectInstance)v;

               // A missing delay fails, matching the required-property error in FromJs.
               if (!jsObj.HasOwnProperty("delay"))  { return false; }
               if (jsObj.HasOwnProperty("delay") && !jsObj.Get("delay").IsNumber()) { return false; }
               if (jsObj.HasOwnProperty("repeatDelay") && !jsObj.Get("repeatDelay").IsNumber()) { return false; }
               
               return true;
        }
        public static TimerTrigger FromJs(JsValue v, Engine e)
        {
               if (v.IsUndefined()) { return null; }

               if (!v.IsObject())
               {
                   throw new FormatException("Conversion from javascript to TimerTrigger: Value must be an object.");
               }

               var jsObj = (ObjectInstance)v;
               var result = new TimerTrigger();
               
               
               if (!jsObj.HasOwnProperty("delay")) 
               {
                   throw new FormatException("Conversion from javascript to TimerTrigger: Required property 'delay' is not present.");
               }
               if (!jsObj.Get("delay").IsNumber()) 
               {
                   throw new FormatException("Property 'delay' for type 'TimerTrigger' must be a Number.");
               }

               // The JavaScript double is narrowed to float, so precision can be lost; 0.1 is
               // stored as the nearest float, about 0.1000000015.
               result.delay = (float)jsObj.Get("delay").AsNumber();
               
               // An absent repeatDelay leaves the field without a value, so a ToJs round trip
               // omits it again.
               if (jsObj.HasOwnProperty("repeatDelay"))
               {
                   if (!jsObj.Get("repeatDelay").IsNumber()) 
                   {
                       throw new FormatException("Property 'repeatDelay' for type 'TimerTrigger' must be a Number.");
                   }

                   result.repeatDelay = (float)jsObj.Get("repeatDelay").AsNumber();
               }

               return result;
        }
    
}

}
