/*
 * Expands each view chosen by a wrapped selector into zero or more views through viewMapper, as a
 * one-shot enumeration or as a live collection built over the wrapped selector's live collection.
 * In the live form, each produced view is keyed by its AbsoluteId, and the optional bindingMapper
 * supplies hooks.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Selectors
{
	public class ViewSelectorMappedAggregating : ViewSelector
	{
		private ViewSelector component;
		private Func<PropertySetManager, IEnumerable<PropertySetManager>> viewMapper;
		private Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper;

		public ViewSelectorMappedAggregating(
				ViewSelector component,
				Func<PropertySetManager, IEnumerable<PropertySetManager>> viewMapper,
				Func<PropertySetManager, Action, IEnumerable<IDisposable>> bindingMapper)
		{
			this.component = component;
			this.viewMapper = viewMapper;
			this.bindingMapper = bindingMapper;
		}

		public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(PropertySetManager src)
		{
			// Distinct removes repeats when two source views map to the same view: sources mapping
			// to {A,B} and {B} give A, B.
			return component.EnumerateCurrentPropertyPaths(src).SelectMany(pid => viewMapper(pid)).Distinct();
		}

		public override IDisposable ConstructLiveSelector(
				PropertySetManager src,
				out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection)
		{
			var x = component.ConstructLiveSelector(src, out var collX);
			var fx = new NotifyDictionaryMapperManyDynamic<PropertyId, PropertyId, PropertySetManager, PropertySetManager>(
					collX,
					(pid, psm) =>
					{
						var viewX = viewMapper(psm);
						// A null from viewMapper adds no entries for this source view.
						if(viewX == null)
							return null;
						return viewX.Select(ypsm => new KeyValuePair<PropertyId, PropertySetManager>(ypsm.AbsoluteId, ypsm));
					},
					(pid, psm, hook) => bindingMapper?.Invoke(psm, hook)
			);
			outCollection = fx.Result;
			// The wrapped selector's handle is chained on, so one disposal releases both layers.
			return fx.AlsoDispose(x);
		}
	}
}
