/*
 * Ribbon buttons and galleries that change a layout's page: margin visibility, guides,
 * orientation, paper size, and picture insertion. Each page edit clones the current CIMPage,
 * changes the copy and writes it back through UpdatePage or Layout.SetPageAsync with a hint naming
 * what changed. The orientation and size galleries select the entry that matches the current page
 * when they drop down, and set a flag during that selection so that OnClick does not apply it
 * back. The picture gallery rebuilds its items on each drop-down, stores the chosen source in the
 * shared NewPictureToolBase.SourceUrl, and then switches to a drawing tool.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ShowHideMarginsButton : PageButtonBase
	{
		/// <summary>
		/// Keeps the toggle in step with the page. It is enabled only when the page has a margin,
		/// so after a paper size change clears the margin the toggle stays disabled until a margin
		/// is set again.
		/// </summary>
		protected override void OnUpdate()
		{
			if (Layout != null)
			{
				IsChecked = Layout.Page.ShowMargin;
				Enabled = Layout.Page.Margin != null;
			}
		}

		public override async Task ApplyAsync()
		{
			// The toggle flips before the clone so that the copy receives the new state; the next
			// OnUpdate reads it back from the page.
			IsChecked = !IsChecked;
			if (Layout != null)
			{
				// Edits go to a clone, so the live page changes only when UpdatePage applies the
				// copy.
				CIMPage test = await Util.CloneCIMObjectAsync(Layout.Page);
				test.ShowMargin = IsChecked;
				await UpdatePage(test, ServiceContracts.PageUpdateHint.Margins);
			}
		}
	}

	internal class AddGuideButton : PageButtonBase
	{
		/// <summary>
		/// Builds a new array from the existing guides, or from an empty list when Guides is null,
		/// and appends the new guide. A guide at a position that is already taken is added again,
		/// not merged.
		/// </summary>
		internal static void AddGuide(CIMPage page, CIMGuide guide)
		{
			List<CIMGuide> guides = (page.Guides != null) ? new(page.Guides) : new();
			guides.Add(guide);
			page.Guides = guides.ToArray();
		}

		public override async Task ApplyAsync()
		{
			if (Layout == null)
				return;

			LayoutViewInternal activeView = LayoutsModule.ActiveLayoutView;
			// The guide to add is the one recorded by the last ruler click on the active view;
			// without a click there is nothing to add.
			if (activeView == null || activeView.LastRulerClick == null)
				return;

			// Cloning the page and writing it back both run inside the QueuedTask worker.
			await QueuedTask.Run(async () => 
			{
				CIMPage newPage = await Util.CloneCIMObjectAsync(Layout.Page);
				if (newPage != null)
				{
					AddGuide(newPage, activeView.LastRulerClick);
					await Layout.SetPageAsync(newPage, ServiceContracts.PageUpdateHint.Guides, false, null);
				}
			});
		}
	}

	internal class AddGuidesButton : PageButtonBase
	{
		public override Task ApplyAsync()
		{
			if (Layout != null)
			{
				// No guide is created here. The command only opens the dialog for the active
				// layout view and returns a completed task.
				DialogManager.ShowDialog(new NewGuideDialogViewModel(LayoutsModule.ActiveLayoutView), null, null);
			}
			return Task.FromResult(0);
		}
	}

	internal class RemoveGuideButton : PageButtonBase
	{
		/// <summary>
		/// Returns true when any page guide with the click's orientation lies within 10 pixels of
		/// it, with the distance converted to page units by FromPixels. Example: if 10 px is 0.1
		/// units, a click at 2.05 matches a guide at 2.0 (difference 0.05) but not one at 2.15.
		/// </summary>
		private bool HitTestGuide()
		{
			CIMGuide guide = LayoutsModule.ActiveLayoutView.LastRulerClick;
			if (guide == null)
				return false;

			double test = LayoutsModule.ActiveLayoutView.FromPixels(10);
			// Guides is enumerated without a null check; OnUpdate calls this method only after it
			// has confirmed that guides exist.
			foreach (CIMGuide g in Layout.Page.Guides)
			{
				if (g.Orientation == guide.Orientation &&
					Math.Abs(g.Position - guide.Position) < test)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the guide of the same orientation that lies nearest the given position, with no
		/// distance limit, and returns false for a null guide or when no guide has that
		/// orientation. Example: vertical guides at 1.0 and 3.0 and a click at 2.4 give offsets 1.4
		/// and 0.6, so 3.0 is removed. On a tie the strict comparison keeps the first guide found.
		/// </summary>
		internal static bool RemoveGuide(CIMPage page, CIMGuide guide)
		{
			if (guide == null)
				return false;

			double offsetMin = double.MaxValue;
			CIMGuide toRemove = null;
			foreach (CIMGuide g in page.Guides)
			{
				double offset = Math.Abs(g.Position - guide.Position);
				if (g.Orientation == guide.Orientation &&
					offset < offsetMin)
				{
					toRemove = g;
					offsetMin = offset;
				}
			}

			if (toRemove == null)
				return false;

			List<CIMGuide> guides = new();
			foreach (CIMGuide g in page.Guides)
			{
				// The comparison is by reference, so another guide at the same position survives.
				if (g != toRemove)
					guides.Add(g);
			}
			page.Guides = guides.ToArray();
			return true;
		}

		protected override void OnUpdate()
		{
			// The short-circuit order matters: HitTestGuide runs last because it enumerates Guides
			// without a null check.
			Enabled = Layout != null && Layout.Page.Guides != null && 
				Layout.Page.Guides.Length > 0 && HitTestGuide();
		}

		public override async Task ApplyAsync()
		{
			if (Layout?.Page != null)
			{
				CIMPage test = await Util.CloneCIMObjectAsync(Layout.Page);
				// The result of RemoveGuide is ignored, so the page is written back even when
				// nothing matched.
				RemoveGuide(test, LayoutsModule.ActiveLayoutView?.LastRulerClick);
				await UpdatePage(test, ServiceContracts.PageUpdateHint.Guides);
			}
		}
	}

	internal class RemoveAllGuidesButton : PageButtonBase
	{
		protected override void OnUpdate()
		{
			// Enabled only when a layout is open and its page has at least one guide.
			Enabled = Layout != null ? (Layout.Page.Guides != null && Layout.Page.Guides.Length > 0) : false;
		}

		public override async Task ApplyAsync()
		{
			if (Layout != null)
			{
				CIMPage test = await Util.CloneCIMObjectAsync(Layout.Page);
				// A null array means no guides. AddGuide and the OnUpdate checks here both accept
				// null.
				test.Guides = null;
				await UpdatePage(test, ServiceContracts.PageUpdateHint.Guides);
			}
		}
	}

	internal class PageOrientationViewModel : ArcGIS.Desktop.Framework.Contracts.Gallery
	{
		/// <summary>
		/// Set while Init changes SelectedIndex, so that a click raised by that change is not
		/// applied to the page.
		/// </summary>
		private bool _initializing = false;

		internal class PageOrientationItem
		{
			ImageSource _thumbnail = null;

			public PageOrientation Orientation { get; set; }

			public ImageSource Thumbnail
			{
				get
				{ 
					return _thumbnail; 
				}
				set
				{ 
					// The setter stores the result of Util.GetConcurrentReadOnlyImage, not the
					// image it was given.
					_thumbnail = Util.GetConcurrentReadOnlyImage(value);
				}
			}

			public string Caption { get; set; }

			public override string ToString()
			{
				return Caption;
			}
		}

		/// <summary>
		/// The add order fixes the indexes that Init relies on: 0 is portrait and 1 is landscape.
		/// </summary>
		public PageOrientationViewModel()
		{
			//Portrait
			Add(new PageOrientationItem { Orientation = PageOrientation.Portrait, Thumbnail = Application.Current.Resources["LayoutPortrait32"] as ImageSource, Caption = Properties.Resources.Portrait });

			//Landscape
			Add(new PageOrientationItem { Orientation = PageOrientation.Landscape, Thumbnail = Application.Current.Resources["LayoutLandscape32"] as ImageSource, Caption = Properties.Resources.Landscape });
		}

		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			LayoutViewInternal view = LayoutsModule.ActiveLayoutView;
			if (view == null)
				return;

			Init(view.Layout);
		}

		public void Init(Layout layout)
		{
			if (layout == null || layout.Page == null)
				return;

			_initializing = true;

			var orientation = PageUtil.InferOrientation(layout.Page.Width, layout.Page.Height);
			// Any orientation other than portrait selects the landscape entry.
			SelectedIndex = orientation == PageOrientation.Portrait ? 0 : 1;

			_initializing = false;
		}

		//Apply clicked
		protected override async void OnClick(object item)
		{
			if (_initializing)
				return;

			LayoutViewInternal view = LayoutsModule.ActiveLayoutView;
			if (view == null)
				return;

			await ApplyAsync(view.Layout, item);
		}

		public async Task ApplyAsync(Layout layout, object item)
		{
			if (layout == null || layout.Page == null)
				return;

			PageOrientationItem orientationItem = item as PageOrientationItem;
			if (orientationItem == null)
				return;

			CIMPage page = await Util.CloneCIMObjectAsync(layout.Page);
			// Width and height are swapped only when the orientation differs. Example: an 8.5×11
			// portrait page with Landscape chosen becomes 11×8.5; choosing Portrait leaves it as
			// it is. Units are not touched.
			if (PageUtil.InferOrientation(page) != orientationItem.Orientation)
			{
				var temp = page.Height;
				page.Height = page.Width;
				page.Width = temp;
			}

			// Whether elements are resized with the page comes from the layout module settings.
			await layout.SetPageAsync(page, ServiceContracts.PageUpdateHint.None, ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements, null);
		}

	}

	internal class PageSizeViewModel : ArcGIS.Desktop.Framework.Contracts.Gallery
	{
		/// <summary>
		/// When false, InitSelection clears the selection to -1 instead of matching the page;
		/// _selecting guards OnClick the same way _initializing does for orientation.
		/// </summary>
		protected bool _bShowSelection = true;
		protected bool _selecting = false;

		public PageSizeViewModel()
		{
		}

		protected override async void OnDropDownOpened()
		{
			Layout layout = null;
			LayoutViewInternal view = LayoutsModule.ActiveLayoutView;
			if (view != null) layout = view.Layout;

			base.OnDropDownOpened();
			await InitAsync(layout);
		}

		public virtual async Task InitAsync(Layout layout)
		{
			//The set of page descriptors can be large, so we don't populate them until the dropdown is opened.
			if (ItemCollection.Count < 1)
			{
                // Descriptors are loaded only on the first opening. Later openings reuse
                // ItemCollection and only refresh the selection.
                var paperSizeDescriptors = await InitItemsAsync();
                foreach (var paper in paperSizeDescriptors)
                {
                    Add(paper);
                }
			}

			InitSelection(layout);
		}

		protected virtual void InitSelection(Layout layout)
		{
			_selecting = true;

			if (!_bShowSelection)
				SelectedIndex = -1;
			else if (layout != null)
			{
				//Initialize paper size
				SelectedIndex = PageUtil.FindDescriptorIndex(ItemCollection, layout.Page);
			}

			_selecting = false;
		}

		protected virtual async Task<ObservableCollection<object>> InitItemsAsync()
		{
			ObservableCollection<object> items = new();
			await QueuedTask.Run(() =>
			{
				// All three paper groups are always listed; the region decides only their order.
				// Metric regions get ISO first, and the others get ANSI, then Architectural, then
				// ISO.
				bool bMetric = RegionHelper.CurrentRegionFromCulture.IsMetric;
				if (bMetric)
				{
					foreach (PaperDescriptor pd in PageUtil.ISOSizes)
						items.Add(pd);
					foreach (PaperDescriptor pd in PageUtil.ANSISizes)
						items.Add(pd);
					foreach (PaperDescriptor pd in PageUtil.ArchitecturalSizes)
						items.Add(pd);
				}
				else
				{
					foreach (PaperDescriptor pd in PageUtil.ANSISizes)
						items.Add(pd);
					foreach (PaperDescriptor pd in PageUtil.ArchitecturalSizes)
						items.Add(pd);
					foreach (PaperDescriptor pd in PageUtil.ISOSizes)
						items.Add(pd);
				}
			});
			return items;
		}

		protected override async void OnClick(object item)
		{
			if (_selecting)
				return;

			LayoutViewInternal view = LayoutsModule.ActiveLayoutView;
			if (view == null)
				return;

			await ApplyAsync(view.Layout, item);
		}

		//Apply clicked
		public virtual Task ApplyAsync(Layout layout, object item)
		{
			if (layout == null || layout.Page == null)
				return Task.FromResult(0);

			PaperDescriptor paper = item as PaperDescriptor;
			if (paper == null)
				return Task.FromResult(0);

			// The clone is awaited synchronously through Result inside the worker task.
			return QueuedTask.Run(() =>
			{
				CIMPage page = Util.CloneCIMObjectAsync(layout.Page).Result;

				// The current orientation is kept: descriptor dimensions are used as given for a
				// portrait page and swapped for any other. Example: a landscape page given an
				// 8.5×11 paper gets Width 11 and Height 8.5.
				PageOrientation orientation = PageUtil.InferOrientation(page);
				page.Width = orientation == PageOrientation.Portrait ? paper.Width : paper.Height;
				page.Height = orientation == PageOrientation.Portrait ? paper.Height : paper.Width;
				// Units become null when the descriptor has none or when the converted unit is not
				// a LinearUnit.
				page.Units = paper.Units != null ? CIMGeomertyHelper.ToCoreUnit(paper.Units) as ArcGIS.Core.Geometry.LinearUnit : null;
				// Any existing margin is dropped, which also disables the margin toggle.
				page.Margin = null;

				return layout.SetPageAsync(page, ServiceContracts.PageUpdateHint.None, ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements, null);
			});
		}
	}

	/// <summary>
	/// A bindable gallery entry. Heading also serves as ToString and is the value that OnClick
	/// compares to pick the action.
	/// </summary>
	public class PictureGalleryItem : ViewModelBase
	{
		private string _heading;
		public string Heading
		{
			get { return _heading; }
			set { SetProperty(ref _heading, value, () => Heading); }
		}

		public override string ToString()
		{
			return Heading;
		}

		private string _group;
		public string Group
		{
			get { return _group; }
			set { SetProperty(ref _group, value, () => Group); }
		}

		private string _description;
		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value, () => Description); }
		}

		private ImageSource _image;
		public ImageSource Image
		{
			get { return _image; }
			set { SetProperty(ref _image, value, () => Image); }
		}

		private bool _isEnabled;
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set 
			{
				// Tooltip depends on IsEnabled, so a real change of IsEnabled also raises a change
				// notice for Tooltip.
				if (SetProperty(ref _isEnabled, value, () => IsEnabled))
					NotifyPropertyChanged("Tooltip");			
			}
		}

		private string _tooltip;
		public string Tooltip
		{
			get
			{
				// While the item is disabled, a fixed unavailable text hides the stored tooltip;
				// the stored text returns once the item is enabled again.
				if (!IsEnabled)
					return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.PictureFromDynamicUnavailableTip;
				else
					return _tooltip;
			}
			set
			{
				SetProperty(ref _tooltip, value, () => Tooltip);
			}
		}

		public string TooltipHeader
		{
			get
			{
				if (!IsEnabled)
					return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.CommandUnavailable;
				else
					return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.InsertPicture;
			}
		}

		internal PictureGalleryItem(ImageSource image, string heading, string group, string tip)
		{
			Heading = heading;
			Group = group;
			Tooltip = tip;
			Image = image;
			IsEnabled = true;		
		}

	}

	internal class PictureGalleryViewModel : ArcGIS.Desktop.Framework.Contracts.Gallery
	{
		internal PictureGalleryViewModel() : base()
		{
			// Lets a click on the item that is already selected still reach OnClick.
			AlwaysFireOnClick = true;
		}

		protected override void Uninitialize()
		{
			base.Uninitialize();
		}

		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			Fill();
		}

		/// <summary>
		/// Returns false in test mode without showing anything. Otherwise the chosen picture path
		/// goes into the shared SourceUrl, and a null or empty result counts as cancelled.
		/// </summary>
		internal static bool ShowFileDialog()
		{
			if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
				return false;

			NewPictureToolBase.SourceUrl = Utilities.ImageUtil.GetPictureURL();
			return !string.IsNullOrEmpty(NewPictureToolBase.SourceUrl);
		}

		internal static bool ShowURLDialog()
		{
			if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
				return false;

			HyperlinkDialogViewModel viewModel = new();
			viewModel.ShowDisplayName = false;
			viewModel.Title = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.InsertPictureFromURL;
			DialogManager.ShowDialog(viewModel, null, null);
			if (viewModel.DialogResult.GetValueOrDefault())
			{
#pragma warning disable 0618
				// The address is HTML-encoded before it is stored.
				NewPictureToolBase.SourceUrl = System.Web.HttpUtility.HtmlEncode(viewModel.Address);
#pragma warning restore 0618
			}

			// True only when the dialog was confirmed; otherwise SourceUrl keeps its previous
			// value.
			return viewModel.DialogResult.GetValueOrDefault();
		}

		internal bool ShowDynamicDialog()
		{
			if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
				return false;

			// With no dynamic source, no dialog is shown: SourceUrl gets a fixed dyn tag and the
			// method returns true.
			if (DynamicMapMember == null)
			{
				NewPictureToolBase.SourceUrl = "<dyn field=\"\">";
				return true;
			}

			DynamicPictureDialogViewModel dvm = new (Layouts.Properties.Resources.InsertPictureFromDynamic, Layouts.Properties.Resources.Field);
			DialogManager.ShowDialog(dvm, null, null);
			if (!dvm.DialogResult.GetValueOrDefault())
				return false;

			NewPictureToolBase.SourceUrl = dvm.DynamicUrl;
			return !string.IsNullOrEmpty(NewPictureToolBase.SourceUrl);
		}

		//Apply clicked
		protected override void OnClick(object obj)
		{
			PictureGalleryItem gItem = obj as PictureGalleryItem;
			if (gItem == null)
				return;

			// The action is chosen by comparing Heading with the same localized resources that
			// Fill uses, so the two must stay in step. Any other heading switches back to the
			// select-by-rectangle tool.
			if (gItem.Heading == Layouts.Properties.Resources.PictureFromFile)
			{
				if (ShowFileDialog())
					ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newPictureRectangleTool";
			}
			else if (gItem.Heading == Layouts.Properties.Resources.PictureFromURL)
			{
				if (ShowURLDialog())
					ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newPictureRectangleTool";
			}
			else if (gItem.Heading == Layouts.Properties.Resources.PictureFromDynamic)
			{
				if (ShowDynamicDialog())
					ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newDynamicPictureRectangleTool";
			}
			else
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
			}
		}


		/// <summary>
		/// Read from the active layout: the report's data source member when the layout has a
		/// report, otherwise the index layer of a spatial map series. It is null when no layout is
		/// active or neither source exists.
		/// </summary>
		internal static ArcGIS.Desktop.Mapping.MapMember DynamicMapMember
		{ 
			get
			{
				Layout layout = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView?.Layout;
				if (layout == null)
					return null;

				ArcGIS.Desktop.Reports.Report report = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView?.Layout.FindReport();

				if (report != null)
					return report.DataSource?.MapMember;
				else
					return (layout.MapSeries as SpatialMapSeries)?.IndexLayer;
			}
		}

		/// <summary>
		/// Builds the file and URL items every time, with report-specific tooltips when the active
		/// view is a report view. The dynamic item appears only when the active view is neither a
		/// map view nor a report view, which includes the case where the active pane is not a
		/// viewer pane. On later openings CopyFrom replaces the existing items; the first fill adds
		/// them one by one.
		/// </summary>
		protected virtual void Fill()
		{
			List<PictureGalleryItem> items = new();

			var view = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as ArcGIS.Desktop.Internal.Mapping.ViewerPaneViewModel;
			ArcGIS.Desktop.Internal.Mapping.View activeView = view?.GetActiveView();

			items.Add(new PictureGalleryItem(Application.Current.Resources["Picture32"] as ImageSource, Properties.Resources.PictureFromFile, Properties.Resources.ElementPicture,
				(activeView is ArcGIS.Desktop.Internal.Reports.ReportViewInternal ? Properties.Resources.ReportPictureFromFileTip : Properties.Resources.PictureFromFileTip)));
			items.Add(new PictureGalleryItem(Application.Current.Resources["Picture32"] as ImageSource, Properties.Resources.PictureFromURL, Properties.Resources.ElementPicture,
				(activeView is ArcGIS.Desktop.Internal.Reports.ReportViewInternal ? Properties.Resources.ReportPictureFromURLTip : Properties.Resources.PictureFromURLTip)));
			if (!(activeView is ArcGIS.Desktop.Internal.Mapping.MapViewInternal) && !(activeView is Reports.ReportViewInternal))
				items.Add(new PictureGalleryItem(Application.Current.Resources["DynamicPicture32"] as ImageSource, Properties.Resources.PictureFromDynamic, Properties.Resources.ElementDynamicPicture, Properties.Resources.PictureFromDynamicTip));

			HasFailedToLoadItems = false;

			if (items == null || !items.Any())
				return;

			if (ItemCollection != null && ItemCollection.Any())
				CopyFrom(items);
			else
			{
				foreach (PictureGalleryItem item in items)
				{
					Add(item);
				}
			}

		}

	}
}
