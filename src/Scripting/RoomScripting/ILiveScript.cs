/*
 * Contract for a running script: its initiator context, id, messages report and live components,
 * plus calls to begin or shut down one component and to terminate or shut down the whole script.
 */
using System.Collections.Generic;
using Velletra.Base.ProcessSys;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public interface ILiveScript
    {
        IScriptInitiatorContext ScriptInitiatorContext { get; }
        IEnumerable<IScriptLiveComponent> LiveComponents { get; }
        string UniqueScriptId { get; }
        MessagesReport Messaging { get; }

        void BeginScriptComponent(IScriptLiveComponent scriptComponent);
        void ShutdownScriptComponent(IScriptLiveComponent scriptComponent);
        void Terminate();
        void Shutdown();
    }
}
