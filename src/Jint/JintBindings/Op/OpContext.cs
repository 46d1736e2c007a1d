/*
 * Gives scripts an operation context: op() passes each operation to a ScriptOperationsManager
 * built in the constructor, and commit() or cancel() hand the batch back to that manager. The
 * prop, create and user helpers each get this context and the scripting system. Commit is refused
 * for contexts built with allowCommit false, and commit and cancel are both refused when the
 * options ask for autoCommit.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using System;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime.Op
{
    [JsBindObject]
	public partial class OpContext : ObjectInstance, IOpOp
	{
		private readonly OpContextOptions ops;
		private readonly ScriptingSystem ss;
		private readonly ScriptOperationsManager som;

		/// <summary>
		/// Set only in the constructor; when false, commit() throws but cancel() still runs.
		/// </summary>
		private bool allowCommit;


        public OpContextOptions ContextOptions => ops;

		[JsBindProperty]
		public OpContextProperties prop { get; private set; }

        [JsBindProperty]
        public OpContextCreations create { get; private set; }

        [JsBindProperty]
        public OpContextUser user { get; private set; }

        public OpContext(ScriptingSystem ss, OpContextOptions ops, Engine e, bool allowCommit = true)
			: this(e)
		{
			this.ops = ops;
			this.ss = ss;
			som = new ScriptOperationsManager(this, ss);

			prop = new OpContextProperties(this, ss, ss.Engine);
			create = new OpContextCreations(this, ss);
            user = new OpContextUser(this, ss);

            this.allowCommit = allowCommit;
		}

        [JsBindMethod]
		public void op(Operation op, OpOptions options = null)
		{
			// A null options argument becomes a default OpOptions, so the manager never receives
			// null.
			som.UpdateOp(op, options ?? new OpOptions());
		}

        [JsBindMethod]
        public void commit()
		{
			if(!allowCommit)
				throw new System.ApplicationException("Cannot commit() local operations.");

			// ops may be null; comparing the nullable result with true treats null options or a
			// null autoCommit as not autoCommit.
			if( ops?.autoCommit == true)
                throw new System.ApplicationException("Cannot commit() autoCommit operations.");

            som.Commit();
		}

        [JsBindMethod]
		public void cancel()
		{
            // Unlike commit(), cancel() does not check allowCommit.
            if (ops?.autoCommit == true)
                throw new System.ApplicationException("Cannot cancel() autoCommit operations.");

            som.Cancel();
		}
	}
}
