namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>The owner of a layer's query parameter rows: one modified flag for them all.</summary>
  internal interface IQueryParameterManager
  {
    bool IsModified { get; set; }
  }

  /// <summary>A multi-value parameter, told when one of its values is selected or cleared.</summary>
  internal interface IMultiValueQueryParameterManager
  {
    void ItemSelected();
  }

  /// <summary>
  /// A flag that nests: each SetValue(true) needs its SetValue(false) before Value is false again.
  /// </summary>
  internal class RefCountBool
  {
    private int _count;

    public bool Value => _count > 0;

    public void SetValue(bool value)
    {
      if (value)
        _count++;
      else if (_count > 0)
        _count--;
    }
  }
}
