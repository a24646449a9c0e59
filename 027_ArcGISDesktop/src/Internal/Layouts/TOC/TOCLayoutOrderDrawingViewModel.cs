/*
 * Builds the draw-order table-of-contents view: a flat list of item view models for the layout's
 * top-level elements, shown in the reverse of the order the element container returns them, plus a
 * filter menu for that list. LoadChildren discards and rebuilds every child on each call and uses
 * _isLoading to ignore re-entrant calls made while a rebuild is running. The filter menu is
 * created on the first read of TOCFilterContextMenu, and the same instance is returned on every
 * later read.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal class TOCLayoutOrderDrawingViewModel : TOCLayoutOrderViewModelBase
	{
		/// <summary>
		/// True while LoadChildren is rebuilding, so a nested call during that time returns at once
		/// instead of clearing the half-built children.
		/// </summary>
		private bool _isLoading;

		public TOCLayoutOrderDrawingViewModel(LayoutViewInternal layoutView) : base(layoutView) { }

		public override string Caption
		{
			get
			{
				return Resources.DrawOrder;
			}
		}

		public override bool CanDragDrop
		{
			get
			{ 
				return true;
			}
		}
 
		/// <summary>
		/// Load Children
		/// </summary>
		internal override void LoadChildren()
		{
			if (_isLoading)
				return;
			_isLoading = true;

			LayoutUtil.EnsureGUIThread(true);
			try
			{
				// clean up first
				DisposeAndClearChildren();

				// Each element's view model is inserted at index 0, which reverses the list:
				// elements A, B, C returned in that order show as C, B, A. Elements for which the
				// factory returns null are left out.
				foreach (IElement elem in ((IElementContainer)_layout).GetElements())
				{
					// The cast to Element throws for a container entry of another type; the catch
					// then logs it, and the children added so far remain.
					var itemVM = ElementItemViewModelFactory.Create((Element)elem, LayoutViewInternal, Root, this);
					if (itemVM != null)
						Children.Insert(0, itemVM as TreeViewItemViewModel);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged, not rethrown, so the selection restore and the flag reset
				// below still run.
				EventLog.Write(EventLog.EventType.Error, "TOCLayoutOrderDrawingViewModel.LoadChildren: " + ex.Message, false);
			}

			// restore selection after loading..
			LayoutViewInternal?.Layout?.SetTOCSelection();
			_isLoading = false;
		}

		/// <summary>
		/// Gets the filter context menu.
		/// </summary>
		/// <value>
		/// The filter context menu.
		/// </value>
		public override System.Windows.Controls.ContextMenu TOCFilterContextMenu
		{
			get
			{
				// In test mode no WPF menu is built and callers get null.
				if (FrameworkApplication.TestMode)
					return null;

				LayoutUtil.EnsureGUIThread(false);

				if (_tocFilterContextMenu == null)
				{
					_tocFilterContextMenu = new ContextMenu();
					_tocFilterContextMenu.SetValue(AutomationProperties.NameProperty, Resources.Filter);
					_tocFilterContextMenu.SetValue(AutomationProperties.AutomationIdProperty, "tocFilterMenu");

					// "All" options
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.All, Command = FilterCmd, CommandParameter = string.Empty, IsChecked = true });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.Separator());

					// "Specific" options
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryGraphics, Command = FilterCmd, CommandParameter = Resources.CategoryGraphics });
					// Each category item passes the same resource string it shows as its header to
					// FilterCmd. The All item above passes an empty string and is the only item
					// created checked.
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryGroups, Command = FilterCmd, CommandParameter = Resources.CategoryGroups });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryLegends, Command = FilterCmd, CommandParameter = Resources.CategoryLegends });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryMapFrames, Command = FilterCmd, CommandParameter = Resources.CategoryMapFrames });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryNorthArrows, Command = FilterCmd, CommandParameter = Resources.CategoryNorthArrows });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryPictures, Command = FilterCmd, CommandParameter = Resources.CategoryPictures });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryScaleBars, Command = FilterCmd, CommandParameter = Resources.CategoryScaleBars });
					_tocFilterContextMenu.Items.Add(new System.Windows.Controls.MenuItem { Header = Resources.CategoryText, Command = FilterCmd, CommandParameter = Resources.CategoryText });
				}
				return _tocFilterContextMenu;
			}
		}
	}
}
