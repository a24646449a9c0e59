/*
 * A themed dialog that remembers its size across sessions through application settings. It
 * restores the width and height once the window source is initialized, and writes them back and
 * saves when closing.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for ExportTemplateFileDetailsView.xaml
    /// </summary>
    internal partial class ExportTemplateFileDetailsView : MetroWindow
    {
        public ExportTemplateFileDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Restoring here, after the window's source exists, means the stored size replaces the
        /// size set in XAML.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            //restore window width and height
            double w = global::ArcGIS.Desktop.Search.Properties.Settings.Default.LXT_ExportTemplateFileDetails_Width;
            // A stored value of zero or less means no usable size was saved, so the XAML width
            // stays.
            base.Width = (w > 0) ? w : base.Width;

            double h = global::ArcGIS.Desktop.Search.Properties.Settings.Default.LXT_ExportTemplateFileDetails_Height;
            base.Height = (h > 0) ? h : base.Height;
        }

        /// <summary>
        /// Saves straight away, so the size persists even if the application later exits without
        /// saving its settings.
        /// </summary>
        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {
            //Save the window width and height when closing
            global::ArcGIS.Desktop.Search.Properties.Settings.Default.LXT_ExportTemplateFileDetails_Width = base.Width;
            global::ArcGIS.Desktop.Search.Properties.Settings.Default.LXT_ExportTemplateFileDetails_Height = base.Height;
            global::ArcGIS.Desktop.Search.Properties.Settings.Default.Save();
        }
    }
}
