/*
 * Elevation-mode view model that places layers relative to the ground, following the
 * relative-to-custom-surface flow without a surface list. Initialize clears the Z, field,
 * expression and exaggeration state on reset, or runs base setup otherwise. It then sets vertical
 * exaggeration and, for several layers, applies the all-layers-have-Z rule; a single layer goes
 * through InitExpressionsAndFieldOptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  class RelativeToGroundViewModel : LayerElevationModeViewModel
  {
    #region Constructor

    public RelativeToGroundViewModel() : base(ElevationViewRes.RelativeGround, ElevationViewRes.RelativeGroundLong, "ElevationRelativeToGround32")
    { }

    #endregion

    public override async Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      // Cleared so the property resets below do not count as user edits.
      _initialized = false;

      if (reset)
      {
        //Reset the triggers
        _numericFieldsCollection.Clear();
        CanUseGeometryZValues = false;
        CanUseFieldOption = false;
        CheckedGeometryZValues = false;
        CheckedFieldOption = false;
        //Values
        SelectedNumericField = null;
        DisplayExpression = string.Empty;
        VerticalExaggeration = 0;
      }
      else
        await base.Initialize(infos, reset);

      //If the initialize list is null, we must leave
      if (infos is null)
        return;

      // On reset the base setup is skipped, so this and the layer-count check rely on
      // _layerElevationInfos from an earlier call.
      SetVerticalExaggeration(); //Init Vertical Exaggeration

      //If there are more than one layer, we disable some features 
      if (_layerElevationInfos.Count > 1)
      {
        // For example, three layers that all have Z enable and check geometry Z values, while the
        // field option stays off.
        CanUseGeometryZValues = _layerElevationInfos.All(x => x.FeatureClassHasZ) ? true : false;
        CheckedGeometryZValues = CanUseGeometryZValues ? true : false;
        CanUseFieldOption = false;
        foreach (var info in _layerElevationInfos)
        {
          ResetFeatureElevationExpressions(info, CanUseGeometryZValues);
        }
         // Set here because the early return skips the final assignment.
         _initialized = true;
        return;
      }

      await InitExpressionsAndFieldOptions(reset);
      _initialized = true;
    }

    internal override LayerElevationType ElevationType => LayerElevationType.RelativeToGround;
  }
}
