/*
 * Lists save choices for a portal project: none, save, save as, or a refusal because it is not
 * dirty.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  internal enum SavePortalProjectAction
  {
    NoAction,
    Save,
    SaveAs,
    CanNotSaveUnlessDirty
  }
}
