/*
 * Holds a workspace key and its CIM connection for WorkspaceViewManager. It reports whether the
 * connection's workspace factory belongs to a fixed set of types and keeps a reference count that
 * the manager checks before discarding the model.
 */
using static ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.WorkspaceViewManager;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    //internals for ViewModel
    internal class WorkspaceViewModel
    {
        internal string WorkspaceKey { get; set; }
        internal CIMWorkspaceConnection WorkspaceConnection { get; set; }
        /// <summary>
        /// False when there is no connection or its factory is not one of the seven listed below.
        /// </summary>
        internal bool IsSupported
        {
            get
            {
                if (WorkspaceConnection == null)
                    return false;

                if (WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.Shapefile ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.SDE ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.ArcInfo ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.OLEDB ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.GeoJSON ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.NetcdfFactory ||
                            WorkspaceConnection.WorkspaceFactory == WorkspaceFactory.MosaicDataset)
                    return true;
                return false;
            }
        }

        public WorkspaceViewModel(string key, CIMWorkspaceConnection connection)
        {
            WorkspaceConnection = connection;
            WorkspaceKey = key;
        }
        /// <summary>
        /// Starts at 1 for the caller that created the model; the private setter leaves Detach as
        /// the only writer.
        /// </summary>
        internal int RefCount { get; private set; } = 1;

        internal void Detach()
        {
            RefCount -= 1;
        }
    }
}
