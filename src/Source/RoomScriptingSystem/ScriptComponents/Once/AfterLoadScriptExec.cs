/*
 * Waits for the room to finish loading, then runs the supplied callback once through the script
 * runtime with setup functions and state-machine starts disallowed, and any exception it throws is
 * swallowed. Initialize registers the wait, Shutdown cancels it if it is still pending, and
 * Terminate does nothing.
 */
using Velletra.HoloScript.Runtime;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.Once
{
    /// <summary>
    ///     <see cref="OnUpdateScriptExec" />
    /// </summary>
    public class AfterLoadScriptExec : IScriptLiveComponent
    {
        private readonly ScriptingSystem ss;
        private readonly Action run;

        private ILiveScript scriptContext;
        private IDisposable awaitRoomLoadHandle;

        public AfterLoadScriptExec(ScriptingSystem ss, Action run)
        {
            this.ss = ss;
            this.run = run;
        }

        public void Initialize(ILiveScript scriptContext)
        {
            this.scriptContext = scriptContext;

            // Disposing an earlier registration first keeps a repeated Initialize from leaving two
            // pending waits that would each run the callback.
            awaitRoomLoadHandle?.Dispose();
            awaitRoomLoadHandle = ss.ScriptEnvironment.LoadingStatus.OnRoomLoadingComplete(() =>
            {
                // Cleared before running so a later Shutdown has no completed handle left to
                // dispose.
                awaitRoomLoadHandle = null;
                DoRun();
            });
        }

        private void DoRun()
        {
            ss.RuntimeImpl.ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualState() { allowSetupFunctions = false, allowStartStateMachine = false },
                scriptContext,
                () => { run(); }, () => "afterLoad:run");
        }

        public void Terminate()
        {
        }

        public void Shutdown()
        {
            awaitRoomLoadHandle?.Dispose();
            awaitRoomLoadHandle = null;
        }

        public override string ToString()
        {
            return "AfterLoad()";
        }
    }
}
