/*
 * Binds an edit box to the captured-image blend width of the active pixel editor session. Each
 * update copies the session's width into the text and enables the box only while blending is on
 * for an image editor. Each text change writes the parsed width back to the session.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    internal class BlendWidthEditBox : EditBox
    {
        internal BlendWidthEditBox()
        {
            this.Text = string.Empty;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!DataSourcesRasterModule.PixelEditor.HasActiveEditSession)
            {
                Enabled = false;
                Text = string.Empty;
                return;
            }

            PixelEditorSession currentSession = DataSourcesRasterModule.PixelEditor.CurrentEditSession;

            // A NaN width is shown as an empty box.
            this.Text = double.IsNaN(currentSession.CapturedImageBlendWidth) ? string.Empty : currentSession.CapturedImageBlendWidth.ToString();
            this.Enabled = currentSession.EnableCapturedImageBlending && currentSession.EditorType == esriPixelEditorType.Image;
        }


        protected override void OnEnter()
        {
            base.OnEnter();
        }

        protected override void OnTextChange(string text)
        {
            base.OnTextChange(text);

            PixelEditorSession currentSession = DataSourcesRasterModule.PixelEditor.CurrentEditSession;

            if (currentSession == null)
            {
                return;
            }

            // Clearing the box resets the width to 1 instead of keeping the old value.
            if (string.IsNullOrEmpty(this.Text))
            {
                currentSession.SetCapturedImageBlendWidthAsync(1);
                return;
            }

            // Text that is not a whole number, such as "2.5" or "abc", is ignored, and the session
            // keeps its current width.
            if (int.TryParse(this.Text, out int newBlendWidth))
            {
                currentSession.SetCapturedImageBlendWidthAsync(newBlendWidth);
            }
        }
    }
}
