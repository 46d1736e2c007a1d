/*
 * A link follower that does nothing: URL opening is silently dropped, and space changes only log
 * an informational message.
 */
using Velletra.Base.Core;

namespace Velletra.HoloScript.Environment
{
  public class NonLinkFollower : ILinkFollower
  {
    public void OpenSystemUrl(string url) { }

    public void ChangeOpenedSpace(string roomId, string promptMsg)
    {
      DebugOutput.Info("NonLinkFollower implementation cannot implement ChangeOpenedSpace.");
    }
  }
}
