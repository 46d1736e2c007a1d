/*
 * Gives JavaScript running in the Jint engine a read-only object for looking up users: how many
 * there are, their property views, the local user's connection id, and whether a user holds an
 * object. The public methods query the scripting system's user info and property tree. Each has a
 * wrapper that converts JS arguments and results; it is wrapped in a lazily built ClrFunction and
 * PropertyDescriptor. Get and GetOwnProperty hand these out by name, while writes and new
 * properties are refused. InitStatic or InitModule registers an instance, and both need a
 * ScriptingSystem so that sys is set.
 */
#pragma warning disable

using Velletra.Base.Collections;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Runtime.Op;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Jint.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Data {
[JsBindObject]
public class DataUsers : ObjectInstance
{
    /// <summary>
    /// Stays null when the Engine-only constructor is used alone; every public lookup dereferences
    /// it, so only the ScriptingSystem constructor yields a usable instance.
    /// </summary>
    private ScriptingSystem sys;
    /// <summary>
    /// Filled on the first GetOwnPropertyKeys call and returned unchanged afterwards.
    /// </summary>
    private List<JsValue> keys;

    /// <summary>
    /// Each function and descriptor pair is created on first access through its matching property
    /// and then reused, so scripts see the same function object on every read.
    /// </summary>
    private Function __getUserCount_backingField;
    private PropertyDescriptor __getUserCount_property_backingField;
    private Function __findAllUsers_backingField;
    private PropertyDescriptor __findAllUsers_property_backingField;
    private Function __getLocalUserConnectionId_backingField;
    private PropertyDescriptor __getLocalUserConnectionId_property_backingField;
    private Function __findLocalUser_backingField;
    private PropertyDescriptor __findLocalUser_property_backingField;
    private Function __findUserByConnectionId_backingField;
    private PropertyDescriptor __findUserByConnectionId_property_backingField;
    private Function __isObjectHeldBy_backingField;
    private PropertyDescriptor __isObjectHeldBy_property_backingField;

    /// <summary>
    /// Chains to the Engine constructor to set up the base ObjectInstance before storing sys.
    /// </summary>
    public DataUsers(ScriptingSystem sys) : this(sys.Engine)
    {
        this.sys = sys;
    }


    [JsBindMethod]
    public int getUserCount()
    {
        // Need to include local player plus connected users, both are separate collections
        return sys.UsersInfo.ConnectedUsers.Count + 1;
    }

    [JsBindMethod]
    public PropertyView[] findAllUsers()
    {
        // Combines the local user value with the connected users using And, and skips null
        // entries. It then resolves each one by ConnectionId through findUserByConnectionId, so a
        // user with no container under the users globals is dropped rather than returned as null.
        return sys.UsersInfo.LocalCommUser.Value.And(sys.UsersInfo.ConnectedUsers).Where(u => u != null).Select(u => findUserByConnectionId(u.ConnectionId)).Where(pvu => pvu != null).ToArray();
    }

    [JsBindMethod]
    public string getLocalUserConnectionId()
    {
        // Reads the string property at the absolute path users/localConnectionId.
        var prop = sys.PropertiesRoot.SearchForStringValue(PropertyId.FromAbsoluteStack("users", "localConnectionId"));

        // A missing property and a value carrying an error both give an empty string instead of
        // throwing, so findLocalUser then looks up "" in the users container.
        if (prop.Value == null) return "";
        if (prop.Value.Current.Value.Error != null) return "";

        return prop.Value.Current.Value.Value;
    }

    [JsBindMethod]
    public PropertyView findLocalUser()
    {
        // Chains the two lookups, so it returns null whenever the id is empty or has no matching
        // container.
        return findUserByConnectionId(getLocalUserConnectionId());
    }

    [JsBindMethod]
    public PropertyView findUserByConnectionId(string connectionId)
    {
        // Users are children of the UsersGlobals container keyed by connection id.
        var usersPropSet = sys.PropertiesRoot.SearchForContainer(PropertyDefs.UsersGlobals);
        if (!usersPropSet.AllChildren.ContainsKey(connectionId)) return null;

        // A new PropertyView is built on every call; nothing is cached between lookups.
        return new PropertyView(usersPropSet.GetContainer(connectionId), sys.Engine);
    }

    [JsBindMethod]
    public bool isObjectHeldBy(string connectionId, PropertyId objectPathId, string interactionContextType)
    {
        // Okay, we just need to find the object
        var trans = sys.PropertiesRoot.SearchForTransformProperty(objectPathId.Push("transform"));
        // Looks up the transform at objectPathId plus "transform" and reads its live generator
        // through the diagnostics interface. A missing property, a missing interface or any
        // generator that is not a TransformSetGeneratorRef makes the object count as not held.
        var transRef = (trans as ITransformPropertyDiagnostics)?.LiveGenerator?.Value as TransformSetGeneratorRef;
        if (transRef == null) return false;

        // And compare the held ref
        return OpContextUser.ResolveHeldRefString(connectionId, interactionContextType).Equals(transRef.Ref);
    }




    /// <summary>
    /// Sets up only the base object and leaves sys null.
    /// </summary>
    public DataUsers(Engine eng) : base(eng)
    {
    }

    public static void InitStatic(ScriptingSystem ss)
    {
        // Registers the instance as the global "DataUsers".
        ss.Engine.SetValue("DataUsers", new DataUsers(ss));
    }

    public static void InitModule(ModuleBuilder mb, ScriptingSystem ss)
    {
        // Exports the instance under the module name "DataUsers".
        mb.ExportValue("DataUsers", new DataUsers(ss));
    }


    /// <summary>
    /// Matches the property against each bound name in turn. Only toJSON gets extra handling,
    /// returning the object itself. Every other name gives Undefined, so nothing is resolved
    /// through a prototype, and receiver is not used.
    /// </summary>
    public override JsValue Get(JsValue property, JsValue receiver)
    {
        if (property == "getUserCount")
        {
            return __getUserCount;
        }

        if (property == "findAllUsers")
        {
            return __findAllUsers;
        }

        if (property == "getLocalUserConnectionId")
        {
            return __getLocalUserConnectionId;
        }

        if (property == "findLocalUser")
        {
            return __findLocalUser;
        }

        if (property == "findUserByConnectionId")
        {
            return __findUserByConnectionId;
        }

        if (property == "isObjectHeldBy")
        {
            return __isObjectHeldBy;
        }

        if (property == "toJSON")
        {
            // Return this since the property bindings should serialize as is
            return this;
        }


        return JsValue.Undefined;
    }

    /// <summary>
    /// Returning false reports every assignment as failed to the engine, so no bound function can
    /// be replaced from script.
    /// </summary>
    public override bool Set(JsValue property, JsValue value, JsValue receiver)
    {
        // readonly
        return false;
    }

    /// <summary>
    /// Mirrors Get except for toJSON, which Get answers but which is not reported as an own
    /// property.
    /// </summary>
    public override PropertyDescriptor GetOwnProperty(JsValue property)
    {
        if (property == "getUserCount")
        {
            return __getUserCount_property;
        }

        if (property == "findAllUsers")
        {
            return __findAllUsers_property;
        }

        if (property == "getLocalUserConnectionId")
        {
            return __getLocalUserConnectionId_property;
        }

        if (property == "findLocalUser")
        {
            return __findLocalUser_property;
        }

        if (property == "findUserByConnectionId")
        {
            return __findUserByConnectionId_property;
        }

        if (property == "isObjectHeldBy")
        {
            return __isObjectHeldBy_property;
        }

        return PropertyDescriptor.Undefined;
    }

    protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
    {
        // Blocks defining new properties, for example through Object.defineProperty.
        throw new InvalidOperationException("Instance does not support setting new properties.");
    }

    public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
    {
        // The types filter is ignored and toJSON is not listed, so enumeration shows exactly the
        // six bound functions.
        return keys ??= new()
        {
            "getUserCount",
            "findAllUsers",
            "getLocalUserConnectionId",
            "findLocalUser",
            "findUserByConnectionId",
            "isObjectHeldBy",
        };
    }


    /// <summary>
    /// Every function is declared with length 0, including the ones that read arguments. Each
    /// descriptor is built as non-writable, enumerable and configurable.
    /// </summary>
    private Function __getUserCount => __getUserCount_backingField ??= new ClrFunction(Engine, "getUserCount", getUserCountFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __getUserCount_property => __getUserCount_property_backingField ??= new(__getUserCount, false, true, true);

    private Function __findAllUsers => __findAllUsers_backingField ??= new ClrFunction(Engine, "findAllUsers", findAllUsersFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __findAllUsers_property => __findAllUsers_property_backingField ??= new(__findAllUsers, false, true, true);

    private Function __getLocalUserConnectionId => __getLocalUserConnectionId_backingField ??= new ClrFunction(Engine, "getLocalUserConnectionId", getLocalUserConnectionIdFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __getLocalUserConnectionId_property => __getLocalUserConnectionId_property_backingField ??= new(__getLocalUserConnectionId, false, true, true);

    private Function __findLocalUser => __findLocalUser_backingField ??= new ClrFunction(Engine, "findLocalUser", findLocalUserFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __findLocalUser_property => __findLocalUser_property_backingField ??= new(__findLocalUser, false, true, true);

    private Function __findUserByConnectionId => __findUserByConnectionId_backingField ??= new ClrFunction(Engine, "findUserByConnectionId", findUserByConnectionIdFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __findUserByConnectionId_property => __findUserByConnectionId_property_backingField ??= new(__findUserByConnectionId, false, true, true);

    private Function __isObjectHeldBy => __isObjectHeldBy_backingField ??= new ClrFunction(Engine, "isObjectHeldBy", isObjectHeldByFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
    private PropertyDescriptor __isObjectHeldBy_property => __isObjectHeldBy_property_backingField ??= new(__isObjectHeldBy, false, true, true);


    private JsValue getUserCountFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        // The int count becomes a JS number; with two connected users this gives 3.
        return new JsNumber(getUserCount());
    }

    private JsValue findAllUsersFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        var users = findAllUsers();
        if (users == null)
        {
            // An empty JS array is returned rather than null if the lookup gives no array.
            return Engine.Intrinsics.Array.Construct(0);
        }

        // Copies each PropertyView into a JsValue array, using Undefined for any null entry, then
        // builds a JS array from it.
        var items = new JsValue[users.Length];
        for (int i = 0; i < users.Length; i++)
        {
            items[i] = users[i] ?? JsValue.Undefined;
        }
        return Engine.Intrinsics.Array.Construct(items);
    }

    private JsValue getLocalUserConnectionIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        // A null id is passed to script as an empty string.
        return new JsString(getLocalUserConnectionId() ?? "");
    }

    private JsValue findLocalUserFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        // A missing local user becomes undefined in script rather than null.
        return findLocalUser() ?? JsValue.Undefined;
    }

    private JsValue findUserByConnectionIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        // Needs at least one argument; extra arguments are ignored.
        if (arguments.Length < 1)
        {
            throw new ArgumentException($"Insufficient Argument Count for function 'findUserByConnectionId(string)' ({arguments.Length} provided).");
        }
        // A non-string argument, such as a number, is passed on as a null id instead of being
        // converted to text.
        string connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;

        return findUserByConnectionId(connectionId) ?? JsValue.Undefined;
    }

    private JsValue isObjectHeldByFunctionImpl(JsValue thisObject, JsValue[] arguments)
    {
        // Used in every argument-count error message below.
        const string signature = "isObjectHeldBy(string,Velletra.Comm.Prop.PropertyId,string)";

        // Arguments are checked and converted one at a time, so with two arguments the first two
        // are converted before the count error is thrown.
        if (arguments.Length < 1)
        {
            throw new ArgumentException($"Insufficient Argument Count for function '{signature}' ({arguments.Length} provided).");
        }
        string connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;

        if (arguments.Length < 2)
        {
            throw new ArgumentException($"Insufficient Argument Count for function '{signature}' ({arguments.Length} provided).");
        }
        // The second argument is converted to a PropertyId through PropertyIdConverters.FromJs
        // rather than checked as a string.
        PropertyId objectPathId = PropertyIdConverters.FromJs(arguments[1]);

        if (arguments.Length < 3)
        {
            throw new ArgumentException($"Insufficient Argument Count for function '{signature}' ({arguments.Length} provided).");
        }
        string interactionContextType = arguments[2].IsString() ? arguments[2].AsString() : null;

        // Returns the engine's shared JsBoolean values instead of allocating a new one.
        return isObjectHeldBy(connectionId, objectPathId, interactionContextType) ? JsBoolean.True : JsBoolean.False;
    }
}
}
