/*
 * The contract for getting the authority hook tied to a key; continuous mode is off by default.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.HoloScript.AuthoritySys
{
  public interface IUserAuthorityManager
  {
    IUserAuthorityHook RequestAuthorityStatus(string authorityToKey, bool continuousMode = false);
  }
}
