/*
 * Binds an edit box to the replace value of the active pixel editor session and enables it only
 * for elevation editing. Updates load the session's value once per session, tracked by the cached
 * session ID. Text changes parse the entry and write it back to the session.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    internal class ReplaceValueEditBox : EditBox
    {
        /// <summary>
        /// ID of the session whose value the box last loaded. It is emptied when no session is
        /// active, so the next session always reloads its value.
        /// </summary>
        private string _sessionId = string.Empty;

        internal ReplaceValueEditBox()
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
                _sessionId = string.Empty;

                return;
            }

            PixelEditorSession currentSession = DataSourcesRasterModule.PixelEditor.CurrentEditSession;

            // Returning early for an unchanged session stops each update from overwriting what the
            // user is typing with the stored value.
            if (this._sessionId == currentSession.ID)
            {
                return;
            }

            this._sessionId = currentSession.ID;

            this.Text = double.IsNaN(currentSession.ReplaceValueParam) ? string.Empty : currentSession.ReplaceValueParam.ToString();

            this.Enabled = currentSession.EditorType == esriPixelEditorType.Elevation;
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

            if (string.IsNullOrEmpty(this.Text))
            {
                // An empty box stores NaN, which OnUpdate turns back into empty text.
                currentSession.SetReplaceValueParam(double.NaN);
                return;
            }

            // Text that does not parse as a number leaves the stored value unchanged.
            if (double.TryParse(this.Text, out double newReplaceValue))
            {
                currentSession.SetReplaceValueParam(newReplaceValue);
            }
        }
    }
}
