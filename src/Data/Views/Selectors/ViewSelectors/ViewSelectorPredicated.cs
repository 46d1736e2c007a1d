/*
 * Narrows another selector's results to the nodes a predicate accepts. It does this both as a
 * one-time enumeration and as a live dictionary layered on the inner selector's live dictionary.
 * The returned handle disposes the filter together with the inner watcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;

using static Velletra.Base.Collections.Enumerate;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorPredicated : ViewSelector
    {
        private readonly ViewSelector component;
        private readonly Func<PropertySetManager, bool> viewPredicate;
        private readonly Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper;

        public ViewSelectorPredicated(ViewSelector component, Func<PropertySetManager, bool> viewPredicate, Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper)
        {
            this.component = component;
            this.viewPredicate = viewPredicate;
            this.bindingMapper = bindingMapper;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
            => component.EnumerateCurrentPropertyPaths(src).Where(viewPredicate);

        /// <summary>
        /// The inner live selector is built first because its dictionary is the source the filter
        /// wraps. AlsoDispose ties the inner watcher's lifetime to the returned handle.
        /// </summary>
        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            var componentWatcher = component.ConstructLiveSelector(src, out var componentWatcherCollection);

            // The optional bindingMapper receives each node with the filter's hook callback and
            // returns disposables tied to that hook. When bindingMapper is null, no bindings are
            // produced.
            var result = new NotifyDictionaryTranslatorAndFiltererDynamic<PropertyId, PropertySetManager, PropertySetManager>(componentWatcherCollection,
                (pid, psm) =>
                {
                    // Returning null drops the entry from the output. Accepted nodes pass through
                    // unchanged under the same key.
                    if (!viewPredicate(psm)) return null;
                    return psm;
                },
                (pid, psm, hook) => bindingMapper?.Invoke(psm, hook));

            outCollection = result.Result;
            return result.AlsoDispose(componentWatcher);
        }
    }
}
