using System;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
  /// <summary>
  /// A setting's information popup: its title, text and an optional link, bound as Item1..Item3 like the
  /// pages' other info popups (Tuple&lt;string, string, string&gt;).
  /// </summary>
  internal class InfoPopup<T1, T2, T3> : Tuple<T1, T2, T3>
  {
    public InfoPopup(T1 item1, T2 item2, T3 item3) : base(item1, item2, item3)
    {
    }
  }

  /// <summary>An expander's header (Item1) with two option commands (Item2, Item3) in its header.</summary>
  internal class ExpanderInfoWithOptions<T1, T2, T3> : Tuple<T1, T2, T3>
  {
    public ExpanderInfoWithOptions(T1 header, T2 option1, T3 option2) : base(header, option1, option2)
    {
    }
  }
}
