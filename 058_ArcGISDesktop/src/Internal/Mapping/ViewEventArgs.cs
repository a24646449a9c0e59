using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Provides data for the events of a view (its camera changing, ...): the view.</summary>
  public class ViewEventArgs : EventArgs
  {
    public ViewEventArgs(View view)
    {
      View = view;
    }

    /// <summary>The view the event is about.</summary>
    public View View { get; }
  }
}
