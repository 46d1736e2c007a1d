/*
 * Selects the siblings of another selector's nodes: for each node it takes its parent's children
 * and keeps those a predicate accepts. The live form chains three stages: the inner selector's
 * watcher, a mapper that expands each node into its parent's children, and a filter that applies
 * the predicate. The mapper also watches each parent's children for additions. The returned handle
 * disposes all three stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorSiblingPredicated : ViewSelector
    {
        private readonly ViewSelector view;
        private readonly Func<PropertySetManager, bool>                                                predicate;
        private readonly Func<PropertySetManager, Action, IEnumerable<IDisposable>>                    bindingMapper;

        public ViewSelectorSiblingPredicated(ViewSelector view,
                                             Func<PropertySetManager, bool> predicate,
                                             Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper)
        {
            this.view          = view;
            this.predicate     = predicate;
            this.bindingMapper = bindingMapper;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            var startViews = view.EnumerateCurrentPropertyPaths(src);

            // Null nodes and nodes without a parent contribute nothing. Two start nodes sharing a
            // parent yield that parent's children twice, since nothing removes duplicates.
            return from psm in startViews
                let parent = psm?.Parent
                where parent != null
                from sib in parent.AllChildren.Values
                where predicate(sib)
                select sib;
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            // The inner selector's live dictionary is the source for the mapper stage below.
            var componentWatcher = view.ConstructLiveSelector(src, out var componentWatcherCollection);

            var result = new NotifyDictionaryMapperManyDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(componentWatcherCollection,
                (_, psm) =>
                {
                    var parent = psm?.Parent;
                    // A null node or a node without a parent expands to no siblings rather than
                    // failing.
                    if (parent == null) return Enumerable.Empty<KeyValuePair<PropertyId, PropertySetManager>>();

                    // Siblings are keyed by their AbsoluteId, so the mapped dictionary uses
                    // absolute ids rather than the inner selector's keys.
                    return parent.AllChildren.Values.Select(v => new KeyValuePair<PropertyId, PropertySetManager>(v.AbsoluteId, v));
                },
                (_, psm, hook) => new IDisposable[]
                {
                    psm?.Parent?.AllChildren?.WatchAdditions(hook),
                } );

            // In the live path a null predicate keeps every sibling. bindingMapper, when given,
            // receives each sibling and the hook and returns disposables.
            var finalResult = new NotifyDictionaryFiltererDynamic<PropertyId, PropertySetManager>(result.Result,
                (_, psm) => predicate?.Invoke(psm) ?? true,
                (_, psm, hook) => bindingMapper?.Invoke(psm, hook));

            outCollection = finalResult.Result;
            // Disposing the handle also releases the mapper stage and the inner watcher, so one
            // call tears down the whole chain.
            return finalResult.AlsoDispose(result).AlsoDispose(componentWatcher);
        }
    }
}
