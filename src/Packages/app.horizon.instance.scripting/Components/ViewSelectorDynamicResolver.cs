/*
 * Resolves the property sets that a ViewSelector picks out from a source PropertySetManager and
 * keeps them in a notifying list. The constructor fills that list once. Callers get it only
 * through a read-only interface.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Selectors;
using Jint.Native.Array;
using System.Collections.Generic;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    public class ViewSelectorDynamicResolver
    {
        NotifyList<PropertySetManager> result = new NotifyList<PropertySetManager>();
        private readonly ScriptingSystem sys;

        /// <summary>
        /// Exposed as IReadonlyNotifyList, so consumers can observe the list but cannot change it.
        /// </summary>
        public IReadonlyNotifyList<PropertySetManager> Result => result;

        public ViewSelectorDynamicResolver(ScriptingSystem sys, PropertySetManager src, ViewSelector vs)
        {
            this.sys = sys;

            // The selector's current paths are enumerated once here; nothing shown adds to or
            // removes from the list later.
            result.AddRange(vs.EnumerateCurrentPropertyPaths(src));
        }

        public void Shutdown()
        {

        }
    }
}
