/*
 * Button that asks the current project to repair the selected project item, enabled only while the
 * core module reports that item as invalid.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
	internal class RepairProjectItemCmd : Button
	{
		protected internal override void OnClick()
		{
			var proj = Project.Current;
			if (proj == null)
				return;

			// The item is not checked for null here; it goes as is to RepairProjectItem, which is
			// started without being awaited.
			var item = CoreModule.Current.GetSelectedItem(false, true);
			Util.NonAwaitCall(() => proj.RepairProjectItem(item), nameof(OnClick));
		}

		protected internal override void OnUpdate()
		{
			Enabled = CoreModule.Current.IsSelectedItemInvalid;
		}
	}
}
