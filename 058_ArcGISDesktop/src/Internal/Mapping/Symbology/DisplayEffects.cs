/*
 * Display effect item kinds and the ways an effect parameter is scaled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using FieldDescription = ArcGIS.Desktop.Mapping.FieldDescription;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum DisplayEffectItemType
{
    /// <summary>
    /// Each AddEffect kind targets the layer, the included features or the excluded features.
    /// </summary>
    AddEffect_Layer,
    AddEffect_IncludedFeatures,
    AddEffect_ExcludedFeatures
}

public enum EffectParameterScaling
{
    /// <summary>
    /// None is 0 and the default; Multiply and Divide are the two scaling choices.
    /// </summary>
    None,
    Multiply,
    Divide
}
