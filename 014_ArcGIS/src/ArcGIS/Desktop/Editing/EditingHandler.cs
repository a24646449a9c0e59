/*
 * Keeps a settable flag, false at first, for whether manual editing is in progress.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class EditingHandler
  {
    internal bool CurrentlyManualEditing { get; set; } = false;
  }
}
