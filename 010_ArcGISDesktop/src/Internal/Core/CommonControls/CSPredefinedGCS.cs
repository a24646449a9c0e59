/*
 * CSPredefinedGCS is a GCS choice entry that carries a geographic coordinate system interop
 * object; CSCustomGCS is the variant shown with the custom-choice label.
 */
using System.Threading.Tasks;using System.Collections.ObjectModel;using ArcGIS.Desktop.Internal.Core.CoordinateSystem;using ArcGIS.Desktop.Framework.Threading.Tasks;using System.Diagnostics;using System.IO;using ArcGIS.Core.Data;using ArcGIS.Core.Geometry;using ArcGIS.Desktop.Framework;using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.DesktopService;using DTExtensions;using CoordinateSystemUtil = ArcGIS.Desktop.Internal.DesktopService.CoordinateSystemUtil;
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
    internal class CSPredefinedGCS: CSPredefinedField
    {
        public IGeographicCoordinateSystemInterop GcsInterop { get; set; }
    }

    internal class CSCustomGCS : CSPredefinedGCS
    {
        /// <summary>
        /// The label is set at construction, so every instance shows the same custom-choice text.
        /// </summary>
        public CSCustomGCS() {
          this.FieldValue = CoordinateSystemRes.CustomChoice;
        }
    }

}
