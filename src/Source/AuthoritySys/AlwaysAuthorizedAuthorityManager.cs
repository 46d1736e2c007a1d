/*
 * Returns a new AlwaysAuthorizedAuthorityStatus for every key request, ignores continuousMode and
 * caches nothing.
 */
namespace Velletra.HoloScript.AuthoritySys
{
  public class AlwaysAuthorizedAuthorityManager : IUserAuthorityManager
  {
    public IUserAuthorityHook RequestAuthorityStatus(string authorityToKey, bool continuousMode)
    {
      return new AlwaysAuthorizedAuthorityStatus(authorityToKey);
    }
  }
}
