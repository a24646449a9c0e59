/*
 * Handles the button click by first checking FeatureClassHelper.IsEditingEnabledRequired. When it
 * returns true, an error dialog is shown and nothing else happens; otherwise the delete request is
 * broadcast through MapToolMediator. Exceptions are written to the event log rather than
 * propagated.
 */
using ArcGIS.Desktop.Defense.ClearingGrids.Helper;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Buttons;

internal class ClearingGridsDeleteButton : Button
{
    protected override void OnClick()
    {
        try
        {
            if (FeatureClassHelper.IsEditingEnabledRequired())
            {
                MessageBox.Show(Resources.EditingNotEnabledError, Resources.LabelEditingDisabled,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            // Has no effect unless some handler has registered for this token.
            MapToolMediator.Notify("OnClearingGridsDeleteButtonClick", null);
        }
        catch (System.Exception ex)
        {
            EventLog.Write(EventLog.EventType.Error, "Exception: " + ex.Message, false);
        }
    }
}
