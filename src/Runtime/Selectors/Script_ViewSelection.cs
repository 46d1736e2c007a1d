/*
 * Selects PropertySetManager members reachable from a source in two ways: as a one-off snapshot
 * enumeration, or as a live notifying dictionary keyed by PropertyId. An aggregate selector unions
 * several selectors. A wrapper keeps only members whose path type is "object". Each live selector
 * returns an IDisposable, and AlsoDispose chains the handles of the inner selectors onto it, so a
 * caller holds a single handle for the whole tree of selectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Base for selectors that answer over the same src both as a snapshot
    /// (EnumerateCurrentPropertyPaths) and as a live dictionary (ConstructLiveSelector).
    /// </summary>
    public abstract class ViewSelector
    {
        // Instantaneously find PropertySetManager Collections
        public abstract IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src);

        // Find Members that satisfy this view; and keep watch for any new changes
        public abstract IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection);
    }

    public class ViewSelectorAggregate : ViewSelector
    {
        /// <summary>
        /// Kept by reference rather than copied, so later changes to the caller's list show up in
        /// later calls.
        /// </summary>
        private readonly List<ViewSelector> components;

        public ViewSelectorAggregate(List<ViewSelector> components)
        {
            this.components = components;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            // Concatenates each component's results in component order and drops repeats using
            // PropertySetManager's default equality, so a member found by two components appears
            // once; with no components the result is empty.
            return components
                .SelectMany(c => c.EnumerateCurrentPropertyPaths(src))
                .Distinct();
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            // The two lists are filled in step, so disposables[i] and innerC[i] come from the same
            // component.
            var disposables = new List<IDisposable>();
            var innerC = new List<IReadonlyNotifyDictionary<PropertyId, PropertySetManager>>();

            foreach (var c in components)
            {
                disposables.Add(
                    c.ConstructLiveSelector(src, out var cc));
                innerC.Add(cc);
            }

            // The live dictionaries of all components are merged by the combiner, and only its
            // Result is handed to the caller.
            var newC = new NotifyDictionaryCombiner<PropertyId, PropertySetManager>(innerC.ToArray());
            outCollection = newC.Result;

            // Component handles are chained onto the combiner's handle, so the caller disposes one
            // object for the whole aggregate.
            return newC.AlsoDispose(disposables);
        }
    }

    public class ViewSelectorAsObjects : ViewSelector
    {
        private readonly ViewSelector view;

        public ViewSelectorAsObjects(ViewSelector view)
        {
            this.view = view;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            // Snapshot check: GetPropPathType is read once per member, at enumeration time.
            return view
                .EnumerateCurrentPropertyPaths(src)
                .Where(psm => psm.GetPropPathType() == "object");
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            var viewD = view.ConstructLiveSelector(src, out var inner);

            // The predicate repeats the snapshot test, and the third argument hooks
            // HookPropPathType for each member, so a member whose path type changes later can be
            // re-evaluated against the filter.
            var selector = new NotifyDictionaryFiltererDynamic<PropertyId, PropertySetManager>(inner,
                (pid, psm) =>
                    psm.GetPropPathType() == "object",
                (pid, psm, hook) => new[]
                {
                    psm.HookPropPathType(hook)
                });

            outCollection = selector.Result;

            // The inner selector's handle is chained onto the filter's handle so both are released
            // together.
            return selector.AlsoDispose(viewD);
        }
    }
}
