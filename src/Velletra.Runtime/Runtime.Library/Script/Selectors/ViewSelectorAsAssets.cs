/*
 * Wraps another selector and keeps only the containers whose path type is "asset", in both its
 * one-off sequence and its live dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Runtime.Selectors {
    public class ViewSelectorAsAssets : ViewSelector {
        ViewSelector view;
        public ViewSelectorAsAssets(ViewSelector view) {
            this.view = view;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src) {
            return view.EnumerateCurrentPropertyPaths(src).Where(psm => psm.GetPropPathType() == "asset");
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection) {
            var viewResultsDisposable = view.ConstructLiveSelector(src, out var baseCollection);
            // Entries are kept when their path type is "asset"; for each entry the hook is passed
            // to HookPropPathType, and the filterer holds the returned disposable.
            var filterable = new NotifyDictionaryFiltererDynamic<PropertyId, PropertySetManager>(baseCollection, (pid, psm) => psm.GetPropPathType() == "asset", (pid, psm, hook) => new IDisposable[] {
                psm.HookPropPathType(hook)
            });

            outCollection = filterable.Result;
            // Disposing the result also disposes the wrapped selector's disposable.
            return filterable.AlsoDispose(viewResultsDisposable);
        }
    }
}
