/*
 * Code-behind for a popup matrix editor: two buttons close the enclosing Popup, and Cancel also
 * clears the view model's changed flag. A cell-edit handler writes hot spot matrix edits back
 * through reflection. The edited text is normalized to the culture's decimal separator, parsed,
 * limited to 0..1, rounded to two places and stored as a string in two mirrored cells, which sets
 * HasChangedMatrix.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Geoprocessing.Controls
{
	/// <summary>
	/// Interaction logic for ssMatrixView.xaml
	/// </summary>
	internal partial class ssMatrixView : UserControl
	{
		public ssMatrixView()
		{
			InitializeComponent();
		}

		private void ClosePopup_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
			if (btn != null)
			{
				// Walks up the visual tree from the button; if the button is inside no Popup,
				// nothing happens.
				Popup closePopup = ArcGIS.Desktop.Framework.UIHelper.FindAncestor<Popup>(btn);
				if (null != closePopup)
				{
					closePopup.IsOpen = false;
				}
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{

			ssMatrixViewModel ssMatrixViewModel = (ssMatrixViewModel)this.DataContext;

			System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
			if (btn != null)
			{
				Popup closePopup = ArcGIS.Desktop.Framework.UIHelper.FindAncestor<Popup>(btn);
				if (null != closePopup)
				{
					// The flag is cleared only when a Popup is found, so a Cancel outside a popup
					// keeps any pending change.
					ssMatrixViewModel.HasChangedMatrix = false;
					closePopup.IsOpen = false;
				}
			}
		}

		private void ssDataMatrix_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			ssMatrixViewModel ssMatrixViewModel = (ssMatrixViewModel)this.DataContext;

			// Only hot spot data gets a write-back here.
			if (ssMatrixViewModel.IsHotSpotData)
			{
				if (sender is DataGrid)
				{
                    // Get the edited row and header value
                    HotSpotRow rv = ((DataGridRow)e.Row).DataContext as HotSpotRow;
                    if (rv == null)
                    {
                        return;
                    }
                    String strIdColName = (String)e.Column.Header;
                    string strIdCol = ssMatrixViewModel.GetId(strIdColName);
					int iRow = rv.Id;
					// The column's id from GetId is parsed and shifted by 3 to give an index; a
					// non-numeric id makes Int32.Parse throw.
					int iCol = Int32.Parse(strIdCol) + 3;
					string strEditedValue = (e.EditingElement as TextBox).Text;
					// to handle correctly decimal values
					CultureInfo culture = CultureInfo.CurrentCulture;
					// Either separator is mapped to the culture's own, so TryParse reads it as a
					// decimal; under a "." culture, "0,25" becomes "0.25".
					if (culture.NumberFormat.NumberDecimalSeparator == ".")
					{
						strEditedValue = strEditedValue.Replace(',', '.');
					}
					if (culture.NumberFormat.NumberDecimalSeparator == ",")
					{
						strEditedValue = strEditedValue.Replace('.', ',');
					}
					// get the value for this cell before editing
					object objOldValue = typeof(HotSpotRow).GetProperty(ssMatrixViewModel.ColumnsIds[iRow]).GetValue(ssMatrixViewModel.HotSpotRows[iCol], null);

					double dblEditedValue;
					// try editing the cell. If the series value is not numeric then done
					if (!Double.TryParse(strEditedValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dblEditedValue))
					{
						// Non-numeric text leaves the matrix unchanged.
						return;
					}
					// correct the editedvalue if not between 0 and 1
					if ((dblEditedValue < 0) || (dblEditedValue > 1))
					{
						// Out-of-range input is stored as zero, so 1.5 becomes 0.0.
						dblEditedValue = 0.0;
					}
					// Edit the matrix if the value has been changed
					if (objOldValue.ToString() != strEditedValue)
					{
						// Do Edit once

						typeof(HotSpotRow).GetProperty(ssMatrixViewModel.ColumnsIds[iCol]).SetValue(ssMatrixViewModel.HotSpotRows[iRow],
							Math.Round(dblEditedValue, 2).ToString(), null);
						// Also writes the mirrored cell, keeping the matrix symmetric; both cells
						// get the rounded value, so 0.456 is stored as "0.46".
						typeof(HotSpotRow).GetProperty(ssMatrixViewModel.ColumnsIds[iRow]).SetValue(ssMatrixViewModel.HotSpotRows[iCol],
							Math.Round(dblEditedValue, 2).ToString(), null);
						ssMatrixViewModel.HasChangedMatrix = true;
						return;
					}
                    else if (iCol == iRow)
                    {
                        // On the diagonal, text that matches the old value is still rounded,
                        // written and marked as changed.
                        typeof(HotSpotRow).GetProperty(ssMatrixViewModel.ColumnsIds[iCol]).SetValue(ssMatrixViewModel.HotSpotRows[iRow],
                            Math.Round(dblEditedValue, 2).ToString(), null);
                        ssMatrixViewModel.HasChangedMatrix = true;
                    }
                }
            }
		}
	}
}
