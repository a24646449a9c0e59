/*
 * Shows a naming dialog whose page size comes from the picked paper, fitted to the current layout
 * page's orientation. ApplyAsync first ignores a layout with no page or an item that is not a
 * PaperDescriptor. It then builds the dialog model on the queued task and shows it after the await
 * returns.
 */
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class DuplicateLayoutGalleryViewModel : PageSizeViewModel
	{
		private DuplicateLayoutGalleryViewModel()
		{
			_bShowSelection = false;
		}

		/// <summary>
		/// Called when the user selects a gallery item - asks the user for a name and then duplicates the layout
		/// </summary>
		public override async Task ApplyAsync(Layout layout, object item)
		{
			if (layout == null || layout.Page == null)
				return;

			if (!(item is PaperDescriptor paper))
				return;

			try
			{
				DialogManager.ShowDialog(await QueuedTask.Run(() =>
				{
					// Orientation is inferred from a clone of the current page, which is waited on
					// synchronously inside the queued task.
					var orientation = PageUtil.InferOrientation(ArcGIS.Desktop.Internal.Models.Utilities.Util.CloneCIMObjectAsync(layout.Page).Result);
					// Landscape swaps the paper sides, so an 8.5 by 11 paper gives width 11 and
					// height 8.5.
					double width = orientation == PageOrientation.Portrait ? paper.Width : paper.Height;
					double height = orientation == PageOrientation.Portrait ? paper.Height : paper.Width;
					// Paper without units passes null units to the dialog model.
					var units = paper.Units == null ? null : CIMGeomertyHelper.ToCoreUnit(paper.Units) as ArcGIS.Core.Geometry.LinearUnit;

					return new DuplicateLayoutNameDialogModel(width, height, units);
				}));
			}
			catch (Exception ex)
			{
				// Any exception from building or showing the dialog is shown to the user as its
				// message text.
				MessageBox.Show(ex.Message);
			}
		}
	}
}
