using System;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Templates
{
  public abstract partial class EditingTemplate
  {
    /// <summary>
    /// The symbol the layer draws the template's features with: a simple renderer's symbol, or the
    /// unique value class whose values match the template's default values (else the renderer's
    /// default symbol). None for a table or another renderer. Call on the worker thread.
    /// </summary>
    public CIMSymbolReference GetSymbol()
    {
      switch ((MapMember as FeatureLayer)?.GetRenderer())
      {
        case CIMSimpleRenderer simple:
          return simple.Symbol;
        case CIMUniqueValueRenderer unique:
          var defaults = (_definition as CIMBasicRowTemplate)?.DefaultValues;
          if (defaults != null && unique.Fields != null && unique.Groups != null)
          {
            var key = unique.Fields.Select(field => defaults.TryGetValue(field, out var value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null).ToArray();
            var match = unique.Groups.Where(group => group.Classes != null).SelectMany(group => group.Classes)
              .FirstOrDefault(valueClass => valueClass.Values != null && valueClass.Values.Any(value => value.FieldValues != null && value.FieldValues.SequenceEqual(key)));
            if (match != null)
              return match.Symbol;
          }
          return unique.DefaultSymbol;
        default:
          return null;
      }
    }
  }
}
