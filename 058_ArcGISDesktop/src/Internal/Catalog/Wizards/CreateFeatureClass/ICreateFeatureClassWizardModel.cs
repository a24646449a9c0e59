/*
 * Settable state of a create-feature-class wizard. It holds name and alias, units, M and Z flags,
 * tolerance and resolution for each of XY, Z and M, Z and M ranges, keyword checkboxes, the
 * selected factory code and the picker properties.
 */
using System.Runtime.Serialization.Json;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable;
using ArcGIS.Desktop.Internal.Core.CommonControls;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
  internal interface ICreateFeatureClassWizardModel
  {
    string Name { get; set; }

    string Alias { get; set; }

    string XYUnits { get; set; }

    string ZUnits { get; set; }

    bool HasMValues { get; set; }

    bool HasZValues { get; set; }

    string FeatureClassType { get; set; }

    double XYTolerance { get; set; }

    double ZTolerance { get; set; }

    double MTolerance { get; set; }

    /// <summary>
    /// Flag kept next to the three resolution values, which stay separately settable whatever it
    /// holds.
    /// </summary>
    bool IsAcceptingDefaultResolution { get; set; }

    double XYResolution { get; set; }

    double ZResolution { get; set; }

    double MResolution { get; set; }

    double MinZ { get; set; }

    double MaxZ { get; set; }

    double MinM { get; set; }

    double MaxM { get; set; }

    bool IsDefaultConfigurationKeywordChecked { get; set; }

    bool IsCustomConfigurationKeywordChecked { get; set; }

    int SelectedFactoryCode { get; set; }

    CoordinateSystemPickerProperties CoordinateSystemPickerProps { get; set; }
  }
}
