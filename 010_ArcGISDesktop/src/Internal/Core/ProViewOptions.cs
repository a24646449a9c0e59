/*
 * Defines two buttons that act as a radio pair over CoreModule.Current.IsOrganizationSearch. One
 * sets the flag true and the other sets it false. Each OnUpdate derives IsChecked from the flag,
 * so exactly one button shows as checked.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.IO;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core
{
#pragma warning disable SA1107 // Code must not contain multiple statements on one line

	internal class ProjectViewOptionsSearchOrg : Button
	{
		protected internal override void OnClick()
		{
			// Selects organization search; clicking it while already checked keeps that scope.
			CoreModule.Current.IsOrganizationSearch = true;
		}

		/// <summary>
		/// The checked state is read from the shared flag rather than toggled, so it also follows
		/// changes made elsewhere.
		/// </summary>
		protected internal override void OnUpdate()
		{
			IsChecked = CoreModule.Current.IsOrganizationSearch;
		}
	}

	internal class ProjectViewOptionsSearchAll : Button
	{
		protected internal override void OnClick()
		{
			CoreModule.Current.IsOrganizationSearch = false;
		}

		protected internal override void OnUpdate()
		{
			IsChecked = !CoreModule.Current.IsOrganizationSearch;
		}
	}
}
