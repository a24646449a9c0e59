namespace ArcGIS.Desktop.Core.Geoprocessing
{
    using System;

    /// <summary>
    /// IGeoprocessing.ExecuteToolAsync flags
    /// </summary>
    [Flags]
    public enum GPExecuteToolFlags
    {
        /// <summary>
        /// Bits combine with |. 0x10 is not assigned, so InheritGPOptions is 0x20. Default is 0x1 |
        /// 0x4 = 0x5, without AddToHistory or GPThread.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// setting adds any outputs to the map (e.g. adds any model outputs, etc.)
        /// </summary>
        AddOutputsToMap = 0x1,

        /// <summary>
        /// setting logs the tool parameter and results cracking to the history/message window
        /// </summary>
        AddToHistory = 0x2,

        /// <summary>
        /// setting adds outputs to open geodatabases in the catalog
        /// </summary>
        RefreshProjectItems = 0x4,

        /// <summary>
        /// setting executes the tool against the GP multithreaded background execution environment
        /// </summary>
        GPThread = 0x8,

        /// <summary>
        /// setting executes the tool against GP Background processing
        /// </summary>
        InheritGPOptions = 0x20,

        /// <summary>
        /// setting refreshes the map's table of contents after the tool has run (a selection made on a layer)
        /// </summary>
        RefreshTOC = 0x40,

        /// <summary>
        /// setting marks the tool as not safe to run on the GP multithreaded background execution environment
        /// </summary>
        GPThreadUnsafe = 0x80,

        /// <summary>
        /// Default == AddOutputsToMap | RefreshProjectItems
        /// </summary>
        Default=0x5,

        /// <summary>The space time cube's name for GPThread (same value)</summary>
        GPThreadCapable = GPThread,
    }
}
