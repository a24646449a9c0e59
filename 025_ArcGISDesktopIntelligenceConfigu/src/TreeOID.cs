/*
 * Observable tree node with a name, a list of OID records and a selection flag that notifies
 * bindings, compared by its OID list.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Intelligence.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration
{
  public class TreeOID : PropertyChangedBase, IEquatable<TreeOID>
  {
    public TreeOID() { }

    private bool _isSelected;

    public string Name { get; set; }
    public ObservableCollection<OIDRecord> OIDList { get; set; }
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        SetProperty(ref _isSelected, value, nameof(IsSelected));
      }
    }

    public bool Equals(TreeOID other)
    {
      // A null other gives a null count, which never equals this count, so it returns false.
      if (this.OIDList.Count != other?.OIDList.Count) return false;
      // Equality ignores Name and IsSelected; records must match in the same order.
      return this.OIDList.SequenceEqual(other?.OIDList);
    }
  }
}
