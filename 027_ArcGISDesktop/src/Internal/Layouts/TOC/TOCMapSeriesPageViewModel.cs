/*
 * Represents one map series page as an item in a layout's contents tree, holding the page's ID,
 * name and number from construction. Equality rests on the page ID alone, and key search matches
 * only the page number. Selecting a page expands its parent category, and a multi-selection is
 * compatible only when every selected item is also a page. Opening its properties navigates the
 * layout view to the page through the contents view model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
	internal class TOCMapSeriesPageViewModel : TOCItemViewModelBase, IEquatable<TOCMapSeriesPageViewModel>
	{
		#region Private members
		private long _pageID;
		private string _pageName;
		private string _pageNumber;
		private string[] _labelsForKeySearch;
		protected ContextMenu _contextMenu;
		#endregion

		internal long PageID { get { return _pageID; } }

		#region Constructor
		public TOCMapSeriesPageViewModel(long pageID, string pageName, string pageNumber, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent)
		{
			AutomationId = "layoutTOCItem_mapSeriesPage_" + pageName;
			_pageID = pageID;
			_pageName = pageName;
			_pageNumber = pageNumber;
			// Only the page number is offered for key search, so typing a page name will not find
			// this item.
			_labelsForKeySearch = new[] { pageNumber };
		}
		#endregion

		public bool Equals(TOCMapSeriesPageViewModel other)
		{
			// Two page items are equal when their IDs match, even if their names or numbers
			// differ.
			return _pageID == other._pageID;
		}

		#region Properties

		public LayoutViewInternal LayoutViewInternal
		{
			get { return (Root as TOCLayoutViewModelBase).LayoutViewInternal; }
		}
		public string Name
		{
			get { return _pageName; }
		}
		public string Number
		{
			get { return _pageNumber; }
		}
		public long ID
		{
			get { return _pageID; }
		}

		public override string[] LabelsForKeySearch
		{
			get
			{
				return _labelsForKeySearch;
			}
		}

		protected override void ItemSelected()
		{
			// Only a parent of type TOCCategoryViewModel gets expanded; any other parent is left
			// unchanged.
			var pageCategory = Parent as TOCCategoryViewModel;
			if (pageCategory != null)
				pageCategory.IsExpanded = true;
		}
		protected override void ItemUnSelected()
		{
		}

		public override bool IsCompatibleWithSelection
		{
			get
			{
				// An empty selection passes the loop and returns true; one selected item of any
				// other type makes the selection incompatible.
				foreach (TreeViewItemViewModel item in Root.ItemSelection.SelectedItems)
				{
					//Incompatible with anything other than another page
					if (!(item is TOCMapSeriesPageViewModel))
						return false;
				}

				//It's compatible!
				return true;
			}
		}
		#endregion

		#region Context Menus
		public ContextMenu ContextMenu
		{ get { return _contextMenu ?? (_contextMenu = FrameworkApplication.CreateContextMenu("esri_layouts_mapSeriesPageContextMenu")); } }

		public string ToolTipHeader
		{
			get { return Resources.MapSeriesPage; }
		}
		public string ToolTip
		{
			get { return string.Format(Resources.MapSeriesPageTip, _pageNumber); }
		}

		#endregion //Context Menus

		public override void ItemProperties()
		{
			NavigateTo();
		}

		public void NavigateTo()
		{
			// When there is no layout view, or its contents view model is not a
			// TOCControlViewModel, navigation does nothing.
			var contentsVm = LayoutViewInternal?.Contents.ContentsViewModel as TOCControlViewModel;
			if (contentsVm == null)
				return;
			// The page ID is stored on the contents view model before the "id" action is started,
			// and the returned task is not awaited.
			contentsVm.MapSeriesPageID = _pageID;
			contentsVm.MapSeriesActionAsync("id");
		}

		public Visibility ExpanderVisibility => Visibility.Collapsed;
	}
}
