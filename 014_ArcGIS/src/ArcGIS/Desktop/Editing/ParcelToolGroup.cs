/*
 * Defines an enum of three parcel tool groups, ParcelRecords and ParcelQuality, plus None, which
 * is its default zero value.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
  enum ParcelToolGroup { None, ParcelRecords, ParcelQuality }
}
