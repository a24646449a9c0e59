using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Interface for processing notifications from the KnowledgeLinkChartServiceAsync COM object.  
    /// </summary>
    /// <remarks> All notifications in this interface are returned in the MTA thread.
    /// </remarks>
    [ComImport]
    [Guid("24389A45-83EB-46E8-9A31-D00C7F23BA40")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface IKnowledgeLinkChartServiceSync
    {
        /// <summary>
        /// Called from an MTA thread, not the WPF dispatcher, so implementations must marshal back
        /// to the UI thread before they touch bound state.
        /// </summary>
        void OnRelationshipCountsDone(object[,] Counts);
        /// <summary>
        /// Progress arrives on an MTA thread; findPathKey tells apart concurrent find path
        /// requests, so stale reports can be ignored.
        /// </summary>
        void OnFindPathProgress(
            Int64 findPathKey,
            FindPathMetaStep s,
            string detailMsg);
        /// <summary>
        /// The key ties each report to the request that started it, and the counts here can be
        /// checked against that request's state.
        /// </summary>
        void OnFindNewRelationshipsProgress(
            Int64 key,
            FindNewRelationshipsMetaStep step,
            Int64 countNewRelationships,
            string topConnectedEntityDisplayName,
            Int64 countNewRelationshipsTopConnectedEntity);
        /// <summary>
        /// count and total allow a fraction, for example 25 of 100 gives 25 percent; a total of
        /// zero must be guarded before dividing.
        /// </summary>
        void OnComputeCommunityProgress(
            long findPathKey,
            long count,
            long total);
        /// <summary>
        /// Raised after an edit operation changed topology; KGLPath identifies which link chart is
        /// affected.
        /// </summary>
        void OnStoppedEditOperationWithTopologyChange(string KGLPath);
    }
}
