using System;
using ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.Controls
{
    /// <summary>
    /// The date and time of day control's view model: the text typed or set, which must read as a
    /// date and time when it is not blank.
    /// </summary>
    public class GpDateViewModel : TerritoryLevelSettingViewModel
    {
        private string _valueText = string.Empty;

        public string ValueText
        {
            get { return _valueText; }
            set
            {
                if (SetProperty(ref _valueText, value ?? string.Empty))
                {
                    ValidateProperty(nameof(ValueText));
                    IsDirty = true;
                }
            }
        }

        internal void SetValue(string value)
        {
            ValueText = value;
        }

        protected override string GetErrorMessage(string propertyName)
        {
            if (propertyName == nameof(ValueText) && !string.IsNullOrEmpty(ValueText) && !DateTime.TryParse(ValueText, out _))
                return ActiveLevelSettingsDialogViewRes.gpDateAndTimeLabel;
            return string.Empty;
        }
    }
}
