/*
 * Carries the execution ID and source map of a Reviewer rules run to subscribers of
 * ReviewerRulesRunExecuted.
 */
using ArcGIS.Desktop.Mapping;
using System;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events
{
    internal sealed class ReviewerRulesRunExecutedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both values are fixed at construction, since the properties have no setters.
        /// </summary>
        public ReviewerRulesRunExecutedEventArgs(string Id, Map sourceMap)
        {
            ExecutionID=Id; 
            SourceMap = sourceMap;
        }
        public string ExecutionID { get; }
        public Map SourceMap { get; }
        public validationResultItemStatus Status { get; }
    }
}
