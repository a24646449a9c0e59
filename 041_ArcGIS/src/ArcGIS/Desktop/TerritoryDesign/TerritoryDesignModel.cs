using System;
using ArcGIS.Desktop.TerritoryDesign.Properties;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// The territory design module's model; holds the access-error handling the solution operations share.
    /// </summary>
    internal class TerritoryDesignModel
    {
        /// <summary>
        /// Runs the action. A failure to reach the solution for want of access rights is told to the
        /// user (TDAccessError); every failure is then passed on to the caller.
        /// </summary>
        internal static void HandlePermissionError(Action action)
        {
            try
            {
                action();
            }
            catch (UnauthorizedAccessException)
            {
                System.Windows.MessageBox.Show(Resources.TDAccessError, Resources.TDExtensionName);
                throw;
            }
        }
    }
}
