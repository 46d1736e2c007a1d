/*
 * Runs one script-defined standalone trigger, gating its callback on an "active while" condition,
 * optional shared authority, a delay, a cooldown and optional buffering. The constructor builds
 * the condition and the timers. Initialize stores the script context and, unless synced is false,
 * requests an authority status. ConstructTriggerContext hands the script a context once, and its
 * TriggerReady callback wires and activates the trigger. A firing then runs TriggerOnTrigger, the
 * optional delay, HandleTrigger, the authority request if there is one, ExecuteTrigger and finally
 * the cooldown. The flag triggerableState, shared by all these steps, records whether authority
 * and cooldown currently allow activation, and Shutdown releases everything.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.AuthoritySys;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Runtime;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger
{
    /// <summary>
    ///     <see cref="OnUpdateScriptExec" />
    /// </summary>
    public class StandaloneTriggerScriptExec : IScriptLiveComponentUniqueIdSynced
    {
        private readonly ScriptingSystem ss;
        private readonly string uniqueId;
        private readonly StandaloneTriggerOptions ops;

        public string UniqueId => uniqueId;

        private IUserAuthorityHook auth;
        private IDisposable authStatusHook;

        private ILiveScript scriptContext;

        /// <summary>
        /// When this is false, ActiveWhileChanged leaves the trigger alone, because an authority
        /// update or the cooldown callback will re-check TestActiveWhile when it sets this back to
        /// true.
        /// </summary>
        private bool triggerableState;

        private IReadonlySetting<bool> activeWhileProp;

        private GeneratorLiveValueEvaluator<bool> activeWhileExpr;
        private IReadonlySetting<bool> activeWhileExprOutput;

        /// <summary>
        /// This is the condition actually consulted, combined from the property lookup and the
        /// compiled expression.
        /// </summary>
        private IReadonlySetting<bool> activeWhile;
        private IDisposable activeWhileHook;

        //After init
        private JsValue completedInitPayload;

        /// <summary>
        /// This queue exists only when buffered is true. It holds trigger values that arrived while
        /// authority could not be requested, and they are replayed one per authority status update.
        /// </summary>
        private Queue<JsValue> bufferedTriggers;


        private StandaloneTriggerResponseContext compiledTrigger;

        private ITrigger delayTrigger;
        /// <summary>
        /// Undefined means no delay countdown is pending; otherwise it holds the latest value
        /// waiting for the delay to finish.
        /// </summary>
        private JsValue delayedTriggerValue = JsValue.Undefined;
        private ITrigger cooldownTrigger;

        private enum CurrentDelayStateEnum
        {
            Normal,
            Delaying,
            CoolingDown
        }

        private CurrentDelayStateEnum currentDelayState;

        public StandaloneTriggerScriptExec(ScriptingSystem ss, string uniqueId, StandaloneTriggerOptions options)
        {
            this.ss = ss;
            this.uniqueId = uniqueId;
            // Null options are treated as all defaults, so later reads of ops need no null check.
            ops = options ?? new StandaloneTriggerOptions();

            // A missing property, or one without a value, reads as false.
            if (ops.activeWhile != null)
                activeWhileProp = ss.RuntimeImpl.ContextualPropertyContext.SearchForBooleanValue(ops.activeWhile).SubSettingReadonly(aw => aw?.Current, new Maybe<bool>(false))
                                    .Translating(mb => mb?.Value ?? false);
            if (ops.activeWhileExpr != null)
                try
                {
                    // An invalid expression throws here and falls to the catch, which replaces it
                    // with a constant false.
                    AExpressionEvaluator.CheckExpressionValidityOrThrow(ops.activeWhileExpr);
                    activeWhileExpr = new GeneratorLiveValueEvaluator<bool>(new BooleanGeneratorExpression(ops.activeWhileExpr), new GeneratorContext(ss.RuntimeImpl.ContextualPropertyContext));
                    activeWhileExprOutput = activeWhileExpr.CurrentValue;
                }
                catch (Exception)
                {
                    ss.DebugMessages.Warning($"Failed to compile activeWhileExpr '{ops.activeWhileExpr}'. Expression will yield false and the trigger will not be active.");
                    activeWhileExprOutput = new Setting<bool>(false);
                }

            // With both sources, both must be true. For example, a true property and a false
            // expression make the trigger inactive. With neither source, the trigger is always
            // active.
            if (activeWhileExprOutput != null && activeWhileProp != null)
                activeWhile = new MultiWrappedSettingAnd(activeWhileExprOutput, activeWhileProp);
            else if (activeWhileExprOutput != null)
                activeWhile = activeWhileExprOutput;
            else if (activeWhileProp != null)
                activeWhile = activeWhileProp;
            else
                activeWhile = new Setting<bool>(true);

            // Changes to the combined condition are applied to the live trigger by
            // ActiveWhileChanged.
            activeWhileHook = activeWhile.Hook(ActiveWhileChanged);

            if (ops.buffered ?? false)
                bufferedTriggers = new Queue<JsValue>();


            //Hook the delay & cooldowns up
            if (ops.delay != null)
            {
                // The timer is only constructed here. Activate starts its countdown later, and the
                // handler runs when it elapses.
                delayTrigger = ss.TriggerFactory.Timer(ss, new TimerTrigger { delay = ops.delay.Value });
                delayTrigger.Construct();
                delayTrigger.trigger += DelayTriggerOnTrigger;
            }

            if (ops.cooldown != null)
            {
                cooldownTrigger = ss.TriggerFactory.Timer(ss, new TimerTrigger { delay = ops.cooldown.Value });
                cooldownTrigger.Construct();
                cooldownTrigger.trigger += CooldownTriggerOnTrigger;
            }
        }


        private void ActiveWhileChanged(bool activable)
        {
            if (triggerableState && activable)
                compiledTrigger.trigger.Activate(false);
            else if (triggerableState && !activable)
                compiledTrigger.trigger.Deactivate();
        }

        /// <summary>
        /// After Shutdown clears activeWhile, this reports true.
        /// </summary>
        public bool TestActiveWhile()
        {
            if (activeWhile == null)
                return true;

            return activeWhile.Value;
        }


        public void Initialize(ILiveScript scriptContext)
        {
            this.scriptContext = scriptContext;

            // Synced defaults to true, so authority is requested unless synced is explicitly
            // false. The id is suffixed with "-trig".
            if (ops.synced ?? true)
                auth = ss.AuthoritySys.RequestAuthorityStatus(uniqueId + "-trig");
        }

        public TriggerContext ConstructTriggerContext()
        {
            // Each instance supports exactly one on() context.
            if (compiledTrigger != null)
                throw new InvalidOperationException("Cannot construct two triggers using the same Standalone trigger context (on()).");

            compiledTrigger = new StandaloneTriggerResponseContext(TriggerReady, ss.Engine);
            return new TriggerContext(ss, compiledTrigger);
        }

        private void TriggerReady()
        {
            // If the script never supplied a trigger, nothing is wired and this instance stays
            // inert.
            if (compiledTrigger.trigger == null)
                return;

            // The handler is attached before Construct, so no early firing is missed.
            compiledTrigger.trigger.trigger += TriggerOnTrigger;
            compiledTrigger.trigger.Construct();

            if (auth != null)
            {
                authStatusHook = auth.AuthorizationStatus.Hook(su => AuthStatusUpdate(su, false));
                // The hook catches later changes, and the direct call with init=true applies the
                // current status immediately.
                AuthStatusUpdate(auth.AuthorizationStatus.Value, true);
            }
            else
            {
                triggerableState = true;
                if (TestActiveWhile())
                    compiledTrigger.trigger.Activate();
            }
        }

        private void AuthStatusUpdate(UserAuthorityStatus status, bool init)
        {
            if (compiledTrigger == null || auth == null)
                return;

            // While authority is pending on either side, the trigger is held inactive.
            if (status.Status == UserAuthorityStatusEnum.LocallyPending || status.Status == UserAuthorityStatusEnum.RemotePending)
            {
                triggerableState = false;
                compiledTrigger.trigger.Deactivate();
            }
            else if (status.Status == UserAuthorityStatusEnum.Initializing || status.Status == UserAuthorityStatusEnum.LocallyAuthorized || status.Status == UserAuthorityStatusEnum.RemoteInControl)
            {
                // Outside startup, a settled status with a cooldown configured starts the
                // cooldown, and CooldownTriggerOnTrigger re-enables the trigger when it ends.
                if (!init && cooldownTrigger != null) cooldownTrigger.Activate(); //Don't kick cooldown off during startup process
                else if (bufferedTriggers != null && bufferedTriggers.Count > 0)
                {
                    // Only one buffered value is replayed per status update, and triggerableState
                    // is left unchanged here.
                    if (auth.CanRequestAuthority()) HandleTrigger(bufferedTriggers.Dequeue());
                }
                else
                {
                    triggerableState = true;
                    if (TestActiveWhile()) compiledTrigger.trigger.Activate(!init);
                }
            }
        }

        private void TriggerOnTrigger(object sender, JsValue tval)
        {
            if (compiledTrigger == null) return;

            // A predicate that returns false drops this firing before any delay or authority work.
            if (!ss.RuntimeImpl.ExecuteSafely(new VelletraRuntimeImplContextualStateNothing(),
                    scriptContext, //Just in case it's a once() context causing us to be able to reach the event?
                    () =>
                    {
                        if (compiledTrigger.predicateFn != null && !compiledTrigger.predicateFn(tval))
                            return false; //If we have a predicate, and the predicate fails, don't accept this trigger

                        return true;
                    }, () => $"standalone trigger '{uniqueId}' when()")) return;


            // The delay is rolling, so each new firing restarts the countdown and only the last
            // value of a burst runs. For example, with delay 2, firings at t=0 and t=1 produce one
            // run at t=3 with the second value.
            if (delayTrigger != null)
            {
                if (delayedTriggerValue.IsUndefined()) //Not a rolling value
                {
                    delayedTriggerValue = tval;
                    delayTrigger.Activate();
                }
                else //Rolling. Stop the delay, so we can kick it off again
                {
                    delayedTriggerValue = tval;
                    delayTrigger.Deactivate();
                    delayTrigger.Activate();
                }
            }
            else
                HandleTrigger(tval);
        }

        private void DelayTriggerOnTrigger(object sender, JsValue e)
        {
            // The value is cleared afterwards so the next firing starts a fresh countdown.
            HandleTrigger(delayedTriggerValue);
            delayedTriggerValue = JsValue.Undefined;

            //Stop the delay trigger now that it's done counting down. It will restart with the next trigger, if any
            delayTrigger.Deactivate();
        }

        private void HandleTrigger(JsValue tval)
        {
            // When authority cannot be requested, the value is queued if buffering is on and is
            // otherwise dropped.
            if (auth != null && !auth.CanRequestAuthority())
            {
                if (bufferedTriggers != null)
                    bufferedTriggers.Enqueue(tval);

                return;
            }

            // The post-delay predicate is consulted only when a delay is configured.
            if (delayTrigger != null && compiledTrigger.postDelayPredicateFn != null && !ss.RuntimeImpl.ExecuteSafely(new VelletraRuntimeImplContextualStateNothing(),
                    scriptContext, //Just in case it's a once() context causing us to be able to reach the event?
                    () =>
                    {
                        if (compiledTrigger.postDelayPredicateFn != null && !compiledTrigger.postDelayPredicateFn(tval))
                            return false; //If we have a predicate, and the predicate fails, don't accept this trigger

                        return true;
                    }, () => $"standalone trigger '{uniqueId}' delayWhen()")) return;

            //If possible, immediately stop trigger from doing anything until authority is resolved.
            if (auth != null)
            {
                // The trigger stays off until AuthorizedToTrigger runs or an authority status
                // update re-enables it.
                triggerableState = false;
                compiledTrigger.trigger.Deactivate();

                auth.RequestAuthority(() => AuthorizedToTrigger(tval));
            }
            else
            {
                ExecuteTrigger(tval);

                // Without authority, the cooldown alone throttles repeat firings.
                if (cooldownTrigger != null)
                {
                    triggerableState = false;
                    compiledTrigger.trigger.Deactivate();

                    cooldownTrigger.Activate();
                }
            }
        }

        private void CooldownTriggerOnTrigger(object sender, JsValue e)
        {
            // The timer is stopped so the next use can start it again from zero.
            cooldownTrigger.Deactivate();

            triggerableState = true;
            if (TestActiveWhile())
                compiledTrigger.trigger.Activate(true);
        }

        private UserAuthorityPayload AuthorizedToTrigger(JsValue tval)
        {
            // After Shutdown has cleared auth, a late grant does not run the callback.
            if (auth == null) return new UserAuthorityPayload { Message = "Authorized after cancellation" };

            ExecuteTrigger(tval);

            if (cooldownTrigger != null)
            {
                triggerableState = false;
                compiledTrigger.trigger.Deactivate();

                cooldownTrigger.Activate();
            }
            else
            {
                // triggerableState stays false here, so active-while changes are ignored until an
                // authority update sets it back.
                triggerableState = false;
                if (TestActiveWhile())
                    compiledTrigger.trigger.Activate(true); //Even though there's no cooldown, we're gonna throttle instant triggers
            }


            // The trigger value is returned to the authority system as JSON.
            return new UserAuthorityPayload { Json = new JsonSerializer(ss.Engine).Serialize(tval, JsValue.Undefined, JsValue.Undefined).AsString() };
        }

        private void ExecuteTrigger(JsValue tval)
        {
            // Exceptions from the script's then() callback are squashed under the given label
            // instead of propagating.
            ss.RuntimeImpl.ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualStateForOpsOnly(),
                scriptContext,
                () => { compiledTrigger.doFn(tval); }, () => $"standalone trigger '{uniqueId}' then()");
        }

        /// <summary>
        /// Terminate only deactivates the trigger; the timers, hooks and authority are released by
        /// Shutdown.
        /// </summary>
        public void Terminate()
        {
            compiledTrigger?.trigger?.Deactivate();
        }

        public void Shutdown()
        {
            // The trigger is deactivated before Deconstruct, and the same order is followed for
            // both timers.
            compiledTrigger?.trigger?.Deactivate();
            compiledTrigger?.trigger?.Deconstruct();
            compiledTrigger = null;

            delayTrigger?.Deactivate();
            delayTrigger?.Deconstruct();
            delayTrigger = null;

            cooldownTrigger?.Deactivate();
            cooldownTrigger?.Deconstruct();
            cooldownTrigger = null;

            activeWhileHook?.Dispose();
            activeWhileHook = null;
            activeWhileExprOutput = null;
            activeWhileExpr?.Dispose();
            activeWhileExpr = null;
            activeWhileProp = null; //We don't need to 'kill' them, since they're just search guides. The output that we use are these 'exec' types, and they don't own the outputs, they're just copies..  so these 'search guides' can die w/o causing issues
            activeWhile = null;

            authStatusHook?.Dispose();
            authStatusHook = null; //Kill the hookup
            auth = null;
        }

        public override string ToString()
        {
            return "StandaloneTrigger() - '" + uniqueId + "'";
        }
    }
}
