using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.AuthoritySys
{
  public enum UserAuthorityStatusEnum
  {
    /// <summary>
    /// I have the authority over this key
    /// </summary>
    LocallyAuthorized,

    /// <summary>
    /// Someone else has the authority over this key
    /// </summary>
    RemoteInControl,

    /// <summary>
    /// I'm asking for authority, and I don't know the answer yet
    /// </summary>
    LocallyPending,

    /// <summary>
    /// Someone else is asking for the authority, and I don't know the answer yet
    /// </summary>
    RemotePending,

    /// <summary>
    /// I haven't yet determined the state from the prior operations
    /// </summary>
    Initializing
  }

  public class UserAuthorityStatus
  {
    public UserAuthorityStatusEnum Status;
    public UserAuthorityPayload LastAuthorizingPayload;
  }
}
