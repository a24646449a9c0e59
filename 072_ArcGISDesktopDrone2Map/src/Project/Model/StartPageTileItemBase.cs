/*
 * Bindable data for a start-page tile. Plain auto-properties hold the image, text, automation
 * label and id, and size. IsSelected and IsEnabled are backed by fields and set through
 * SetProperty, so bound views hear when either changes.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI.Resources;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Drone2Map.Project.Model
{
    internal class StartPageTileItemBase : PropertyChangedBase
    {
        private bool _isSelected;

        public ImageSource ImageSource { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            // SetProperty stores the value and raises change notification for IsSelected, so a
            // view model can flip selection on a shared tile and have it redraw.
            set => SetProperty(ref _isSelected, value, () => IsSelected);
        }

        /// <summary>
        /// Tiles start enabled; only an explicit false disables one.
        /// </summary>
        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value, () => IsEnabled);
        }
        
        public string AutomationLabel { get; set; }
        
        public string AutomationId { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
