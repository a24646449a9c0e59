using System;
using ArcGIS.Desktop.TerritoryDesign.Properties;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// The territory design module's model; holds the access-error handling the solution operations share.
    /// </summary>
    internal class TerritoryDesignModel
    {
        private TerritoryDesignSolution _activeSolution;

        /// <summary>
        /// Raised with the new solution when the active solution changes (null when none is active).
        /// </summary>
        internal event Action<TerritoryDesignSolution> ActiveSolutionChanged;

        /// <summary>
        /// The solution the territory design commands work on; setting another one cleans up the
        /// highlight of the previous one and tells the subscribers.
        /// </summary>
        internal TerritoryDesignSolution ActiveSolution
        {
            get { return _activeSolution; }
            set
            {
                if (object.ReferenceEquals(_activeSolution, value))
                    return;
                _activeSolution?.Cleanup();
                _activeSolution = value;
                ActiveSolutionChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// True when the active pane's state holds the territory design layer selected state, i.e. a territory design
        /// layer is selected in the contents.
        /// </summary>
        internal static bool IsTerritoryDesignLayerSelectedInTOC =>
            ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane?.State.Contains(TerritoryDesignModule.Constants.TerritoryDesignLayerSelectedStateID) == true;

        /// <summary>
        /// Lets go of the active solution when the module is disposed.
        /// </summary>
        internal void Dispose()
        {
            _activeSolution?.Cleanup();
            _activeSolution = null;
        }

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
