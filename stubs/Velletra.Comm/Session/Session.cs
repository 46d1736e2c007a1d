// Stand-in for the platform's Velletra.Comm session API: an in-memory room with one local user, written from src's callers.
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.LiveJournal;

namespace Velletra.Comm.Comm.LiveApi
{
    public interface ISessionCommunicationUser
    {
        string Id { get; }
        string ConnectionId { get; }
    }

    public interface ISessionCommunicationRemoteUser : ISessionCommunicationUser
    {
    }

    public interface ISessionCommunication
    {
        string SessionId { get; }
        string ServerEndpoint { get; }
        IReadonlySetting<ISessionCommunicationUser> LocalCommUser { get; }
        string CreateNewUniqueObjectId();
    }

    public class SessionUser : ISessionCommunicationRemoteUser
    {
        public SessionUser(string id, string connectionId)
        {
            Id = id;
            ConnectionId = connectionId;
        }

        public string Id { get; }
        public string ConnectionId { get; }
    }

    // One room held in memory: the local user (null until SetLocalUser gets an id) and the remote users the host adds.
    public class InMemorySession : ISessionCommunication, ISessionCommunicationUserInfo
    {
        private readonly Setting<ISessionCommunicationUser> localUser = new Setting<ISessionCommunicationUser>();
        private readonly NotifyList<ISessionCommunicationRemoteUser> connectedUsers = new NotifyList<ISessionCommunicationRemoteUser>();

        public InMemorySession(string sessionId, string userId, string connectionId, string serverEndpoint)
        {
            SessionId = sessionId;
            ServerEndpoint = serverEndpoint;
            SetLocalUser(userId, connectionId);
        }

        public string SessionId { get; }
        public string ServerEndpoint { get; }
        public IReadonlySetting<ISessionCommunicationUser> LocalCommUser => localUser;
        public IReadonlyNotifyList<ISessionCommunicationRemoteUser> ConnectedUsers => connectedUsers;

        public string CreateNewUniqueObjectId() => Guid.NewGuid().ToString("N");

        public void SetLocalUser(string userId, string connectionId)
        {
            localUser.Value = userId == null ? null : new SessionUser(userId, connectionId);
        }

        public ISessionCommunicationRemoteUser AddRemoteUser(string userId, string connectionId)
        {
            var u = new SessionUser(userId, connectionId);
            connectedUsers.Add(u);
            return u;
        }

        public bool RemoveRemoteUser(string connectionId)
        {
            var u = connectedUsers.FirstOrDefault(c => c.ConnectionId == connectionId);
            return u != null && connectedUsers.Remove(u);
        }
    }
}

namespace Velletra.Comm.LiveJournal
{
    public interface ISessionCommunicationUserInfo
    {
        IReadonlySetting<Velletra.Comm.Comm.LiveApi.ISessionCommunicationUser> LocalCommUser { get; }
        IReadonlyNotifyList<Velletra.Comm.Comm.LiveApi.ISessionCommunicationRemoteUser> ConnectedUsers { get; }
    }

    // A user as seen by the room's user containers; LatestCoPresence is non-null while the user is present.
    public class UserContainerUser
    {
        public Setting<object> LatestCoPresence { get; } = new Setting<object>();
    }
}
