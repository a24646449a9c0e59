/*
 * Buttons that sort or clear the sort of the active project pane's catalog content. Each click
 * casts the active pane to ProjectPaneVM and does nothing when another pane is active. Otherwise
 * it forwards one SortFieldOptions value to the pane's PortalHelperVM, or clears the sort. Every
 * button is enabled only while that pane is in details view. State is re-read from the active pane
 * on each call.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Removes any sort instead of choosing a field.
	/// </summary>
	internal class CatalogSortButton : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.InvokeClearSortCmd();
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			// False when no ProjectPaneVM is active, so the button cannot run outside a project
			// pane.
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}

	/// <summary>
	/// Sorts by date. It is also the base for the created, type, geometry, name and alias buttons,
	/// which override only OnClick and inherit this details-view enablement.
	/// </summary>
	internal class SortDateCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.date);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}
	/// <summary>
	/// Differs from its base only in passing the created field instead of date.
	/// </summary>
	internal class SortDateCreatedCmd : SortDateCmd
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.created);
		}
	}

	internal class SortTypeCmd : SortDateCmd
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.type);
		}
	}

	/// <summary>
	/// Sorts on the featureType field.
	/// </summary>
	internal class SortGeometryCmd : SortDateCmd
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.featureType);
		}
	}

	/// <summary>
	/// The name button sorts on the title field.
	/// </summary>
	internal class SortNameCmd : SortDateCmd
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.title);
		}
	}
	/// <summary>
	/// Inherits details-view enablement from SortDateCmd.
	/// </summary>
	internal class SortAliasCmd : SortDateCmd
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.alias);
		}
	}

	/// <summary>
	/// The owner, category, size, path and key buttons derive directly from Button. Each repeats
	/// the same details-view OnUpdate, so a change to that rule must be made in each class.
	/// </summary>
	internal class SortOwnerCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.owner);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}
	/// <summary>
	/// Sorts by the category field.
	/// </summary>
	internal class SortCategoryCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.category);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}
	/// <summary>
	/// Sorts by the size field.
	/// </summary>
	internal class SortSizeCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.size);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}
	/// <summary>
	/// Sorts by the path field.
	/// </summary>
	internal class SortPathCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.path);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}
	/// <summary>
	/// Sorts by the key field.
	/// </summary>
	internal class SortKeyCmd : Button
	{
		protected internal override void OnClick()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			if (activePane != null)
				activePane.CatalogVM.PortalHelperVM.InvokeSortCommand(SortFieldOptions.key);
		}

		protected internal override void OnUpdate()
		{
			var activePane = Framework.FrameworkApplication.Panes.ActivePane as ProjectPaneVM;
			Enabled = activePane != null ? activePane.IsDetailsView : false;
		}
	}

}
