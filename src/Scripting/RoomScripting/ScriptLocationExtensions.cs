using Esprima;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public static class ScriptLocationExtensions
    {
        public static string ToStringShort(this Location l)
        {
            return $"{l.Start}..{l.End}";
        }
    }
}
