using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views
{
  [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
  internal sealed partial class NetworkElementsExploreDockPaneView : UserControl
  {
    #region Constructors

    public NetworkElementsExploreDockPaneView()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    /// <summary>
    /// A meaning is ascribed to the ActualWidth of a data grid column based on whether
    /// a WidthType Star (not Auto or a numeric, e.g. width=60) is used in xaml when the
    /// data grid is first instantiated. The behavior according to the setting of the xaml
    /// column width types is detailed here: 
    /// http://msdn.microsoft.com/en-us/library/system.windows.controls.datagridlength.aspx
    /// When Star is used, the system will delay the distribution of widths until after the
    /// column headers are known and drawn to the grid. It waits until DataGrid.Loaded event.
    /// If a star is not used the data grid system understands that the widths will not change and
    /// does not delay in distributing them to the columns; this happens early. 
    /// HOWEVER, there is an IMPORTANT CAVEAT in that when you set in xaml HeadersVisibility to None,
    /// then there is not a need to wait for headers to be rendered and the star type width
    /// is distributed earlier to the columns. So, we specified HeadersVisibility="None".
    /// 
    /// To find out whether star was used to distribute width, we execute controls and
    /// set all display widths to 0, and then call UpdateLayout() and once layout has been
    /// performed, we set all columns to use STAR width type. This AWAKENS the
    /// width distribution logic that is specific to the presence of the STAR width type,
    /// and when we then check ActualWidth property, it is zero until layout is performed.
    /// This confirms the hypothesis that the column widths will be distributed by the system
    /// to use the star type, after the columns are displayed to the user, and there
    /// is no need for us to perform our own width default value assignment to columns.
    /// 
    /// This event handler is triggered in the process of DATABINDING to the widths collection.
    /// </summary>
    private void TravelAttributesDataGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Runs on every visibility change, hidden as well as shown, so column widths are reset and
      // redistributed each time.
      var dataGridColumnCollection = travelAttributesDataGrid.Columns;

      foreach (var column in dataGridColumnCollection)
      {
        // Collapsing every column to zero first gives the following layout pass a fixed starting
        // point instead of widths left over from an earlier display.
        column.Width = 0.0;
      }

      // The zero widths must be applied by a layout pass before star sizing is set again; without
      // it the two assignments would reach the grid as a single change.
      travelAttributesDataGrid.UpdateLayout();

      foreach (var column in dataGridColumnCollection)
      {
        // Star width 1 on every column splits the grid width equally, e.g. three columns in a
        // 300-pixel grid get about 100 each.
        column.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
      }
    }
  }
}
