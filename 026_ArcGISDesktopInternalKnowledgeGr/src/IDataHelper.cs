using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Adding data capability to classes.
  /// </summary>
  public interface IDataHelper
  {
    /// <summary>
    /// Gets or sets the name of the property.
    /// </summary>
    /// <value>The name of the property.</value>
    string PropertyName { get; set; }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    object Value { get; set; }

    /// <summary>
    /// Gets the value as a string
    /// </summary>
    string ValueString { get; }

    /// <summary>
    /// Gets the type of the value.
    /// </summary>
    /// <value>The type.</value>
    esriFieldType Type { get; }

    /// <summary>
    /// Object that defines the provenance type value  
    /// </summary>
    DomainDataHolder DomainDataHolder { get; set; }

    /// <summary>
    /// Determines if the property value should show as the domain code description when not in edit mode
    /// </summary>
    bool ShowDomainCodeDescription { get; set; }

    /// <summary>
    /// Whether this data can be opened as a hyperlink.
    /// </summary>
    bool HasHyperlink { get; }
  }
}
