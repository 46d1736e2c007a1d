using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.AuthoritySys
{
  public static class UserAuthorityManagerExtensions
  {
    /// <summary>
    /// Gets this user authorized over this authority key. Then, with that authority, evaluate some logic.
    /// </summary>
    /// <param name="init">Init logic to execute, in likely a GLOBAL atorium, to do just the one exclusive operation</param>
    /// <param name="after">Called with the authorizing payload once the key is authorized</param>
    public static void SyncedExecuteOnceThen(this IUserAuthorityManager authMgr, string authorityToKey, Func<UserAuthorityPayload> init, Action<UserAuthorityPayload> after)
    {
      var authHook = authMgr.RequestAuthorityStatus(authorityToKey, false);

      // Do this one binding first so we still get the value after the user has already been authorized from RequestAuthority()
      authHook.AuthorizationStatus.BindUntilTrue(status =>
      {
        if (status.Status == UserAuthorityStatusEnum.RemoteInControl || status.Status == UserAuthorityStatusEnum.LocallyAuthorized)
        {
          after(status.LastAuthorizingPayload);
          return true;
        }
        else { return false; }
      });

      if (authHook.AuthorizationStatus.Value.Status != UserAuthorityStatusEnum.RemoteInControl && authHook.AuthorizationStatus.Value.Status != UserAuthorityStatusEnum.LocallyAuthorized)
        authHook.RequestAuthority(init);
    }
  }
}
