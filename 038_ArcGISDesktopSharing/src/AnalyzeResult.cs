using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// One record of the sharing analyzer (an error, warning or message about a map, layer or
    /// table), as the engine reports it through ISharingSync: its code, kind and severity, the
    /// objects it is about and the solutions that can mend it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct AnalyzeResult
    {
        public int nIndex;
        public int nCodeID;
        public enumAnalyzerResultType resultType;
        public enumAnalyzerResultSeverity resultSeverity;
        public enumAnalyzerResultObjectType resultObjectType;
        public enumAnalyzerResultStatus resultStatus;
        [MarshalAs(UnmanagedType.BStr)]
        public string strDescription;
        [MarshalAs(UnmanagedType.BStr)]
        public string strGroupDescription;
        [MarshalAs(UnmanagedType.BStr)]
        public string strServiceGroup;
        /// <summary>The index of the default solution in solutionIndexes, which holds the solutions' names.</summary>
        public int nDefaultSolution;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] solutionIndexes;
        public AnalyzeResultObjectInfo objectInfo;
        /// <summary>The name of the layer or table the record is about and of its map, as the results list shows them.</summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string strName;
        [MarshalAs(UnmanagedType.BStr)]
        public string strMap;
    }

    /// <summary>
    /// The objects that an analyzer record is about: for each, its kind (AnalyzeItemObjectType)
    /// and its id (a path or URI).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct AnalyzeResultObjectInfo
    {
        public int numObjects;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] types;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] typeIDs;
    }
}
