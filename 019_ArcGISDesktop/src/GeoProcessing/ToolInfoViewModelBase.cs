using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// A catalog entry shown in a list or tree, telling its view when a property changes; a list's entry is built as
  /// one of the kinds below.
  /// </summary>
  internal abstract class ToolInfoViewModelBase : ToolInfo, INotifyPropertyChanged
  {
    internal enum KindType
    {
      Unknown,
      Favorite,
      MyFavorite,
      HistoryRecent,
      Galley,
      SearchResult,
      Suggested
    }

    protected ToolInfoViewModelBase(XElement element, KindType kind = KindType.Unknown)
      : base(element)
    {
    }

    /// <summary>A row that only groups the entries after it.</summary>
    public bool IsSeparator { get; internal set; }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void notify<T>(Expression<Func<T>> propertyExpression)
    {
      var name = (propertyExpression.Body as MemberExpression)?.Member.Name;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
  }
}
