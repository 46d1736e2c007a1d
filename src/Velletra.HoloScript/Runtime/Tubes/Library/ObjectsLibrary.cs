/*
 * Exposes notification-API data about script metadata, rooms, room members, active connections and
 * users to Jint scripts as read-only JavaScript objects. Each class derives from ObjectInstance
 * and wraps one data object given to its two-argument constructor. Property reads go through the
 * overridden Get, which turns each C# getter result into a JsString, JsNumber, array or nested
 * wrapper, with null strings becoming empty strings and null objects becoming undefined.
 * GetOwnProperty and GetOwnPropertyKeys describe the same fixed names, while Set refuses every
 * write and SetOwnProperty throws, so scripts cannot change the property set. SpaceInfo builds
 * SpaceMemberInfo and SpaceActiveConnectionInfo wrappers on demand, and SpaceMemberInfo builds
 * VelletraUserInfo, each passing the same Engine down.
 */
using Velletra.Comm.Comm.NotifyApi;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Descriptors.Specialized;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Data.Library
{
    /// <summary>
    /// Read-only script view of a NotifyScriptMetadata: module name, module version and a metadata
    /// map.
    /// </summary>
    [JsBindObject]
    public class LibraryContentScriptMetadata : ObjectInstance
    {
        /// <summary>
        /// Set only by the two-argument constructor; instances made by the engine-only constructor,
        /// such as those published by InitStatic and InitModule, leave it null.
        /// </summary>
        private Velletra.Comm.Comm.NotifyApi.NotifyScriptMetadata m;
        /// <summary>
        /// Built once in the constructor, so every read of metadata returns this same object.
        /// </summary>
        MetadataMap mm;
        /// <summary>
        /// Lazily filled key list shared by all GetOwnPropertyKeys calls on this instance.
        /// </summary>
        private List<JsValue> keys;

        /// <summary>
        /// Chains to the engine-only constructor so the base ObjectInstance is bound to the engine
        /// before the wrapped data is stored.
        /// </summary>
        public LibraryContentScriptMetadata(NotifyScriptMetadata m, Engine e) : this(e)
        {
            this.m = m;
            // Dereferences m directly, so a null m throws here rather than on first property read.
            mm = new MetadataMap(m.Metadata, e);
        }

        [JsBindProperty()]
        public string moduleName { get { return m.ModuleName; } }

        [JsBindProperty()]
        public string moduleVersion { get { return m.ModuleVersion; } }

        [JsBindProperty()]
        public MetadataMap metadata { get { return mm; } }

        /// <summary>
        /// Descriptors handed out by GetOwnProperty; the three flags mark each property
        /// non-writable, enumerable and non-configurable, in line with Set refusing writes.
        /// </summary>
        private PropertyDescriptor _moduleName_property = new("moduleName", false, true, false);
        private PropertyDescriptor _moduleVersion_property = new("moduleVersion", false, true, false);
        private PropertyDescriptor _metadata_property = new("metadata", false, true, false);

        /// <summary>
        /// Creates an instance with no wrapped data; the static registration helpers below use this
        /// form.
        /// </summary>
        public LibraryContentScriptMetadata(Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// Publishes a data-less instance as a global named LibraryContentScriptMetadata in the
        /// given engine.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue("LibraryContentScriptMetadata", new LibraryContentScriptMetadata(e));
        }
        /// <summary>
        /// Exports a data-less instance under the class name from the module being built, for
        /// scripts that import it.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("LibraryContentScriptMetadata", new LibraryContentScriptMetadata(e));
        }

        /// <summary>
        /// Answers each known name from its C# getter, replacing null strings with empty strings
        /// and a null map with undefined; toJSON yields this instance itself. The base lookup is
        /// never consulted, so inherited names also come back undefined.
        /// </summary>
        public override Jint.Native.JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "moduleName") { return new JsString(moduleName ?? ""); }
            else if (property == "moduleVersion") { return new JsString(moduleVersion ?? ""); }
            else if (property == "metadata") { return metadata == null ? Undefined : metadata; }
            else if (property == "toJSON") { return this; }
            else
            {
                return Undefined;
            }
        }

        /// <summary>
        /// Every assignment from script is rejected by returning false, which JavaScript treats as
        /// a failed assignment (a TypeError in strict mode).
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Lets hasOwnProperty and enumeration see exactly the three names; anything else returns
        /// PropertyDescriptor.Undefined, meaning no such own property.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "moduleName") { return _moduleName_property; }
            if (property == "moduleVersion") { return _moduleVersion_property; }
            if (property == "metadata") { return _metadata_property; }
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Any attempt that reaches this point to store an own property throws, keeping the
            // property set fixed.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // The types argument is ignored, so the same three string keys are returned whatever
            // filter is asked for, and no symbol keys are ever reported.
            return keys = keys ?? new List<JsValue>
            {
                "moduleName", "moduleVersion", "metadata"
            };
        }
    }

    /// <summary>
    /// Read-only script view of an INotifyDataRoom, including its members and current connections.
    /// </summary>
    [JsBindObject]
    public class SpaceInfo : ObjectInstance
    {
        private Velletra.Comm.Comm.NotifyApi.INotifyDataRoom ndr;
        /// <summary>
        /// Kept so the members and activeConnections getters can build nested wrappers bound to the
        /// same engine.
        /// </summary>
        private Engine e;
        /// <summary>
        /// Cached on first GetOwnPropertyKeys call and reused afterwards.
        /// </summary>
        private List<JsValue> keys;

        /// <summary>
        /// Chains to the engine-only constructor first, then stores the room and engine used by
        /// every getter.
        /// </summary>
        public SpaceInfo(INotifyDataRoom ndr, Engine e) : this(e)
        {
            this.ndr = ndr;
            this.e = e;
        }

        [JsBindProperty()]
        public string id { get { return ndr.Id; } }

        [JsBindProperty()]
        public string ownerid { get { return ndr.OwnerId; } }

        /// <summary>
        /// Reads the Value of the wrapped field and falls back to an empty string when it is null;
        /// description and customerId follow the same rule.
        /// </summary>
        [JsBindProperty()]
        public string name { get { return ndr.Name.Value ?? ""; } }

        [JsBindProperty()]
        public string description { get { return ndr.Description.Value ?? ""; } }

        [JsBindProperty()]
        public string customerId { get { return ndr.CustomerId.Value ?? ""; } }

        /// <summary>
        /// Lowercased name of the access enum value; a member named Public would read as public.
        /// </summary>
        [JsBindProperty()]
        public string accessLevel { get { return ndr.Access.Value.ToString().ToLowerInvariant(); } }

        /// <summary>
        /// The "s" pattern gives the sortable form yyyy-MM-ddTHH:mm:ss with no time-zone suffix.
        /// </summary>
        [JsBindProperty()]
        public string createdAt { get { return ndr.CreatedAt.ToString("s"); } }

        /// <summary>
        /// A null modification time yields an empty string instead of a formatted value.
        /// </summary>
        [JsBindProperty()]
        public string modifiedAt { get { return ndr.ModifiedAt.Value?.ToString("s") ?? ""; } }

        [JsBindProperty()]
        public string userCategory { get { return ndr.RoomUserCategory.Value; } }

        /// <summary>
        /// Surfaces in Get as a JsNumber rather than a string.
        /// </summary>
        [JsBindProperty()]
        public int userSort { get { return ndr.RoomUserSort.Value; } }

        /// <summary>
        /// Wraps the Value of each Members entry in a new SpaceMemberInfo on every read; nothing is
        /// cached.
        /// </summary>
        [JsBindProperty()]
        public SpaceMemberInfo[] members { get { return ndr.Members.Select(mvp => new SpaceMemberInfo(mvp.Value, e)).ToArray(); } }

        /// <summary>
        /// Likewise builds fresh SpaceActiveConnectionInfo wrappers on every read.
        /// </summary>
        [JsBindProperty()]
        public SpaceActiveConnectionInfo[] activeConnections { get { return ndr.ActiveConnections.Select(ac => new SpaceActiveConnectionInfo(ac, e)).ToArray(); } }

        /// <summary>
        /// Same non-writable, enumerable, non-configurable descriptors as in the other classes, one
        /// per exposed name.
        /// </summary>
        private PropertyDescriptor _id_property = new("id", false, true, false);
        private PropertyDescriptor _ownerid_property = new("ownerid", false, true, false);
        private PropertyDescriptor _name_property = new("name", false, true, false);
        private PropertyDescriptor _description_property = new("description", false, true, false);
        private PropertyDescriptor _customerId_property = new("customerId", false, true, false);
        private PropertyDescriptor _accessLevel_property = new("accessLevel", false, true, false);
        private PropertyDescriptor _createdAt_property = new("createdAt", false, true, false);
        private PropertyDescriptor _modifiedAt_property = new("modifiedAt", false, true, false);
        private PropertyDescriptor _userCategory_property = new("userCategory", false, true, false);
        private PropertyDescriptor _userSort_property = new("userSort", false, true, false);
        private PropertyDescriptor _members_property = new("members", false, true, false);
        private PropertyDescriptor _activeConnections_property = new("activeConnections", false, true, false);

        /// <summary>
        /// Engine-only form with no wrapped room, used by InitStatic and InitModule.
        /// </summary>
        public SpaceInfo(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Engine e)
        {
            e.SetValue("SpaceInfo", new SpaceInfo(e));
        }
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("SpaceInfo", new SpaceInfo(e));
        }

        /// <summary>
        /// members and activeConnections are each evaluated twice per read, once for the null test
        /// and once for the elements, so two sets of wrappers are built; the result is a new
        /// JavaScript array, so script changes to it do not reach the room. Null elements become
        /// undefined and a null list becomes an empty array.
        /// </summary>
        public override Jint.Native.JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "id") { return new JsString(id ?? ""); }
            else if (property == "ownerid") { return new JsString(ownerid ?? ""); }
            else if (property == "name") { return new JsString(name ?? ""); }
            else if (property == "description") { return new JsString(description ?? ""); }
            else if (property == "customerId") { return new JsString(customerId ?? ""); }
            else if (property == "accessLevel") { return new JsString(accessLevel ?? ""); }
            else if (property == "createdAt") { return new JsString(createdAt ?? ""); }
            else if (property == "modifiedAt") { return new JsString(modifiedAt ?? ""); }
            else if (property == "userCategory") { return new JsString(userCategory ?? ""); }
            else if (property == "userSort") { return new JsNumber(userSort); }
            else if (property == "members") { return members == null ? Engine.Intrinsics.Array.Construct(0) : Engine.Intrinsics.Array.Construct(members.Select(m => m == null ? Undefined : m).ToArray()); }
            else if (property == "activeConnections") { return activeConnections == null ? Engine.Intrinsics.Array.Construct(0) : Engine.Intrinsics.Array.Construct(activeConnections.Select(ac => ac == null ? Undefined : ac).ToArray()); }
            else if (property == "toJSON") { return this; }
            else
            {
                return Undefined;
            }
        }

        /// <summary>
        /// Rejects every assignment, so script cannot overwrite any room field.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Returns the shared descriptor for each of the twelve known names, otherwise no own
        /// property.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "id") { return _id_property; }
            if (property == "ownerid") { return _ownerid_property; }
            if (property == "name") { return _name_property; }
            if (property == "description") { return _description_property; }
            if (property == "customerId") { return _customerId_property; }
            if (property == "accessLevel") { return _accessLevel_property; }
            if (property == "createdAt") { return _createdAt_property; }
            if (property == "modifiedAt") { return _modifiedAt_property; }
            if (property == "userCategory") { return _userCategory_property; }
            if (property == "userSort") { return _userSort_property; }
            if (property == "members") { return _members_property; }
            if (property == "activeConnections") { return _activeConnections_property; }
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Blocks adding new properties to the room view.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Returns the twelve names in the order Get checks them, independent of the types
            // filter.
            return keys = keys ?? new List<JsValue>
            {
                "id", "ownerid", "name", "description", "customerId", "accessLevel", "createdAt", "modifiedAt", "userCategory", "userSort", "members", "activeConnections"
            };
        }
    }

    /// <summary>
    /// Read-only script view of one INotifyDataConnection in a room.
    /// </summary>
    [JsBindObject]
    public class SpaceActiveConnectionInfo : ObjectInstance
    {
        private Velletra.Comm.Comm.NotifyApi.INotifyDataConnection nc;
        private List<JsValue> keys;

        public SpaceActiveConnectionInfo(INotifyDataConnection nc, Engine e) : this(e)
        {
            // Only the connection is stored; no nested wrappers are built, so the engine is not
            // kept.
            this.nc = nc;
        }

        [JsBindProperty()]
        public string userId { get { return nc.UserId ?? ""; } }

        [JsBindProperty()]
        public string connectionId { get { return nc.ConnectionId ?? ""; } }

        /// <summary>
        /// Exposed to scripts as roomId but read from the connection's SessionId, with an empty
        /// string when it is null.
        /// </summary>
        [JsBindProperty()]
        public string roomId { get { return nc.SessionId ?? ""; } }

        /// <summary>
        /// Uses the same sortable "s" format as the room timestamps.
        /// </summary>
        [JsBindProperty()]
        public string startTime { get { return nc.StartTime.ToString("s"); } }

        /// <summary>
        /// One fixed descriptor per exposed name, flagged like those in the other classes.
        /// </summary>
        private PropertyDescriptor _userId_property = new("userId", false, true, false);
        private PropertyDescriptor _connectionId_property = new("connectionId", false, true, false);
        private PropertyDescriptor _roomId_property = new("roomId", false, true, false);
        private PropertyDescriptor _startTime_property = new("startTime", false, true, false);

        public SpaceActiveConnectionInfo(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Engine e)
        {
            e.SetValue("SpaceActiveConnectionInfo", new SpaceActiveConnectionInfo(e));
        }
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("SpaceActiveConnectionInfo", new SpaceActiveConnectionInfo(e));
        }

        /// <summary>
        /// The getters already substitute empty strings, so every known name yields a string;
        /// toJSON yields the instance and anything else undefined.
        /// </summary>
        public override Jint.Native.JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "userId") { return new JsString(userId ?? ""); }
            else if (property == "connectionId") { return new JsString(connectionId ?? ""); }
            else if (property == "roomId") { return new JsString(roomId ?? ""); }
            else if (property == "startTime") { return new JsString(startTime ?? ""); }
            else if (property == "toJSON") { return this; }
            else
            {
                return Undefined;
            }
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Writes from script always fail.
            return false;
        }

        /// <summary>
        /// Describes the four connection fields and nothing else.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "userId") { return _userId_property; }
            if (property == "connectionId") { return _connectionId_property; }
            if (property == "roomId") { return _roomId_property; }
            if (property == "startTime") { return _startTime_property; }
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Adding properties is refused by throwing.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Fixed four-key list, cached after the first call.
            return keys = keys ?? new List<JsValue>
            {
                "userId", "connectionId", "roomId", "startTime"
            };
        }
    }

    /// <summary>
    /// Read-only script view of an INotifyDataRoomMember, with its user as a nested object.
    /// </summary>
    [JsBindObject]
    public class SpaceMemberInfo : ObjectInstance
    {
        private Velletra.Comm.Comm.NotifyApi.INotifyDataRoomMember nrm;
        /// <summary>
        /// Needed to build the nested VelletraUserInfo on each read of user.
        /// </summary>
        private Engine e;
        private List<JsValue> keys;

        /// <summary>
        /// Chains to the engine-only constructor before storing the member and engine.
        /// </summary>
        public SpaceMemberInfo(INotifyDataRoomMember nrm, Engine e) : this(e)
        {
            this.nrm = nrm;
            this.e = e;
        }

        /// <summary>
        /// Returns a new VelletraUserInfo per read, or null when the member has no user value.
        /// </summary>
        [JsBindProperty()]
        public VelletraUserInfo user { get { return nrm.User.Value == null ? null : new VelletraUserInfo(nrm.User.Value, e); } }

        /// <summary>
        /// Lowercased name of the join status enum value, following the same rule as accessLevel.
        /// </summary>
        [JsBindProperty()]
        public string joinStatus { get { return nrm.JoinStatus.Value.ToString().ToLowerInvariant(); } }

        /// <summary>
        /// A null invite date gives an empty string; lastAccess below behaves the same way.
        /// </summary>
        [JsBindProperty()]
        public string inviteDate { get { return nrm.InviteDate.Value?.ToString("s") ?? ""; } }

        [JsBindProperty()]
        public string lastAccess { get { return nrm.LastAccess.Value?.ToString("s") ?? ""; } }

        /// <summary>
        /// Fixed descriptors for the four member fields, sharing the flags used elsewhere.
        /// </summary>
        private PropertyDescriptor _user_property = new("user", false, true, false);
        private PropertyDescriptor _joinStatus_property = new("joinStatus", false, true, false);
        private PropertyDescriptor _inviteDate_property = new("inviteDate", false, true, false);
        private PropertyDescriptor _lastAccess_property = new("lastAccess", false, true, false);

        /// <summary>
        /// Engine-only form with no wrapped member, used for registration.
        /// </summary>
        public SpaceMemberInfo(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Engine e)
        {
            e.SetValue("SpaceMemberInfo", new SpaceMemberInfo(e));
        }
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("SpaceMemberInfo", new SpaceMemberInfo(e));
        }

        /// <summary>
        /// user is evaluated twice per read, so the returned wrapper is a second new instance; a
        /// missing user reads as undefined. Date and status fields are always strings.
        /// </summary>
        public override Jint.Native.JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "user") { return user == null ? Undefined : user; }
            else if (property == "joinStatus") { return new JsString(joinStatus ?? ""); }
            else if (property == "inviteDate") { return new JsString(inviteDate ?? ""); }
            else if (property == "lastAccess") { return new JsString(lastAccess ?? ""); }
            else if (property == "toJSON") { return this; }
            else
            {
                return Undefined;
            }
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Refuses all writes.
            return false;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            // Only the four member names count as own properties.
            if (property == "user") { return _user_property; }
            if (property == "joinStatus") { return _joinStatus_property; }
            if (property == "inviteDate") { return _inviteDate_property; }
            if (property == "lastAccess") { return _lastAccess_property; }
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Adding properties throws.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Cached list of the four member keys, returned whatever types are requested.
            return keys = keys ?? new List<JsValue>
            {
                "user", "joinStatus", "inviteDate", "lastAccess"
            };
        }
    }

    /// <summary>
    /// Read-only script view of an INotifyDataUser with id, screen name and location.
    /// </summary>
    [JsBindObject]
    public class VelletraUserInfo : ObjectInstance
    {
        private Velletra.Comm.Comm.NotifyApi.INotifyDataUser nu;
        private List<JsValue> keys;

        public VelletraUserInfo(INotifyDataUser nu, Engine e) : this(e)
        {
            // Stores the user after the engine-only constructor has initialised the base object.
            this.nu = nu;
        }

        /// <summary>
        /// Passed through unchanged and possibly null; Get then substitutes an empty string.
        /// </summary>
        [JsBindProperty()]
        public string id { get { return nu.Id; } }

        /// <summary>
        /// Null screen names and locations become empty strings in the getters themselves.
        /// </summary>
        [JsBindProperty()]
        public string screenName { get { return nu.ScreenName.Value ?? ""; } }

        [JsBindProperty()]
        public string location { get { return nu.Location.Value ?? ""; } }

        /// <summary>
        /// One fixed descriptor per user field, with the same flags as the other classes.
        /// </summary>
        private PropertyDescriptor _id_property = new("id", false, true, false);
        private PropertyDescriptor _screenName_property = new("screenName", false, true, false);
        private PropertyDescriptor _location_property = new("location", false, true, false);

        /// <summary>
        /// Engine-only form with no wrapped user, used by InitStatic and InitModule.
        /// </summary>
        public VelletraUserInfo(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Engine e)
        {
            e.SetValue("VelletraUserInfo", new VelletraUserInfo(e));
        }
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("VelletraUserInfo", new VelletraUserInfo(e));
        }

        /// <summary>
        /// Each known name yields a string, toJSON yields the instance, and every other name yields
        /// undefined without consulting the base lookup.
        /// </summary>
        public override Jint.Native.JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "id") { return new JsString(id ?? ""); }
            else if (property == "screenName") { return new JsString(screenName ?? ""); }
            else if (property == "location") { return new JsString(location ?? ""); }
            else if (property == "toJSON") { return this; }
            else
            {
                return Undefined;
            }
        }

        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Assignments from script always fail.
            return false;
        }

        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            // Reports only the three user fields as own properties.
            if (property == "id") { return _id_property; }
            if (property == "screenName") { return _screenName_property; }
            if (property == "location") { return _location_property; }
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // Adding properties is refused by throwing.
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Fixed three-key list, built on the first call and reused afterwards.
            return keys = keys ?? new List<JsValue>
            {
                "id", "screenName", "location"
            };
        }
    }
}
