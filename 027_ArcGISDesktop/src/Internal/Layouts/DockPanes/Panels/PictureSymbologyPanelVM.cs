/*
 * Loads and writes a transparency value for the selected picture graphics. Query stops unless
 * elements and a view are present, then reads the initial value, raises the change notice and runs
 * the base query last. Setting Transparency writes the new value and commits an update-pictures
 * operation only when SetProperty reports a change.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
    internal class PictureSymbologyPanelVM : FrameDecorationPanelVM
    {
    #region Overrides

        internal override async Task Query()
        {
            if (this._elements == null || this._elements.Length < 1) return;
            if (this._view == null) return;
            // The current value is read under the "Graphic.Transparency" key, with 0 passed as the
            // default.
            this._transparency = InitialValue("Graphic.Transparency", 0d);
            NotifyPropertyChanged("Transparency");
            await base.Query(); //has to come after everything else
        }

    #endregion

    #region Properties

        private double _transparency;
        public double Transparency
        {
            get => this._transparency;
            set => SetTransparencyAsync(value);
        }

    #endregion

    #region Methods

        #region Symbology

        internal async Task SetTransparencyAsync(double value)
        {
            if (SetProperty(ref _transparency, value, () => Transparency))
            {
                // Writes under the same key that Query reads, so a later query shows the committed
                // value.
                WriteValue("Graphic.Transparency", value);
                await CommitAsync(Internal.Layouts.Properties.Resources.OperationUpdatePictures, false);
            }
        }
        #endregion Symbology

        #endregion Methods
    }
}
