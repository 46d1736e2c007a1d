/*
 * Exposes an OpContextUser object to Jint scripts, either as a global on an engine or as an export
 * of a module being built.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System.Runtime.CompilerServices;

namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextUser : ObjectInstance
    {
        public OpContextUser(Engine eng) : base(eng)
        {
        }

        public static void InitStatic(Engine e)
        {
            e.SetValue("OpContextUser", new OpContextUser(e));
        }

        /// <summary>
        /// Builds its own instance, so this export and any global set by InitStatic are separate
        /// objects.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("OpContextUser", new OpContextUser(e));
        }
    }
}
