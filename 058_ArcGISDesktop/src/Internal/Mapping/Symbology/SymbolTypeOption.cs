using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>A kind of symbol that the import layers picker searches for, with the name it shows.</summary>
  public class SymbolTypeOption
  {
    public SymbolTypeOption(StyleItemType symbolType, string name)
    {
      SymbolType = symbolType;
      Name = name;
    }

    public StyleItemType SymbolType { get; }

    public string Name { get; }
  }
}
