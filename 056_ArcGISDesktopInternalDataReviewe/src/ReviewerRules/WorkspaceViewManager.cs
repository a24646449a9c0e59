/*
 * Keeps a static, lazily created dictionary of WorkspaceViewModel objects keyed by string. Create
 * adds a new model whose RefCount starts at 1, Get looks one up, and Detach decrements the count
 * and drops the entry when it reaches zero or in test mode. Get returns null for an empty key,
 * before any Create, or for an unknown key.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    //Management methods for WorkspaceView
    internal static class WorkspaceViewManager
    {
        #region Public Properties
        /// <summary>
        /// Stays null until the first CreateWorkspaceViewModel call with a valid key and
        /// connection, which is why every method checks it first.
        /// </summary>
        internal static Dictionary<string, WorkspaceViewModel> WorkspaceViewModels;
        #endregion Public Properties
        internal static WorkspaceViewModel GetWorkspaceViewModel(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            if (WorkspaceViewModels is null)
                return null;
            if (WorkspaceViewModels.ContainsKey(key))
                return WorkspaceViewModels[key];
            return null;
        }

        internal static WorkspaceViewModel CreateWorkspaceViewModel(string key, CIMWorkspaceConnection connection)
        {
            if (connection == null)
                return null;
            if (string.IsNullOrEmpty(key))
                return null;

            if (WorkspaceViewModels is null)
                WorkspaceViewModels = new Dictionary<string, WorkspaceViewModel>();

            // Dictionary.Add throws ArgumentException if the key is already present, so a second
            // create with the same key does not raise the existing model's RefCount.
            var viewModel= new WorkspaceViewModel(key, connection);
            if (viewModel != null)
                WorkspaceViewModels.Add(key, viewModel);

            return viewModel;
        }

        /// <summary>
        /// A null key makes ContainsKey throw ArgumentNullException, which the catch below turns
        /// into a trace message.
        /// </summary>
        internal static void DetachWorkspace(string key)
        {
            try
            {
                if (WorkspaceViewModels is null)
                    return;
                if(WorkspaceViewModels.ContainsKey(key))
                {
                    var connView = WorkspaceViewModels[key];
                    connView.Detach();
                    // Example: a model created once has RefCount 1; one Detach brings it to 0 and
                    // the entry is removed. In TestMode the entry is removed whatever the count.
                    if (connView.RefCount == 0 || FrameworkApplication.TestMode)
                        WorkspaceViewModels.Remove(key);
                }
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine("==============================>WorkspaceViewManager....Exception occured when detaching workspace.");
            }
        }
    }
}
