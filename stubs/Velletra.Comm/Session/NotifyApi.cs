// Stand-in for the platform's Velletra.Comm notification/catalog API (library objects, spaces, users), written from src's callers.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    public enum RoomAccessEnum { Private, Shared, Public }

    public enum RoomJoinStatusEnum { Invited, Joined, Declined, Left }

    public interface INotifyCommunicationData
    {
        INotifyObjectsSystem ObjectsSystem { get; }
        INotifyRoomsSystem RoomsSystem { get; }
    }

    public interface INotifyObjectsSystem
    {
        IReadOnlyDictionary<string, INotifyDataObject> ObjectsInfo { get; }
        void StartListeningAll(Action onComplete, Action<ErrorInfo> onError);
    }

    public interface INotifyRoomsSystem
    {
        IReadOnlyDictionary<string, INotifyDataRoom> RoomsInfo { get; }
        Task StartListeningAsync();
    }

    public interface INotifyDataObject
    {
        string Id { get; }
        string Filename { get; }
        IReadonlySetting<string> Name { get; }
        IReadonlySetting<ObjectCategoryEnum> Category { get; }
        IReadonlySetting<ObjectUsageEnum> Usage { get; }
        IReadonlySetting<INotifyDataObjectMember> ConnectedMember { get; }
        IReadonlySetting<NotifyHoloMetadata> HoloMetadata { get; }
        IReadonlySetting<NotifyScriptMetadata> ScriptMetadata { get; }
    }

    public interface INotifyDataObjectMember
    {
        ObjectMemberEntityType EntityType { get; }
        IReadonlySetting<ObjectMemberAccess> Access { get; }
    }

    public interface INotifyDataUser
    {
        string Id { get; }
        IReadonlySetting<string> ScreenName { get; }
        IReadonlySetting<string> Location { get; }
    }

    public interface INotifyDataConnection
    {
        string UserId { get; }
        string ConnectionId { get; }
        string SessionId { get; }
        DateTime StartTime { get; }
    }

    public interface INotifyDataRoomMember
    {
        IReadonlySetting<INotifyDataUser> User { get; }
        IReadonlySetting<RoomJoinStatusEnum> JoinStatus { get; }
        IReadonlySetting<bool> Hidden { get; }
        IReadonlySetting<DateTime?> InviteDate { get; }
        IReadonlySetting<DateTime?> LastAccess { get; }
    }

    public interface INotifyDataRoom
    {
        string Id { get; }
        string OwnerId { get; }
        DateTime CreatedAt { get; }
        IReadonlySetting<string> Name { get; }
        IReadonlySetting<string> Description { get; }
        IReadonlySetting<string> CustomerId { get; }
        IReadonlySetting<RoomAccessEnum> Access { get; }
        IReadonlySetting<DateTime?> ModifiedAt { get; }
        IReadonlySetting<string> RoomUserCategory { get; }
        IReadonlySetting<int> RoomUserSort { get; }
        IReadOnlyDictionary<string, INotifyDataRoomMember> Members { get; }
        IReadonlySetting<INotifyDataRoomMember> ConnectedMember { get; }
        IEnumerable<INotifyDataConnection> ActiveConnections { get; }
    }

    public class NotifyHoloMetadata
    {
        public AxisAlignedBoundingBox Bounds { get; set; }
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
    }

    public class NotifyScriptMetadata
    {
        public string ModuleName { get; set; }
        public string ModuleVersion { get; set; }
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
    }
}
