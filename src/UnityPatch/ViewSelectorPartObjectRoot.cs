/*
 * Wraps another selector and maps each container it selects to that container's object root, both
 * when enumerating once and in a live dictionary.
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
	public class ViewSelectorPartObjectRoot : ViewSelector
	{
		private ViewSelector view;

		public ViewSelectorPartObjectRoot(ViewSelector view)
		{
			this.view = view;
		}

		public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
		{
			// The mapping is lazy, and a null root is passed through as is.
			return view.EnumerateCurrentPropertyPaths(src).Select(psm =>
			{
				return psm.FindObjectRoot();
			}
			);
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
						// Entries are keyed by the root's absolute id, so two containers under one
						// root share a single key.
						PropertySetManager objectRoot = psm.FindObjectRoot();
						if (objectRoot == null)
							return null;
						else
							return new KeyValuePair<PropertyId, PropertySetManager>(objectRoot.AbsoluteId, objectRoot);
					},
					(pid, psm, hook) => new IDisposable[]{
						psm.HookPropPathType(hook)
					}
			);
			outCollection = fx.Result;
			// The returned disposable also disposes the inner selector's handle.
			return fx.AlsoDispose(x);
		}
	}
}
