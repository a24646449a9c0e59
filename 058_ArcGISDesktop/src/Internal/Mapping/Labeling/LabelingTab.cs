/*
 * Labeling tab choices: position, fitting strategy and conflict resolution; Position is 0.
 */
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum LabelingTab
  {
    Position,
    FittingStrategy,
    ConflictResolution
  }
}
