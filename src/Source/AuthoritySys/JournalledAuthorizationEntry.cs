/*
 * Tracks who holds authority over one key by watching that key's live-journal entry, and runs
 * local requests for it. The status moves between Initializing, LocallyPending, LocallyAuthorized,
 * RemotePending and RemoteInControl, and each journal change is routed to the handler for the
 * current status. A request goes out as a transient Finalize event with the next ordinal. When
 * that Finalize comes back as the visible operation, the requester calls its payload factory and
 * writes a permanent AuthSet entry with the same ordinal. Other clients move to RemotePending on
 * the Finalize and to RemoteInControl on the AuthSet. Nothing is watched until the local user is
 * known.
 */
using System;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;

namespace Velletra.HoloScript.AuthoritySys
{
  public class JournalledAuthorizationEntry : IUserAuthorityHook
  {
    public string AuthorityKey { get; }
    public IReadonlySetting<UserAuthorityStatus> AuthorizationStatus => authorizationStatus;

    /// <summary>
    /// Starts as Initializing with no payload; every later change assigns a new status object
    /// rather than changing this one.
    /// </summary>
    private ISetting<UserAuthorityStatus> authorizationStatus =
        new Setting<UserAuthorityStatus>(new UserAuthorityStatus()
        {
          LastAuthorizingPayload = null,
          Status = UserAuthorityStatusEnum.Initializing
        });
    /// <summary>
    /// The payload factory of the local request in flight; while it is non-null, further requests
    /// are refused, and it is cleared when this client wins or another client's request is seen.
    /// </summary>
    private Func<UserAuthorityPayload> onAuthorizedPayloadGen;
    private bool SentLocalRequest => onAuthorizedPayloadGen != null;

    /// <summary>
    /// The 1-indexed ordinal of the user authorization... from the user's "perspective" (aka the authority status) only.
    /// Does NOT precisely nor comprehensively correlate with the LJ's LocalOrdinal.
    /// </summary>
    public int AuthorizationOrdinal { get; private set; }
    /// <summary>
    /// The connection id of the client holding or requesting authority; it is set empty when the
    /// journal held no operation for this key.
    /// </summary>
    public string AuthorizationConnectionId { get; private set; }

    public bool ContinuousAuthorizationMode { get; }

    private JournalledAuthorizationManager authManager;

    private readonly IOperationSender comm;
    private readonly ISessionCommunicationUserInfo userInfo;

    /// <summary>
    /// Watches the key's single journal entry; its visible operation drives AuthorityChanged
    /// through currentHook.
    /// </summary>
    private LiveJournalObjectSingleEntryWatcher<OpUserAuthorityDataLive> current;
    private IDisposable currentHook;

    internal JournalledAuthorizationEntry(JournalledAuthorizationManager authManager, IOperationSender comm, ISessionCommunicationUserInfo userInfo, string authorityKey, bool continuousAuthMode, LiveJournalKey ljk)
    {
      this.authManager = authManager;
      this.comm = comm;
      this.userInfo = userInfo;
      AuthorityKey = authorityKey;
      ContinuousAuthorizationMode = continuousAuthMode;

      // Setup waits for the local user because every handler compares the operation's requestor
      // with the local connection id; without that id, local operations would be read as remote.
      if (this.userInfo.LocalCommUser.Value == null)
      {
        // The callback returns true once a user appears, which ends the wait so setup runs only
        // once.
        this.userInfo.LocalCommUser.BindUntilTrue(u =>
        {
          if (u == null) return false;

          current = ljk.GetSingleEntryWatcher<OpUserAuthorityDataLive>();
          currentHook = current.VisibleOperation.Bind(AuthorityChanged);

          // Only continuous mode reacts to users leaving, so that it can take over a key whose
          // holder disconnects.
          if (ContinuousAuthorizationMode)
            userInfo.ConnectedUsers.ItemRemovingEvent += ConnectedUsersOnItemRemovingEvent;
          return true;
        });
      }
      else
      {
        current = ljk.GetSingleEntryWatcher<OpUserAuthorityDataLive>();
        currentHook = current.VisibleOperation.Bind(AuthorityChanged);

        if (ContinuousAuthorizationMode)
          userInfo.ConnectedUsers.ItemRemovingEvent += ConnectedUsersOnItemRemovingEvent;
      }
    }

    /// <summary>
    /// In continuous mode, when the departing user holds the key or is finalizing a request for it,
    /// this client asks for authority again. It reuses the last authorizing payload, captured
    /// before RequestAuthority clears the status.
    /// </summary>
    private void ConnectedUsersOnItemRemovingEvent(IReadonlyNotifyList<ISessionCommunicationRemoteUser> list, ISessionCommunicationRemoteUser item, int index)
    {
      if (AuthorizationConnectionId == item.ConnectionId)
      {
        if (authorizationStatus.Value.Status == UserAuthorityStatusEnum.RemotePending || authorizationStatus.Value.Status == UserAuthorityStatusEnum.RemoteInControl)
        {
          var existingPayload = authorizationStatus.Value.LastAuthorizingPayload;
          RequestAuthority(() => existingPayload);
        }
      }
    }

    /// <summary>
    /// Routes each new visible operation to the handler for the current status; all five enum
    /// values have a case, so the default only catches values outside the enum.
    /// </summary>
    private void AuthorityChanged(OpInfo<OpUserAuthorityDataLive> newvalue,
      OpInfo<OpUserAuthorityDataLive> oldvalue)
    {
      var op = newvalue?.Op;
      switch (authorizationStatus.Value.Status)
      {
        case UserAuthorityStatusEnum.Initializing:
          RecvInitialAuthorityOp(op);
          break;
        case UserAuthorityStatusEnum.LocallyPending:
          RecvAuthorityOp_While_LocallyPending(op);
          break;
        case UserAuthorityStatusEnum.LocallyAuthorized:
          RecvAuthorityOp_While_LocallyAuthorized(op);
          break;
        case UserAuthorityStatusEnum.RemotePending:
          RecvAuthorityOp_While_RemotePending(op);
          break;
        case UserAuthorityStatusEnum.RemoteInControl:
          RecvAuthorityOp_While_RemoteInControl(op);
          break;
        default:
          throw new ApplicationException($"Unexpected case {authorizationStatus.Value.Status}");
      }
    }

    /// <summary>
    /// An operation is handled only when its ordinal is exactly one more than AuthorizationOrdinal;
    /// anything else, repeats included, is dropped. Example: at ordinal 3 with a local request sent
    /// as 4, the local Finalize 4 grants authority and sets the ordinal to 4, so the echoed AuthSet
    /// 4 is then ignored.
    /// </summary>
    private void RecvAuthorityOp_While_LocallyPending(OpUserAuthorityDataLive op)
    {
      if (op == null) { return; }
      var locIsSender = op.RequestorConnectionId == userInfo.LocalCommUser.Value?.ConnectionId;
      var requestFinalized = op.Event == OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize;
      if (op.Ordinal != AuthorizationOrdinal + 1)
      {
        return;
      }
      else
      {
        if (locIsSender && requestFinalized)
        {
          // The payload is built only now, once authority is confirmed; if the factory throws,
          // authority is still taken and the exception text becomes the payload's Message.
          UserAuthorityPayload payload;
          try
          {
            payload = onAuthorizedPayloadGen();
            onAuthorizedPayloadGen = null;
          }
          catch (Exception e)
          {
            payload = new UserAuthorityPayload()
            {
              Message = $"Payload failure: {e}"
            };
          }

          // The ordinal, holder and status are updated before the AuthSet entry is written, which
          // makes that entry the permanent record of this grant under the shared authreq- id.
          AuthorizationOrdinal = op.Ordinal;
          AuthorizationConnectionId = userInfo.LocalCommUser.Value?.ConnectionId ?? "";
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = payload,
            Status = UserAuthorityStatusEnum.LocallyAuthorized
          };

          // User should already be entitled to do this, as this was LIVE and not permit-mutable
          comm.SendJournalEntry(
              new Operation()
              {
                UserAuthorityData = new OpUserAuthorityData()
                {
                  V1 = new OpUserAuthorityData.Types.V1()
                  {
                    AuthorityRequestedKey = AuthorityKey,
                    Ordinal = op.Ordinal,
                    RequestorConnectionId = userInfo.LocalCommUser.Value?.ConnectionId ?? "",
                    CoordinationEventType = OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.AuthSet,
                    Payload = payload,
                  }
                }
              }, "authreq-" + AuthorityKey);
        }
        else if (locIsSender && !requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_LocallyPending (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen."); }
        else if (!locIsSender && requestFinalized)
        {
          // Another client's Finalize won the race. The ordinal keeps its old value so that
          // client's AuthSet with the same ordinal is accepted next and completes the move to
          // RemoteInControl.
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = authorizationStatus.Value.LastAuthorizingPayload,
            Status = UserAuthorityStatusEnum.RemotePending
          };
          onAuthorizedPayloadGen = null;
        }
        else if (!locIsSender && !requestFinalized)
        {
          // An AuthSet from another client arrived with no Finalize seen first, so control passes
          // straight to that client and the local request is dropped.
          AuthorizationOrdinal = op.Ordinal;
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.RemoteInControl
          };
          onAuthorizedPayloadGen = null;
        }
      }
    }

    /// <summary>
    /// While this client holds authority, another client's Finalize only marks the hand-over as
    /// pending; that client's later AuthSet completes it.
    /// </summary>
    private void RecvAuthorityOp_While_LocallyAuthorized(OpUserAuthorityDataLive op)
    {
      if (op == null) { return; }
      var locIsSender = op.RequestorConnectionId == userInfo.LocalCommUser.Value?.ConnectionId;
      var requestFinalized = op.Event == OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize;
      if (op.Ordinal != AuthorizationOrdinal + 1)
      {
        return;
      }
      else
      {
        if (locIsSender && requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_While_LocallyAuthorized (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen!"); }
        else if (locIsSender && !requestFinalized) { } // This is okay, it just means I'm on the bark that succeeded to request authority from another client, but the authority has subsequently transferred to me.
        else if (!locIsSender && requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = authorizationStatus.Value?.LastAuthorizingPayload,
            Status = UserAuthorityStatusEnum.RemotePending
          };
        }
        else if (!locIsSender && !requestFinalized)
        {
          AuthorizationOrdinal = op.Ordinal;
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.RemoteInControl
          };
          onAuthorizedPayloadGen = null;
        }
      }
    }

    /// <summary>
    /// While another client's request is pending, only its AuthSet changes the state; the AuthSet
    /// carries the new payload and advances the ordinal.
    /// </summary>
    private void RecvAuthorityOp_While_RemotePending(OpUserAuthorityDataLive op)
    {
      if (op == null) { return; }
      var locIsSender = op.RequestorConnectionId == userInfo.LocalCommUser.Value?.ConnectionId;
      var requestFinalized = op.Event == OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize;
      if (op.Ordinal != AuthorizationOrdinal + 1)
      {
        return;
      }
      else
      {
        if (locIsSender && requestFinalized) { }
        else if (locIsSender && !requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_While_RemotePending (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen!"); }
        else if (!locIsSender && requestFinalized) { /*Continuation. Nothing new here. Ignore*/ }
        else if (!locIsSender && !requestFinalized)
        {
          AuthorizationOrdinal = op.Ordinal;
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.RemoteInControl
          };
          onAuthorizedPayloadGen = null;
        }
      }
    }

    /// <summary>
    /// While another client holds the key, only a new Finalize from a different client matters; it
    /// moves the state to RemotePending and leaves the ordinal and payload as they were.
    /// </summary>
    private void RecvAuthorityOp_While_RemoteInControl(OpUserAuthorityDataLive op)
    {
      if (op == null) { return; }
      var locIsSender = op.RequestorConnectionId == userInfo.LocalCommUser.Value?.ConnectionId;
      var requestFinalized = op.Event == OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize;
      if (op.Ordinal != AuthorizationOrdinal + 1)
      {
        return;
      }
      else
      {
        if (locIsSender && requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_While_RemoteInControl (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen!"); }
        else if (locIsSender && !requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_While_RemoteInControl (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen!"); }
        else if (!locIsSender && requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = authorizationStatus.Value.LastAuthorizingPayload,
            Status = UserAuthorityStatusEnum.RemotePending
          };
        }
        else if (!locIsSender && !requestFinalized) { DebugOutput.Info($"JournalAuthManager: RecvAuthorityOp_While_RemoteInControl (local:{locIsSender}, final:{!requestFinalized}): Shouldn't happen!"); }
      }
    }

    /// <summary>
    /// Sets the starting state from whatever operation the journal already holds; the sender and
    /// event type choose one of the four states.
    /// </summary>
    private void RecvInitialAuthorityOp(OpUserAuthorityDataLive op)
    {
      if (op != null)
      {
        var locIsSender = op.RequestorConnectionId == userInfo.LocalCommUser.Value?.ConnectionId;
        var requestFinalized = op.Event == OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize;
        AuthorizationOrdinal = op.Ordinal;
        // A Finalize is an unconfirmed request, so its ordinal is stored minus one, while an
        // AuthSet is settled and keeps its ordinal. Example: Finalize 5 leaves
        // AuthorizationOrdinal at 4, so the AuthSet 5 that follows is accepted.
        if (requestFinalized) { AuthorizationOrdinal = op.Ordinal - 1; }

        if (locIsSender && requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.LocallyPending
          };
        }
        else if (locIsSender && !requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.LocallyAuthorized
          };
        }
        else if (!locIsSender && requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.RemotePending
          };
        }
        else if (!locIsSender && !requestFinalized)
        {
          AuthorizationConnectionId = op.RequestorConnectionId;
          authorizationStatus.Value = new UserAuthorityStatus()
          {
            LastAuthorizingPayload = op.Payload,
            Status = UserAuthorityStatusEnum.RemoteInControl
          };
        }
      }
      else
      {
        // With no operation, the status stays Initializing, which CanRequestAuthority still treats
        // as requestable.
        AuthorizationConnectionId = "";
      }

      // Continuous mode claims the key at once, with an empty payload, when no one holds it or the
      // holder is not among the connected users.
      if (ContinuousAuthorizationMode)
      {
        // No authority or someone with authority isn't here
        if (string.IsNullOrWhiteSpace(AuthorizationConnectionId) || userInfo.ConnectedUsers.All(cu => cu.ConnectionId != AuthorizationConnectionId))
        {
          RequestAuthority(() => new UserAuthorityPayload());
        }
      }
    }

    /// <summary>
    /// Returns false when there is no local user, and while any request, local or remote, is
    /// unresolved.
    /// </summary>
    public bool CanRequestAuthority()
    {
      if (userInfo.LocalCommUser.Value == null) return false;
      return authorizationStatus.Value.Status == UserAuthorityStatusEnum.LocallyAuthorized ||
             authorizationStatus.Value.Status == UserAuthorityStatusEnum.RemoteInControl ||
             authorizationStatus.Value.Status == UserAuthorityStatusEnum.Initializing;
    }

    /// <summary>
    /// Does nothing without a local user or while an earlier local request is still pending.
    /// Otherwise it stores the factory, switches to LocallyPending with no payload and broadcasts a
    /// transient Finalize for the next ordinal. The factory runs only when that Finalize comes back
    /// as this client's own in RecvAuthorityOp_While_LocallyPending.
    /// </summary>
    public void RequestAuthority(Func<UserAuthorityPayload> onAuthorized)
    {
      if (userInfo.LocalCommUser.Value == null)
      {
        DebugOutput.Info("Cannot request authority before local user information is available. Request ignored.");
        return;
      }

      if (onAuthorizedPayloadGen != null)
      {
        DebugOutput.Info($"Cannot request authority while this key '{AuthorityKey}' is already under a request for authority. Request ignored.");
        return;
      }
      onAuthorizedPayloadGen = onAuthorized;
      authorizationStatus.Value = new UserAuthorityStatus()
      {
        Status = UserAuthorityStatusEnum.LocallyPending,
        LastAuthorizingPayload = null
      };
      // The event carries the same authreq- id as the AuthSet journal entry written on success.
      comm.SendTransientEvent(new TransientEvent()
      {
        TransientJournalUpdate = new EvTransientJournalUpdate()
        {
          V1 = new EvTransientJournalUpdate.Types.V1() {
            UserAuthorityData = new OpUserAuthorityData()
            {
              V1 = new OpUserAuthorityData.Types.V1()
              {
                AuthorityRequestedKey = AuthorityKey,
                Ordinal = AuthorizationOrdinal + 1,
                RequestorConnectionId = userInfo.LocalCommUser.Value.ConnectionId,
                CoordinationEventType = OpUserAuthorityData.Types.V1.Types.AuthorityCoordinationEventEnum.Finalize
              }
            },
            UniqueId = "authreq-" + AuthorityKey,
          }
        }
      }, false, true);
    }
  }
}
