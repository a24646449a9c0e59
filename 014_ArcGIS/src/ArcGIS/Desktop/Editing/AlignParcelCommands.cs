/*
 * Parcel alignment editing buttons toggle buffer display and selection-mode switching on a view
 * model obtained from EditingModule.ParcelAlignmentValue. The base class caches that view model;
 * each button's Checked state mirrors a flag on it. A click runs Execute, which acts only when a
 * parcels license exists and the view model is present.
 */
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Editing
{
    internal abstract class AlignParcelBaseCommand : Internal.Editing.EditingButton
    {
        #region Private Variables
        private AlignParcelViewModel _alignParcelVM = null;
        #endregion

        #region Internal Properties
        internal AlignParcelViewModel AlignParcelVM
        {
            get
            {
                // A null module value is never cached, so each access retries; the first non-null
                // view model is kept afterward.
                if (_alignParcelVM is null)
                    _alignParcelVM = EditingModule.ParcelAlignmentValue;

                return _alignParcelVM;
            }
        }
        #endregion
        protected AlignParcelBaseCommand() : base(true)
        {
        }
    }

    internal sealed class AlignParcelShowBufferCommand : AlignParcelBaseCommand
    {
        #region Protected Methods

        protected override Task OnClickAsync() => Execute();
        /// <summary>
        /// Shows unchecked when no view model is available.
        /// </summary>
        protected override bool Checked() => AlignParcelVM?.ShowBuffer ?? false;
        #endregion
        internal Task Execute()
        {
            // Without a license or view model, the click completes immediately and changes
            // nothing.
            if (EditingModuleInternal.HasParcelsLicense() && AlignParcelVM != null)
                return AlignParcelVM.ToggleBuffer();
            
            return Task.CompletedTask;
        }
    }

    internal sealed class SwitchParcelSelectionCommand : AlignParcelBaseCommand
    {
        protected override Task OnClickAsync() => Execute();
        protected override bool Checked() => AlignParcelVM?.SelectionModeSwitch ?? false;
        internal Task Execute()
        {
            // Reads the module's view model on each click, bypassing the cached property.
            if (EditingModuleInternal.HasParcelsLicense() && EditingModule.ParcelAlignmentValue != null)
                return EditingModule.ParcelAlignmentValue.SwitchSelection();
            
            return Task.CompletedTask;
        }
    }
}
