/*
 * Exposes the room's property data to the JavaScript scripting engine (Jint) as a single object
 * named DataProperties. It can be installed as a global or exported from a module. Scripts call
 * its functions with a property path. Each call passes through a private FunctionImpl wrapper,
 * which converts the first argument with PropertyIdConverters.FromJs and calls the matching public
 * method. That method queries ss.RuntimeImpl.ContextualPropertyContext, and the wrapper converts
 * the result back into a JavaScript value. Get, GetOwnProperty and GetOwnPropertyKeys all answer
 * from the same fixed list of names, and the object refuses every write.
 */
using Velletra.Base.Collections;
using Velletra.Comm.Prop;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Velletra.HoloScript.Runtime.Data {
    /// <summary>
    /// The object has a fixed set of function-valued properties and no other state visible to
    /// scripts. All of its lookups go through the ScriptingSystem held in ss, so an instance is
    /// only usable once ss is set.
    /// </summary>
    [JsBindObject]
    public class DataProperties : ObjectInstance {
        /// <summary>
        /// Set only by the ScriptingSystem constructor. Every public query reads
        /// ss.RuntimeImpl.ContextualPropertyContext through it. Instances built with the
        /// engine-only constructor leave it unset.
        /// </summary>
        private Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss;
        /// <summary>
        /// Filled on the first GetOwnPropertyKeys call and returned unchanged afterwards, so every
        /// key enumeration sees the same list object.
        /// </summary>
        private System.Collections.Generic.List<Jint.Native.JsValue> keys;
        /// <summary>
        /// Chains to the engine constructor first, so the base ObjectInstance is bound to ss.Engine
        /// before ss is stored. This is why the Engine property used by the find methods and the
        /// ss.Engine used by view refer to the same engine.
        /// </summary>
        public DataProperties(Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss) : this(ss.Engine) {
            this.ss = ss;
        }
        /// <summary>
        /// Looks up the container, then appends each key of its AllProperties dictionary to
        /// containerPath with Push. The returned paths are therefore absolute IDs that can be
        /// passed straight back into the find methods. The order follows the dictionary's key
        /// enumeration.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Retrieves all the property IDs within a given property container path.
        /// </summary>
        /// <param name="containerPath">The path to the container whose property IDs are to be listed.</param>
        /// <returns>An array of PropertyID representing the property IDs in the specified container. Returns null if no container is found.</returns>
        public Velletra.Comm.Prop.PropertyId[] listProperties(Velletra.Comm.Prop.PropertyId containerPath) {
            // SearchForContainer resolves the path within the current contextual property context,
            // so the same path can resolve to different containers in different contexts.
            var container = ss.RuntimeImpl.ContextualPropertyContext.SearchForContainer(containerPath);
            if (container == null) return null;
            // An existing container with no properties gives null, just as a missing container
            // does. The wrapper turns both cases into an empty JavaScript array, so scripts cannot
            // tell them apart.
            if (container.AllProperties == null || container.AllProperties.Count == 0) return null;

            // Push builds a new child ID for each key rather than changing containerPath. If a
            // container has keys k1 and k2, the result is two IDs, containerPath.Push(k1) and
            // containerPath.Push(k2).
            return container.AllProperties.Keys.Select(k => containerPath.Push(k)).ToArray();
        }
        /// <summary>
        /// Lists the sub-IDs known for a property, returned as full IDs that carry the base path
        /// plus one sub-ID each. Any sub-ID on the input is dropped first, so asking with a path
        /// that already names a sub-property gives that property's full list.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Retrieves all the subordinate property IDs for a specified property path.
        /// </summary>
        /// <param name="propPathIn">The property path for which to retrieve subordinate property IDs.</param>
        /// <returns>An array of sub property IDs. Returns null if the property or its sub-properties are not defined.</returns>
        public Velletra.Comm.Prop.PropertyId[] listSubProperties(Velletra.Comm.Prop.PropertyId propPathIn) {
            // The base path without a sub-ID is used both for the lookup and as the root for every
            // returned ID. A caller that passes a sub-property path still gets its siblings back.
            var propPath = propPathIn.WithoutSubId();

            // SearchForGenericProperty is used instead of a typed search so that properties of any
            // value type can report their sub-properties.
            var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForGenericProperty(propPath);

            // Only property values that implement IPropertyDiagnostics can report sub-properties.
            // Any other value type, or a missing value, ends the query with null, which the
            // wrapper shows as an empty array.
            if (prop.Value == null || !(prop.Value is Velletra.Comm.Prop.IPropertyDiagnostics diagnostics)) return null;

            // These are the sub-IDs the property has registered. They can include wildcard
            // patterns, which are filtered out below.
            var sps = diagnostics.FetchRegisteredSubProperties();

            // A null registration list ends the query before the initialized sub-properties are
            // read, so the result is null even if some sub-properties are initialized.
            if (sps == null) { return null; }

            // Filter out items with wildcard characters.
            // Without this, nonsense data responds to the query

            var spsexcludewildcard = sps.Where(s => !s.StartsWith("+") && !s.Contains("*"));


            // These are the sub-properties that actually hold initialized values. They are merged
            // below with the filtered registrations.
            var spsInitialized = diagnostics.FetchInitializedSubProperties();

            // The filtered registrations and the initialized set are combined with the And
            // extension from Velletra.Base.Collections, and Distinct removes repeats. Each
            // surviving sub-ID is then attached to propPath with WithSubId. For example,
            // registrations {"x", "+y", "z*"} keep only "x". The Where filter is lazy and runs
            // here during ToArray.
            return spsexcludewildcard.And(spsInitialized).Distinct().Select(spid => propPath.WithSubId(spid)).ToArray();
        }
        /// <summary>
        /// Same shape as listProperties, but it walks the container's AllChildren keys, so it
        /// returns nested containers rather than leaf properties. The two lists together give a
        /// full tree walk.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Retrieves all the child container PropertyIDs for a given property container path.
        /// </summary>
        /// <param name="containerPath">The path to the container whose child container PropertyIDs are to be listed.</param>
        /// <returns>An array of PropertyID representing the property IDs of the child containers in the specified container. Returns null if no container is found.</returns>
        public Velletra.Comm.Prop.PropertyId[] listContainers(Velletra.Comm.Prop.PropertyId containerPath) {
            // Resolved the same way as in listProperties, so a path that lists properties can also
            // be used here to list child containers.
            var container = ss.RuntimeImpl.ContextualPropertyContext.SearchForContainer(containerPath);
            if (container == null) return null;
            // An empty child map and a missing container both return null, which the wrapper turns
            // into an empty array.
            if (container.AllChildren == null || container.AllChildren.Count == 0) return null;

            // Each child key is appended to containerPath with Push, so the results can be fed
            // back into listContainers, listProperties or view for a recursive walk.
            return container.AllChildren.Keys.Select(k => containerPath.Push(k)).ToArray();
        }
        /// <summary>
        /// Wraps the resolved container in a PropertyView bound to ss.Engine, so a script can
        /// browse the container as an object instead of making one call per path.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Retrieves a view of the property container at the specified property path.
        /// </summary>
        /// <param name="containerPath">The path to the desired property container.</param>
        /// <returns>A PropertyView object representing the property container. Returns undefined if no container is found.</returns>
        public Jint.Native.JsValue view(Velletra.Comm.Prop.PropertyId containerPath) {
            // The container is resolved once, when view is called. The PropertyView keeps the
            // container object it was given rather than the path.
            var container = ss.RuntimeImpl.ContextualPropertyContext.SearchForContainer(containerPath);
            if (container != null)
            {

                // A new PropertyView is built on every call, so two view calls on the same path
                // return two different JavaScript objects.
                return new PropertyView(container, ss.Engine);
            }

            // Undefined is returned directly here rather than null. The wrapper also maps a C#
            // null to undefined, so scripts always see undefined for a missing container.
            return JsValue.Undefined;
        }
        /// <summary>
        /// Each find method follows the same pattern: a typed Search call, then a null check on
        /// Value, then a typed wrapper bound to this object's Engine. Here the search is
        /// SearchForScalarValue, and a missing value or one of another type both return null, which
        /// the wrapper maps to undefined.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a scalar property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the scalar property to find.</param>
        /// <returns>A ScalarPropertyInfoJs object representing the scalar property if it is defined; otherwise, null.</returns>
        public ScalarPropertyInfoJs findScalar(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForScalarValue(propId); if (prop.Value == null) return null; return new ScalarPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForStringValue and wrapping the hit in
        /// StringPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a string property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the string property to find.</param>
        /// <returns>A StringPropertyInfoJs object representing the string property if it is defined; otherwise, null.</returns>
        public StringPropertyInfoJs findString(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForStringValue(propId); if (prop.Value == null) return null; return new StringPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForLinkValue. A link value is itself a
        /// PropertyId, as the checks in getPropertyType show.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a link property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the link property to find.</param>
        /// <returns>A LinkPropertyInfoJs object representing the link property if it is defined; otherwise, null.</returns>
        public LinkPropertyInfoJs findLink(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForLinkValue(propId); if (prop.Value == null) return null; return new LinkPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForVectorValue and wrapping the hit in
        /// VectorPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a vector property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the vector property to find.</param>
        /// <returns>A VectorPropertyInfoJs object representing the vector property if it is defined; otherwise, null.</returns>
        public VectorPropertyInfoJs findVector(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForVectorValue(propId); if (prop.Value == null) return null; return new VectorPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForColorValue and wrapping the hit in
        /// ColorPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a color property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the color property to find.</param>
        /// <returns>A ColorPropertyInfoJs object representing the color property if it is defined; otherwise, null.</returns>
        public ColorPropertyInfoJs findColor(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForColorValue(propId); if (prop.Value == null) return null; return new ColorPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForBooleanValue and wrapping the hit in
        /// BooleanPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a boolean property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the boolean property to find.</param>
        /// <returns>A BooleanPropertyInfoJs object representing the boolean property if it is defined; otherwise, null.</returns>
        public BooleanPropertyInfoJs findBoolean(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForBooleanValue(propId); if (prop.Value == null) return null; return new BooleanPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForJsonValue and wrapping the hit in
        /// JsonPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a JSON property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the JSON property to find.</param>
        /// <returns>A JsonPropertyInfoJs object representing the JSON property if it is defined; otherwise, null.</returns>
        public JsonPropertyInfoJs findJson(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForJsonValue(propId); if (prop.Value == null) return null; return new JsonPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Same pattern as findScalar, using SearchForTransformValue and wrapping the hit in
        /// TransformPropertyInfoJs.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Finds a transform property based on the provided property ID and converts it to a JavaScript-friendly format.
        /// </summary>
        /// <param name="propId">The property ID of the transform property to find.</param>
        /// <returns>A TransformPropertyInfoJs object representing the transform property if it is defined; otherwise, null.</returns>
        public TransformPropertyInfoJs findTransform(Velletra.Comm.Prop.PropertyId propId) { var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForTransformValue(propId); if (prop.Value == null) return null; return new TransformPropertyInfoJs(prop.Value, Engine); }
        /// <summary>
        /// Lets a script pick the right find method before calling it. Each returned name except
        /// "unknown" pairs with one find method; for example, "vector" means findVector will return
        /// a value for the same ID.
        /// </summary>
        [JsBindMethod]
        /// <summary>
        /// Retrieves the type of a property as a string.
        /// </summary>
        /// <param name="propId">The property ID of the property whose type is to be determined.</param>
        /// <returns>A string representing the type of the property, such as 'scalar', 'string', 'link', 'vector', 'color', 'boolean', 'transform', 'json', or 'unknown' if the type is not recognized.</returns>
        public string getPropertyType(Velletra.Comm.Prop.PropertyId propId) {
            // The lookup is untyped, so the value's runtime type decides the answer through the
            // type tests below.
            var prop = ss.RuntimeImpl.ContextualPropertyContext.SearchForGenericValue(propId);
            // The tests run in order and the first match wins, so a value implementing several
            // IPropertyValue interfaces reports the earliest one. A missing value fails every is
            // test, because is is false on null, and falls through to "unknown".
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<double>) return "scalar";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<string>) return "string";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<Velletra.Comm.Prop.PropertyId>) return "link";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<Velletra.Base.Math.Float4>) return "vector";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<Velletra.Base.Math.Color4F>) return "color";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<bool>) return "boolean";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<Velletra.Comm.Prop.TransformProp.TransformComplete>) return "transform";
            if (prop.Value is Velletra.Comm.Prop.IPropertyValue<JsonObject>) return "json";
            // Returned both for a missing property and for a value of a type not listed above.
            return "unknown";
        }

        /// <summary>
        /// Binds the object to an engine but leaves ss unset. InitStatic and InitModule both use
        /// the ScriptingSystem constructor instead.
        /// </summary>
        public DataProperties(Jint.Engine eng) : base(eng) { }

        /// <summary>
        /// Installs a new instance as the global DataProperties, so scripts can use it without an
        /// import.
        /// </summary>
        public static void InitStatic(Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss) {
            ss.Engine.SetValue("DataProperties", new DataProperties(ss));
        }
        /// <summary>
        /// Offers the same API through a module export named DataProperties. Each call builds its
        /// own instance, separate from the global one.
        /// </summary>
        public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss) {
            mb.ExportValue("DataProperties", new DataProperties(ss));
        }

        #region Generated Code

        /// <summary>
        /// Each function has two lazily filled backing fields, one holding the callable and one
        /// holding its descriptor. They start null and are assigned on first access through the
        /// matching property below.
        /// </summary>
        private Jint.Native.Function.Function __listProperties_backingField;

        /// <summary>
        /// Holds the descriptor that GetOwnProperty returns. It wraps the same function object that
        /// Get returns, so both views of the property agree.
        /// </summary>
        private Jint.Runtime.Descriptors.PropertyDescriptor __listProperties_property_backingField;

        private Jint.Native.Function.Function __listSubProperties_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __listSubProperties_property_backingField;

        private Jint.Native.Function.Function __listContainers_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __listContainers_property_backingField;

        private Jint.Native.Function.Function __view_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __view_property_backingField;

        private Jint.Native.Function.Function __findScalar_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findScalar_property_backingField;

        private Jint.Native.Function.Function __findString_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findString_property_backingField;

        private Jint.Native.Function.Function __findLink_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findLink_property_backingField;

        private Jint.Native.Function.Function __findVector_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findVector_property_backingField;

        private Jint.Native.Function.Function __findColor_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findColor_property_backingField;

        private Jint.Native.Function.Function __findBoolean_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findBoolean_property_backingField;

        private Jint.Native.Function.Function __findJson_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findJson_property_backingField;

        private Jint.Native.Function.Function __findTransform_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __findTransform_property_backingField;

        private Jint.Native.Function.Function __getPropertyType_backingField;

        private Jint.Runtime.Descriptors.PropertyDescriptor __getPropertyType_property_backingField;

        /// <summary>
        /// Created on first use and then cached, so repeated reads such as
        /// DataProperties.listProperties === DataProperties.listProperties give true. The function
        /// is registered with a declared length of 0 and its own properties are flagged
        /// AllForbidden.
        /// </summary>
        private Jint.Native.Function.Function __listProperties =>
            __listProperties_backingField ?? (__listProperties_backingField = new ClrFunction(Engine, "listProperties", listPropertiesFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        /// <summary>
        /// In the Jint descriptor constructor the booleans are writable, enumerable and
        /// configurable. The property is therefore shown as read-only but enumerable and
        /// configurable.
        /// </summary>
        private Jint.Runtime.Descriptors.PropertyDescriptor __listProperties_property =>
            __listProperties_property_backingField ?? (__listProperties_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__listProperties, false, true, true));

        /// <summary>
        /// Same lazy caching as __listProperties, bound to listSubPropertiesFunctionImpl.
        /// </summary>
        private Jint.Native.Function.Function __listSubProperties =>
            __listSubProperties_backingField ?? (__listSubProperties_backingField = new ClrFunction(Engine, "listSubProperties", listSubPropertiesFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __listSubProperties_property =>
            __listSubProperties_property_backingField ?? (__listSubProperties_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__listSubProperties, false, true, true));

        /// <summary>
        /// Same lazy caching as __listProperties, bound to listContainersFunctionImpl.
        /// </summary>
        private Jint.Native.Function.Function __listContainers =>
            __listContainers_backingField ?? (__listContainers_backingField = new ClrFunction(Engine, "listContainers", listContainersFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __listContainers_property =>
            __listContainers_property_backingField ?? (__listContainers_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__listContainers, false, true, true));

        /// <summary>
        /// Same lazy caching as __listProperties, bound to viewFunctionImpl.
        /// </summary>
        private Jint.Native.Function.Function __view =>
            __view_backingField ?? (__view_backingField = new ClrFunction(Engine, "view", viewFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __view_property =>
            __view_property_backingField ?? (__view_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__view, false, true, true));

        /// <summary>
        /// Same lazy caching as __listProperties, bound to findScalarFunctionImpl. The other find
        /// functions below follow the same pattern for their own wrappers.
        /// </summary>
        private Jint.Native.Function.Function __findScalar =>
            __findScalar_backingField ?? (__findScalar_backingField = new ClrFunction(Engine, "findScalar", findScalarFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findScalar_property =>
            __findScalar_property_backingField ?? (__findScalar_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findScalar, false, true, true));

        private Jint.Native.Function.Function __findString =>
            __findString_backingField ?? (__findString_backingField = new ClrFunction(Engine, "findString", findStringFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findString_property =>
            __findString_property_backingField ?? (__findString_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findString, false, true, true));

        private Jint.Native.Function.Function __findLink =>
            __findLink_backingField ?? (__findLink_backingField = new ClrFunction(Engine, "findLink", findLinkFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findLink_property =>
            __findLink_property_backingField ?? (__findLink_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findLink, false, true, true));

        private Jint.Native.Function.Function __findVector =>
            __findVector_backingField ?? (__findVector_backingField = new ClrFunction(Engine, "findVector", findVectorFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findVector_property =>
            __findVector_property_backingField ?? (__findVector_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findVector, false, true, true));

        private Jint.Native.Function.Function __findColor =>
            __findColor_backingField ?? (__findColor_backingField = new ClrFunction(Engine, "findColor", findColorFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findColor_property =>
            __findColor_property_backingField ?? (__findColor_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findColor, false, true, true));

        private Jint.Native.Function.Function __findBoolean =>
            __findBoolean_backingField ?? (__findBoolean_backingField = new ClrFunction(Engine, "findBoolean", findBooleanFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findBoolean_property =>
            __findBoolean_property_backingField ?? (__findBoolean_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findBoolean, false, true, true));

        private Jint.Native.Function.Function __findJson =>
            __findJson_backingField ?? (__findJson_backingField = new ClrFunction(Engine, "findJson", findJsonFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findJson_property =>
            __findJson_property_backingField ?? (__findJson_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findJson, false, true, true));

        private Jint.Native.Function.Function __findTransform =>
            __findTransform_backingField ?? (__findTransform_backingField = new ClrFunction(Engine, "findTransform", findTransformFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __findTransform_property =>
            __findTransform_property_backingField ?? (__findTransform_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__findTransform, false, true, true));

        /// <summary>
        /// Same lazy caching as __listProperties, bound to getPropertyTypeFunctionImpl.
        /// </summary>
        private Jint.Native.Function.Function __getPropertyType =>
            __getPropertyType_backingField ?? (__getPropertyType_backingField = new ClrFunction(Engine, "getPropertyType", getPropertyTypeFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));

        private Jint.Runtime.Descriptors.PropertyDescriptor __getPropertyType_property =>
            __getPropertyType_property_backingField ?? (__getPropertyType_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getPropertyType, false, true, true));

        /// <summary>
        /// Answers every property read by comparing the name with a fixed list. It never consults
        /// the base class or the prototype, so inherited names such as toString also read as
        /// undefined. The receiver argument is not used.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver) {
            // Each comparison of a JsValue with a C# string goes through an implicit conversion,
            // so only exact string keys match. Symbol keys fall through to undefined.
            if (property == "listProperties") {
                return __listProperties;
            }
            
            if (property == "listSubProperties") {
                return __listSubProperties;
            }
            
            if (property == "listContainers") {
                return __listContainers;
            }
            
            if (property == "view") {
                return __view;
            }
            
            if (property == "findScalar") {
                return __findScalar;
            }
            
            if (property == "findString") {
                return __findString;
            }
            
            if (property == "findLink") {
                return __findLink;
            }
            
            if (property == "findVector") {
                return __findVector;
            }
            
            if (property == "findColor") {
                return __findColor;
            }
            
            if (property == "findBoolean") {
                return __findBoolean;
            }
            
            if (property == "findJson") {
                return __findJson;
            }
            
            if (property == "findTransform") {
                return __findTransform;
            }
            
            if (property == "getPropertyType") {
                return __getPropertyType;
            }
            
            // JSON serialization doesn't consider functions.
            // This attribute enables JSON serialization.
            if (property == "toJSON") {
                // Returns the instance itself rather than a function.
                return this;
            }
            
            // Any name outside the fixed list, including a misspelt function name, reads as
            // undefined without raising an error.
            return JsValue.Undefined;
        }
        
        /// <summary>
        /// Always reports failure, so assignments never change the object. In standard JavaScript a
        /// false result is ignored in sloppy code and raises a TypeError in strict code.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) {
            return false;
        }
        
        /// <summary>
        /// Must return the same set of names as Get and GetOwnPropertyKeys. A name added to one of
        /// them without the others would be visible to direct reads but missing from enumeration,
        /// or the other way round. toJSON is readable through Get but has no descriptor here.
        /// </summary>
        public override Jint.Runtime.Descriptors.PropertyDescriptor GetOwnProperty(JsValue property) {
            if (property == "listProperties") {
                return __listProperties_property;
            }
            
            if (property == "listSubProperties") {
                return __listSubProperties_property;
            }
            
            if (property == "listContainers") {
                return __listContainers_property;
            }
            
            if (property == "view") {
                return __view_property;
            }
            
            if (property == "findScalar") {
                return __findScalar_property;
            }
            
            if (property == "findString") {
                return __findString_property;
            }
            
            if (property == "findLink") {
                return __findLink_property;
            }
            
            if (property == "findVector") {
                return __findVector_property;
            }
            
            if (property == "findColor") {
                return __findColor_property;
            }
            
            if (property == "findBoolean") {
                return __findBoolean_property;
            }
            
            if (property == "findJson") {
                return __findJson_property;
            }
            
            if (property == "findTransform") {
                return __findTransform_property;
            }
            
            if (property == "getPropertyType") {
                return __getPropertyType_property;
            }
            
            // Unknown names get the Undefined descriptor, which Jint treats as "no own property",
            // so hasOwnProperty reports false for them.
            return Jint.Runtime.Descriptors.PropertyDescriptor.Undefined;
        }
        
        /// <summary>
        /// Any attempt to define a new own property, for example through Object.defineProperty,
        /// throws InvalidOperationException instead of failing quietly.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, Jint.Runtime.Descriptors.PropertyDescriptor desc) {
            throw new System.InvalidOperationException("Instance does not support setting new properties.");
        }
        
        /// <summary>
        /// The types filter is ignored and the same thirteen string keys are always returned in
        /// declaration order. Object.keys and for-in loops therefore list exactly the functions
        /// that Get can return.
        /// </summary>
        public override System.Collections.Generic.List<JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol) {
            return keys ?? (keys = new System.Collections.Generic.List<JsValue> {
                "listProperties",
                "listSubProperties",
                "listContainers",
                "view",
                "findScalar",
                "findString",
                "findLink",
                "findVector",
                "findColor",
                "findBoolean",
                "findJson",
                "findTransform",
                "getPropertyType"
            });
        }

        /// <summary>
        /// Every wrapper follows this flow: check the argument count, convert arguments[0] with
        /// PropertyIdConverters.FromJs, call the C# method, then convert the result back. Arguments
        /// after the first are ignored.
        /// </summary>
        private Jint.Native.JsValue listPropertiesFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _containerPath = null;
            // A call with no arguments throws ArgumentException whose message includes the
            // provided count (0). The conversion is never attempted on a missing argument.
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'listProperties(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            // The C# method receives whatever PropertyId FromJs produces from the script value,
            // including its handling of strings or other input forms.
            _containerPath = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = listProperties(_containerPath);
            // Each returned PropertyId is converted with ToJs into a new JavaScript array of the
            // same length and in the same order.
            if (result != null) {
                Jint.Native.JsValue[] __result = new Jint.Native.JsValue[result.Length];
                for (int i = 0; i < result.Length; i++) {
                    __result[i] = Velletra.Comm.Prop.PropertyIdConverters.ToJs(result[i], Engine);
                }
                return Engine.Intrinsics.Array.Construct(__result);
            }
            else {
                // A C# null result becomes an empty array, so scripts can always iterate the
                // result or read its length without a null check.
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        /// <summary>
        /// Same flow as listPropertiesFunctionImpl. A property that is missing, does not implement
        /// diagnostics, or has no registered sub-properties gives an empty array.
        /// </summary>
        private Jint.Native.JsValue listSubPropertiesFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propPathIn = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'listSubProperties(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propPathIn = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = listSubProperties(_propPathIn);
            if (result != null) {
                Jint.Native.JsValue[] __result = new Jint.Native.JsValue[result.Length];
                for (int i = 0; i < result.Length; i++) {
                    __result[i] = Velletra.Comm.Prop.PropertyIdConverters.ToJs(result[i], Engine);
                }
                return Engine.Intrinsics.Array.Construct(__result);
            }
            else {
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        /// <summary>
        /// Same flow as listPropertiesFunctionImpl, calling listContainers. A missing container or
        /// one with no children gives an empty array.
        /// </summary>
        private Jint.Native.JsValue listContainersFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _containerPath = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'listContainers(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _containerPath = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = listContainers(_containerPath);
            if (result != null) {
                Jint.Native.JsValue[] __result = new Jint.Native.JsValue[result.Length];
                for (int i = 0; i < result.Length; i++) {
                    __result[i] = Velletra.Comm.Prop.PropertyIdConverters.ToJs(result[i], Engine);
                }
                return Engine.Intrinsics.Array.Construct(__result);
            }
            else {
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        /// <summary>
        /// Converts the single argument and returns the view result as it is. A PropertyView is
        /// already a JsValue, so no further conversion is needed.
        /// </summary>
        private Jint.Native.JsValue viewFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _containerPath = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'view(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _containerPath = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = view(_containerPath);
            // The null test covers a C# null. The undefined returned by view for a missing
            // container passes through the first branch unchanged.
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        /// <summary>
        /// Same flow for every find wrapper. The typed info object is returned directly as a
        /// JsValue, and a C# null becomes undefined rather than JavaScript null.
        /// </summary>
        private Jint.Native.JsValue findScalarFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findScalar(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findScalar(_propId);
            if (result != null) {
                return result;
            }
            else {
                // Scripts see undefined for both a missing property and a property of a different
                // type, so getPropertyType is the way to tell these cases apart.
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findStringFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findString(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findString(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findLinkFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findLink(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findLink(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findVectorFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findVector(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findVector(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findColorFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findColor(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findColor(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findBooleanFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findBoolean(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findBoolean(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findJsonFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findJson(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findJson(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        private Jint.Native.JsValue findTransformFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'findTransform(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = findTransform(_propId);
            if (result != null) {
                return result;
            }
            else {
                return Jint.Native.JsValue.Undefined;
            }
        }

        /// <summary>
        /// Same argument handling as the other wrappers. The returned C# string is wrapped in a new
        /// JsString.
        /// </summary>
        private Jint.Native.JsValue getPropertyTypeFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            Velletra.Comm.Prop.PropertyId _propId = null;
            if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'getPropertyType(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
            _propId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            var result = getPropertyType(_propId);
            if (result != null) {
                return new Jint.Native.JsString(result);
            }
            else {
                // A null type name would reach scripts as the empty string rather than undefined,
                // so scripts comparing against "unknown" would not match it.
                return new Jint.Native.JsString("");
            }
        }
        #endregion Generated Code
    }
}
