/*
 * Binds a color picker to the cursor color of the active stereo mapping session. OnUpdate enables
 * the picker only when a session is active and the Image Analyst license is present, then calls
 * RefreshAsync. QueryColor reads the session's cursor color, and ApplyColor writes a chosen color
 * back through SetViewCursor.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
    internal class CursorColorPicker : ColorPickerViewModel
    {
        public CursorColorPicker()
            : base()
        {
            this.ShowCaption = true;
        }

        protected override async void OnUpdate()
        {
            base.OnUpdate();
            this.Enabled = DataSourcesRasterModule.StereoMapper.HasActiveSession && DataSourcesRasterModule.HasImageAnalystLicense;
            if (!this.Enabled)
                return;
            await RefreshAsync();
        }

        public override Task QueryColor()
        {
            // The status is set before the session check. With no active session it stays
            // MultipleColors and _selectedColor keeps its previous value.
            _status = ColorStatus.MultipleColors;

            if (DataSourcesRasterModule.StereoMapper.HasActiveSession)
            {
                var session = DataSourcesRasterModule.StereoMapper.ActiveSession;
                _selectedColor = session.CursorColor;
            }

            return Task.CompletedTask;
        }

        public override Task ApplyColor(CIMColor color)
        {
            if (DataSourcesRasterModule.StereoMapper.HasActiveSession)
            {
                var session = DataSourcesRasterModule.StereoMapper.ActiveSession;
                // Only the color argument comes from the picker; the other two arguments are fixed
                // at null and -1.
                session.SetViewCursor(null, -1, color);
            }

            return Task.CompletedTask;
        }
    }
}
