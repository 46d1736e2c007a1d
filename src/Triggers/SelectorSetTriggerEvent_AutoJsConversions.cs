/*
 * Converts SelectorSetTriggerEvent values to and from Jint JavaScript objects so room scripts can
 * read and build them. ToJs builds a plain object with a trigger property and three arrays. JsIs
 * checks a script value's shape without throwing. FromJs rebuilds the C# object and throws
 * FormatException on wrong kinds. The nested trigger goes through
 * SelectorSetTrigger_AutoJsConversions and each removed id through PropertyIdConverters, while
 * view elements pass across unchanged. The three methods share no state and can be called in any
 * order.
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
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers {
public static class SelectorSetTriggerEvent_AutoJsConversions
{

               /// <summary>
               /// Returns undefined for a null event; otherwise each property is converted in turn
               /// and written only when the converted value is not undefined.
               /// </summary>
               public static JsValue ToJs(this SelectorSetTriggerEvent v, Engine e)
        {
               if (v == null) { return JsValue.Undefined; }
                   
               var obj = new JsObject(e);
               
               JsValue prop = JsValue.Undefined;
               
               
               // The trigger key is left off when the nested conversion returns undefined, so a
               // script may see the event without it.
               prop = SelectorSetTrigger_AutoJsConversions.ToJs(v.trigger, e);
               if (!prop.IsUndefined())
               {
                   obj.Set("trigger", prop, true);
               }
               

               prop = JsValue.Undefined;
               
               
               
               // A null array is written as an empty JavaScript array rather than left out, so
               // allViews is always present on the result, and FromJs then yields an empty array,
               // not null.
               if (v.allViews != null)
               {
                   var arr_allViews = new JsValue[v.allViews.Length];
                   for (var i_allViews = 0; i_allViews < v.allViews.Length; ++i_allViews)
                   {
                    
                    
                           // View elements go into the JavaScript array as they are, and a null
                           // element becomes undefined; for example [v1, null] becomes [v1,
                           // undefined].
                           arr_allViews[i_allViews] = v.allViews[i_allViews] ?? JsValue.Undefined;
                   }
                   prop = e.Intrinsics.Array.Construct(arr_allViews);
               }
               else
               {
                   prop = e.Intrinsics.Array.Construct(0);
               }
               if (!prop.IsUndefined())
               {
                   obj.Set("allViews", prop, true);
               }
               

               prop = JsValue.Undefined;
               
               
               
               // Same rule as allViews: a null array becomes an empty array and null elements
               // become undefined.
               if (v.addedViews != null)
               {
                   var arr_addedViews = new JsValue[v.addedViews.Length];
                   for (var i_addedViews = 0; i_addedViews < v.addedViews.Length; ++i_addedViews)
                   {
                    
                    
                           arr_addedViews[i_addedViews] = v.addedViews[i_addedViews] ?? JsValue.Undefined;
                   }
                   prop = e.Intrinsics.Array.Construct(arr_addedViews);
               }
               else
               {
                   prop = e.Intrinsics.Array.Construct(0);
               }
               if (!prop.IsUndefined())
               {
                   obj.Set("addedViews", prop, true);
               }
               

               prop = JsValue.Undefined;
               
               
               
               if (v.removedViewIds != null)
               {
                   var arr_removedViewIds = new JsValue[v.removedViewIds.Length];
                   for (var i_removedViewIds = 0; i_removedViewIds < v.removedViewIds.Length; ++i_removedViewIds)
                   {
                    
                    
                        // Unlike the view arrays, each id is converted one by one through
                        // PropertyIdConverters.
                        arr_removedViewIds[i_removedViewIds] = PropertyIdConverters.ToJs(v.removedViewIds[i_removedViewIds], e);
                   }
                   prop = e.Intrinsics.Array.Construct(arr_removedViewIds);
               }
               else
               {
                   prop = e.Intrinsics.Array.Construct(0);
               }
               if (!prop.IsUndefined())
               {
                   obj.Set("removedViewIds", prop, true);
               }
                
               return obj;
        }

        /// <summary>
        /// Checks only the shape: undefined or a non-object gives false, absent properties are
        /// allowed, and a present property must have the right kind; array elements are not
        /// inspected, so [1, 2] passes as allViews.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
               if (v.IsUndefined()) { return false; }

               if (!v.IsObject()) { return false; }
               
               // The cast cannot fail because IsObject was checked above.
               var jsObj = (ObjectInstance)v;
                               
               if (jsObj.HasOwnProperty("trigger") && !SelectorSetTrigger_AutoJsConversions.JsIs(jsObj.Get("trigger"))) { return false; }
               if (jsObj.HasOwnProperty("allViews") && !jsObj.Get("allViews").IsArray()) { return false; }
               if (jsObj.HasOwnProperty("addedViews") && !jsObj.Get("addedViews").IsArray()) { return false; }
               if (jsObj.HasOwnProperty("removedViewIds") && !jsObj.Get("removedViewIds").IsArray()) { return false; }
               
               return true;
        }
        /// <summary>
        /// Undefined gives null and any other non-object throws; absent properties keep the
        /// defaults of a new SelectorSetTriggerEvent, except that absent arrays are set to null.
        /// </summary>
        public static SelectorSetTriggerEvent FromJs(JsValue v, Engine e)
        {
               if (v.IsUndefined()) { return null; }

               if (!v.IsObject())
               {
                   throw new FormatException("Conversion from javascript to SelectorSetTriggerEvent: Value must be an object.");
               }

               var jsObj = (ObjectInstance)v;
               var result = new SelectorSetTriggerEvent();
               
               
               // Without a trigger key, result.trigger keeps its default value.
               if (jsObj.HasOwnProperty("trigger"))
               {
                   result.trigger = SelectorSetTrigger_AutoJsConversions.FromJs(jsObj.Get("trigger"),e);
               }
               
               if (!jsObj.HasOwnProperty("allViews"))
               {
                   result.allViews = null;
               }
               else
               {
                   var prop_allViews = jsObj.Get("allViews");
                   // Unlike JsIs, a present property of the wrong kind throws here.
                   if (!prop_allViews.IsArray()) 
                   {
                       throw new FormatException("Property 'allViews' for type 'SelectorSetTriggerEvent' must be an Array.");
                   }
                   var propArr_allViews = prop_allViews.AsArray();

                   var arr_allViews = new PropertyView[propArr_allViews.Length];
                   for (var i_allViews = 0; i_allViews < propArr_allViews.Length; ++i_allViews)
                   {
                    
                    
                           // Elements are cast with as, so anything that is not a PropertyView,
                           // such as a number, becomes null without an error; [view, 5] gives
                           // [view, null].
                           arr_allViews[i_allViews] = propArr_allViews.Get(i_allViews) as PropertyView;
                   }
                   result.allViews = arr_allViews;
               }
               
               if (!jsObj.HasOwnProperty("addedViews"))
               {
                   result.addedViews = null;
               }
               else
               {
                   var prop_addedViews = jsObj.Get("addedViews");
                   if (!prop_addedViews.IsArray()) 
                   {
                       throw new FormatException("Property 'addedViews' for type 'SelectorSetTriggerEvent' must be an Array.");
                   }
                   var propArr_addedViews = prop_addedViews.AsArray();

                   var arr_addedViews = new PropertyView[propArr_addedViews.Length];
                   for (var i_addedViews = 0; i_addedViews < propArr_addedViews.Length; ++i_addedViews)
                   {
                    
                    
                           arr_addedViews[i_addedViews] = propArr_addedViews.Get(i_addedViews) as PropertyView;
                   }
                   result.addedViews = arr_addedViews;
               }
               
               if (!jsObj.HasOwnProperty("removedViewIds"))
               {
                   result.removedViewIds = null;
               }
               else
               {
                   var prop_removedViewIds = jsObj.Get("removedViewIds");
                   if (!prop_removedViewIds.IsArray()) 
                   {
                       throw new FormatException("Property 'removedViewIds' for type 'SelectorSetTriggerEvent' must be an Array.");
                   }
                   var propArr_removedViewIds = prop_removedViewIds.AsArray();

                   var arr_removedViewIds = new PropertyId[propArr_removedViewIds.Length];
                   for (var i_removedViewIds = 0; i_removedViewIds < propArr_removedViewIds.Length; ++i_removedViewIds)
                   {
                    
                    
                           // Each id is passed to PropertyIdConverters.FromJs, which is called
                           // without the engine; any error it raises escapes this method.
                           arr_removedViewIds[i_removedViewIds] = PropertyIdConverters.FromJs(propArr_removedViewIds.Get(i_removedViewIds));
                   }
                   result.removedViewIds = arr_removedViewIds;
               }

               return result;
        }
    
}

}
