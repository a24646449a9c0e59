/*
 * Defines a dialog window whose code only loads its markup, and a view model for it that tracks
 * how the dialog was closed. OnOK sets DialogResult to true and OnCancel sets it to false. Until
 * one of them is called, DialogResult stays null. SelectedIIDs is a plain auto-property, so
 * assigning it raises no change notification.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// Interaction logic for TiePointsAddImagesByIdsView.xaml
    /// </summary>
    internal partial class TiePointsAddImagesByIdsView : MetroWindow
    {
        public TiePointsAddImagesByIdsView()
        {
            InitializeComponent();
        }
    }

    internal class TiePointsAddImagesByIdsViewModel : ViewModelBase
    {
        public string SelectedIIDs { get; set; }
        private string _selectedIIDs = string.Empty;
        private bool? _dialogResult;

        public TiePointsAddImagesByIdsViewModel() { }

        public bool? DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                // SetProperty stores the value and raises a property-changed notification for
                // DialogResult, so a binding on it sees the change when OK or Cancel is chosen.
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public void OnOK()
        {
            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }
    }
}
