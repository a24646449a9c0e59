/*
 * Carries the ids of the jobs a create call produced and a flag for whether they started executing
 * automatically.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
	internal class CreateJobResponse
	{
        public List<string> JobIds { get; internal set; }

        public bool AutoExecutedOnStart { get; internal set; }
    }
}
