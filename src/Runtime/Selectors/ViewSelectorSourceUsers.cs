/*
 * Selects user containers under the users globals container by connection id, user id, a name
 * predicate and a custom filter. EnumerateCurrentPropertyPaths returns the users that match at
 * call time, either the single child named by the connection id or every child whose path type is
 * "user". ConstructLiveSelector keeps a notifying dictionary of matching users that is
 * re-evaluated when the hooked name, "userId" or filter inputs change. The With* methods create
 * modified copies and leave the original untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.Base.Core;
using Velletra.Base.Collections;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorSourceUsers : ViewSelector
    {
        /// <summary>
        /// The key of one child of the users globals container; when set, selection is limited to
        /// that child.
        /// </summary>
        private string byConnectionId;
        private Func<string, bool> byName;
        /// <summary>
        /// Compared for exact equality with the user's "userId" property; it is separate from the
        /// connection id that keys the container.
        /// </summary>
        private string byUserId;
        private Func<PropertySetManager, bool> byFilter;
        /// <summary>
        /// Supplies the subscriptions that make the live path re-run byFilter; it is used only
        /// together with byFilter.
        /// </summary>
        private Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper;

        /// <summary>
        /// The parameter order (connection id, user id, name) differs from the field order, and the
        /// With* methods below pass their arguments in this parameter order.
        /// </summary>
        public ViewSelectorSourceUsers(string byConnectionId = null, string byUserId = null, Func<string,bool> byName = null, Func<PropertySetManager,bool> byFilter = null, Func<PropertySetManager,Action,IEnumerable<IDisposable>> bindingMapper = null)
        {
            this.byConnectionId = byConnectionId;
            this.byName = byName;
            this.byUserId = byUserId;
            this.byFilter = byFilter;
            this.bindingMapper = bindingMapper;
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            var all = src.SearchForContainer(JournalInterop.PropertyDefs.UsersGlobals);

            if (byConnectionId != null)
            {
                var container = all.SearchForContainer(new PropertyId(byConnectionId));

                // The child found under the connection id must have path type "user", otherwise
                // nothing is yielded.
                if (container.GetPropPathType() == "user"
                    && (byName == null || byName(container.GetName()))
                    && (byUserId == null || byUserId == container.GetStringOf(new PropertyId("userId")))
                    && (byFilter == null || byFilter(container)))
                {
                    yield return container;
                }

                // Ends enumeration after the single candidate in connection-id mode.
                yield break;
            }
            else
            {
                // The users container can hold children that are not users, so only children with
                // path type "user" are scanned.
                foreach (var a in all.AllChildren.Where(c => c.Value.GetPropPathType() == "user"))
                {
                    if (byName == null || byName(a.Value.GetName()))
                    {
                        // Example: with byUserId "u42", a user whose "userId" is "u7" is skipped
                        // even if its name matches.
                        if (byUserId == null || byUserId == a.Value.GetStringOf(new PropertyId("userId")))
                        {
                            if (byFilter == null || byFilter(a.Value)) { yield return a.Value; }
                        }
                    }
                }
            }
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out Velletra.Base.Settings.IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
        {
            var baseCont = src.SearchForContainer(JournalInterop.PropertyDefs.UsersGlobals);
            if (byConnectionId != null)
            {
                // Tracking is then requested on that one connection's container instead of on the
                // whole users container.
                baseCont = baseCont.GetContainer(byConnectionId);
            }
            // Tracks UserPropertyContainerContext entries; realDictNoFilter receives the
            // unfiltered contexts and the returned handle owns the tracking.
            var tracking = baseCont.ContextTracking.RequestTracking<Velletra.Comm.Prop.ContainerContext.UserPropertyContainerContext>(out var realDictNoFilter);

            // An entry becomes its container when every set criterion passes, and null otherwise;
            // the user id is read here through GetString("userId").
            var realDictFilt = new NotifyDictionaryTranslatorAndFiltererDynamic<PropertyId, TrackerEntry<Comm.Prop.ContainerContext.UserPropertyContainerContext>, PropertySetManager>(realDictNoFilter.Contexts,
            (pid, cont) =>
            {
                if (byName != null && !byName(cont.container.GetName()))
                {
                    return null;
                }
                if (byUserId != null && byUserId != cont.container.GetString("userId"))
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
                .And((byUserId != null) ? cont.container.HookProp("userId",hook) : null)
                .And((byFilter != null && bindingMapper != null) ? bindingMapper(cont.container, hook) : null);
            });

            outCollection = realDictFilt.Result;

            // Disposing the returned handle disposes the filtered dictionary and also the tracking
            // it depends on.
            return realDictFilt.AlsoDispose(tracking);
        }

        public ViewSelectorSourceUsers WithByConnectionId(string cid)
        {
            return new ViewSelectorSourceUsers(cid, byUserId, byName, byFilter, bindingMapper);
        }

        public ViewSelectorSourceUsers WithByUserId(string uid)
        {
            return new ViewSelectorSourceUsers(byConnectionId, uid, byName, byFilter, bindingMapper);
        }

        public ViewSelectorSourceUsers WithByName(Func<string,bool> name)
        {
            return new ViewSelectorSourceUsers(byConnectionId, byUserId, name, byFilter, bindingMapper);
        }

        /// <summary>
        /// The filter and its binding mapper are replaced together so that the mapper matches the
        /// data the new filter reads.
        /// </summary>
        public ViewSelectorSourceUsers WithFilter(Func<PropertySetManager,bool> filt, Func<PropertySetManager,Action,IEnumerable<IDisposable>> bindingMapper)
        {
            return new ViewSelectorSourceUsers(byConnectionId, byUserId, byName, filt, bindingMapper);
        }
    }
}
