/*
 * Selects transform children of each view picked by a wrapped selector, optionally narrowed by a
 * name predicate, a part type and a container id. With an id set, a source view yields only that
 * one container, and only when it is a transform child of the source and passes the other
 * criteria. Without an id, every transform child passing the name and type criteria is yielded.
 * The live form stacks a mapper on the wrapped selector's collection, plus a filter stage when no
 * id is set, and returns one handle for all layers.
 */
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public class ViewSelectorPartTransformChildren : ViewSelector
    {
        private ViewSelector view;
        /// <summary>
        /// Each criterion is skipped when null; when several are set, all must pass.
        /// </summary>
        public Func<string, bool> byName;
        public string byType;
        public string byId;

        public ViewSelectorPartTransformChildren(ViewSelector view, Func<string, bool> byName = null, string byId = null, string byType = null)
        {
            this.view = view;
            this.byName = byName;
            this.byType = byType;
            this.byId = byId;
        }

        /// <summary>
        /// Each With method builds a new selector that copies the wrapped selector and the other
        /// criteria, replacing only one criterion.
        /// </summary>
        public ViewSelectorPartTransformChildren WithByName(Func<string, bool> name)
        {
            return new ViewSelectorPartTransformChildren(view, name, byId, byType);
        }
        public ViewSelectorPartTransformChildren WithById(string id)
        {
            return new ViewSelectorPartTransformChildren(view, byName, id, byType);
        }
        public ViewSelectorPartTransformChildren WithByType(string type)
        {
            return new ViewSelectorPartTransformChildren(view, byName, byId, type);
        }

        public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
        {
            return view.EnumerateCurrentPropertyPaths(src).SelectMany(psm =>
            {
                if (byId != null)
                {
                    // The id is resolved from the source's object root rather than from the source
                    // itself. The check below then rejects it unless it is a transform child of
                    // the source.
                    PropertySetManager byIdResolved = psm.FindObjectRoot().GetContainer(byId);
                    if (!byIdResolved.IsViewATransformChildOf(psm))
                        return Enumerable.Empty<PropertySetManager>();
                    if (byName != null && !byName(byIdResolved.GetName()))
                        return Enumerable.Empty<PropertySetManager>();
                    if (byType != null && byType != byIdResolved.GetPartType())
                        return Enumerable.Empty<PropertySetManager>();
                    // Returns the single match as a one-item sequence, so SelectMany can flatten
                    // it like the child search results.
                    return Enumerate.Single(byIdResolved);
                }
                // Without an id, the name and type checks become the predicate of the child
                // search.
                return psm.FindTransformChildren(
							(desc) =>
							{
							    if (byName != null && !byName(desc.GetName()))
							        return false;
							    if (byType != null && byType != desc.GetPartType())
							        return false;
							    return true;
							}
				);
            }
            );
        }

        public override IDisposable ConstructLiveSelector(
                PropertySetManager src,
                out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection
                )
        {
            var x = view.ConstructLiveSelector(src, out var collX);
            // The id case maps each source to at most one view; the other case maps one source to
            // many and filters in a second stage.
            if (byId != null)
            {
                var fx = new NotifyDictionaryMapperDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
						collX,
						(pid, psm) =>
						{
						    PropertySetManager byIdResolved = psm.FindObjectRoot().GetContainer(byId);
						    if (!byIdResolved.IsViewATransformChildOf(psm))
						        return null;
						    if (byName != null && !byName(byIdResolved.GetName()))
						        return null;
						    if (byType != null && byType != byIdResolved.GetPartType())
						        return null;
						    return new KeyValuePair<PropertyId, PropertySetManager>(byIdResolved.AbsoluteId, byIdResolved);
						},
						(pid, psm, hook) =>
						{
						    // The container is resolved again by id. Its "parent" is always
						    // hooked, and its name and part type only when those criteria are set,
						    // so unset criteria leave null entries in the array.
						    PropertySetManager byIdResolved = psm.FindObjectRoot().GetContainer(byId);
						    return new IDisposable[]{
						        byIdResolved.HookProp("parent", hook),
						        byName != null ? byIdResolved.HookName(hook) : null,
						        byType != null ? byIdResolved.HookPartType(hook) : null
						    };
						}
				);
                outCollection = fx.Result;
                return fx.AlsoDispose(x);
            }
            else
            {
                // Children are gathered with no predicate here, so the name and type checks run in
                // the filter stage below, under that stage's own hooks.
                var fx = new NotifyDictionaryMapperManyDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
						collX,
						(pid, psm) =>
						{
						    return psm.FindTransformChildren(null).Select(b => new KeyValuePair<PropertyId, PropertySetManager>(b.AbsoluteId, b));
						},
						(pid, psm, hook) => new IDisposable[]{
						    psm.FindObjectRoot()?.AllChildren?.WatchAdditions(hook)
						}
				);
                var gx = new NotifyDictionaryFiltererDynamic<PropertyId, PropertySetManager>(
						fx.Result,
						(pid, psm) =>
						{
							if (byName != null && !byName(psm.GetName()))
								return false;
							if (byType != null && byType != psm.GetPartType())
								return false;
							return true;
						},
						(pid, psm, hook) => new IDisposable[]{
						    psm.HookProp("name", hook),
						    psm.HookPartType(hook)
						}
				);
                outCollection = gx.Result;
                // The filter, the mapper and the wrapped selector's handle are all chained into
                // the one returned handle.
                return gx.AlsoDispose(fx).AlsoDispose(x);
            }
        }
    }
}
