/*
 * Collects operations for another room into a local OperationCollection and posts them to the room
 * journal over REST when commit() is called. The prop helper resolves property ids through this
 * object, which accepts only absolute ids. There is no contextual property set, so
 * ContextualPropertyContext returns null.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.HoloScript.RoomScriptingSystem;
using System;
using Google.Protobuf;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime.Op
{
	
	[JsBindObject]
	public partial class CrossRoomOpContext : ObjectInstance, IOpOp, IContextualPropertyAccessor
	{
		private readonly ScriptingSystem ss;
		private readonly string targetRoomId;


		private OperationCollection oc;

		public Velletra.Comm.Prop.PropertySetManager ContextualPropertyContext => null;

		[JsBindProperty]
		public OpContextProperties prop { get; private set; }


		public CrossRoomOpContext(ScriptingSystem ss, Engine e, string targetRoomId)
			: this(e)
		{
			this.ss = ss;
			this.targetRoomId = targetRoomId;
			oc = new OperationCollection();
			// Passing this as the accessor makes property ids go through ResolvePropertyId.
			prop = new OpContextProperties(this, this, ss.Engine);
		}

		[JsBindMethod]
		public void op(Operation op, OpOptions options = null)
		{
			// The options argument is ignored; operations are kept in call order.
			oc.Operations.Add(op);
		}

		[JsBindMethod]
		public void commit()
		{
			// An empty batch returns without creating a client or sending a request.
			if (oc == null || oc.Operations.Count <= 0)
				return;

			// The batch is swapped for a new one before posting, so operations added after
			// commit() go into the next batch.
			var ocClosure = oc;
			oc = new OperationCollection();

			var rdc = new RestRoomDataCommunicationV2(ss.Comm.ServerEndpoint, ss.ScriptEnvironment.NetworkRequestImpl);


			// run it on a new thread
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					// The post runs on a pool thread, so commit() returns before it finishes.
					await rdc.PostRoomJournalOperationCollectionAsync(targetRoomId, ocClosure);
				}
				catch (Exception ex)
				{
					// Failures are reported through the messager and are not rethrown to the
					// script.
					ss.RuntimeImpl.ContextualMessager.Error("Failure to post cross room ops: " + ex.Message, ex);
				}
			});
		}

		[JsBindMethod]
		public void cancel()
		{
			oc.Operations.Clear();
		}

		public Velletra.Comm.Prop.PropertyId ResolvePropertyId(Velletra.Comm.Prop.PropertyId pid)
		{
			// Relative ids throw, since this context has no base for resolving them.
			if (!pid.IsAbsolute)
				throw new ArgumentException($"CrossRoom Operations must use absolute id paths only. ({pid} is not absolute)");
			return pid;
		}
	}
}
