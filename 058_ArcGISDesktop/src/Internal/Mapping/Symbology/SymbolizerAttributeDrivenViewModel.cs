using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The attribute-driven symbol properties: the entries a field picker offers besides the fields.</summary>
  internal partial class SymbolizerAttributeDrivenViewModel
  {
    /// <summary>The entry for no field: every feature is drawn alike.</summary>
    internal static string NONE => SymbolRes.FieldCombo_None;

    /// <summary>The entry for an expression that has no title and reads more than one field.</summary>
    internal static string EXPRESSION => SymbolizerRes.Expression;

    /// <summary>The entry for a random value per feature (a rotation between its minimum and maximum).</summary>
    internal static string RANDOM => SymbolRes.Random;
  }
}
