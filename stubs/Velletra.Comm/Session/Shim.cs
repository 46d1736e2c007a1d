// Stand-in for the platform's Velletra.Comm shim class: only the target of src's `Comm_Shim_Shims` alias; src uses no member.
namespace Velletra.Comm.Comm.Shim
{
    public static class Comm_Shim_Shims
    {
    }
}
