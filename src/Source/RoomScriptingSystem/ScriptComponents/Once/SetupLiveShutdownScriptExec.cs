/*
 * Runs a setup, live and shutdown script lifecycle that is coordinated through the authority
 * system under a unique id. When room loading completes, DoInit and DoLive go to
 * SyncedExecuteOnceThen under the key "<id>-init". DoInit runs init and serializes its result to
 * JSON. DoLive parses that JSON back into a value and passes it to live. Terminate passes the same
 * parsed value to terminate through a second synced call keyed "<id>-kill", and only if live has
 * started.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.HoloScript.AuthoritySys;
using Velletra.HoloScript.Runtime;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Runtime;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.Once
{
    /// <summary>
    ///     <see cref="OnUpdateScriptExec" />
    /// </summary>
    public class SetupLiveShutdownScriptExec : IScriptLiveComponentUniqueIdSynced
    {
        private readonly ScriptingSystem ss;
        private readonly string uniqueId;
        private readonly Func<JsValue> init;
        private readonly Action<JsValue> live;
        private readonly Action<JsValue> terminate;

        public string UniqueId => uniqueId;

        private ILiveScript scriptContext;

        /// <summary>
        /// Stays null until DoLive runs, so Terminate can tell that live never started.
        /// </summary>
        private JsValue completedInitPayload;

        private IDisposable awaitRoomLoadHandle;
        private bool isLive;

        public SetupLiveShutdownScriptExec(ScriptingSystem ss, string uniqueId, Func<JsValue> init, Action<JsValue> live, Action<JsValue> terminate)
        {
            this.ss = ss;
            this.uniqueId = uniqueId;
            this.init = init;
            this.live = live;
            this.terminate = terminate;
        }

        public void Initialize(ILiveScript scriptContext)
        {
            this.scriptContext = scriptContext;

            awaitRoomLoadHandle?.Dispose();
            awaitRoomLoadHandle = ss.ScriptEnvironment.LoadingStatus.OnRoomLoadingComplete(() =>
            {
                awaitRoomLoadHandle = null;
                ss.AuthoritySys.SyncedExecuteOnceThen(uniqueId + "-init", DoInit, DoLive);
            });
        }

        private UserAuthorityPayload DoInit()
        {
            try
            {
                var result = ss.RuntimeImpl.ExecuteSafelyWithYield(new VelletraRuntimeImplContextualState() { allowSetupFunctions = false, allowStartStateMachine = false },
                    scriptContext, () => init(), () => "setup function");

                // An undefined result becomes an empty string, which DoLive turns back into
                // Undefined; a result of {a:1} travels as the text {"a":1} and is parsed into a
                // new object.
                var json = result.IsUndefined() ? "" : new JsonSerializer(ss.Engine).Serialize(result, JsValue.Undefined, JsValue.Undefined).AsString();
                return new UserAuthorityPayload { Json = json };
            }
            catch (Exception e)
            {
                // A failure is returned as a payload carrying a message instead of being thrown to
                // the authority system.
                return new UserAuthorityPayload(new UserAuthorityPayload { Message = "Failed setup: " + e.Message });
            }
        }

        private void DoLive(UserAuthorityPayload initPayload)
        {
            isLive = true;

            // A whitespace-only Json string also counts as blank here.
            if (string.IsNullOrWhiteSpace(initPayload.Json))
                completedInitPayload = JsValue.Undefined;
            else
                completedInitPayload = new JsonParser(ss.Engine).Parse(initPayload.Json);

            // Unlike init, live runs in the dedicated setup-live contextual state.
            ss.RuntimeImpl.ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualStateForSetupLive(),
                scriptContext,
                () => { live(completedInitPayload); }, () => $"Setup '{uniqueId}' live function");
        }

        public void Terminate()
        {
            if (completedInitPayload == null) return;

            // Clearing isLive after the call means a repeated Terminate does not issue a second
            // kill request.
            if (isLive)
            {
                // The kill payload carries only an empty message, and its follow-up callback does
                // nothing.
                ss.AuthoritySys.SyncedExecuteOnceThen(uniqueId + "-kill", () => { DoTerminate(); return new UserAuthorityPayload { Message = "" }; }, (p) => { });
                isLive = false;
            }
        }

        private void DoTerminate()
        {
            // The shutdown function runs in the ops-only contextual state and receives the same
            // value that live received.
            ss.RuntimeImpl.ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualStateForOpsOnly(),
                scriptContext,
                () => { terminate(completedInitPayload); }, () => $"Setup '{uniqueId}' shutdown function");
        }

        public void Shutdown()
        {
            awaitRoomLoadHandle?.Dispose();
            awaitRoomLoadHandle = null;
        }

        public override string ToString()
        {
            return "Setup() - '" + uniqueId + "'";
        }
    }
}
