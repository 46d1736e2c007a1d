// Stand-in for the platform library Velletra.Comm (room journal and ops pipeline): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;

namespace Velletra.Comm.Journal
{
    public static class SelfJournalUpdateResult
    {
    }
}

namespace Velletra.Comm.Comm.LocalTypes
{
    // An operation as handled live on this client.
    public class OpLive
    {
        public OpLive(Operation op) { Op = op; }

        public Operation Op { get; }
        public Operation.Types.OperationExecutionModeEnum ExecMode { get; set; }

        public static OpLive FromOp(Operation op)
        {
            if (op == null || op.OpCase == Operation.OpOneofCase.None) return null;
            return op.OpCase == Operation.OpOneofCase.CreateObject ? new OpCreateObjectLive(op) : new OpLive(op);
        }

        // Only property updates are meaningful as transients (shown to others before the op is committed).
        public bool CanBeTransientOp() => Op?.OpCase == Operation.OpOneofCase.UpdatePropertyValue;
        public override string ToString() => Op?.ToString() ?? "";
    }

    public class OpCreateObjectLive : OpLive
    {
        public OpCreateObjectLive(Operation op) : base(op) { }
        public string ObjectId => Op.CreateObject?.V2?.NewObjectId ?? "";
        public PropertyId ObjectContextPath => PropertyDefs.ObjectContainer(ObjectId).ToRelative();
    }
}

namespace Velletra.Comm.Comm.LiveApi
{
    public interface IOperationSender
    {
        void SendJournalEntry(Operation op, string key);
        void SendTransientEvent(TransientEvent ev, bool a, bool b);
    }

    public class OpInfo<T>
    {
        public OpInfo(string id, T op, long ordinal = 0)
        {
            Id = id;
            Op = op;
            Ordinal = ordinal;
        }

        public string Id { get; }
        public T Op { get; }
        public long Ordinal { get; }
    }

    // Gives each op a handler that renders it locally, sends it as a transient, or posts it into the journal.
    public class LiveOpsSystem
    {
        public LiveOpsSystem(Velletra.Comm.LiveJournal.LiveJournal journal) { Journal = journal; }
        public Velletra.Comm.LiveJournal.LiveJournal Journal { get; }
        public Velletra.Comm.LiveJournal.LiveOpHandler Create(OpLive op) => new Velletra.Comm.LiveJournal.LiveOpHandler(Journal, op);
    }
}

namespace Velletra.Comm.LiveJournal
{
    // The room's ordered journal, held in memory for one client: posting appends an op and applies it to the
    // property tree; removing an op (OpRemoveOps) reverts what it did. Keyed entries (user authority) are also
    // visible per key, together with transient updates for that key.
    public class LiveJournal : IOperationSender
    {
        private class Entry
        {
            public OpInfo<Operation> Info;
            public string Key;
            public IDisposable Undo;
            public int Hidden;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private readonly NotifyList<OpInfo<Operation>> operations = new NotifyList<OpInfo<Operation>>();
        private readonly Dictionary<string, LiveJournalKey> keys = new Dictionary<string, LiveJournalKey>();
        private readonly ObjectCreationReceiver creations = new ObjectCreationReceiver();
        private readonly OpApplier applier;
        private long ordinal;

        public LiveJournal(PropertySetManager root)
        {
            applier = new OpApplier(this, root);
        }

        // The live (not removed) journal entries, in order.
        public IReadonlyNotifyList<OpInfo<Operation>> Operations => operations;

        // Ops sent as transients and transient events, in the order sent.
        public event Action<object> TransientSent;

        public LiveJournalKey GetJournalKeyObject(string key)
        {
            key ??= "";
            if (!keys.TryGetValue(key, out var k)) keys[key] = k = new LiveJournalKey();
            return k;
        }

        public ObjectCreationReceiver GetObjectCreationReciever() => creations;

        public OpInfo<Operation> FindOperation(string opId) => entries.FirstOrDefault(e => e.Info.Id == opId)?.Info;

        // Appends op and applies it; an earlier entry with the same key is superseded (removed).
        public OpInfo<Operation> Post(Operation op, string key = null)
        {
            if (op == null) return null;
            if (!string.IsNullOrEmpty(key))
                foreach (var old in entries.Where(e => e.Key == key).ToList()) Remove(old.Info.Id);
            var n = ++ordinal;
            var info = new OpInfo<Operation>($"op-{n}", op, n);
            var entry = new Entry { Info = info, Key = key };
            entries.Add(entry);
            operations.Add(info);
            entry.Undo = applier.Apply(op, info.Id, null, false);
            return info;
        }

        // Takes an op back: reverts its effect and drops it from the journal.
        public bool Remove(string opId)
        {
            var e = entries.FirstOrDefault(x => x.Info.Id == opId);
            if (e == null) return false;
            entries.Remove(e);
            operations.Remove(e.Info);
            if (e.Hidden == 0) e.Undo?.Dispose();
            return true;
        }

        // A local render of a removal: the op's effect is taken back until the render is reverted.
        internal bool Hide(string opId)
        {
            var e = entries.FirstOrDefault(x => x.Info.Id == opId);
            if (e == null) return false;
            if (e.Hidden++ == 0) e.Undo?.Dispose();
            return true;
        }

        internal void Unhide(string opId)
        {
            var e = entries.FirstOrDefault(x => x.Info.Id == opId);
            if (e != null && --e.Hidden == 0) e.Undo = applier.Apply(e.Info.Op, e.Info.Id, null, false);
        }

        internal void Restore(OpInfo<Operation> info)
        {
            if (entries.Any(x => x.Info == info)) return;
            var entry = new Entry { Info = info };
            var i = entries.FindIndex(x => x.Info.Ordinal > info.Ordinal);
            entries.Insert(i < 0 ? entries.Count : i, entry);
            operations.Add(info);
            entry.Undo = applier.Apply(info.Op, info.Id, null, false);
        }

        public void SendJournalEntry(Operation op, string key) => Post(op, key);

        // Transient journal updates become the visible entry of their key until superseded.
        public void SendTransientEvent(TransientEvent ev, bool a, bool b)
        {
            TransientSent?.Invoke(ev);
            var v1 = ev?.TransientJournalUpdate?.V1;
            if (v1?.UserAuthorityData?.V1 == null) return;
            GetJournalKeyObject(v1.UserAuthorityData.V1.AuthorityRequestedKey)
                .Push("transient:" + v1.UniqueId, new Operation { UserAuthorityData = v1.UserAuthorityData });
        }

        internal void SendTransientOp(Operation op) => TransientSent?.Invoke(op);

        internal IDisposable ApplyOverlay(Operation op, object tag, bool upPrioritize) => applier.Apply(op, null, tag, upPrioritize);

        internal bool Validate(Operation op, out string reason) => applier.Validate(op, out reason);

        internal void KeyedOp(string opId, Operation op, bool add)
        {
            var k = GetJournalKeyObject(op.UserAuthorityData?.V1?.AuthorityRequestedKey);
            if (add) k.Push(opId, op);
            else k.Drop(opId);
        }

        internal void CreationOp(string opId, Operation op, bool add)
        {
            if (add) creations.ops[opId] = new OpInfo<object>(opId, OpLive.FromOp(op));
            else creations.ops.Remove(opId);
        }
    }

    // The object-creation ops currently in the journal, by op id.
    public class ObjectCreationReceiver
    {
        internal readonly Dictionary<string, OpInfo<object>> ops = new Dictionary<string, OpInfo<object>>();
        public IReadOnlyDictionary<string, OpInfo<object>> LiveOps => ops;
    }

    // The entries of one journal key; the visible one is the latest still present.
    public class LiveJournalKey
    {
        private readonly List<OpInfo<Operation>> stack = new List<OpInfo<Operation>>();
        private readonly Setting<OpInfo<Operation>> visible = new Setting<OpInfo<Operation>>();

        public IReadonlySetting<OpInfo<Operation>> VisibleOperation => visible;

        internal void Push(string id, Operation op)
        {
            stack.RemoveAll(o => o.Id == id);
            stack.Add(new OpInfo<Operation>(id, op));
            visible.Value = stack.Last();
        }

        internal void Drop(string id)
        {
            if (stack.RemoveAll(o => o.Id == id) > 0) visible.Value = stack.LastOrDefault();
        }

        public LiveJournalObjectSingleEntryWatcher<T> GetSingleEntryWatcher<T>() => new LiveJournalObjectSingleEntryWatcher<T>(this);
    }

    // The visible entry of a key, as T (Operation, an OpLive, or a type built from the op's payload message).
    public class LiveJournalObjectSingleEntryWatcher<T>
    {
        private readonly Setting<OpInfo<T>> visible;

        internal LiveJournalObjectSingleEntryWatcher(LiveJournalKey key)
        {
            visible = new Setting<OpInfo<T>>(Convert(key.VisibleOperation.Value));
            key.VisibleOperation.Hook(v => visible.Value = Convert(v));
        }

        public IReadonlySetting<OpInfo<T>> VisibleOperation => visible;

        private static OpInfo<T> Convert(OpInfo<Operation> info)
        {
            if (info?.Op == null) return null;
            var op = info.Op;
            object v = op;
            if (op is not T)
            {
                v = OpLive.FromOp(op);
                if (v is not T)
                {
                    v = null;
                    foreach (var c in typeof(T).GetConstructors())
                    {
                        var ps = c.GetParameters();
                        if (ps.Length != 1) continue;
                        var arg = typeof(Operation).GetProperties().FirstOrDefault(p => p.PropertyType == ps[0].ParameterType)?.GetValue(op);
                        if (arg == null) continue;
                        v = c.Invoke(new[] { arg });
                        break;
                    }
                }
            }
            return v is T t ? new OpInfo<T>(info.Id, t, info.Ordinal) : null;
        }
    }

    // Drives one op: local render (reverted on cancel), transient, or post-and-complete into the journal.
    public class LiveOpHandler
    {
        private readonly LiveJournal journal;
        private IDisposable overlay;
        private bool done, noImmediateLocal, upPrioritize = true;

        internal LiveOpHandler(LiveJournal journal, OpLive op)
        {
            this.journal = journal;
            OpBase = op;
        }

        public OpLive OpBase { get; set; }

        public bool IsOpLocalAllowed(out string reason) => Check(false, out reason);
        public bool IsOpPostAllowed(out string reason) => Check(false, out reason);
        public bool IsOpTransientAllowed(out string reason) => Check(true, out reason);

        private bool Check(bool transient, out string reason)
        {
            if (done) { reason = "The operation was already completed or cancelled."; return false; }
            if (OpBase?.Op == null) { reason = "No operation."; return false; }
            if (transient && !OpBase.CanBeTransientOp()) { reason = "Only property updates can be sent as transients."; return false; }
            return journal.Validate(OpBase.Op, out reason);
        }

        public void SetDoNotUseImmediateLocalHandling() => noImmediateLocal = true;
        public void SetUseUpPrioritizationForLocalPropertyUpdates(bool value) => upPrioritize = value;

        private void Render()
        {
            var old = overlay;
            overlay = noImmediateLocal || !Check(false, out _) ? null : journal.ApplyOverlay(OpBase.Op, this, upPrioritize);
            old?.Dispose();
        }

        public void RenderLocallyButDoNotPost()
        {
            if (!done) Render();
        }

        public void PostAsTransient()
        {
            if (done || !Check(true, out _)) return;
            Render();
            journal.SendTransientOp(OpBase.Op);
        }

        public void PostAndComplete()
        {
            if (done) return;
            if (Check(false, out _)) journal.Post(OpBase.Op);
            done = true;
            overlay?.Dispose();
            overlay = null;
        }

        public void Cancel()
        {
            done = true;
            overlay?.Dispose();
            overlay = null;
        }
    }

    // Keeps /users/<connectionId> containers (with a UserPropertyContainerContext) for the local and remote
    // users, and /users/localConnectionId, in step with the session's user info.
    public class RoomUsers : IDisposable
    {
        private readonly PropertySetManager root;
        private readonly Dictionary<string, IDisposable> users = new Dictionary<string, IDisposable>();
        private readonly List<IDisposable> hooks = new List<IDisposable>();
        private IDisposable localConnectionIdProperty;

        public RoomUsers(PropertySetManager root, ISessionCommunicationUserInfo info)
        {
            this.root = root;
            hooks.Add(info.LocalCommUser.Bind((n, o) =>
            {
                if (o != null) RemoveUser(o.ConnectionId);
                localConnectionIdProperty?.Dispose();
                localConnectionIdProperty = null;
                if (n == null) return;
                AddUser(n);
                localConnectionIdProperty = root.SearchForContainer(PropertyDefs.UsersGlobals).DefineStringProperty("localConnectionId", n.ConnectionId ?? "", null);
            }));
            foreach (var u in info.ConnectedUsers) AddUser(u);
            NotifyListItemHandler<ISessionCommunicationRemoteUser> added = (l, u, i) => AddUser(u);
            NotifyListItemHandler<ISessionCommunicationRemoteUser> removed = (l, u, i) => RemoveUser(u.ConnectionId);
            info.ConnectedUsers.ItemAddedEvent += added;
            info.ConnectedUsers.ItemRemovedEvent += removed;
            hooks.Add(new DelegatedDisposalHelper(() =>
            {
                info.ConnectedUsers.ItemAddedEvent -= added;
                info.ConnectedUsers.ItemRemovedEvent -= removed;
            }));
        }

        private void AddUser(ISessionCommunicationUser u)
        {
            if (u?.ConnectionId == null || users.ContainsKey(u.ConnectionId)) return;
            var user = new UserContainerUser();
            user.LatestCoPresence.Value = u;
            var c = root.SearchForContainer(PropertyDefs.UserPropertyGroup(u.ConnectionId));
            var ctx = c.AddContainerContext(new UserPropertyContainerContext(user));
            var props = new[] { ("type", "user"), ("userId", u.Id ?? ""), ("name", u.Id ?? ""), ("connectionId", u.ConnectionId) }
                .Select(p => c.DefineStringProperty(p.Item1, p.Item2, null)).ToList();
            foreach (var ctrl in new[] { "rightCtrl", "leftCtrl" }) props.Add(c.GetContainer(ctrl).DefineTransformProperty("transform", null, null));
            users[u.ConnectionId] = ctx.AlsoDispose(props).AlsoDispose(new DelegatedDisposalHelper(() => user.LatestCoPresence.Value = null));
        }

        private void RemoveUser(string connectionId)
        {
            if (connectionId == null || !users.Remove(connectionId, out var d)) return;
            d.Dispose();
            root.SearchForContainer(PropertyDefs.UsersGlobals).RemoveContainer(connectionId);
        }

        public void Dispose()
        {
            foreach (var h in hooks) h.Dispose();
            foreach (var id in users.Keys.ToList()) RemoveUser(id);
            localConnectionIdProperty?.Dispose();
        }
    }
}
