/*
 * Formats an Acornima source location as a compact "start..end" string built from its two
 * positions.
 */
using Acornima;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public static class ScriptLocationExtensions
    {
        public static string ToStringShort(this SourceLocation l)
        {
            return $"{l.Start}..{l.End}";
        }
    }
}
