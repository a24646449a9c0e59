/*
 * Event arguments that carry the bitmask of changed backstage options as an int.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;

public class BackStageOptionsEventArgs : EventArgs
{
    public BackStageOptionsEventArgs(int flags) => Flags = flags;
    public int Flags { get; set; }
}
