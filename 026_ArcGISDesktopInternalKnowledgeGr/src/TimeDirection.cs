/*
 * Four time directions, each tagged with a localized caption token and converted through
 * LocalizedEnumTypeConverter; Top is 0.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum TimeDirection
  {
    [LocalizedCaption(Token = "Lsp_TimeDirection_Top")]
    Top,
    [LocalizedCaption(Token = "Lsp_TimeDirection_Bottom")]
    Bottom,
    [LocalizedCaption(Token = "Lsp_TimeDirection_Left")]
    Left,
    [LocalizedCaption(Token = "Lsp_TimeDirection_Right")]
    Right,
  }
}
