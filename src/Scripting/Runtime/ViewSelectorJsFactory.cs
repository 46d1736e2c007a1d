/*
 * Exposes one script-visible ViewSelector object to a Jint engine. Its properties are the
 * selector-building functions named in MemberNames. A property read goes through Get or
 * GetOwnProperty, which resolves the name via ImplementationFor to a private *FunctionImpl
 * delegate, wraps that delegate once in a ClrFunction and caches it. Each delegate checks and
 * converts the JS arguments (arrays, strings, match options, OpContext) and calls the matching
 * public C# method. That method builds a selector source (direct property ids, objects, parts,
 * users, assets or an aggregate), wraps it in a typed JS adapter bound to the scripting system, or
 * returns a PropertyView directly. The object is read-only, and InitStatic installs an instance as
 * a global while InitModule exports one from a module.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Native.Symbol;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Runtime {
  /// <summary>
  /// Every property a script sees on this object comes from the Get and GetOwnProperty overrides
  /// below. The public methods are reached from script only through the switch in
  /// ImplementationFor.
  /// </summary>
  [JsBindObject(JsName = "ViewSelector")]
  public class ViewSelectorJsFactory : ObjectInstance {
    /// <summary>
    /// These names are reported by GetOwnPropertyKeys, in this order. The list holds the same 31
    /// names that ImplementationFor resolves. Adding a script function means adding it both here
    /// and there; otherwise it is either callable but not enumerated, or enumerated but undefined.
    /// </summary>
    private static readonly string[] MemberNames = {
      "views", "view", "ofObjects", "ofObject", "ofParts", "ofPart", "ofUsers", "ofUser",
      "propIds", "contextual", "objects", "objectsByName", "objectsByType", "object",
      "users", "usersByName", "userByConnectionId", "userByUserId", "localUser", "localUserView",
      "ofAssets", "ofAsset", "assets", "assetsByName", "assetsByType", "asset",
      "allof", "root", "room", "rootView", "roomView",
    };

    /// <summary>
    /// Scripting system shared by every adapter created here. It supplies the engine, the property
    /// tree (PropertiesRoot) and the contextual run context.
    /// </summary>
    private readonly Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss;
    /// <summary>
    /// Built on the first GetOwnPropertyKeys call and returned unchanged on every later call.
    /// </summary>
    private List<JsValue>? keys;
    /// <summary>
    /// ClrFunction wrappers by script name, so repeated reads of the same property return the
    /// identical function object.
    /// </summary>
    private readonly Dictionary<string, Function> functions = new Dictionary<string, Function>();
    /// <summary>
    /// Own-property descriptors by name, filled lazily by GetOwnProperty and reused afterward.
    /// </summary>
    private readonly Dictionary<string, PropertyDescriptor> descriptors = new Dictionary<string, PropertyDescriptor>();

    /// <summary>
    /// Chains to the Engine constructor so the base ObjectInstance is bound to ss.Engine, then
    /// stores ss for the selector methods.
    /// </summary>
    public ViewSelectorJsFactory(Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss)
      : this(ss.Engine) {
      this.ss = ss;
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType views(Velletra.HoloScript.Runtime.Data.PropertyView[] views) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(views.Select(v => v.AbsoluteId)));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType view(Velletra.HoloScript.Runtime.Data.PropertyView view) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { view.AbsoluteId }));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects ofObjects(Velletra.HoloScript.Runtime.Data.PropertyView[] views) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsObjects(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(views.Select(v => v.AbsoluteId))));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects ofObject(Velletra.HoloScript.Runtime.Data.PropertyView view) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsObjects(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { view.AbsoluteId })));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterParts ofParts(Velletra.HoloScript.Runtime.Data.PropertyView[] views) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterParts(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsParts(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(views.Select(v => v.AbsoluteId))));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterParts ofPart(Velletra.HoloScript.Runtime.Data.PropertyView view) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterParts(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsParts(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { view.AbsoluteId })));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers ofUsers(Velletra.HoloScript.Runtime.Data.PropertyView[] views) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsUsers(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(views.Select(v => v.AbsoluteId))));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers ofUser(Velletra.HoloScript.Runtime.Data.PropertyView view) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsUsers(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { view.AbsoluteId })));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType propIds(Velletra.Comm.Prop.PropertyId[] ids) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(ids));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType contextual() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { this.ss.RuntimeImpl.ContextualRunContext.currentPath }));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects objects() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceObjects());
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects objectsByName(string name, Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions? ops = null) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceObjects(byName: ops.BuildStringMatcher(name)));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects objectsByType(string type) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceObjects(byType: type));
    }

    /// <summary>
    /// Exposed to scripts as 'object', which is the name ImplementationFor maps to
    /// objectByIdFunctionImpl.
    /// </summary>
    [JsBindMethod(JsName = "object")]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects objectById(string objectId) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterObjects(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceObjects(byId: objectId));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers users() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceUsers());
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers usersByName(string name, Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions? ops = null) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceUsers(byName: ops.BuildStringMatcher(name)));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers userByConnectionId(string connectionId) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceUsers(byConnectionId: connectionId));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers userByUserId(string userId) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUsers(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceUsers(byUserId: userId));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType localUser() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorLocalUser());
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Data.PropertyView localUserView(Velletra.HoloScript.Runtime.Op.OpContext? ops = null) {
      return new Velletra.HoloScript.Runtime.Data.PropertyView(ss.PropertiesRoot.SearchForContainer(Velletra.Comm.Prop.JournalInterop.PropertyDefs.UserPropertyGroup(ss.PropertiesRoot.SearchForStringValue(new Velletra.Comm.Prop.PropertyId("/users/localConnectionId"))?.Value?.Current?.Value?.Value)), ops, ss.Engine);
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets ofAssets(Velletra.HoloScript.Runtime.Data.PropertyView[] views) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsAssets(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(views.Select(v => v.AbsoluteId))));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets ofAsset(Velletra.HoloScript.Runtime.Data.PropertyView view) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAsAssets(new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { view.AbsoluteId })));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets assets() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceAssets());
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets assetsByName(string name, Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions? ops = null) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceAssets(byName: ops.BuildStringMatcher(name)));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets assetsByType(string type) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceAssets(byType: type));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets asset(string objectId) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterAssets(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorSourceAssets(byId: objectId));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType allof(Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType[] these) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorAggregate(these.Select(t => t.impl).ToList()));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType root() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { new Velletra.Comm.Prop.PropertyId("/") }));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType room() {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(this.ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorDirectSource(new[] { new Velletra.Comm.Prop.PropertyId("/room") }));
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Data.PropertyView rootView(Velletra.HoloScript.Runtime.Op.OpContext? ops = null) {
      return new Velletra.HoloScript.Runtime.Data.PropertyView(ss.PropertiesRoot, ops, Engine);
    }

    [JsBindMethod]
    public Velletra.HoloScript.Runtime.Data.PropertyView roomView(Velletra.HoloScript.Runtime.Op.OpContext? ops = null) {
      return new Velletra.HoloScript.Runtime.Data.PropertyView(ss.PropertiesRoot.GetContainer("room"), ops, Engine);
    }

    /// <summary>
    /// Builds a mapped selector. For each id produced by srcSelector, the mapper receives a fresh
    /// PropertyView of that id, and the containers (cont) of the views it returns are collected.
    /// The second lambda attaches hook to every tracked property of a container and returns the
    /// disposables; with null trackedProperties it returns an empty sequence. That Select is lazy,
    /// so HookProp runs only when the returned sequence is enumerated.
    /// </summary>
    public static Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType map(Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss, Velletra.HoloScript.Runtime.Selectors.ViewSelector srcSelector, Func<Velletra.HoloScript.Runtime.Data.PropertyView,Velletra.HoloScript.Runtime.Data.PropertyView[]?> mapper,  Velletra.Comm.Prop.PropertyId[]?  trackedProperties) {
      return new Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType(ss, new Velletra.HoloScript.Runtime.Selectors.ViewSelectorMappedAggregating(
        srcSelector,
        (propId) => {
          // The is { } pattern both null-checks the mapper's result and binds it to mapped.
          if (mapper(new Velletra.HoloScript.Runtime.Data.PropertyView(propId, ss.Engine)) is { } mapped) {
            return mapped.Select(m => m.cont);
          }

          // A null mapper result contributes no containers rather than being passed on.
          return Enumerable.Empty<Velletra.Comm.Prop.PropertySetManager>();
        },
        (psm, hook) => { return trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>(); }));
    }

    /// <summary>
    /// Only binds the base object to the engine. The ss-taking constructor runs this first and then
    /// assigns ss.
    /// </summary>
    public ViewSelectorJsFactory(Engine eng) : base(eng) {
    }

    /// <summary>
    /// Installs a new instance as the global ViewSelector. Each call creates a separate instance
    /// with its own function and descriptor caches.
    /// </summary>
    public static void InitStatic(Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss) {
      ss.Engine.SetValue("ViewSelector", new ViewSelectorJsFactory(ss));
    }

    /// <summary>
    /// Like InitStatic, but the new instance is a module export named ViewSelector instead of a
    /// global.
    /// </summary>
    public static void InitModule(ModuleBuilder mb, Velletra.HoloScript.RoomScriptingSystem.ScriptingSystem ss) {
      mb.ExportValue("ViewSelector", new ViewSelectorJsFactory(ss));
    }

    /// <summary>
    /// Answers every property read without consulting a prototype. A known function name yields its
    /// cached ClrFunction, "toJSON" yields the factory itself, and anything else, symbol keys
    /// included, yields undefined. Example: ViewSelector.objects resolves through FunctionFor to
    /// the wrapper of objectsFunctionImpl, while ViewSelector.toString is undefined. receiver is
    /// not used.
    /// </summary>
    public override JsValue Get(JsValue property, JsValue receiver) {
      if (property.IsString()) {
        var name = property.AsString();
        var function = FunctionFor(name);
        if (function != null) {
          return function;
        }
        // toJSON is checked only after the function lookup fails. It is not in MemberNames, so it
        // is readable here but neither enumerated nor reported by GetOwnProperty.
        if (name == "toJSON") {
          return this;
        }
      }
      return JsValue.Undefined;
    }

    /// <summary>
    /// Every assignment is rejected by returning false, so scripts cannot replace or add
    /// properties.
    /// </summary>
    public override bool Set(JsValue property, JsValue value, JsValue receiver) {
      return false;
    }

    /// <summary>
    /// Reports each known function as a data property that is not writable but is enumerable and
    /// configurable. The descriptor is created on first request and reused. Unknown names and
    /// non-string keys get PropertyDescriptor.Undefined.
    /// </summary>
    public override PropertyDescriptor GetOwnProperty(JsValue property) {
      if (!property.IsString()) {
        return PropertyDescriptor.Undefined;
      }
      var name = property.AsString();
      var function = FunctionFor(name);
      if (function == null) {
        return PropertyDescriptor.Undefined;
      }
      if (!descriptors.TryGetValue(name, out var descriptor)) {
        descriptor = new PropertyDescriptor(function, false, true, true);
        descriptors[name] = descriptor;
      }
      return descriptor;
    }

    /// <summary>
    /// Defining a property always throws, so no member can be added beyond the fixed set.
    /// </summary>
    protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) {
      throw new InvalidOperationException("Instance does not support setting new properties.");
    }

    /// <summary>
    /// Ignores the types filter and always returns the same cached list built from MemberNames,
    /// which contains no symbols.
    /// </summary>
    public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) {
      keys ??= MemberNames.Select(n => (JsValue)n).ToList();
      return keys;
    }

    /// <summary>
    /// Returns the cached wrapper, or creates a ClrFunction around the delegate with length 0 and
    /// all property flags forbidden, caches it and returns it. Names without an implementation
    /// return null and are not cached, so they are looked up again on each read.
    /// </summary>
    private Function? FunctionFor(string name) {
      if (functions.TryGetValue(name, out var function)) {
        return function;
      }
      var impl = ImplementationFor(name);
      if (impl == null) {
        return null;
      }
      function = new ClrFunction(Engine, name, impl, 0, PropertyFlag.AllForbidden);
      functions[name] = function;
      return function;
    }

    /// <summary>
    /// Maps a script name to its argument-converting delegate and returns null for any other name.
    /// Every case here must also appear in MemberNames.
    /// </summary>
    private Func<JsValue, JsValue[], JsValue>? ImplementationFor(string name) {
      switch (name) {
        case "views": return viewsFunctionImpl;
        case "view": return viewFunctionImpl;
        case "ofObjects": return ofObjectsFunctionImpl;
        case "ofObject": return ofObjectFunctionImpl;
        case "ofParts": return ofPartsFunctionImpl;
        case "ofPart": return ofPartFunctionImpl;
        case "ofUsers": return ofUsersFunctionImpl;
        case "ofUser": return ofUserFunctionImpl;
        case "propIds": return propIdsFunctionImpl;
        case "contextual": return contextualFunctionImpl;
        case "objects": return objectsFunctionImpl;
        case "objectsByName": return objectsByNameFunctionImpl;
        case "objectsByType": return objectsByTypeFunctionImpl;
        case "object": return objectByIdFunctionImpl;
        case "users": return usersFunctionImpl;
        case "usersByName": return usersByNameFunctionImpl;
        case "userByConnectionId": return userByConnectionIdFunctionImpl;
        case "userByUserId": return userByUserIdFunctionImpl;
        case "localUser": return localUserFunctionImpl;
        case "localUserView": return localUserViewFunctionImpl;
        case "ofAssets": return ofAssetsFunctionImpl;
        case "ofAsset": return ofAssetFunctionImpl;
        case "assets": return assetsFunctionImpl;
        case "assetsByName": return assetsByNameFunctionImpl;
        case "assetsByType": return assetsByTypeFunctionImpl;
        case "asset": return assetFunctionImpl;
        case "allof": return allofFunctionImpl;
        case "root": return rootFunctionImpl;
        case "room": return roomFunctionImpl;
        case "rootView": return rootViewFunctionImpl;
        case "roomView": return roomViewFunctionImpl;
        default: return null;
      }
    }

    /// <summary>
    /// Rejects only an empty argument list. Surplus arguments pass and are ignored by the callers,
    /// and a wrongly typed first argument is left to the conversion helpers. signature is used only
    /// to build the error message.
    /// </summary>
    private static void RequireArguments(JsValue[] arguments, string signature) {
      if (arguments.Length == 0) {
        throw new ArgumentException($"Insufficient Argument Count for function '{signature}' ({arguments.Length} provided).");
      }
    }

    /// <summary>
    /// Requires a JS array and copies its elements by index, 0 through Length-1, into a new C#
    /// array through convert; an empty array gives an empty result. The error text names 'arg0'
    /// because every caller passes the first argument.
    /// </summary>
    private static T[] ArrayArgument<T>(JsValue value, Func<JsValue, T> convert) {
      if (!value.IsArray()) {
        throw new FormatException("Assigning Property 'arg0' must be an Array.");
      }
      var array = value.AsArray();
      // array.Length is a JS length and is cast to int to size the C# array. For example, a
      // three-element array gives result.Length 3 and indices 0, 1 and 2.
      var result = new T[(int)array.Length];
      for (int i = 0; i < result.Length; i++) {
        result[i] = convert(array.Get(i));
      }
      return result;
    }

    /// <summary>
    /// A plain reference cast: it returns null when the JsValue is not itself a T. Callers that
    /// apply ! then pass that null on to the public methods.
    /// </summary>
    private static T? As<T>(JsValue value) where T : class {
      return value as T;
    }

    /// <summary>
    /// Non-string values, including undefined and numbers, become null rather than being converted
    /// to text.
    /// </summary>
    private static string? StringArgument(JsValue value) {
      return value.IsString() ? value.AsString() : null;
    }

    /// <summary>
    /// Options are read only from the second argument, converted with the generated FromJs. With a
    /// single argument the result is null.
    /// </summary>
    private Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions? MatchOptionsArgument(JsValue[] arguments) {
      return arguments.Length > 1 ? Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine) : null;
    }

    /// <summary>
    /// Takes an optional OpContext from the first argument. A missing argument, or one that is not
    /// an OpContext, gives null, which the view methods pass on to PropertyView.
    /// </summary>
    private static Velletra.HoloScript.Runtime.Op.OpContext? OpContextArgument(JsValue[] arguments) {
      return arguments.Length != 0 ? As<Velletra.HoloScript.Runtime.Op.OpContext>(arguments[0]) : null;
    }

    /// <summary>
    /// Converts the first argument of the plural view functions. Through As, elements that are not
    /// PropertyView become null entries.
    /// </summary>
    private static Velletra.HoloScript.Runtime.Data.PropertyView[] ViewsArgument(JsValue value) {
      return ArrayArgument<Velletra.HoloScript.Runtime.Data.PropertyView>(value, v => As<Velletra.HoloScript.Runtime.Data.PropertyView>(v)!);
    }

    /// <summary>
    /// Every *FunctionImpl has one shape: check the argument count where the function needs
    /// arguments, convert, call the public method, and map a null result to undefined. thisObject
    /// is never read, so each function still works when detached from ViewSelector.
    /// </summary>
    private JsValue viewsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "views(Velletra.HoloScript.Runtime.Data.PropertyView[])");
      return views(ViewsArgument(arguments[0])) ?? JsValue.Undefined;
    }

    private JsValue viewFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "view(Velletra.HoloScript.Runtime.Data.PropertyView)");
      return view(As<Velletra.HoloScript.Runtime.Data.PropertyView>(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue ofObjectsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofObjects(Velletra.HoloScript.Runtime.Data.PropertyView[])");
      return ofObjects(ViewsArgument(arguments[0])) ?? JsValue.Undefined;
    }

    private JsValue ofObjectFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofObject(Velletra.HoloScript.Runtime.Data.PropertyView)");
      return ofObject(As<Velletra.HoloScript.Runtime.Data.PropertyView>(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue ofPartsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofParts(Velletra.HoloScript.Runtime.Data.PropertyView[])");
      return ofParts(ViewsArgument(arguments[0])) ?? JsValue.Undefined;
    }

    private JsValue ofPartFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofPart(Velletra.HoloScript.Runtime.Data.PropertyView)");
      return ofPart(As<Velletra.HoloScript.Runtime.Data.PropertyView>(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue ofUsersFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofUsers(Velletra.HoloScript.Runtime.Data.PropertyView[])");
      return ofUsers(ViewsArgument(arguments[0])) ?? JsValue.Undefined;
    }

    private JsValue ofUserFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofUser(Velletra.HoloScript.Runtime.Data.PropertyView)");
      return ofUser(As<Velletra.HoloScript.Runtime.Data.PropertyView>(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue propIdsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "propIds(Velletra.Comm.Prop.PropertyId[])");
      // Each element goes through PropertyIdConverters.FromJs, unlike the view functions, which
      // cast elements with As.
      var ids = ArrayArgument<Velletra.Comm.Prop.PropertyId>(arguments[0], v => Velletra.Comm.Prop.PropertyIdConverters.FromJs(v));
      return propIds(ids) ?? JsValue.Undefined;
    }

    /// <summary>
    /// Functions without parameters skip RequireArguments and ignore any arguments that are passed.
    /// </summary>
    private JsValue contextualFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return contextual() ?? JsValue.Undefined;
    }

    private JsValue objectsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return objects() ?? JsValue.Undefined;
    }

    private JsValue objectsByNameFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      // The name is required; match options are optional and read only when a second argument is
      // present.
      RequireArguments(arguments, "objectsByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)");
      var name = StringArgument(arguments[0]);
      return objectsByName(name!, MatchOptionsArgument(arguments)) ?? JsValue.Undefined;
    }

    private JsValue objectsByTypeFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "objectsByType(string)");
      return objectsByType(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    /// <summary>
    /// Handles the script name 'object' by dispatching to objectById.
    /// </summary>
    private JsValue objectByIdFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "object(string)");
      return objectById(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue usersFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return users() ?? JsValue.Undefined;
    }

    private JsValue usersByNameFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "usersByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)");
      var name = StringArgument(arguments[0]);
      return usersByName(name!, MatchOptionsArgument(arguments)) ?? JsValue.Undefined;
    }

    private JsValue userByConnectionIdFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "userByConnectionId(string)");
      return userByConnectionId(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue userByUserIdFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "userByUserId(string)");
      return userByUserId(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue localUserFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return localUser() ?? JsValue.Undefined;
    }

    private JsValue localUserViewFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      // localUserView, rootView and roomView need no arguments; their only input is the optional
      // OpContext taken from the first argument.
      return localUserView(OpContextArgument(arguments)) ?? JsValue.Undefined;
    }

    private JsValue ofAssetsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofAssets(Velletra.HoloScript.Runtime.Data.PropertyView[])");
      return ofAssets(ViewsArgument(arguments[0])) ?? JsValue.Undefined;
    }

    private JsValue ofAssetFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "ofAsset(Velletra.HoloScript.Runtime.Data.PropertyView)");
      return ofAsset(As<Velletra.HoloScript.Runtime.Data.PropertyView>(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue assetsFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return assets() ?? JsValue.Undefined;
    }

    private JsValue assetsByNameFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "assetsByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)");
      var name = StringArgument(arguments[0]);
      return assetsByName(name!, MatchOptionsArgument(arguments)) ?? JsValue.Undefined;
    }

    private JsValue assetsByTypeFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "assetsByType(string)");
      return assetsByType(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue assetFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      RequireArguments(arguments, "asset(string)");
      return asset(StringArgument(arguments[0])!) ?? JsValue.Undefined;
    }

    private JsValue allofFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      // Elements are cast with As, and allof then reads impl from each one. Every element must
      // therefore be a ViewSelectorJsAdapterUnknownType, such as the result of views, propIds or
      // root.
      RequireArguments(arguments, "allof(Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType[])");
      var these = ArrayArgument<Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType>(arguments[0], v => As<Velletra.HoloScript.Runtime.Selectors.ViewSelectorJsAdapterUnknownType>(v)!);
      return allof(these) ?? JsValue.Undefined;
    }

    private JsValue rootFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return root() ?? JsValue.Undefined;
    }

    private JsValue roomFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return room() ?? JsValue.Undefined;
    }

    private JsValue rootViewFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      return rootView(OpContextArgument(arguments)) ?? JsValue.Undefined;
    }

    private JsValue roomViewFunctionImpl(JsValue thisObject, JsValue[] arguments) {
      // roomView wraps only the "room" container of the property tree, while rootView wraps the
      // whole tree.
      return roomView(OpContextArgument(arguments)) ?? JsValue.Undefined;
    }
  }
}
