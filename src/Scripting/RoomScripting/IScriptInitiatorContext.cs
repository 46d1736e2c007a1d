/*
 * Identifies what launched a script: its originating property container and unique id.
 */
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public interface IScriptInitiatorContext
    {
        PropertySetManager OriginatingPropertyContainer { get; }
        string UniqueScriptId { get; }
    }
}
