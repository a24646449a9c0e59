/*
 * Quotes a value as a CSV field, so a"b becomes "a""b", and null input throws.
 */
using System;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
    internal class XsltHelper
    {
        public string EscapeForCSV(string str)
        {
            return "\"" + str.Replace("\"", "\"\"") + "\"";
        }
    }
}
