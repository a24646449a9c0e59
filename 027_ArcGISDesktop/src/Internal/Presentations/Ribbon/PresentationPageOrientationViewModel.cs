/*
 * Gallery offering portrait and landscape for the active presentation's page. When it drops down,
 * Init selects the item that matches the current page dimensions, while a flag stops that
 * selection from counting as a click. Picking an item swaps page width and height if the
 * orientation differs. It then submits the change as a ChangePageSettingsOperation, with the old
 * and new page and aspect ratio serialized to XML.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class PresentationPageOrientationViewModel : Gallery
	{
		// ToString method is used to set gallery item label
		internal class PageOrientationItem
		{
			/// <summary>
			/// The setter stores the result of Util.GetConcurrentReadOnlyImage rather than the
			/// assigned image.
			/// </summary>
			private ImageSource _thumbnail;

			public PageOrientation Orientation { get; set; }
			public ImageSource Thumbnail
			{
				get { return _thumbnail; }
				set { _thumbnail = Util.GetConcurrentReadOnlyImage(value); }
			}

			public string Caption { get; set; }

			public override string ToString()
			{
				return Caption;
			}
		}

		/// <summary>
		/// True only during Init, so OnClick ignores clicks raised by setting SelectedIndex.
		/// </summary>
		private bool _initializing = false;

		public PresentationPageOrientationViewModel() : base()
		{
			// The order of these Add calls fixes the indexes that Init relies on: Portrait is 0
			// and Landscape is 1.
			Add(new PageOrientationItem() {
				Orientation = PageOrientation.Portrait
				, Thumbnail = Application.Current.Resources["LayoutPortrait32"] as ImageSource
				, Caption = Resources.Portrait
			});

			Add(new PageOrientationItem()
			{
				Orientation = PageOrientation.Landscape
				, Thumbnail = Application.Current.Resources["LayoutLandscape32"] as ImageSource
				, Caption = Resources.Landscape
			});
		}

		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			Presentation presentation = PresentationsModule.ActiveVM?.Presentation;
			if (presentation == null)
				return;

			Init(presentation);
		}

		public void Init(Presentation presentation)
		{
			if (presentation == null)
				return;

			// Portrait is 0, therefore setting the SelectedIndex as 0 always will reset the IsChecked property of
			// the Landscape item, causing Undo-Redo from landscape to portrait only to be logged half-way in
			// the stack. The undo was updated to stop at cancelled operations or non-operation undoers, but this
			// is needed as an extra precaution when the gallery drops down to update the ui.
			_initializing = true;

			// Init infers the orientation from the CoordinateSystem page size, while ApplyAsync
			// infers it from PageSettings.
			SelectedIndex = PageUtil.InferOrientation(presentation.CoordinateSystem.PageWidth, presentation.CoordinateSystem.PageHeight) == PageOrientation.Portrait ? 0 : 1;

			_initializing = false;
		}

		protected override async void OnClick(object item)
		{
			if (_initializing)
				return;

			await ApplyAsync(item);
		}

		public async Task ApplyAsync(object item)
		{
			// Anything other than a PageOrientationItem is ignored.
			PageOrientationItem selected = item as PageOrientationItem;
			if (selected == null)
				return;

			Presentation presentation = PresentationsModule.ActiveVM?.Presentation;
			if (presentation == null)
				return;

			// A presentation without page settings starts from a new CIMPage with new printer
			// preferences.
			var newPage = presentation.PageSettings?.Clone() ?? new CIMPage();
			if (newPage.PrinterPreferences == null)
				newPage.PrinterPreferences = new CIMPrinterPreferences();

			// Only a mismatch swaps the dimensions. For example, Width 10 and Height 7.5 inferred
			// as landscape, with Portrait chosen, becomes Width 7.5 and Height 10. Picking the
			// current orientation keeps the size but still submits the operation.
			if (PageUtil.InferOrientation(newPage) != selected.Orientation)
			{
				double temp = newPage.Height;
				newPage.Height = newPage.Width;
				newPage.Width = temp;
			}

			// The aspect ratio follows the new page size.
			CIMAspectRatio newAspect = new CIMAspectRatio()
			{
				Width = newPage.Width,
				Height = newPage.Height
			};
			string oldPageStr = XmlUtil.SerializeCartoXObject(presentation.PageSettings);
			string newPageStr = XmlUtil.SerializeCartoXObject(newPage);
			string oldSurroundStr = XmlUtil.SerializeCartoXObject(presentation.AspectRatio.ToCIMAspectRatio());
			string designAspectStr = XmlUtil.SerializeCartoXObject(newAspect);

			ChangePageSettingsOperation op = new(
				PresentationRes.UpdatePageSettings, presentation.URI, presentation.PageGraphicsMap.URI,
				oldPageStr, newPageStr, oldSurroundStr, designAspectStr, double.NaN);

			await PresentationsModule.ActiveOperationManager.DoAsync(op);
		}
	}
}
