/*
 * Keeps one journalled authorization entry per authority key, each bound to that key's
 * live-journal object, so repeated lookups share the same state and request flow.
 */
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;

namespace Velletra.HoloScript.AuthoritySys
{
  public class JournalledAuthorizationManager : IUserAuthorityManager
  {
    private Dictionary<string, JournalledAuthorizationEntry> entries = new Dictionary<string, JournalledAuthorizationEntry>();
    private IOperationSender opSender;
    private ISessionCommunicationUserInfo userInfo;
    private LiveJournal lj;

    public JournalledAuthorizationManager(IOperationSender opSender, ISessionCommunicationUserInfo userInfo, LiveJournal lj)
    {
      this.lj = lj;
      this.opSender = opSender;
      this.userInfo = userInfo;
    }

    public IUserAuthorityHook RequestAuthorityStatus(string authorityToKey, bool continuousMode)
    {
      JournalledAuthorizationEntry entry;
      // A cached entry is returned as it is, and continuousMode from later calls is ignored, so
      // the first caller's mode sticks.
      if (entries.TryGetValue(authorityToKey, out entry))
        return entry;
      entry = new JournalledAuthorizationEntry(this, opSender, userInfo, authorityToKey, continuousMode, lj.GetJournalKeyObject(authorityToKey));
      entries.Add(authorityToKey, entry);
      return entry;
    }

    /// <summary>
    /// Only removes the key from the cache, so the next lookup for it builds a new entry.
    /// </summary>
    internal void ReleaseAuthorityFor(string authorityForKey)
    {
      entries.Remove(authorityForKey);
    }
  }
}
