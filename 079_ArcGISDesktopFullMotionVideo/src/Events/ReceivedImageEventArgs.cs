/*
 * Event data wrapping one BitmapData, held in a public field that the constructor sets.
 */
using System;
using System.Drawing.Imaging;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
  class ReceivedImageEventArgs : EventArgs
  {
    // Constructor
    public ReceivedImageEventArgs(BitmapData data)
    {
      this.data = data;
    }

    // Data bitmap
    public BitmapData data;
  }
}
