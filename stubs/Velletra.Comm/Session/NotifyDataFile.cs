// Stand-in for the platform's notification service: the NotifyApi answered from a plain JSON data file (schema: notify-data.json here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    public class NotifyDataObject : INotifyDataObject
    {
        public string Id { get; init; }
        public string Filename { get; init; }
        public IReadonlySetting<string> Name { get; init; }
        public IReadonlySetting<ObjectCategoryEnum> Category { get; init; }
        public IReadonlySetting<ObjectUsageEnum> Usage { get; init; }
        public IReadonlySetting<INotifyDataObjectMember> ConnectedMember { get; init; }
        public IReadonlySetting<NotifyHoloMetadata> HoloMetadata { get; init; }
        public IReadonlySetting<NotifyScriptMetadata> ScriptMetadata { get; init; }
    }

    public class NotifyDataObjectMember : INotifyDataObjectMember
    {
        public ObjectMemberEntityType EntityType { get; init; }
        public IReadonlySetting<ObjectMemberAccess> Access { get; init; }
    }

    public class NotifyDataUser : INotifyDataUser
    {
        public string Id { get; init; }
        public IReadonlySetting<string> ScreenName { get; init; }
        public IReadonlySetting<string> Location { get; init; }
    }

    public class NotifyDataConnection : INotifyDataConnection
    {
        public string UserId { get; init; }
        public string ConnectionId { get; init; }
        public string SessionId { get; init; }
        public DateTime StartTime { get; init; }
    }

    public class NotifyDataRoomMember : INotifyDataRoomMember
    {
        public IReadonlySetting<INotifyDataUser> User { get; init; }
        public IReadonlySetting<RoomJoinStatusEnum> JoinStatus { get; init; }
        public IReadonlySetting<bool> Hidden { get; init; }
        public IReadonlySetting<DateTime?> InviteDate { get; init; }
        public IReadonlySetting<DateTime?> LastAccess { get; init; }
    }

    public class NotifyDataRoom : INotifyDataRoom
    {
        public string Id { get; init; }
        public string OwnerId { get; init; }
        public DateTime CreatedAt { get; init; }
        public IReadonlySetting<string> Name { get; init; }
        public IReadonlySetting<string> Description { get; init; }
        public IReadonlySetting<string> CustomerId { get; init; }
        public IReadonlySetting<RoomAccessEnum> Access { get; init; }
        public IReadonlySetting<DateTime?> ModifiedAt { get; init; }
        public IReadonlySetting<string> RoomUserCategory { get; init; }
        public IReadonlySetting<int> RoomUserSort { get; init; }
        public IReadOnlyDictionary<string, INotifyDataRoomMember> Members { get; init; }
        public IReadonlySetting<INotifyDataRoomMember> ConnectedMember { get; init; }
        public IEnumerable<INotifyDataConnection> ActiveConnections { get; init; }
    }

    // Reads the file on construction and again on each StartListening call; the connected user's room/object membership counts.
    public class JsonFileNotifyCommunicationData : INotifyCommunicationData, INotifyObjectsSystem, INotifyRoomsSystem
    {
        private readonly string path;
        private readonly string connectedUserId;

        public JsonFileNotifyCommunicationData(string path, string connectedUserId)
        {
            this.path = path;
            this.connectedUserId = connectedUserId;
            Load();
        }

        public INotifyObjectsSystem ObjectsSystem => this;
        public INotifyRoomsSystem RoomsSystem => this;
        public IReadOnlyDictionary<string, INotifyDataObject> ObjectsInfo { get; private set; }
        public IReadOnlyDictionary<string, INotifyDataRoom> RoomsInfo { get; private set; }

        public void StartListeningAll(Action onComplete, Action<ErrorInfo> onError)
        {
            try
            {
                Load();
            }
            catch (Exception e)
            {
                onError?.Invoke(new ErrorInfo(e.Message));
                return;
            }
            onComplete?.Invoke();
        }

        public Task StartListeningAsync()
        {
            try
            {
                Load();
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        public void Load()
        {
            var root = JsonNode.Parse(File.ReadAllText(path), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            var me = connectedUserId;

            var users = A(root, "users").ToDictionary(u => S(u, "id"), u => (INotifyDataUser)new NotifyDataUser
            {
                Id = S(u, "id"),
                ScreenName = new Setting<string>(S(u, "screenName")),
                Location = new Setting<string>(S(u, "location")),
            });

            var objects = A(root, "library").ToDictionary(o => S(o, "id"), o =>
            {
                var m = o["member"];
                var holo = o["holoMetadata"];
                var script = o["scriptMetadata"];
                return (INotifyDataObject)new NotifyDataObject
                {
                    Id = S(o, "id"),
                    Filename = S(o, "filename"),
                    Name = new Setting<string>(S(o, "name")),
                    Category = new Setting<ObjectCategoryEnum>(E(o, "category", default(ObjectCategoryEnum))),
                    Usage = new Setting<ObjectUsageEnum>(E(o, "usage", default(ObjectUsageEnum))),
                    ConnectedMember = new Setting<INotifyDataObjectMember>(new NotifyDataObjectMember
                    {
                        EntityType = E(m, "entityType", ObjectMemberEntityType.User),
                        Access = new Setting<ObjectMemberAccess>(E(m, "access", ObjectMemberAccess.Viewer)),
                    }),
                    HoloMetadata = new Setting<NotifyHoloMetadata>(holo == null ? null : new NotifyHoloMetadata
                    {
                        Bounds = new AxisAlignedBoundingBox(V(holo["bounds"]?["min"]), V(holo["bounds"]?["max"])),
                        Metadata = M(holo["metadata"]),
                    }),
                    ScriptMetadata = new Setting<NotifyScriptMetadata>(script == null ? null : new NotifyScriptMetadata
                    {
                        ModuleName = S(script, "moduleName"),
                        ModuleVersion = S(script, "moduleVersion"),
                        Metadata = M(script["metadata"]),
                    }),
                };
            });

            var rooms = A(root, "spaces").ToDictionary(r => S(r, "id"), r =>
            {
                var members = A(r, "members").ToDictionary(m => S(m, "userId"), m => (INotifyDataRoomMember)new NotifyDataRoomMember
                {
                    User = new Setting<INotifyDataUser>(users.TryGetValue(S(m, "userId"), out var u) ? u
                        : new NotifyDataUser { Id = S(m, "userId"), ScreenName = new Setting<string>(), Location = new Setting<string>() }),
                    JoinStatus = new Setting<RoomJoinStatusEnum>(E(m, "joinStatus", RoomJoinStatusEnum.Joined)),
                    Hidden = new Setting<bool>(m["hidden"]?.GetValue<bool>() ?? false),
                    InviteDate = new Setting<DateTime?>(D(m, "inviteDate")),
                    LastAccess = new Setting<DateTime?>(D(m, "lastAccess")),
                });
                return (INotifyDataRoom)new NotifyDataRoom
                {
                    Id = S(r, "id"),
                    OwnerId = S(r, "ownerId"),
                    CreatedAt = D(r, "createdAt") ?? DateTime.MinValue,
                    Name = new Setting<string>(S(r, "name")),
                    Description = new Setting<string>(S(r, "description")),
                    CustomerId = new Setting<string>(S(r, "customerId")),
                    Access = new Setting<RoomAccessEnum>(E(r, "access", RoomAccessEnum.Private)),
                    ModifiedAt = new Setting<DateTime?>(D(r, "modifiedAt")),
                    RoomUserCategory = new Setting<string>(S(r, "userCategory") ?? ""),
                    RoomUserSort = new Setting<int>(r["userSort"]?.GetValue<int>() ?? 0),
                    Members = members,
                    ConnectedMember = new Setting<INotifyDataRoomMember>(me != null && members.TryGetValue(me, out var cm) ? cm : null),
                    ActiveConnections = A(r, "activeConnections").Select(c => (INotifyDataConnection)new NotifyDataConnection
                    {
                        UserId = S(c, "userId"),
                        ConnectionId = S(c, "connectionId"),
                        SessionId = S(c, "sessionId") ?? S(r, "id"),
                        StartTime = D(c, "startTime") ?? DateTime.MinValue,
                    }).ToList(),
                };
            });

            ObjectsInfo = objects;
            RoomsInfo = rooms;
        }

        private static string S(JsonNode n, string key) => n?[key]?.GetValue<string>();

        private static IEnumerable<JsonNode> A(JsonNode n, string key) => (n?[key] as JsonArray)?.Where(x => x != null) ?? Enumerable.Empty<JsonNode>();

        private static T E<T>(JsonNode n, string key, T dflt) where T : struct, Enum => S(n, key) is string s ? Enum.Parse<T>(s, true) : dflt;

        private static DateTime? D(JsonNode n, string key)
            => S(n, key) is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal) : null;

        private static Float3 V(JsonNode n)
            => new Float3(n?["x"]?.GetValue<float>() ?? 0, n?["y"]?.GetValue<float>() ?? 0, n?["z"]?.GetValue<float>() ?? 0);

        private static Dictionary<string, string> M(JsonNode n)
            => (n as JsonObject)?.ToDictionary(p => p.Key, p => p.Value is JsonValue v && v.TryGetValue<string>(out var s) ? s : p.Value?.ToJsonString()) ?? new Dictionary<string, string>();
    }
}
