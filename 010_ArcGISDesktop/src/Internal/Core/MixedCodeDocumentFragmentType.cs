/*
 * Labels a fragment of a mixed document as code or text.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public enum MixedCodeDocumentFragmentType
  {
    Code,
    Text
  }
}
