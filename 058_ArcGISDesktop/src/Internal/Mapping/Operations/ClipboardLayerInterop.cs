/*
 * Holds a serializable snapshot of a layer's authoring state, read from an ILayerInterop, so it
 * can be stored and later turned back into a live interop. The constructor reads every value from
 * the source and recurses through sublayers and associated layers via ToClipboardLayerInterops.
 * ToILayerInterop does the reverse: it creates a fresh interop from the map authoring service,
 * pushes each stored value back in, and recurses through ToILayerInterops. Neither direction
 * touches the two scene layer type properties.
 */
using System;

using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  [Serializable]
  internal class ClipboardLayerInterop
  {
    public String LayerXML { get; set; }
    public String ValidationRulesXML { get; set; }

    public String GroupLayerPath { get; set; }

    public Int32 InsertionIndex { get; set; }

    public ClipboardLayerInterop[] SubLayerInterops { get; set; }

    public ClipboardLayerInterop[] AssociatedLayerInterops { get; set; }

    public String SourceRGBColorProfile { get; set; }

    public String SourceCMYKColorProfile { get; set; }

    public string Metadata { get; set; }

    public String ObjectReferenceXML { get; private set; }

    public String ObjectReferenceURI { get; private set; }

    public SceneLayerType OriginalSceneLayerType { get; set; }

    public bool CanChangeSceneLayerType { get; set; }

    public ClipboardLayerInterop(ILayerInterop LayerInterop)
    {
      // Null when the source has no payload; ToILayerInterop then passes that null on to the
      // payload factory.
      LayerXML = LayerInterop.GetPayload()?.GetXMLString();
      ValidationRulesXML = LayerInterop.GetValidationRulesXML();
      GroupLayerPath = LayerInterop.GetGroupLayerPath();
      InsertionIndex = LayerInterop.GetInsertionIndex();

      // Each child is copied by this same constructor, so the whole layer tree is snapshotted
      // depth-first.
      SubLayerInterops = ToClipboardLayerInterops(LayerInterop.GetSublayers());
      AssociatedLayerInterops = ToClipboardLayerInterops(LayerInterop.GetAssociatedLayers());
      Metadata = LayerInterop.GetMetadata();

      // These locals shadow the properties because out arguments cannot target properties; the
      // this-qualified assignments below copy them across.
      String ObjectReferenceURI, ObjectReferenceXML;
      LayerInterop.GetObjectReference(out ObjectReferenceURI, out ObjectReferenceXML);
      this.ObjectReferenceURI = ObjectReferenceURI;
      this.ObjectReferenceXML = ObjectReferenceXML;

      String SourceRGBColorProfile, SourceCMYKColorProfile;

      LayerInterop.GetSourceColorProfiles(
        out SourceRGBColorProfile, out SourceCMYKColorProfile);
      this.SourceRGBColorProfile = SourceRGBColorProfile;
      this.SourceCMYKColorProfile = SourceCMYKColorProfile;
    }

    static public ClipboardLayerInterop[] ToClipboardLayerInterops(ILayerInterop[] LayerInterops)
    {
      ClipboardLayerInterop[] ClipboardLayerInterops = null;
      // A null input gives an empty array, not null, so stored child arrays can be iterated or
      // sorted without null checks.
      if (LayerInterops != null)
      {
        ClipboardLayerInterops = new ClipboardLayerInterop[LayerInterops.Length];
        for (int i = 0; i < LayerInterops.Length; i++)
        {
          ClipboardLayerInterops[i] = new ClipboardLayerInterop(LayerInterops[i]);
        }
      }
      else
        ClipboardLayerInterops = new ClipboardLayerInterop[0];

      return ClipboardLayerInterops;
    }

    public ILayerInterop ToILayerInterop()
    {
      // Each call builds a new interop, so repeated calls give independent objects from one
      // snapshot.
      ILayerInterop LayerInterop = MappingModule.Current.MapAuthoringService.CreateLayerInterop();

      LayerInterop.SetPayload(MappingModule.InternalCoreModule.CIMPayloadUtil.Create(LayerXML));
      LayerInterop.SetValidationRulesXML(ValidationRulesXML);
      LayerInterop.SetGroupLayerPath(GroupLayerPath);
      LayerInterop.SetInsertionIndex(InsertionIndex);

      LayerInterop.SetSublayers(ToILayerInterops(SubLayerInterops));
      LayerInterop.SetAssociatedLayers(ToILayerInterops(AssociatedLayerInterops));
      LayerInterop.SetSourceColorProfiles(SourceRGBColorProfile, SourceCMYKColorProfile);
      LayerInterop.SetMetadata(this.Metadata);
      LayerInterop.SetObjectReference(ObjectReferenceURI, ObjectReferenceXML);

      return LayerInterop;
    }

    /// <summary>
    /// Expects a non-null array; arrays made by ToClipboardLayerInterops always satisfy this.
    /// </summary>
    static public ILayerInterop[] ToILayerInterops(ClipboardLayerInterop[] clipboardLayerInterops)
    {
      ILayerInterop[] LayerInterops = new ILayerInterop[clipboardLayerInterops.Length];
      for (int i = 0; i < clipboardLayerInterops.Length; i++)
        LayerInterops[i] = clipboardLayerInterops[i].ToILayerInterop();

      return LayerInterops;
    }
  }
}
