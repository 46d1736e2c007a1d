/*
 * Exposes four debug-drawing calls (sphere, plane, ray and texture) to scripts running in the Jint
 * engine, and forwards each to the script environment's DebugVisualizer in world space. Every call
 * first picks a container: from a PropertyView argument, from a search by the given JS value, or
 * else the scripting system's contextual container. It then maps the local coordinates through
 * that container's world matrix. The script-facing side is a read-only ObjectInstance whose
 * property lookups hand out cached ClrFunction wrappers; these check and convert the JS arguments
 * before calling the C# methods. InitStatic installs an instance as a global, and InitModule
 * exports one from a module.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using TransformProp = Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using JetBrains.Annotations;

namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// Property access is handled by the overrides in the JS Glue region rather than by stored
    /// properties, so the four names are the only members scripts can see.
    /// </summary>
    [JsBindObject]
    public class RuntimeDebugVisualizers : ObjectInstance
    {
        /// <summary>
        /// Assigned only by the two-argument constructor. All four debug methods dereference it, so
        /// instances must be built with that constructor, as InitStatic and InitModule do.
        /// </summary>
        ScriptingSystem sys;

        /// <summary>
        /// Chains to the engine-only constructor so the Jint base object is set up before the
        /// scripting system is attached.
        /// </summary>
        public RuntimeDebugVisualizers(ScriptingSystem ss, Engine eng) : this(eng)
        {
            sys = ss;
        }

        /// <summary>
        /// The point is local to the resolved container, or taken as already in world space when no
        /// container resolves. id and color are forwarded as given, except that a blank id is
        /// replaced first.
        /// </summary>
        [JsBindMethod]
        public void debugSphere(JsValue relativeToViewOrPid, Float3 point, string id, Color4F color, float size = 0.3f, bool overrideId = true)
        {
            // When no visualizer is attached, the call is a silent no-op, and none of the
            // resolution work below runs.
            if (sys.ScriptEnvironment.DebugVisualizer == null)
                return;
            
            // Null, empty or whitespace ids become Rand.RandomString(6). The JS glue turns any
            // non-string id into null, so those cases land here too.
            if (string.IsNullOrWhiteSpace(id))
                id = Rand.RandomString(6);

            // A PropertyView argument supplies its container directly and skips the search below.
            var view = relativeToViewOrPid as PropertyView;

            // This is the fallback container. It is kept when the argument is neither a
            // PropertyView nor passes JsIs(), so plain values such as undefined draw relative to
            // the contextual container.
            var cont = sys.ContextualPropertyContext;
            
            // If SearchForContainer finds nothing, cont becomes null and the point is used
            // untransformed, as world coordinates.
            if (view != null)
                cont = view.cont;
            else if (relativeToViewOrPid.JsIs())
                cont = sys.ContextualPropertyContext.SearchForContainer(relativeToViewOrPid.FromJs());

            // Starts as the raw point so that the null-container case needs no separate branch.
            Float3 worldPt = point;
            
            // The full world matrix is applied, translation included, because the point is a
            // position. For example, a container translated by (1,0,0) with no rotation or scale
            // maps a local (0,2,0) to world (1,2,0).
            if (cont != null)
                worldPt = TransformProp.BaseTransformResolver.ResolveWorldMatrixFor(cont).Transform(point);
            
            // Argument order here is (point, id, color, overrideId, size), which differs from
            // DebugPlane and DebugRay, where color comes before id.
            sys.ScriptEnvironment.DebugVisualizer.DebugSphere(worldPt, id, color, overrideId, size);
        }

        /// <summary>
        /// Same container resolution as debugSphere. The plane is given by a point and a normal,
        /// both expressed in the resolved container's local space.
        /// </summary>
        [JsBindMethod]
        public void debugPlane(JsValue relativeToViewOrPid, Float3 point, Float3 normal, string id, Color4F color, float size = 0.3f, bool overrideId = true)
        {
            if (sys.ScriptEnvironment.DebugVisualizer == null)
                return;
            
            if (string.IsNullOrWhiteSpace(id))
                id = Rand.RandomString(6);

            var view = relativeToViewOrPid as PropertyView;

            var cont = sys.ContextualPropertyContext;
            
            if (view != null)
                cont = view.cont;
            else if (relativeToViewOrPid.JsIs())
                cont = sys.ContextualPropertyContext.SearchForContainer(relativeToViewOrPid.FromJs());

            Float3 worldPt = point;
            // Like worldPt, the normal defaults to its input so that an unresolved container
            // leaves both values in world space.
            Float3 worldNormal = normal;

            if (cont != null)
            {
                // The matrix is resolved once and shared by both transforms, so point and normal
                // come from the same container state.
                var mat = TransformProp.BaseTransformResolver.ResolveWorldMatrixFor(cont);
                
                worldPt = mat.Transform(point);
                // Only the 3x3 part is applied because the normal is a direction. A container
                // translated by (5,0,0) leaves a normal of (0,1,0) unchanged, while the point is
                // shifted.
                worldNormal = mat.Transform3x3(normal);
            }
            
            // Color comes before id here, unlike DebugSphere, so changes to either call must keep
            // their separate orders.
            sys.ScriptEnvironment.DebugVisualizer.DebugPlane(worldPt, worldNormal, color, id, overrideId, size);
        }

        /// <summary>
        /// The ray is given by two positions rather than an origin and a direction, so both ends
        /// are mapped as points.
        /// </summary>
        [JsBindMethod]
        public void debugRay(JsValue relativeToViewOrPid, Float3 from, Float3 to, string id, Color4F color, float size = 0.3f, bool overrideId = true)
        {
            if (sys.ScriptEnvironment.DebugVisualizer == null)
                return;
            
            if (string.IsNullOrWhiteSpace(id))
                id = Rand.RandomString(6);

            var view = relativeToViewOrPid as PropertyView;

            var cont = sys.ContextualPropertyContext;
            
            if (view != null)
                cont = view.cont;
            else if (relativeToViewOrPid.JsIs())
                cont = sys.ContextualPropertyContext.SearchForContainer(relativeToViewOrPid.FromJs());

            Float3 worldFrom = from;
            Float3 worldTo = to;

            if (cont != null)
            {
                var mat = TransformProp.BaseTransformResolver.ResolveWorldMatrixFor(cont);
                
                // Both endpoints get the full transform, translation included. A container
                // translated by (0,0,3) maps from (0,0,0) and to (1,0,0) to (0,0,3) and (1,0,3).
                worldFrom = mat.Transform(from);
                worldTo = mat.Transform(to);
            }
            
            // Passes endpoints, color, id, overrideId and size in the same order as DebugPlane.
            sys.ScriptEnvironment.DebugVisualizer.DebugRay(worldFrom, worldTo, color, id, overrideId, size);
        }

        /// <summary>
        /// This call uses two container arguments: one for where to draw, and one naming whose
        /// texture is shown. The second is passed on by AbsoluteId.
        /// </summary>
        [JsBindMethod]
        public void debugDrawTexture(JsValue relativeToViewOrPid, Float3 point, JsValue textureContextViewOrPid, string id, Color4F color, float size = 0.3f, bool overrideId = true)
        {
            if (sys.ScriptEnvironment.DebugVisualizer == null)
                return;
            
            if (string.IsNullOrWhiteSpace(id))
                id = Rand.RandomString(6);

            var view = relativeToViewOrPid as PropertyView;

            var cont = sys.ContextualPropertyContext;
            
            if (view != null)
                cont = view.cont;
            else if (relativeToViewOrPid.JsIs())
                cont = sys.ContextualPropertyContext.SearchForContainer(relativeToViewOrPid.FromJs());

            // Unlike cont, this has no contextual fallback. It stays null unless the argument is a
            // PropertyView or passes JsIs() and the search finds a container.
            PropertySetManager foundTextureContext = null;

            var vTex = textureContextViewOrPid as PropertyView;
            
            if (vTex != null)
                foundTextureContext = vTex.cont;
            else if (textureContextViewOrPid.JsIs())
                foundTextureContext = sys.ContextualPropertyContext.SearchForContainer(textureContextViewOrPid.FromJs());
                
            
            // The world point is resolved before the texture check, the same way as in
            // debugSphere.
            Float3 worldPt = point;
            if (cont != null)
                worldPt = TransformProp.BaseTransformResolver.ResolveWorldMatrixFor(cont).Transform(point);
            
            // Without a texture container there is nothing to draw, so the call ends here and the
            // blank-id replacement above has no effect.
            if (foundTextureContext == null)
                return;
            
            // Only the texture container's AbsoluteId crosses to the visualizer, not the container
            // object itself.
            sys.ScriptEnvironment.DebugVisualizer.DebugDrawTexture(foundTextureContext.AbsoluteId, worldPt, id, overrideId, size);
        }

        #region JS Glue

        /// <summary>
        /// Sets up the Jint object only. The sys field stays unset until the two-argument
        /// constructor assigns it.
        /// </summary>
        public RuntimeDebugVisualizers(Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// Installs the instance under the class name as a global on ss.Engine, so scripts reach
        /// the methods as RuntimeDebugVisualizers.debugSphere and so on.
        /// </summary>
        public static void InitStatic(ScriptingSystem ss)
        {
            ss.Engine.SetValue(nameof(RuntimeDebugVisualizers), new RuntimeDebugVisualizers(ss, ss.Engine));
        }

        /// <summary>
        /// Exports an instance under the same name from the module being built, so module scripts
        /// import it instead of relying on the global from InitStatic.
        /// </summary>
        public static void InitModule([NotNull] ModuleBuilder mb, [NotNull] ScriptingSystem ss)
        {
            mb.ExportValue(nameof(RuntimeDebugVisualizers), new RuntimeDebugVisualizers(ss, ss.Engine));
        }
        
        /// <summary>
        /// It matches the four method names and returns the cached wrapper functions, so repeated
        /// reads give the same function object. There is no fallback to base.Get, so any other name
        /// reads as undefined.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "debugSphere")
                return __debugSphere;
            if (property == "debugPlane")
                return __debugPlane;
            if (property == "debugRay")
                return __debugRay;
            if (property == "debugDrawTexture")
                return __debugDrawTexture;
            if (property == "toJSON")
                return this;
            return JsValue.Undefined;
        }

        /// <summary>
        /// Every write is refused by returning false, so assignments from scripts never replace the
        /// exposed functions.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// It reports descriptors for the same four names that Get serves, so property checks and
        /// enumeration agree with reads. Anything else is reported as undefined.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "debugSphere")
                return __debugSphere_property;
            if (property == "debugPlane")
                return __debugPlane_property;
            if (property == "debugRay")
                return __debugRay_property;
            if (property == "debugDrawTexture")
                return __debugDrawTexture_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining new properties throws instead of being ignored, which keeps the object's shape
        /// fixed at the four methods.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// The types filter is ignored. The list is built on first use and the same instance is
        /// returned on every call, so callers must not modify it.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ?? (keys = new List<JsValue> { "debugSphere", "debugPlane", "debugRay", "debugDrawTexture" });
        }

        #region debugSphere

        /// <summary>
        /// Built on first access and cached in its backing field. The declared length is 0, and
        /// PropertyFlag.AllForbidden is passed for the function's own flags.
        /// </summary>
        private Function __debugSphere
        {
            get => __debugSphere_backingField ?? (__debugSphere_backingField = new ClrFunction(Engine, "debugSphere", debugSphereFunctionImpl, 0, PropertyFlag.AllForbidden));
        }

        /// <summary>
        /// It wraps the cached function as non-writable, enumerable and configurable. Because it is
        /// cached too, GetOwnProperty returns the same descriptor each time.
        /// </summary>
        private PropertyDescriptor __debugSphere_property
        {
            get => __debugSphere_property_backingField ?? (__debugSphere_property_backingField = new PropertyDescriptor(__debugSphere, writable: false, enumerable: true, configurable: true));
        }

        /// <summary>
        /// It checks that the four required arguments are present, converts each to its C# type and
        /// calls debugSphere. Any arguments past the sixth are ignored.
        /// </summary>
        private JsValue debugSphereFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // generatedArgIndex counts the arguments taken so far. After the required ones it is
            // 4, and each optional argument that is present raises it by one.
            var generatedArgIndex = 0;
            JsValue relativeToViewOrPid_JsValue = null;
            generatedArgIndex = 1;
            if (arguments.Length < 1)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugSphere(Jint.Native.JsValue,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            relativeToViewOrPid_JsValue = arguments[0];
            var point_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 2;
            if (arguments.Length < 2)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugSphere(Jint.Native.JsValue,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            point_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            var id_string = default(string);
            generatedArgIndex = 3;
            if (arguments.Length < 3)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugSphere(Jint.Native.JsValue,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            // A non-string id, such as a number or undefined, becomes null instead of being
            // converted. debugSphere then replaces it with a random id.
            id_string = arguments[2].IsString() ? arguments[2].AsString() : null;
            var color_Color4F = default(Velletra.Base.Math.Color4F);
            generatedArgIndex = 4;
            if (arguments.Length < 4)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugSphere(Jint.Native.JsValue,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            color_Color4F = Velletra.Base.Math.Color4F_AutoJsConversions.FromJs(arguments[3], Engine);
            // These defaults match the C# parameter defaults, so every branch below behaves the
            // same when the optional arguments are missing.
            var size_float = 0.3f;
            if (arguments.Length > 4)
            {
                size_float = (float)arguments[4].AsNumber();
                generatedArgIndex = 5;
            }
            var overrideId_bool = true;
            if (arguments.Length > 5)
            {
                overrideId_bool = arguments[5].AsBoolean();
                generatedArgIndex = 6;
            }
            // It picks the overload by how many optional arguments arrived. For example, five
            // arguments read size, set the index to 5 and take the middle branch, so overrideId
            // stays true.
            if (generatedArgIndex == 4)
                debugSphere(relativeToViewOrPid_JsValue, point_Float3, id_string, color_Color4F);
            else if (generatedArgIndex == 5)
                debugSphere(relativeToViewOrPid_JsValue, point_Float3, id_string, color_Color4F, size_float);
            else
                debugSphere(relativeToViewOrPid_JsValue, point_Float3, id_string, color_Color4F, size_float, overrideId_bool);
            // The JS call always returns undefined. Errors from conversion or drawing are not
            // caught here, so they reach the script.
            return JsValue.Undefined;
        }

        #endregion

        #region debugPlane

        private Function __debugPlane
        {
            get => __debugPlane_backingField ?? (__debugPlane_backingField = new ClrFunction(Engine, "debugPlane", debugPlaneFunctionImpl, 0, PropertyFlag.AllForbidden));
        }

        private PropertyDescriptor __debugPlane_property
        {
            get => __debugPlane_property_backingField ?? (__debugPlane_property_backingField = new PropertyDescriptor(__debugPlane, writable: false, enumerable: true, configurable: true));
        }

        /// <summary>
        /// Mirrors debugSphereFunctionImpl with an extra required normal at position 2. That shifts
        /// id to position 3, color to 4 and the optional size and overrideId to 5 and 6.
        /// </summary>
        private JsValue debugPlaneFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var generatedArgIndex = 0;
            JsValue relativeToViewOrPid_JsValue = null;
            generatedArgIndex = 1;
            if (arguments.Length < 1)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugPlane(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            relativeToViewOrPid_JsValue = arguments[0];
            var point_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 2;
            if (arguments.Length < 2)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugPlane(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            point_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            var normal_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 3;
            if (arguments.Length < 3)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugPlane(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            normal_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[2], Engine);
            var id_string = default(string);
            generatedArgIndex = 4;
            if (arguments.Length < 4)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugPlane(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            id_string = arguments[3].IsString() ? arguments[3].AsString() : null;
            var color_Color4F = default(Velletra.Base.Math.Color4F);
            generatedArgIndex = 5;
            if (arguments.Length < 5)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugPlane(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            color_Color4F = Velletra.Base.Math.Color4F_AutoJsConversions.FromJs(arguments[4], Engine);
            var size_float = 0.3f;
            if (arguments.Length > 5)
            {
                size_float = (float)arguments[5].AsNumber();
                generatedArgIndex = 6;
            }
            var overrideId_bool = true;
            if (arguments.Length > 6)
            {
                overrideId_bool = arguments[6].AsBoolean();
                generatedArgIndex = 7;
            }
            // With exactly five arguments the index stays 5, so both optional parameters take
            // their C# defaults of 0.3f and true.
            if (generatedArgIndex == 5)
                debugPlane(relativeToViewOrPid_JsValue, point_Float3, normal_Float3, id_string, color_Color4F);
            else if (generatedArgIndex == 6)
                debugPlane(relativeToViewOrPid_JsValue, point_Float3, normal_Float3, id_string, color_Color4F, size_float);
            else
                debugPlane(relativeToViewOrPid_JsValue, point_Float3, normal_Float3, id_string, color_Color4F, size_float, overrideId_bool);
            return JsValue.Undefined;
        }

        #endregion

        #region debugRay

        private Function __debugRay
        {
            get => __debugRay_backingField ?? (__debugRay_backingField = new ClrFunction(Engine, "debugRay", debugRayFunctionImpl, 0, PropertyFlag.AllForbidden));
        }

        private PropertyDescriptor __debugRay_property
        {
            get => __debugRay_property_backingField ?? (__debugRay_property_backingField = new PropertyDescriptor(__debugRay, writable: false, enumerable: true, configurable: true));
        }

        /// <summary>
        /// Same layout as debugPlaneFunctionImpl, with from and to converted in place of point and
        /// normal. Both are converted the same way because both are positions.
        /// </summary>
        private JsValue debugRayFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var generatedArgIndex = 0;
            JsValue relativeToViewOrPid_JsValue = null;
            generatedArgIndex = 1;
            if (arguments.Length < 1)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugRay(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            relativeToViewOrPid_JsValue = arguments[0];
            var from_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 2;
            if (arguments.Length < 2)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugRay(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            from_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            var to_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 3;
            if (arguments.Length < 3)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugRay(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            to_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[2], Engine);
            var id_string = default(string);
            generatedArgIndex = 4;
            if (arguments.Length < 4)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugRay(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            id_string = arguments[3].IsString() ? arguments[3].AsString() : null;
            var color_Color4F = default(Velletra.Base.Math.Color4F);
            generatedArgIndex = 5;
            if (arguments.Length < 5)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugRay(Jint.Native.JsValue,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            color_Color4F = Velletra.Base.Math.Color4F_AutoJsConversions.FromJs(arguments[4], Engine);
            var size_float = 0.3f;
            if (arguments.Length > 5)
            {
                size_float = (float)arguments[5].AsNumber();
                generatedArgIndex = 6;
            }
            var overrideId_bool = true;
            if (arguments.Length > 6)
            {
                overrideId_bool = arguments[6].AsBoolean();
                generatedArgIndex = 7;
            }
            // Seven or more arguments leave the index at 7 and use the last branch, which passes
            // every value explicitly.
            if (generatedArgIndex == 5)
                debugRay(relativeToViewOrPid_JsValue, from_Float3, to_Float3, id_string, color_Color4F);
            else if (generatedArgIndex == 6)
                debugRay(relativeToViewOrPid_JsValue, from_Float3, to_Float3, id_string, color_Color4F, size_float);
            else
                debugRay(relativeToViewOrPid_JsValue, from_Float3, to_Float3, id_string, color_Color4F, size_float, overrideId_bool);
            return JsValue.Undefined;
        }

        #endregion

        #region debugDrawTexture

        private Function __debugDrawTexture
        {
            get => __debugDrawTexture_backingField ?? (__debugDrawTexture_backingField = new ClrFunction(Engine, "debugDrawTexture", debugDrawTextureFunctionImpl, 0, PropertyFlag.AllForbidden));
        }

        private PropertyDescriptor __debugDrawTexture_property
        {
            get => __debugDrawTexture_property_backingField ?? (__debugDrawTexture_property_backingField = new PropertyDescriptor(__debugDrawTexture, writable: false, enumerable: true, configurable: true));
        }

        /// <summary>
        /// The texture argument at position 2 is passed through as a raw JsValue, without
        /// conversion, so that debugDrawTexture can accept either a view or a searchable value.
        /// </summary>
        private JsValue debugDrawTextureFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var generatedArgIndex = 0;
            JsValue relativeToViewOrPid_JsValue = null;
            generatedArgIndex = 1;
            if (arguments.Length < 1)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugDrawTexture(Jint.Native.JsValue,Velletra.Base.Math.Float3,Jint.Native.JsValue,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            relativeToViewOrPid_JsValue = arguments[0];
            var point_Float3 = default(Velletra.Base.Math.Float3);
            generatedArgIndex = 2;
            if (arguments.Length < 2)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugDrawTexture(Jint.Native.JsValue,Velletra.Base.Math.Float3,Jint.Native.JsValue,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            point_Float3 = Velletra.Base.Math.Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            // Kept as a JsValue, unlike point and color, so the PropertyView check in
            // debugDrawTexture still sees the original object.
            JsValue textureContextViewOrPid_JsValue = null;
            generatedArgIndex = 3;
            if (arguments.Length < 3)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugDrawTexture(Jint.Native.JsValue,Velletra.Base.Math.Float3,Jint.Native.JsValue,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            textureContextViewOrPid_JsValue = arguments[2];
            var id_string = default(string);
            generatedArgIndex = 4;
            if (arguments.Length < 4)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugDrawTexture(Jint.Native.JsValue,Velletra.Base.Math.Float3,Jint.Native.JsValue,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            id_string = arguments[3].IsString() ? arguments[3].AsString() : null;
            var color_Color4F = default(Velletra.Base.Math.Color4F);
            generatedArgIndex = 5;
            if (arguments.Length < 5)
                throw new ArgumentException($"Insufficient Argument Count for function 'debugDrawTexture(Jint.Native.JsValue,Velletra.Base.Math.Float3,Jint.Native.JsValue,string,Velletra.Base.Math.Color4F,float,bool)' ({arguments.Length} provided).");
            color_Color4F = Velletra.Base.Math.Color4F_AutoJsConversions.FromJs(arguments[4], Engine);
            var size_float = 0.3f;
            if (arguments.Length > 5)
            {
                size_float = (float)arguments[5].AsNumber();
                generatedArgIndex = 6;
            }
            var overrideId_bool = true;
            if (arguments.Length > 6)
            {
                overrideId_bool = arguments[6].AsBoolean();
                generatedArgIndex = 7;
            }
            // The same count-based dispatch as the other wrappers. Color is converted and passed
            // in every branch because all five leading arguments are required.
            if (generatedArgIndex == 5)
                debugDrawTexture(relativeToViewOrPid_JsValue, point_Float3, textureContextViewOrPid_JsValue, id_string, color_Color4F);
            else if (generatedArgIndex == 6)
                debugDrawTexture(relativeToViewOrPid_JsValue, point_Float3, textureContextViewOrPid_JsValue, id_string, color_Color4F, size_float);
            else
                debugDrawTexture(relativeToViewOrPid_JsValue, point_Float3, textureContextViewOrPid_JsValue, id_string, color_Color4F, size_float, overrideId_bool);
            return JsValue.Undefined;
        }

        #endregion

        /// <summary>
        /// The backing fields are null until the matching getter first runs. After that they hold
        /// the one function or descriptor per name that the instance hands out.
        /// </summary>
        private Function __debugSphere_backingField;

        private PropertyDescriptor __debugSphere_property_backingField;

        private Function __debugPlane_backingField;

        private PropertyDescriptor __debugPlane_property_backingField;

        private Function __debugRay_backingField;

        private PropertyDescriptor __debugRay_property_backingField;

        private Function __debugDrawTexture_backingField;

        private PropertyDescriptor __debugDrawTexture_property_backingField;

        /// <summary>
        /// Caches the key list from GetOwnPropertyKeys. It is null until the first enumeration.
        /// </summary>
        private List<JsValue> keys;

        #endregion
    }
}
