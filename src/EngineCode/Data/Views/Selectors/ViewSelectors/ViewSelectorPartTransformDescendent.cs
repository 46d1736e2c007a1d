/*
 * Selects the parts that sit below the inner selector's results in the transform hierarchy,
 * narrowed by an optional id, name test and part type. A one-off query walks the inner results and
 * filters their descendents. A live version wraps the inner selector's live collection in
 * notifying dictionaries, and hooks keep it current. When an id is given, the single container
 * with that id is checked against each inner result. Otherwise every descendent is collected and
 * then filtered in a second stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;

using static Velletra.Base.Collections.Enumerate;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorPartTransformDescendent : ViewSelector
    {
        /// <summary>
        /// Inner selector whose results are the ancestors the descendents are searched under.
        /// </summary>
        private readonly ViewSelector view;
        /// <summary>
        /// Each filter below is optional: a null value means it does not narrow the result.
        /// </summary>
        public readonly Func<string, bool> byName;
        public readonly string byType;
        public readonly string byId;

        public ViewSelectorPartTransformDescendent(ViewSelector view, Func<string, bool> byName = null, string byId = null, string byType = null)
        {
            this.view = view;
            this.byName = byName;
            this.byId   = byId;
            this.byType = byType;
        }

        /// <summary>
        /// Each With method returns a new selector with one filter replaced, so the current
        /// instance stays unchanged and can be shared.
        /// </summary>
        public ViewSelectorPartTransformDescendent WithByName(Func<string, bool> name)         => new ViewSelectorPartTransformDescendent(view, name, byId, byType);
        public ViewSelectorPartTransformDescendent WithById(string id)                         => new ViewSelectorPartTransformDescendent(view, byName, id, byType);
        public ViewSelectorPartTransformDescendent WithByType(string type)                     => new ViewSelectorPartTransformDescendent(view, byName, byId, type);

        /// <summary>
        /// With byId set, each inner result gives at most one match: the container with that id
        /// under its object root, kept only if it is a transform descendent and passes the name and
        /// type tests. Without byId, all matching transform descendents are returned.
        /// </summary>
        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            return
                from psm in view.EnumerateCurrentPropertyPaths(src)
                from result in byId != null
                    ? from b in Single(psm.FindObjectRoot().GetContainer(byId))
                      where b.IsViewATransformDescendentOf(psm)               // is transform descendent
                      where byName is null || byName(b.GetName())             // by name  - optional
                      where byType is null || byType == b.GetPartType()       // by type  - optional
                      select b
                    : psm.FindTransformDescendents(desc =>
                        (byName is null || byName(desc.GetName()))             // by name  - optional
                     && (byType is null || byType == desc.GetPartType()))      // by type  - optional
                select result;

            // NOTE: we search for descendents by transform parentage.  descendents from any entity will be included in the results regardless of entity ownership
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            // The inner watcher feeds the collection built below and is disposed together with it
            // through AlsoDispose.
            var componentWatcher = view.ConstructLiveSelector(src, out var componentWatcherCollection);

            if (byId != null)
            {
                var result = new NotifyDictionaryMapperDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
                    componentWatcherCollection,
                    (pid, psm) =>
                    {
                        // The id is resolved under the object root of each inner result, so the
                        // same id can name a different container for each root.
                        var b = psm.FindObjectRoot().GetContainer(byId);
                        if (!b.IsViewATransformDescendentOf(psm))       return null;    // is transform descendent
                        if (byName != null && !byName(b.GetName()))     return null;    // by name  - optional
                        if (byType != null && byType != b.GetPartType()) return null;    // by type  - optional
                        // Entries are keyed by the match's absolute id, not by the inner result's
                        // key.
                        return new KeyValuePair<PropertyId, PropertySetManager>(b.AbsoluteId, b);
                    },
                    (pid, psm, hook) => new IDisposable[]
                    {
                        psm.FindObjectRoot().GetContainer(byId).HookProp("parent", hook),    // if parent changes
                        // NOTE: if parent changes, the object itself may no longer be a valid transform descendent

                        byName != null ? psm.FindObjectRoot().GetContainer(byId).HookName(hook): null,    // if byName  (whereIs) changes
                        byType != null ? psm.FindObjectRoot().GetContainer(byId).HookPartType(hook): null,    // if byType  (whereType) changes
                    });

                // The returned handle disposes both the mapper and the inner watcher.
                outCollection = result.Result;
                return result.AlsoDispose(componentWatcher);
            }
            else
            {
                // This stage collects every transform descendent without filtering, so the name
                // and type tests below can be re-run on a name or type change without searching
                // the hierarchy again.
                var result = new NotifyDictionaryMapperManyDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
                    componentWatcherCollection,
                    (pid, psm) =>
                        from b in psm.FindTransformDescendents(null)
                        select new KeyValuePair<PropertyId, PropertySetManager>(b.AbsoluteId, b),
                    (pid, psm, hook) => new IDisposable[]
                    {
                        psm.FindObjectRoot()?.AllChildren?.WatchAdditions(hook),    // if objects are added
                    }.Concat(
                        from b in psm.FindTransformDescendents(null)
                        select b.HookProp("parent", hook)                           // if a descendent is reparented
                    ).ToArray());

                // The filter hooks each collected part's name and part type, so a rename or type
                // change re-runs the test for that part alone.
                var finalResult = new NotifyDictionaryFiltererDynamic<PropertyId, PropertySetManager>(result.Result,
                    (pid, psm) => 
                           (byName is null || byName(psm.GetName()))            // by name  - optional
                        && (byType is null || byType == psm.GetPartType()),     // by type  - optional
                    (pid, psm, hook) => new IDisposable[]
                    {
                        psm.HookProp("name", hook),   // if byName  (whereIs) changes
                        psm.HookPartType(hook),       // if byType  (whereType) changes
                    });

                outCollection = finalResult.Result;
                // Disposal runs through the filter, the mapper and the inner watcher, so no stage
                // keeps hooks after the handle is disposed.
                return finalResult.AlsoDispose(result).AlsoDispose(componentWatcher);
            }
        }
    }
}
