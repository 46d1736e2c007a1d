/*
 * The contract for one authority key: read its observable status, check whether a request is
 * allowed now, and ask for authority with a payload factory.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.AuthoritySys
{
  public interface IUserAuthorityHook
  {
    string AuthorityKey { get; }
    IReadonlySetting<UserAuthorityStatus> AuthorizationStatus { get; }

    bool CanRequestAuthority();
    void RequestAuthority(Func<UserAuthorityPayload> onAuthorized);
  }
}
