/*
 * Replaces each view picked by a wrapped selector with its parent view. When the view has no
 * non-empty "parent" link, that is its direct Parent. Otherwise it is the container the link
 * names, searched from the direct Parent. The live form maps the wrapped selector's live
 * collection one-to-one and hooks each view's "parent" property.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Selectors
{
	public class ViewSelectorParentPart : ViewSelector
	{
		private ViewSelector view;

		public ViewSelectorParentPart(ViewSelector view)
		{
			this.view = view;
		}

		public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
		{
			// Distinct makes several children of the same parent yield that parent once.
			return view.EnumerateCurrentPropertyPaths(src).Select(psm =>
			{
				PropertyId t = psm.GetLink("parent");
				if (t == null || t.IsEmpty)
					return psm.Parent;
				else
					return psm.Parent.SearchForContainer(t);
			}
			).Distinct();
		}

		public override IDisposable ConstructLiveSelector(
				PropertySetManager src,
				out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection
				)
		{
			var x = view.ConstructLiveSelector(src, out var collX);
			var fx = new NotifyDictionaryMapperDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
					collX,
					(pid, psm) =>
					{
						PropertyId t = psm.GetLink("parent");
						if (t == null || t.IsEmpty)
						{
							// In the live collection, a view with no Parent adds no entry.
							if (psm.Parent == null)
								return null;
							else
								return new KeyValuePair<PropertyId, PropertySetManager>(psm.Parent.AbsoluteId, psm.Parent);
						}
						else
						{
							PropertySetManager v = psm.Parent.SearchForContainer(t);
							// A link that cannot be resolved also adds no entry.
							if(v == null)
								return null;
							return new KeyValuePair<PropertyId, PropertySetManager>(v.AbsoluteId, v);
						}
					},
					(pid, psm, hook) => new IDisposable[]{
						psm.HookProp("parent", hook)
					}
			);
			outCollection = fx.Result;
			// The wrapped selector's handle is chained on, so one disposal releases both layers.
			return fx.AlsoDispose(x);
		}
	}
}
