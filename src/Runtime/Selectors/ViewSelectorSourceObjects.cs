/*
 * Selects root object containers under the objects container, matching an optional id, a name
 * predicate, an exact object type and a custom filter. EnumerateCurrentPropertyPaths gives the
 * objects that match at the moment of the call. ConstructLiveSelector gives a notifying dictionary
 * that re-applies the same criteria as objects and their watched properties change. The With*
 * methods each return a fresh selector with one criterion replaced.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.Base.Core;
using Velletra.Base.Collections;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorSourceObjects : ViewSelector
    {
        /// <summary>
        /// Id of one child of the objects container; when it is set, both selection paths look only
        /// at that child.
        /// </summary>
        private string byId;
        private Func<string, bool> byName;
        /// <summary>
        /// Compared for exact equality with the object type; the snapshot path reads "objecttype"
        /// directly, while the live path uses GetObjectType.
        /// </summary>
        private string byType;
        private Func<PropertySetManager, bool> byFilter;
        /// <summary>
        /// Gives the subscriptions whose firing should make byFilter run again; it is consulted
        /// only when byFilter is also set.
        /// </summary>
        private Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper;

        public ViewSelectorSourceObjects(string byId = null, Func<string,bool> byName = null, string byType = null, Func<PropertySetManager,bool> filter = null, Func<PropertySetManager,Action,IEnumerable<IDisposable>> bindingMapper = null)
        {
            this.byId = byId;
            this.byName = byName;
            this.byType = byType;
            this.byFilter = filter;
            this.bindingMapper = bindingMapper;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            var all = src.SearchForContainer(JournalInterop.PropertyDefs.ObjectsContainer);

            if (byId != null)
            {
                var container = all.SearchForContainer(new PropertyId(byId));

                // A container counts as an object only if it carries a
                // RootObjectPropertyContainerContext, so an id naming some other child yields
                // nothing.
                if (container.HasContextOfType<Velletra.Comm.Prop.ContainerContext.RootObjectPropertyContainerContext>()
                    && (byName == null || byName(container.GetName()))
                    && (byType == null || byType == container.GetStringOf(new PropertyId("objecttype")))
                    && (byFilter == null || byFilter(container)))
                {
                    yield return container;
                }

                // In id mode this stops after at most one result and never scans the whole
                // collection.
                yield break;
            }
            else
            {
                // Each criterion is skipped when null; for example, with only byType "lamp" set,
                // every object whose "objecttype" equals "lamp" is yielded.
                foreach (var a in src.AllObjects())
                {
                    if (byName == null || byName(a.GetName()))
                    {
                        if (byType == null || byType == a.GetStringOf(new PropertyId("objecttype")))
                        {
                            if (byFilter == null || byFilter(a)) { yield return a; }
                        }
                    }
                }
            }
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out Velletra.Base.Settings.IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            var baseCont = src.SearchForContainer(JournalInterop.PropertyDefs.ObjectsContainer);
            if (byId != null)
            {
                // Restricts the tracked subtree to the single object named by byId.
                baseCont = baseCont.GetContainer(byId);
            }
            // Tracks RootObjectPropertyContainerContext entries and hands back their dictionary
            // through realDictNoFilter; the returned handle ends that tracking.
            var tracking = baseCont.ContextTracking.RequestTracking<Velletra.Comm.Prop.ContainerContext.RootObjectPropertyContainerContext>(out var realDictNoFilter);

            // The translator maps each tracked entry to its container, or to null as soon as one
            // set criterion rejects it.
            var realDictFilt = new NotifyDictionaryTranslatorAndFiltererDynamic<PropertyId, TrackerEntry<Comm.Prop.ContainerContext.RootObjectPropertyContainerContext>, PropertySetManager>(realDictNoFilter.Contexts,
            (pid, cont) =>
            {
                if (byName != null && !byName(cont.container.GetName()))
                {
                    return null;
                }
                if (byType != null && byType != cont.container.GetObjectType())
                {
                    return null;
                }
                if (byFilter != null && !byFilter(cont.container))
                {
                    return null;
                }
                return cont.container;
            },
            (pid, cont, hook) => 
            {
                return
                    ((byName != null) ? cont.container.HookName(hook) : null)
                .And((byType != null) ? cont.container.HookObjectType(hook) : null)
                .And((byFilter != null && bindingMapper != null) ? bindingMapper(cont.container, hook) : null);
            });

            outCollection = realDictFilt.Result;

            // The caller gets one disposable that tears down both the filtered dictionary and the
            // underlying tracking.
            return realDictFilt.AlsoDispose(tracking);
        }

        public ViewSelectorSourceObjects WithByName(Func<string,bool> name)
        {
            return new ViewSelectorSourceObjects(byId, name, byType, byFilter, bindingMapper);
        }

        public ViewSelectorSourceObjects WithById(string id)
        {
            return new ViewSelectorSourceObjects(id, byName, byType, byFilter, bindingMapper);
        }

        public ViewSelectorSourceObjects WithByType(string type)
        {
            return new ViewSelectorSourceObjects(byId, byName, type, byFilter, bindingMapper);
        }

        /// <summary>
        /// The filter and the mapper are swapped as a pair, since the mapper must cover the data
        /// that this filter reads.
        /// </summary>
        public ViewSelectorSourceObjects WithFilter(Func<PropertySetManager,bool> filt, Func<PropertySetManager,Action,IEnumerable<IDisposable>> bindingMapper)
        {
            return new ViewSelectorSourceObjects(byId, byName, byType, filt, bindingMapper);
        }
    }
}
