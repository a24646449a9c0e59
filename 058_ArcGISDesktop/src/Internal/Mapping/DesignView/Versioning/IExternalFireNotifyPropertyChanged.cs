/*
 * Raises property change notifications named either by an expression such as () => Name or by a
 * string that defaults to the calling member's name.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning
{
  internal interface IExternalFireNotifyPropertyChanged
  {
    void NotifyPropertyChanged<T>(Expression<Func<T>> property);
    void NotifyPropertyChanged([CallerMemberName] string name = "");
  }
}
