/*
 * Asynchronously feeds further input to a script, yielding a string.
 */
using System.Threading.Tasks;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public interface IReplScript
    {
        Task<string> ContinueExecute(string input);
    }
}
