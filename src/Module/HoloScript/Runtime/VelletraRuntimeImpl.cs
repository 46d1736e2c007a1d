/*
 * Exposes an object bound into a Jint JavaScript engine that gives room scripts data, properties,
 * web calls, debug visualizers, operation contexts, script component setup, dialogs and policy
 * checks. A stack of entries, each pairing a live script with a contextual state, decides which
 * script, property container and message sink the calls act on. Hosts push an entry through
 * PushContextState or the ExecuteSafely helpers, and disposing the result pops it again. setup,
 * afterLoad, on and stop peek that stack directly, so they need an entry to be present; Peek
 * throws on an empty stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.Runtime.PV;
using Velletra.HoloScript.Runtime.Web;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.Once;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime
{
	[JsBindObject]
	public partial class VelletraRuntimeImpl : ObjectInstance
	{
		/// <summary>
		/// Scripting system shared by every sub-system and operation context created here.
		/// </summary>
		private readonly ScriptingSystem ss;

		/// <summary>
		/// Every sub-system receives the same scripting system; View reads Data, so it works only
		/// after this constructor has assigned Data.
		/// </summary>
		public VelletraRuntimeImpl(ScriptingSystem ss, Engine eng) : this(eng)
		{
			this.ss = ss;
			Data = new DataSystem(ss, eng);
			RuntimeProperties = new Prop.RuntimeProperties(ss);
			RuntimeWeb = new RuntimeWeb(ss);
			DebugVisualizers = new RuntimeDebugVisualizers(ss, ss.Engine);
		}

		
		// data                                                                                                                          */
		[JsBindProperty(JsName = "data")]
		public DataSystem Data { get; private set; }

		[JsBindProperty(JsName = "view")]
		public ViewSelectorJsFactory View => Data.view;
		


		// prop                                                                                                                          */
		[JsBindProperty(JsName = "prop")]
		public Prop.RuntimeProperties RuntimeProperties { get; private set; }



		// web                                                                                                                           */
		[JsBindProperty(JsName = "web")]
		public RuntimeWeb RuntimeWeb { get; private set; }


		
		// ctx                                                                                                                           */
		[JsBindProperty(JsName = "ctx")]
		public IVelletraRuntimeImplContextualState ContextualState => ContextualStateStack.Count > 0 ? ContextualStateStack.Peek().ContextState : null;



		// debugVisualizers																												 */
		[JsBindProperty(JsName = "debugVisualizers")]
		public RuntimeDebugVisualizers DebugVisualizers { get; private set; }



		/// <summary>
		/// Each read builds a new view over the contextual container, using an auto-commit context
		/// that sends no transients.
		/// </summary>
		[JsBindProperty(JsName = "self")]
		public PropertyView Self => new PropertyView(ContextualPropertyContext, beginAutoCommitOperations(), Engine);

		/// <summary>
		/// Uses default options, and it is the only self view whose context gets true as its last
		/// argument.
		/// </summary>
		[JsBindProperty(JsName = "selftransient")]
		public PropertyView SelfTransient => new PropertyView(ContextualPropertyContext, beginOperations(), Engine);

		/// <summary>
		/// Neither auto-commits nor sends transients; the op context is built with false as its
		/// last argument.
		/// </summary>
		[JsBindProperty(JsName = "selflocal")]
		public PropertyView SelfLocal => new PropertyView(ContextualPropertyContext, beginLocalOperations(), Engine);



		// context                                                                                                                       */
		[JsBindProperty(JsName = "runContext")]
		public DataRunContext ContextualRunContext => ContextualStateStack.Count > 0 ? new DataRunContext(ContextualStateStack.Peek().ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer) : null;

		/// <summary>
		/// Falls back to ss.PropertiesRoot when the stack is empty or the top script has no
		/// originating container.
		/// </summary>
		public Comm.Prop.PropertySetManager ContextualPropertyContext => (ContextualStateStack.Count > 0 ? ContextualStateStack.Peek().ContextScript.ScriptInitiatorContext.OriginatingPropertyContainer : null) ?? ss.PropertiesRoot;

		public ILiveScript ContextualScript => ContextualStateStack.Count > 0 ? ContextualStateStack.Peek().ContextScript : null;

		/// <summary>
		/// With an empty stack, warnings go to ss.DebugMessages instead of a script's own
		/// messaging.
		/// </summary>
		public Base.ProcessSys.MessagesReport ContextualMessager => ContextualStateStack.Count > 0 ? ContextualStateStack.Peek().ContextScript.Messaging : ss.DebugMessages;

		public RuntimeContextStackEntry ContextualContext => ContextualStateStack.Count > 0 ? ContextualStateStack.Peek() : null;

		

		#region Context State Stack

		/// <summary>
		/// Top entry is the current context; nested pushes shadow outer ones until popped.
		/// </summary>
		private Stack<RuntimeContextStackEntry> ContextualStateStack = new Stack<RuntimeContextStackEntry>();
		
		/// <summary>
		/// The returned disposable pops whatever entry is on top, so disposals must happen in
		/// reverse order of pushes or the wrong entry is removed.
		/// </summary>
		public IDisposable PushContextState(IVelletraRuntimeImplContextualState s, ILiveScript scriptContext)
		{
			ContextualStateStack.Push(new RuntimeContextStackEntry
			{
				ContextScript = scriptContext,
				ContextState = s
			});

			return new Base.Core.DelegatedDisposalHelper(() => ContextualStateStack.Pop());
		}

		#endregion

		#region op

		[JsBindMethod]
		public OpContext beginOperations(OpContextOptions ops = null)
		{
			// A null options argument is replaced by a default instance.
			return new OpContext(ss, ops ?? new OpContextOptions(), Engine, true);
		}

		[JsBindMethod]
		public OpContext beginLocalOperations()
		{
			return new OpContext(ss, new OpContextOptions { sendTransients = false }, Engine, false);
		}

		[JsBindMethod]
		public OpContext beginAutoCommitOperations()
		{
			return new OpContext(ss, new OpContextOptions { autoCommit = true, sendTransients = false }, Engine, false);
		}

		[JsBindMethod]
		public CrossRoomOpContext crossSpaceOperations(string targetRoomId)
		{
			return new CrossRoomOpContext(ss, Engine, targetRoomId);
		}

		#endregion

		#region script

		[JsBindMethod]
		public void setup(Func<JsValue> init, Action<JsValue> run, Action<JsValue> shutdown, string uniqueId = null)
		{
			// The id is the script id followed by uniqueId, or by the debugger's current location
			// when none is given. For example, "s1" with "a" gives "s1a"; with no debugger both
			// stay null and the id is just "s1".
			var scriptId = ContextualStateStack.Peek().ContextScript.UniqueScriptId;
		
			uniqueId ??= ss.Engine.Debugger?.CurrentLocation?.ToStringShort();
			string setupUniqueId = scriptId + uniqueId;
			// setup always runs the duplicate check, so a repeated id gets a numbered suffix.
			var projectUniqueSetupId = TestForUniqueUniqueId(setupUniqueId);
			
			ContextualStateStack.Peek().ContextScript.BeginScriptComponent(new SetupLiveShutdownScriptExec(ss, projectUniqueSetupId, init, run, shutdown));
		}

		[JsBindMethod]
		public void afterLoad(Action run)
		{
			ContextualStateStack.Peek().ContextScript.BeginScriptComponent(new AfterLoadScriptExec(ss, run));
		}

		[JsBindMethod]
		public TriggerContext on(StandaloneTriggerOptions ops = null, string uniqueId = null)
		{
			var scriptId = ContextualStateStack.Peek().ContextScript.UniqueScriptId;

			uniqueId ??= ss.Engine.Debugger?.CurrentLocation?.ToStringShort();
			string setupUniqueId = scriptId + uniqueId;

			// Stopping matches first means the uniqueness check below no longer finds them, so the
			// replacement keeps the plain id.
			if (ops?.replaceExisting == true)
			{
				DoStop(setupUniqueId);
			}
			
			var projectUniqueSetupId = setupUniqueId;
			
			// Synced defaults to true when ops or synced is null; unsynced triggers keep the raw
			// id even if it is duplicated.
			if (ops?.synced ?? true)
				projectUniqueSetupId = TestForUniqueUniqueId(setupUniqueId);
            
			var sce = new StandaloneTriggerScriptExec(ss, projectUniqueSetupId, ops);
			ContextualStateStack.Peek().ContextScript.BeginScriptComponent(sce);
			return sce.ConstructTriggerContext();
		}

		[JsBindMethod]
		public void stop(string uniqueId)
		{
			// Uses no debugger fallback, so the caller must pass the same uniqueId, including any
			// "-N" suffix, that the component ended up with.
			string setupUniqueId = ContextualStateStack.Peek().ContextScript.UniqueScriptId + uniqueId;
			DoStop(setupUniqueId);
		}

		private void DoStop(string uniqueSetupId)
		{
			// Iterates a snapshot, so shutting components down during the loop does not change the
			// sequence being enumerated; every match is stopped, not just the first.
			foreach (var script in ContextualStateStack.Peek().ContextScript.LiveComponents.ToList())
			{
				if (script is IScriptLiveComponentUniqueIdSynced ssc && ssc.UniqueId == uniqueSetupId)
				{
					ContextualStateStack.Peek().ContextScript.ShutdownScriptComponent(ssc);
				}
			}
		}
		
		/// <summary>
		/// Returns the id unchanged unless a live synced component already uses it; in that case it
		/// warns and returns a suffixed id.
		/// </summary>
		private string TestForUniqueUniqueId(string newUniqueId)
		{
			foreach (var script in ContextualStateStack.Peek().ContextScript.LiveComponents)
			{
				if (script is IScriptLiveComponentUniqueIdSynced ssc && ssc.UniqueId == newUniqueId)
				{
					ContextualMessager.Warning("Synced script component has a non-unique uniqueid '" + newUniqueId +
						"'. If this id was not assigned by script, then your script is likely setting up synced script components in a loop. In this case you will need to provide a unique uniqueId to the .setup or .on functions for this component to function properly.");
					
					return BuildUniqueUniqueId(newUniqueId);
				}
			}
			
            return newUniqueId;
		}

		/// <summary>
		/// Counts components whose id starts with the id plus "-" and appends count+1. With "s1a"
		/// and "s1a-1" live, the count is 1, giving "s1a-2".
		/// </summary>
		private string BuildUniqueUniqueId(string newUniqueId)
		{
			var suffixed = newUniqueId + "-";
			var count = ContextualStateStack.Peek().ContextScript.LiveComponents.Count(c => c is IScriptLiveComponentUniqueIdSynced ssc && ssc.UniqueId.StartsWith(suffixed));
			return $"{suffixed}{count + 1}";
		}

		#endregion

		#region env

		[JsBindMethod]
		public void openSystemLink(string uri)
		{
			// Does nothing when the environment has no link follower; userJoinSpace behaves the
			// same way.
			ss.ScriptEnvironment.LinkFollower?.OpenSystemUrl(uri);
		}

		[JsBindMethod]
		public void userJoinSpace(string roomId, string prompt = null)
		{
			ss.ScriptEnvironment.LinkFollower?.ChangeOpenedSpace(roomId, prompt);
		}

		[JsBindMethod]
		public void presentOkDialog(string msg, string title, Action onConfirm)
		{
			// The script is captured now because the stack will hold something else when the
			// dialog callback fires.
			var ls = ContextualScript;
			ss.ScriptEnvironment.UiConnector?.PresentOkDialog(msg, title, () => ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualState
			{
				allowSetupFunctions = false,
				allowStartStateMachine = false,
			}, ls, () => onConfirm?.Invoke(), () => "presentOkDialog:onConfirm"));
		}

		[JsBindMethod]
		public void presentYesNoDialog(string msg, string title, string confirm, string deny, Action onConfirm, Action onDeny)
		{
			var liveScript = ContextualScript;
			// Each button gets its own state instance and label, so logged errors name which
			// callback failed.
			this.ss.ScriptEnvironment.UiConnector?.PresentYesNoDialog(msg, title, confirm, deny, () => ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualState
			{
				allowSetupFunctions = false,
				allowStartStateMachine = false,
			}, liveScript, () => onConfirm?.Invoke(), () => "presentYesNoDialog:onConfirm"), () => ExecuteSafelyAndSquashExceptions(new VelletraRuntimeImplContextualState
			{
				allowSetupFunctions = false,
				allowStartStateMachine = false,
			}, liveScript, () => onDeny?.Invoke(), () => "presentYesNoDialog:onDeny"));
		}

		#endregion

		#region evals
		
		[JsBindMethod]
		public JsValue exprEval(string expression, PropertyId relativeTo = null)
		{
			try
			{
				// The script is read before this push, so the entry keeps the outer script but
				// swaps in a do-nothing state; finally pops it even if evaluation throws.
				ContextualStateStack.Push(new RuntimeContextStackEntry {
					ContextScript = ContextualScript, ContextState = new VelletraRuntimeImplContextualStateNothing() });
                
				// With relativeTo given, evaluation is rooted at the container found from the
				// contextual one, not at the contextual container itself.
				var eval = new AnyValueExpressionEvaluator(ss, expression, relativeTo == null ? ContextualPropertyContext : ContextualPropertyContext.SearchForContainer(relativeTo));
				return eval.Calculate();
			}
			finally
			{
				ContextualStateStack.Pop();
			}
		}

		[JsBindMethod]
		public JsValue policyEval(string action)
		{
			try
			{
				ContextualStateStack.Push(new RuntimeContextStackEntry { ContextScript = ContextualScript, ContextState = new VelletraRuntimeImplContextualStateNothing() });

				// Without a local user the result is false; the return still passes through
				// finally, so the entry is popped.
				if (ss.UsersInfo.LocalCommUser.Value == null)
					return false;

				// Roles are gathered from two contexts: the fixed "client" context and the current
				// session id.
				var roles = ss.ScriptEnvironment.RolesMaintainer.GetRolesForContext(ss.UsersInfo.LocalCommUser.Value.Id, "client");
				var sessionRoles = ss.ScriptEnvironment.RolesMaintainer.GetRolesForContext(ss.UsersInfo.LocalCommUser.Value.Id, ss.Comm.SessionId);

				var ctx = new PolicyContext(roles, sessionRoles);
				return ss.ScriptEnvironment.PolicyEvaluator.ResolveAction(action, ctx);
			}
			finally
			{
				ContextualStateStack.Pop();
			}
		}

		[JsBindMethod]
		public JsValue contentPolicyEval(string action, string contentId)
		{
			try
			{
				ContextualStateStack.Push(new RuntimeContextStackEntry { ContextScript = ContextualScript, ContextState = new VelletraRuntimeImplContextualStateNothing() });

				if (ss.UsersInfo.LocalCommUser.Value == null)
					return false;
				
				var roles = ss.ScriptEnvironment.RolesMaintainer.GetRolesForContext(ss.UsersInfo.LocalCommUser.Value.Id, "client");
				var sessionRoles = ss.ScriptEnvironment.RolesMaintainer.GetRolesForContext(ss.UsersInfo.LocalCommUser.Value.Id, ss.Comm.SessionId);
				
				// Same role lookup as policyEval, with the content id added so the evaluator can
				// apply content-specific rules.
				var ctx = new PolicyContext(roles, sessionRoles)
                {
					ContentContext = new PolicyEvalContentContext{ ContentId = contentId }
                };
				return ss.ScriptEnvironment.PolicyEvaluator.ResolveAction(action, ctx);
			}
			finally
			{
				ContextualStateStack.Pop();
			}
		}

		#endregion

		
		#region safety

		/// <summary>
		/// Adapts the action to a Func so it can reuse ExecuteSafely; any exception is dropped
		/// after ExecuteSafelyWithYield has logged it.
		/// </summary>
		public void ExecuteSafelyAndSquashExceptions(IVelletraRuntimeImplContextualState s, ILiveScript scriptContext, Action dothis, Func<string> duringWhat)
		{
			try
			{
				ExecuteSafely(s, scriptContext, () =>
				{
					dothis();
					return true;
				}, duringWhat);
			}
			catch (Exception)
			{
				// ignored
			}
		}

		/// <summary>
		/// On failure this returns default(T), so callers cannot tell a failure from a real default
		/// result.
		/// </summary>
		public T ExecuteSafelyWithYieldAndSquashExceptions<T>(IVelletraRuntimeImplContextualState s, ILiveScript scriptContext, Func<T> dothis, Func<string> duringWhat)
		{
			try
			{
				return ExecuteSafelyWithYield(s, scriptContext, dothis, duringWhat);
			}
			catch (Exception)
			{
				return default;
			}
		}

		/// <summary>
		/// Only forwards to ExecuteSafelyWithYield; exceptions are logged there and then still
		/// propagate to the caller.
		/// </summary>
		public T ExecuteSafely<T>(IVelletraRuntimeImplContextualState s, ILiveScript scriptContext, Func<T> dothis, Func<string> duringWhat)
		{
			return ExecuteSafelyWithYield(s, scriptContext, () => dothis(), duringWhat);
		}

		/// <summary>
		/// The entry stays pushed while logging, so the warning goes to the messager of the script
		/// that failed. duringWhat is invoked only when an error occurs.
		/// </summary>
		public T ExecuteSafelyWithYield<T>(IVelletraRuntimeImplContextualState s, ILiveScript scriptContext, Func<T> dothis, Func<string> duringWhat)
		{
			using (PushContextState(s, scriptContext))
			{
				try
				{
					return dothis();
				}
				catch (JavaScriptException cse)
				{
					// JavaScript errors are caught first so the log includes the script's own
					// stack trace; other exceptions log only their message.
					ss.RuntimeImpl.ContextualMessager.Warning($"Holoscript Error from {duringWhat()}: {cse.Error} @ {cse.JavaScriptStackTrace}");
					throw;
				}
				catch (Exception e)
				{
					ss.RuntimeImpl.ContextualMessager.Warning($"Error thrown during {duringWhat()}: {e.Message}");
					throw;
				}
			}
		}
		#endregion
	}
}
