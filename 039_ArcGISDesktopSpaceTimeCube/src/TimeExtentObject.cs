using System.Collections.Generic;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    /// <summary>The time part of the extent panel: the cube's step start and end labels and the chosen
    /// steps. The chosen steps give the layer's definition query on the cube's TIME_STEP field.</summary>
    internal class TimeExtentObject
    {
        public TimeExtentObject(List<string> startDates, List<string> endDates, int startInd, int endInd, bool endEnabled)
        {
            StartDates = startDates;
            EndDates = endDates;
            StartInd = startInd;
            EndInd = endInd;
            EndEnabled = endEnabled;
        }

        public List<string> StartDates { get; }
        public List<string> EndDates { get; }
        public int StartInd { get; set; }
        public int EndInd { get; set; }
        public bool EndEnabled { get; set; }

        /// <summary>Steps from the chosen start on and, with the end chosen, up to and including the end step.
        /// The whole cube (first step on, end not chosen or the last step) gives no query.</summary>
        public string getDefinitionQuery()
        {
            List<string> clauses = new List<string>();
            if (StartInd > 0)
                clauses.Add($"TIME_STEP >= {StartInd}");
            if (EndEnabled && EndInd >= 0 && EndInd < EndDates.Count - 1)
                clauses.Add($"TIME_STEP <= {EndInd}");
            return string.Join(" AND ", clauses);
        }
    }
}
