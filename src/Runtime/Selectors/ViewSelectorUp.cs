/*
 * Wraps another selector and yields the parents of whatever it selects, both as a one-shot
 * enumeration and as a live dictionary built by mapping the inner selector's live collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.Base.Core;
using Velletra.Base.Collections;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorUp : ViewSelector
    {
        private ViewSelector view;
        public ViewSelectorUp(ViewSelector view)
        {
            this.view = view;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            // Distinct collapses siblings: if the inner selector yields two children of one
            // parent, that parent is returned once.
            return view.EnumerateCurrentPropertyPaths(src).Select(psm => psm.Parent).Distinct();
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            var parent = view.ConstructLiveSelector(src, out var child);

            // Each child entry is re-keyed to its parent's AbsoluteId, so children sharing a
            // parent map to the same key; the third delegate sets up no per-entry subscriptions.
            var up = new NotifyDictionaryMapperDynamic<PropertyId,PropertyId,PropertySetManager,PropertySetManager>(child, 
            (pid, psm) => (new KeyValuePair<PropertyId, PropertySetManager>(psm.Parent.AbsoluteId, psm.Parent)),
            (pid, psm, hook) => Array.Empty<IDisposable>());

            outCollection = up.Result;
            // The inner live selector's disposable is passed to AlsoDispose on the mapper rather
            // than returned directly, so the caller disposes only the returned value.
            return up.AlsoDispose(parent);
        }
    }
}
