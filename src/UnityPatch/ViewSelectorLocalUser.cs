using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.Runtime.Data;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Selectors
{
	public class ViewSelectorLocalUser : ViewSelector
	{
		public ViewSelectorLocalUser()
		{
		}

		public override IEnumerable<PropertySetManager> EnumerateCurrentPropertyPaths(
				PropertySetManager src
				)
		{
			PropertySetManager userExtsConts = src.SearchForContainer(PropertyDefs.UsersGlobals);
			string lid = userExtsConts.GetStringOf(new PropertyId("localConnectionId"));
			if (lid != null)
			{
				PropertySetManager localUserCont = userExtsConts.SearchForContainer(new PropertyId(lid));
				if (localUserCont.GetPropPathType() == "user")
					yield return localUserCont;
			}
		}

		public override IDisposable ConstructLiveSelector(
				PropertySetManager src,
				out IReadonlyNotifyDictionary<PropertyId, PropertySetManager> outCollection
				)
		{
			var ret = new NotifyDictionary<PropertyId, PropertySetManager>();
			outCollection = ret;
			return src.SearchForStringProperty(PropertyDefs.UsersGlobals.Push("localConnectionId")).Current.Bind(lid =>
			{
				if(lid.Error != null || string.IsNullOrWhiteSpace(lid.Value))
				{
					ret.Clear();
					return;
				}
				PropertyId id = PropertyDefs.UsersGlobals.Push(lid.Value);
				if (ret.Count == 1 && ret.ContainsKey(id))
					return;
				ret.Clear();
				PropertySetManager d = src.SearchForContainer(id);
				ret.Add(d.AbsoluteId, d);
			}
			);
		}
	}
}
