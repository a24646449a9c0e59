/*
 * Holds the look of link chart edges, color, width, dash effect and arrow direction, as
 * change-notifying properties serialized with Json.NET. LinkEffectDashStyle is derived from the
 * LinkEffect name and kept out of the JSON; because Json.NET uses the internal setter of a
 * [JsonProperty] property, reading LinkEffect back recomputes the dash style.
 */
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Intelligence.yFiles.Interfaces;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Intelligence.yFiles.Models
{
  // ReSharper disable once InconsistentNaming
  internal sealed class EdgeSettings : PropertyChangedBase, IEdgeSettings
  {
    #region Private Fields

    private CIMColor _linkColor;
    private int _linkWidth;
    private string _linkEffect;
    private DashStyle _linkEffectDashStyle;
    private bool _arrowsToTarget = true;

    #endregion Private Fields

    #region Constructor

    public EdgeSettings()
    {
      Initialize();
    }

    private void Initialize()
    {
      // Grey at 110 per channel with alpha 100, meaning fully opaque in CIM colors.
      _linkColor = CIMColor.CreateRGBColor(110, 110, 110, 100);
      _linkWidth = 4;
      _linkEffect = "Solid";
      // Set directly to match the "Solid" name above, because writing the fields bypasses the
      // LinkEffect setter.
      _linkEffectDashStyle = DashStyles.Solid;
      _arrowsToTarget = true;
    }

    #endregion Constructor

    #region Public Properties

    [JsonProperty]
    public CIMColor LinkColor
    {
      get => _linkColor;
      internal set => SetProperty(ref _linkColor, value);
    }

    [JsonProperty]
    public int LinkWidth
    {
      get => _linkWidth;
      internal set => SetProperty(ref _linkWidth, value);
    }

    [JsonProperty]
    public string LinkEffect
    {
      get => _linkEffect;
      internal set
      {
        SetProperty(ref _linkEffect, value);
        // Runs after the field is stored, so the converter reads the new name.
        SetLinkEffect();
      }
    }

    [JsonIgnore]
    public DashStyle LinkEffectDashStyle
    {
      get => _linkEffectDashStyle;
      private set => SetProperty(ref _linkEffectDashStyle, value);
    }

    [JsonProperty]
    public bool ArrowsToTarget
    {
      get => _arrowsToTarget;
      set => SetProperty(ref _arrowsToTarget, value);
    }

    #endregion Public Properties

    #region Private Methods

    private void SetLinkEffect()
    {
      LinkEffectDashStyle = EdgeStyler.LinkEffectDashStyleStringToClass(LinkEffect);
    }

    #endregion Private Methods
  }
}
