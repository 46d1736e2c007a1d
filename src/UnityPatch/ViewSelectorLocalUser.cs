/*
 * Selects the local user's container under the users globals by the connection id stored there,
 * either as a one-off enumeration or as a live dictionary that follows changes to that id.
 */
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
			PropertySetManager usersContainer = src.SearchForContainer(PropertyDefs.UsersGlobals);
			string localConnectionId = usersContainer.GetStringOf(new PropertyId("localConnectionId"));
			if (localConnectionId != null)
			{
				PropertySetManager localUserCont = usersContainer.SearchForContainer(new PropertyId(localConnectionId));
				// Only a container whose path type is "user" is yielded, so the enumeration gives
				// zero or one item.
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
			// The dictionary is handed out before binding, so the caller holds the same instance
			// the callback below updates.
			outCollection = ret;
			return src.SearchForStringProperty(PropertyDefs.UsersGlobals.Push("localConnectionId")).Current.Bind(localConnectionId =>
			{
				// An error or blank id empties the selection instead of leaving the previous user
				// in place.
				if(localConnectionId.Error != null || string.IsNullOrWhiteSpace(localConnectionId.Value))
				{
					ret.Clear();
					return;
				}
				PropertyId id = PropertyDefs.UsersGlobals.Push(localConnectionId.Value);
				// When the id is already the sole key, nothing changes, so listeners see no
				// clear-and-add for an unchanged user.
				if (ret.Count == 1 && ret.ContainsKey(id))
					return;
				ret.Clear();
				PropertySetManager userContainer = src.SearchForContainer(id);
				ret.Add(userContainer.AbsoluteId, userContainer);
			}
			);
		}
	}
}
