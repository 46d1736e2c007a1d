/*
 * Resolves a fixed, copied list of property ids to containers under a source PropertySetManager,
 * either as a lazily evaluated sequence or as a dictionary keyed by id and filled once.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorDirectSource : ViewSelector {
        private List<PropertyId> propIds;
        public ViewSelectorDirectSource(IEnumerable<PropertyId> propIds) {
            this.propIds = propIds.ToList();
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src) {
            // Select is deferred, so each enumeration repeats the searches and can log again.
            return propIds.Select(pid => {
                var res = src.SearchForContainerForProperty(pid);
                // A simple property under the main id means the found container is itself the
                // target; otherwise the main id names a nested container to return.
                if (res.GetGenericPropertySimple(pid.MainId()) != null) {
                    Base.Core.DebugOutput.Info($"ViewSelectorDirectSource (via .propIds([])) was given the property id of a property rather than a container. Will use the container. This case is sometimes ambiguous and should be corrected using PropertyId.pop() to be consistent.");
                    return res;
                }

                //Often time the constuctor will pass in to us the name of a property of a structure, but that structure should be bound to.
                return res.GetContainer(pid.MainId());
            });
        }

        public override IDisposable ConstructLiveSelector(PropertySetManager src, out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection) {
            outCollection = new NotifyDictionary<PropertyId, PropertySetManager>();

            foreach(var v in propIds) {
                ((IDictionary<PropertyId, PropertySetManager>)outCollection).Add(v, src.SearchForContainer(v));
            }

            // Entries are added once here and nothing refreshes them, so there is nothing to
            // release.
            return null; // No disposable
        }
    }
}
