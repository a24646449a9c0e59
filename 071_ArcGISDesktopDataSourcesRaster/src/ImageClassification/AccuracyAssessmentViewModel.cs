using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Raster;
using Microsoft.Win32;
using ArcGIS.Desktop.Catalog;
using C1.WPF.Grid;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The view model for the Accuracy Assessment. It contains the core data for the AA table. 
  /// </summary>
  internal partial class AccuracyAssessmentViewModel : ImageClassificationContentsProviderBase
  {
    /// <summary>
    /// Colour ramp for shading diagonal cells of the confusion matrix, where mapped and reference
    /// classes agree. It starts null, so code reading it must handle the unset case.
    /// </summary>
    private IReadOnlyList<SolidColorBrush> _diagColorRamp = null;
    /// <summary>
    /// Separate ramp for off-diagonal cells, kept apart so disagreement cells are shaded
    /// differently from agreement cells.
    /// </summary>
    private IReadOnlyList<SolidColorBrush> _offDiagColorRamp = null;
  }
}
