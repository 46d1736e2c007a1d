/*
 * The contract for opening an external URL or switching to another room with a prompt.
 */
namespace Velletra.HoloScript.Environment
{
  public interface ILinkFollower
  {
    void OpenSystemUrl(string url);
    void ChangeOpenedSpace(string roomId, string promptMsg);
  }
}
