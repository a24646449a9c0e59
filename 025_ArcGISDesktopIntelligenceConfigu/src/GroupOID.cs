using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration
{
  /// <summary>
  /// The object ids of one alert, grouped under the condition's name as this part's TreeOID holds
  /// them. Equal when both hold equal groups in the same order.
  /// </summary>
  public class GroupOID : IEquatable<GroupOID>
  {
    public ObservableCollection<TreeOID> TreeOIDList { get; } = new ObservableCollection<TreeOID>();

    public bool Equals(GroupOID other)
    {
      if (TreeOIDList.Count != other?.TreeOIDList.Count) return false;
      return TreeOIDList.SequenceEqual(other.TreeOIDList);
    }
  }
}
