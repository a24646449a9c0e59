/*
 * Context-menu support for the catalog. The base menu answers whether a catalog window is active
 * and whether the menu was opened in a usable context. The derived menu serves a right-click on
 * empty space in the catalog dock pane. On each popup it clears the window's selection, and it
 * stays enabled only while the dock pane is rooted at a project. Every check re-reads the active
 * catalog window, so results follow focus changes.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
	internal class BaseDynamicMenu : DynamicMenu
	{
		internal bool IsCatalogViewActive
		{
			get
			{
				// True only when the active catalog window implements IProjectView; a null window
				// or any other window type gives false.
				var view = Project.GetActiveCatalogWindow() as IProjectView;
				if (view != null)
					return true;
				return false;
			}
		}

		/// <summary>
		/// False only when both checks fail: the context-menu data context is not an ItemBaseVM and
		/// no catalog window is active.
		/// </summary>
		protected bool IsContextCorrect()
		{
			if (!(FrameworkApplication.ContextMenuDataContextViewModel is ItemBaseVM) && Project.GetActiveCatalogWindow() == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Null unless the active catalog window is a ProjectDockPaneVM whose CurrentRoot is a
		/// ProjectVM.
		/// </summary>
		protected ProjectVM GetCurrentRootProjectDockPaneVM()
		{
			var proj = Project.GetActiveCatalogWindow() as ProjectDockPaneVM;

			if (proj != null && proj.CurrentRoot is ProjectVM)
			{
				return proj.CurrentRoot as ProjectVM;
			}

			return null;
		}
	}

	internal class AddItemsDynamicMenuForCatalogDockPaneWhitespaceContextMenu : AddItemsDynamicMenu
	{
		protected internal override void OnPopup()
		{
			// Clearing the selection before the base popup means the menu opens with nothing
			// selected in the catalog window.
			var activeWindow = Project.GetActiveCatalogWindow();
			if (activeWindow != null)
				activeWindow.ClearSelection();

			base.OnPopup();
		}

		protected internal override void OnUpdate()
		{
			bool bIsContextCorrect = this.IsContextCorrect();

			if (bIsContextCorrect)
			{
				// A context that passes the general check still disables the menu when the dock
				// pane's root is not a project.
				if (GetCurrentRootProjectDockPaneVM() == null)
					bIsContextCorrect = false;
			}

			this.Enabled = bIsContextCorrect;
		}
	}
}
