namespace ArcGIS.Desktop.Internal.Mapping
{
    /// <summary>
    /// Optional interface to help combobox drop downs (dropdowns with ichoosers like Inference buttons)
    /// play nice with the controls popup.
    /// </summary>
    internal interface IHasControlsPopupHelper
    {
        /// <summary>
        /// Drop-downs expose this helper so their popup can cooperate with the controls popup.
        /// </summary>
        ControlsPopupHelper PopupHelper { get; }
    }
}
