/*
 * Data holders for a report listing save conflicts, each giving a CIM path and a
 * conflict-resolution direction string.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
    internal class SaveAction
    {
        public string cimPath { get; set; }
        public string conflictResolutionDirection { get; set; }
    }

    internal class ActionReport
    {
        public List<SaveAction> conflicts { get; set; }
    }
}
