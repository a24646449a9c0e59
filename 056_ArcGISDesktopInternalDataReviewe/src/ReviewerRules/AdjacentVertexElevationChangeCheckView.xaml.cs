/*
 * Code-behind for a WPF user control: the constructor loads the XAML layout, and a value-change
 * handler writes each DoubleEditBox's current value back into that same box.
 */
using QuaneniaSoftware.Windows.Controls.Editors;
using System;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for AdjacentVertexElevationChangeCheckView.xaml
    /// </summary>
    internal partial class AdjacentVertexElevationChangeCheckView : UserControl
    {
        public AdjacentVertexElevationChangeCheckView()
        {
            this.InitializeComponent();
        }

        private void EditBox_ValueChanged(object sender, EventArgs e)
        {
            var editBox = sender as DoubleEditBox;
            // Events from any sender that is not a DoubleEditBox are ignored.
            if (editBox != null)
            {
                editBox.Value = editBox.Value;
            }
        }
    }
}
