/*
 * Edits the clearing-grid options' omitted letters on an options page, checking each entry against
 * the reference label start letter and the letters helper. Edits stay on the page until commit
 * writes them to the shared options, and cancel restores the value captured at reinitialization.
 * Mediator messages tie the page to other listeners in both directions.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Properties;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels.Options
{
    internal class OmitLetterPageViewModel : ArcGIS.Desktop.Framework.Contracts.Page
    {
        /// <summary>
        /// Captured by ReinitializeAsync so CancelAsync can restore the shared options even after
        /// UpdateOmitLetterModel has written to them.
        /// </summary>
        private string omitLetterForCancel = null;
        public OmitLetterPageViewModel()
        {
            // Loads the stored letters through the setter, so validation and notifications already
            // run during construction.
            ReinitializeAsync();
            MapToolMediator.Register("OnOmitLetterChanged", UpdateError);
            MapToolMediator.Register("OnUpdateOmitLetterModel", UpdateOmitLetterModel);
        }


        private string _GOOmitLetters = null;
        public string GOOmitLetters
        {
            get
            {
                return _GOOmitLetters;
            }
            set
            {
                _GOOmitLetters = value?.ToUpper();
                IsModified = true;
                MapToolMediator.Notify("OnUpdateStartAlpha", null);
                // A letter equal to the start alpha cannot be omitted. For example, start alpha
                // "A" with input "abi" becomes "ABI" and fails.
                if (!string.IsNullOrEmpty(DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha) &&
                    _GOOmitLetters.Contains(DefenseModule.ClearingGridsOptions.ReferenceLabelStartAlpha))
                {
                    IsValid = false;
                    throw new Exception(ArcGIS.Desktop.Defense.Properties.Resources.ErrorInvalidOmitLetters);
                }
                try
                {
                    // Only whether the helper throws matters here, since its result is discarded.
                    NumbersLettersHelper.GetOmitCharFromString(_GOOmitLetters, false);
                    IsValid = true;
                }
                catch
                {
                    IsValid = false;
                    throw new Exception(ArcGIS.Desktop.Defense.Properties.Resources.ErrorInvalidOmitLetters);
                }
                MapToolMediator.Notify("OnStartAlphaChanged", _GOOmitLetters);
                NotifyPropertyChanged("GOOmitLetters");
            }
        }

        protected override Task CommitAsync()
        {
            // The clone is taken before writing, so listeners receive the options as they were
            // before this commit.
            ClearingGridsOptionsModel modelCopy = DefenseModule.ClearingGridsOptions.Clone();
            DefenseModule.ClearingGridsOptions.GOOmitLetters = GOOmitLetters;
            MapToolMediator.Notify("OnClearingGridsOptionsChanged", modelCopy);
            Project.Current?.SetDirty(true);
            return Task.FromResult(0);
        }

        protected override Task CancelAsync()
        {
            DefenseModule.ClearingGridsOptions.GOOmitLetters = omitLetterForCancel;
            return base.CancelAsync();
        }

        protected override Task ReinitializeAsync()
        {
            omitLetterForCancel = GOOmitLetters = DefenseModule.ClearingGridsOptions.GOOmitLetters;
            return base.ReinitializeAsync();
        }

        protected override void Uninitialize()
        {
            MapToolMediator.Unregister("OnOmitLetterChanged", UpdateError);
            MapToolMediator.Unregister("OnUpdateOmitLetterModel", UpdateOmitLetterModel);
        }

        internal void UpdateOmitLetterModel(object obj)
        {
            // Pushes the page value into the shared options without committing or marking the
            // project dirty.
            DefenseModule.ClearingGridsOptions.GOOmitLetters = GOOmitLetters;
        }
        private void UpdateError(object obj)
        {
            // Both operands are typed object, so this compares references, not string contents.
            if (obj != (object)GOOmitLetters)
            {
                IsValid = true;
                NotifyPropertyChanged("GOOmitLetters");
            }
        }
    }
}
