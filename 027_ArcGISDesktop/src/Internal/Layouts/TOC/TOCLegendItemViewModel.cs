using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Framework.Utilities;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;
using System.Windows.Media;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	/// <summary>
	/// The class used by the TOC to represent a legend item in a layout
	/// </summary>
	internal class TOCLegendItemViewModel : TOCElementPartViewModelBase
	{
		protected ContextMenu _contextMenu;

		public TOCLegendItemViewModel(ArcGIS.Desktop.Layouts.Legend legend, CIMLegendItem legendItem, 
			ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent)
		{
			// The id combines the CIM type name and the item name, so two items with the same name
			// and type share an id.
			AutomationId = "layoutTOCItem_" + legendItem.GetType().Name + "_" + legendItem.Name;
			_canRename = false;
			Element = legend;
			Part = legendItem;
		}

		#region Properties
		/// <summary>
		/// The associated legend item
		/// </summary>
		virtual internal CIMLegendItem LegendItem
		{
			get
			{
				return Part as CIMLegendItem;
			}
		}

		/// <summary>
		/// The associated legend
		/// </summary>
		virtual internal Legend Legend
		{
			get
			{
				return Element as Legend;
			}
		}

		public override bool CanRename
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The image source for the legend item
		/// </summary>
		public ImageSource ImagePath
		{
			get
			{
				return Application.Current.Resources["LegendItemHorizontal16"] as ImageSource;
			}
		}

		public override bool IsCompatibleWithSelection
		{
			get
			{
				// With nothing selected, a legend item may join any selection.
				if (Root.ItemSelection.SelectedItems.Count == 0)
					return true;

				// Collects every ancestor up to the root, so a selected column, legend or higher
				// node is found below.
				List<TreeViewItemViewModel> ancestors = new List<TreeViewItemViewModel>();
				TreeViewItemViewModel parent = Parent;
				do
				{
					ancestors.Add(parent);
					parent = parent.Parent;
				} while (parent != null);

				foreach (TreeViewItemViewModel vm in Root.ItemSelection.SelectedItems)
				{
					// A legend item can only be multi-selected with other legend items, never with
					// one of its own ancestors.
					if (!(vm is TOCLegendItemViewModel))
						return false;
					if (ancestors.Contains(vm))
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the context menu to display for this node.
		/// </summary>
		public ContextMenu ContextMenu
		{
			get
			{
				return this.LegendItemContextMenu;
			}
		}

		virtual public ContextMenu LegendItemContextMenu
		{
			get
			{
				//Cache the ContextMenu to avoid recreating it each time
				if (_contextMenu == null)
				{
					ContextMenu contextMenu = FrameworkApplication.CreateContextMenu(@"esri_layouts_legendItemContextMenu");
					// If the menu cannot be created, null is returned and creation is retried on
					// the next call.
					if (contextMenu != null)
					{
						_contextMenu = contextMenu;
					}
				}
				return _contextMenu;
			}
		}

		#endregion
		#region ContextMenu commands

		/// <summary>
		/// Shows the element properties dockpane.
		/// </summary>
		public override void ItemProperties()
		{
			LayoutsModule.ShowElementDockPane();
		}
		#endregion


		public Visibility ExpanderVisibility
		{
			get
			{
				return Visibility.Collapsed;
			}
		}

		public override bool IsVisible
		{
			get
			{
				// A missing legend item counts as hidden.
				return LegendItem != null && LegendItem.IsVisible;
			}
		}
	}
}
