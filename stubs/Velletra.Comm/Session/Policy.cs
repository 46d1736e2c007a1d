// Stand-in for the platform's Velletra.Comm policy API: host-filled roles and an action->roles table, written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Jint.Native;

namespace Velletra.Comm
{
    public interface IUiConnector
    {
        void PresentOkDialog(string message, string title, Action onOk);
        void PresentYesNoDialog(string message, string title, string yes, string no, Action onYes, Action onNo);
    }

    public class PolicyEvalContentContext
    {
        public string ContentId { get; set; }
    }

    public class PolicyContext
    {
        public PolicyContext(IEnumerable<string> roles, IEnumerable<string> sessionRoles)
        {
            Roles = roles?.ToList() ?? new List<string>();
            SessionRoles = sessionRoles?.ToList() ?? new List<string>();
        }

        public IReadOnlyList<string> Roles { get; }
        public IReadOnlyList<string> SessionRoles { get; }
        public PolicyEvalContentContext ContentContext { get; set; }
    }

    public interface IPolicyEvaluator
    {
        JsValue ResolveAction(string action, PolicyContext ctx);
    }

    // Allows an action when the client or session roles hold a role listed for it ("action@contentId" rows win for content checks); unlisted actions are denied.
    public class RoleTablePolicyEvaluator : IPolicyEvaluator
    {
        private readonly Dictionary<string, HashSet<string>> table = new Dictionary<string, HashSet<string>>();

        public void Allow(string action, params string[] roles)
        {
            lock (table)
            {
                if (!table.TryGetValue(action, out var set))
                    table[action] = set = new HashSet<string>();
                set.UnionWith(roles);
            }
        }

        public JsValue ResolveAction(string action, PolicyContext ctx)
        {
            HashSet<string> allowed = null;
            lock (table)
            {
                var cid = ctx.ContentContext?.ContentId;
                if (cid != null)
                    table.TryGetValue(action + "@" + cid, out allowed);
                if (allowed == null)
                    table.TryGetValue(action ?? "", out allowed);
                return allowed != null && ctx.Roles.Concat(ctx.SessionRoles).Any(allowed.Contains) ? JsBoolean.True : JsBoolean.False;
            }
        }
    }

    // Holds each user's roles per context ("client" or a session id), as the host sets them.
    public class LiveContextualRolesMaintainer
    {
        private readonly Dictionary<(string, string), string[]> roles = new Dictionary<(string, string), string[]>();

        public void SetRoles(string userId, string context, params string[] userRoles)
        {
            lock (roles)
                roles[(userId, context)] = userRoles.ToArray();
        }

        public IEnumerable<string> GetRolesForContext(string userId, string context)
        {
            lock (roles)
                return roles.TryGetValue((userId, context), out var r) ? r.ToArray() : Array.Empty<string>();
        }
    }
}
