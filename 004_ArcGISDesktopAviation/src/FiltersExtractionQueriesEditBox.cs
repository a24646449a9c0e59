using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop;
using ArcGIS.Desktop.Aviation.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation
{
	/// <summary>
	/// Edit box whose text filters the extraction query list of the active pane by table name.
	/// </summary>
	internal class FiltersExtractionQueriesEditBox : EditBox
    {
		private ExtractionQueryVM extractionQueryPane { get; set; }

		public FiltersExtractionQueriesEditBox() 
			: base()
		{
		}

		/// <summary>
		/// When the text changes this method is called, applying the filter specific to the textbox's owner, in this case
		/// to the ExtractionQueries window
		/// </summary>
		/// <param name="extractionFilter">Is filled with the new text</param>
		protected override void OnTextChange(string extractionFilter)
		{
			// The pane is looked up on every change, so the filter goes to whichever pane is
			// active when the user types.
			extractionQueryPane = FrameworkApplication.Panes.ActivePane as ExtractionQueryVM;
			base.OnTextChange(base.Text);
			// Any active pane other than an ExtractionQueryVM makes the cast yield null here,
			// and then no filter is applied.
			if (extractionQueryPane != null)
				extractionQueryPane.ExtQueries.TableNameFilter = base.Text;
		}
    }
}
