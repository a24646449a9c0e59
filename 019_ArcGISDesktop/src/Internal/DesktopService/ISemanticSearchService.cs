using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's semantic search service (the text embeddings model), found through the service manager. The
  /// engine's declaration is not in the first commit: the members are the ones the callers use.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ISemanticSearchService
  {
    /// <summary>The model's architecture and version; the embeddings made by another model don't compare with its own.</summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetModelArch();

    /// <summary>Loads the model for the language (two letters); false where it can't be used.</summary>
    bool Initialize([In, MarshalAs(UnmanagedType.BStr)] string language);

    /// <summary>The text's embedding vector.</summary>
    float[] GenerateEmbeddings([In, MarshalAs(UnmanagedType.BStr)] string text);
  }
}
