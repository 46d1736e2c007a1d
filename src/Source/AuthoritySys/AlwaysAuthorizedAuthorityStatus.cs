/*
 * Grants authority over its key at once, with no negotiation. The status starts as
 * LocallyAuthorized with a null payload. RequestAuthority runs the callback synchronously and
 * stores its payload in a fresh LocallyAuthorized status.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.AuthoritySys
{
  public class AlwaysAuthorizedAuthorityStatus : IUserAuthorityHook
  {
    public string AuthorityKey { get; }
    public IReadonlySetting<UserAuthorityStatus> AuthorizationStatus => authorizationStatus;
    private ISetting<UserAuthorityStatus> authorizationStatus = new Setting<UserAuthorityStatus>(new UserAuthorityStatus()
    {
      LastAuthorizingPayload = null, Status = UserAuthorityStatusEnum.LocallyAuthorized
    });

    public AlwaysAuthorizedAuthorityStatus(string authorityKey)
    {
      AuthorityKey = authorityKey;
    }

    public bool CanRequestAuthority()
    {
      return true;
    }

    public void RequestAuthority(Func<UserAuthorityPayload> onAuthorized)
    {
      // If the callback throws, the status is left unchanged because the assignment below never
      // runs.
      var payload = onAuthorized();
      authorizationStatus.Value = new UserAuthorityStatus()
      {
        LastAuthorizingPayload = payload,
        Status = UserAuthorityStatusEnum.LocallyAuthorized
      };
    }
  }
}
