/*
 * Handles operations issued by a script, either posting each one at once or holding them until
 * Commit or Cancel. With autoCommit, each UpdateOp creates a handler, renders locally when
 * allowed, and posts immediately. Otherwise each handler is kept under a unique id, so repeated
 * updates with the same transientUniqueId replace the pending operation instead of adding another.
 * Meanwhile, a pending operation is sent transiently or rendered locally. Commit posts every
 * pending handler and Cancel cancels them; either one ends the Live state, after which all three
 * calls throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint.Native;

namespace Velletra.HoloScript.Runtime.Op
{
	class ScriptOperationsManager
	{
		readonly OpContext ctx;
		readonly ScriptingSystem ss;

		enum ScriptOperationsStateEnum { Live, Cancelled, Committed }
		/// <summary>
		/// Starts Live; Cancel or Commit moves it to a terminal state, so one manager covers one
		/// batch only.
		/// </summary>
		ScriptOperationsStateEnum state = ScriptOperationsStateEnum.Live;
		class OpEntry
		{
			public string uniqueId;
			public string scriptLocation;
			public LiveOpHandler lh;
		}
		/// <summary>
		/// Created on the first update made without autoCommit, and stays null if none happens,
		/// which Cancel and Commit check for.
		/// </summary>
		List<OpEntry> liveOps;
		/// <summary>
		/// Each flag limits its warning to a single message for this manager, however many
		/// operations fail.
		/// </summary>
		bool sentPostWarning = false;
		bool sentTransientWarning = false;

		public ScriptOperationsManager(OpContext ctx, ScriptingSystem ss) => (this.ctx, this.ss) = (ctx, ss);

		public void UpdateOp(Velletra.Comm.Comm.LiveTypes.Operation op, OpOptions options)
		{
			if (state != ScriptOperationsStateEnum.Live)
				throw new InvalidOperationException($"Script Operations not allowed in '{state}' state.");

			var opLive = OpLive.FromOp(op);
			if (opLive == null)
			{
				// Assertion may be appropriate here
				return;
			}

			if (!(ctx.ContextOptions.undoable ?? false))
			{
				// To support undoable context option, useImmediate is required, since that's how undo detection works.
				opLive.ExecMode =
					global::Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.ReadonlyImmediateOp;
			}
			if (ctx.ContextOptions.autoCommit ?? false)
			{
				var handler = ss.LiveOpsSys.Create(opLive);
				// The operation is rendered locally only if the handler permits it and the script
				// did not ask to bypass. Otherwise immediate local handling is switched off, so
				// the change arrives only through the post.
				if (handler.IsOpLocalAllowed(out var localReason) && options?.bypassLocalApplication != true)
					handler.RenderLocallyButDoNotPost();
				else
					handler.SetDoNotUseImmediateLocalHandling();
				handler.SetUseUpPrioritizationForLocalPropertyUpdates(false);

				if (!sentPostWarning && handler.IsOpPostAllowed(out var postReason) != true)
				{
					ss.RuntimeImpl.ContextualMessager.Info($"Script op @{ss.Engine.Debugger?.CurrentLocation?.ToString() ?? ""} cannot be posted. " +
					                                       $"({postReason ?? "That operation may be specifically invalid, such as an edit to a readonly property, " +
					                                       $"or the user may not have permissions to make changes."})");
					sentPostWarning = true;
				}
				handler.PostAndComplete();
			}
			else
			{
				liveOps = liveOps ?? new List<OpEntry>();
				// Without a supplied id, a random 8-character id is used, so the operation almost
				// always gets an entry of its own rather than replacing an earlier one.
				string uniqueid = options?.transientUniqueId ?? Rand.RandomString(8);
				var entry = liveOps.FirstOrDefault(e => e.uniqueId == uniqueid);
				if (entry == null)
				{
					entry = new();
					entry.lh = ss.LiveOpsSys.Create(opLive);
					entry.lh.SetUseUpPrioritizationForLocalPropertyUpdates(false);
					entry.uniqueId = uniqueid;
					entry.scriptLocation = ss.Engine.Debugger?.CurrentLocation?.ToString();
					if (entry.lh.IsOpLocalAllowed(out _) != true || options?.bypassLocalApplication == true)
						entry.lh.SetDoNotUseImmediateLocalHandling();
					liveOps.Add(entry);
				}
				else
				{
					// A matching id keeps the same handler and swaps in the newer operation, so a
					// series of updates is posted as one operation at commit.
					entry.lh.OpBase = opLive;
					entry.scriptLocation = ss.Engine.Debugger?.CurrentLocation?.ToString();
				}

				// Operations that cannot be transient are only held until Commit.
				bool canBeTransient = opLive.CanBeTransientOp();

				if (canBeTransient)
				{
					// An unset sendTransients counts as true.
					bool wantsTransients = ctx.ContextOptions.sendTransients ?? true;

					if (wantsTransients)
					{
						if (!sentTransientWarning && entry.lh.IsOpTransientAllowed(out var reason) != true)
						{
							ss.RuntimeImpl.ContextualMessager.Info($"Script op @{entry.scriptLocation} cannot be sent transiently. " +
							                                       $"({reason ?? "That operation may be specifically invalid, such as an edit to a readonly property, " +
							                                       $"or the user may not have permissions to make changes."})");
							sentTransientWarning = true;
						}

						entry.lh.PostAsTransient();
					}
					else
					{
						if (entry.lh.IsOpLocalAllowed(out var reason) && options?.bypassLocalApplication != true)
							entry.lh.RenderLocallyButDoNotPost(); //Always use local rendering until commit(so it's responsive)
					}
				}
			}
		}

		public void Cancel()
		{
			if (state != ScriptOperationsStateEnum.Live)
				throw new InvalidOperationException($"Script Operations Cancellation not allowed in '{state}' state.");
			state = ScriptOperationsStateEnum.Cancelled;

			if (liveOps != null)
			{
				foreach (var e in liveOps)
					e.lh.Cancel();
				liveOps.Clear();
			}
		}

		public void Commit()
		{
			if (state != ScriptOperationsStateEnum.Live)
				throw new InvalidOperationException($"Script Operations Commit not allowed in '{state}' state.");
			state = ScriptOperationsStateEnum.Committed;

			if (liveOps != null)
			{
				foreach (var op in liveOps)
				{
					// This flag is shared with the autoCommit branch, so a warning already shown
					// there suppresses these.
					if (!sentPostWarning && op.lh.IsOpPostAllowed(out var reason) != true)
					{
						ss.RuntimeImpl.ContextualMessager.Info($"Script op @{op.scriptLocation} cannot be posted. " +
						                                       $"({reason ?? "That operation may be specifically invalid, such as an edit to a readonly property, " +
						                                       $"or the user may not have permissions to make changes."})");
						sentPostWarning = true;
					}

					op.lh.PostAndComplete();
				}

				// The posted handlers are dropped here, and the Committed state rejects any later
				// calls.
				liveOps.Clear();
			}
		}
	}
}
