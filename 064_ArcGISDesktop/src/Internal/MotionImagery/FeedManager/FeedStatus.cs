/*
 * Bit flags for a feed's status, so several states can hold at once.
 */
using System;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager
{
  [Flags]
  enum FeedStatus
  {
    Active = 1,
    Inactive = 2,
    Refreshing = 4,
    Error = 8,
    Warning = 16,
    /// <summary>
    /// 40 is 32 plus 8, so it also sets the Error bit; 80 and 144 each include Warning's 16.
    /// </summary>
    InvalidSource = 40,
    RefreshCanceled = 80,
    AddressAlreadyInUse = 144,
  }
}
