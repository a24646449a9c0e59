/*
 * Declares the private state of the ObjectLabelerViewModel partial class, which builds on
 * TrainingSamplesManagerViewModel and implements IObjectLabelerSync.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;
using ImageClassificationToolsUtilities = ArcGIS.Desktop.DataSourcesRaster.ImageClassification.ImageClassificationUtils;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class ObjectLabelerViewModel : TrainingSamplesManagerViewModel, IObjectLabelerSync
    {
        #region Private fields
        /// <summary>
        /// As an unassigned int field, the tab index starts at 0, the first tab.
        /// </summary>
        private int _selPageTabIndex;
        /// <summary>
        /// Starts null, so no progressor exists until one is assigned; code must create it before
        /// reading its progressor or cancellation token.
        /// </summary>
        private CancelableProgressorSource _autoSemanticObjectDetectionProgressor = null;
        #endregion
    }
}
