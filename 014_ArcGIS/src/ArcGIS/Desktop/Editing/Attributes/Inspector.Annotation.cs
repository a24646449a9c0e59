using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>The inspector's annotation calls: the properties of the loaded annotation feature read and written through its fields.</summary>
  public partial class Inspector
  {
    private const string TextStringField = "TextString";

    /// <summary>The text, text graphic and shape of the loaded annotation feature.</summary>
    public AnnotationProperties GetAnnotationProperties()
    {
      var text = FindInspectorAttribute(TextStringField)?.CurrentValue?.ToString();
      var shape = Shape;
      return new AnnotationProperties
      {
        TextString = text,
        LoadedText = text,
        Shape = shape,
        TextGraphic = new CIMTextGraphic { Text = text, Shape = shape }
      };
    }

    /// <summary>Gives the properties' shape and (when changed) text to the loaded annotation feature.</summary>
    public void SetAnnotationProperties(AnnotationProperties annotationProperties)
    {
      if (annotationProperties == null)
        return;
      var text = FindInspectorAttribute(TextStringField);
      if (text != null && annotationProperties.TextString != annotationProperties.LoadedText)
        text.CurrentValue = annotationProperties.TextString;
      if (annotationProperties.Shape != null && HasGeometry)
        Shape = annotationProperties.Shape;
    }
  }
}
