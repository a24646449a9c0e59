using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Mapping
{
  public sealed partial class AnnotationFeature
  {
    /// <summary>The ID of the feature the annotation is linked to (an object ID or a global ID, as the engine stores it).</summary>
    public object GetLinkedFeatureID()
    {
      ValidateCall();
      return Interop.AnnotationFeature.AnnotationFeature_GetLinkedFeatureID(Handle);
    }
  }
}
