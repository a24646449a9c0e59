/*
 * Code-behind for the duplicate vertex check view: it builds the XAML-defined controls and reacts
 * when a double edit box changes value.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for DuplicateVertexCheckView.xaml
  /// </summary>
  internal partial class DuplicateVertexCheckView : UserControl
  {
    #region Constructor

    public DuplicateVertexCheckView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only a sender of the double edit box type is handled; any other sender is ignored.
		/// Writing Value back to itself runs that editor's own Value setter again on the current
		/// value.
		/// </summary>
		private void EditBox_ValueChanged(object sender, EventArgs e)
		{
			QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox box = sender as QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox;
			if (box != null)
			{
				box.Value = box.Value;
			}
		}
		#endregion

	}
}
