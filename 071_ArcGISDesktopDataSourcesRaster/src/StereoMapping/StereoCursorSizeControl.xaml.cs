/*
 * Exposes the active stereo session's cursor size as an integer Size property for a UI control.
 * The getter reads CursorSize and falls back to 1 when no session is active, and the setter passes
 * the value to SetViewCursor. OnUpdate enables the control only with an active session and
 * license, then raises a change notification for Size so the bound control re-reads the current
 * size.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    /// <summary>
    /// Interaction logic for StereoCursorSizeControl.xaml
    /// </summary>
    internal partial class StereoCursorSizeControl : UserControl
    {
        public StereoCursorSizeControl()
        {
            InitializeComponent();
        }
    }

    internal class StereoCursorSizeControlVM : CustomControl
    {
        public StereoCursorSizeControlVM()
        {
        }

        public int Size
        {
            get => (int)(DataSourcesRasterModule.StereoMapper.ActiveSession?.CursorSize ?? 1);
            // With no active session the setter does nothing, and the next read still returns 1.
            set => DataSourcesRasterModule.StereoMapper.ActiveSession?.SetViewCursor(null, value, null);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            base.Enabled = DataSourcesRasterModule.StereoMapper.HasActiveSession && DataSourcesRasterModule.HasImageAnalystLicense;

            if (!Enabled)
                return;

            // This notification is raised on every enabled update, which keeps the control in step
            // with size changes made elsewhere.
            NotifyPropertyChanged(nameof(Size));
        }
    }
}
