using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A video of a map that stands in its contents without a layer (a motion imagery file or
  /// stream). Its display settings (visibility, footprint color, where playing stopped, the KLV
  /// channels shown) are those of its CIM definition, which the engine holds.
  /// </summary>
  public sealed partial class StandaloneVideo : MapMember
  {
    private bool _isPlayerOpen;

    internal StandaloneVideo() { }

    /// <summary>Whether the video's footprint and graphics are drawn in the map.</summary>
    public bool IsVisible => GetDefinition()?.Visibility ?? false;

    /// <summary>Where the video was last stopped, in ticks from its start.</summary>
    public double ElapsedTime => GetDefinition()?.ElapsedTime ?? 0;

    /// <summary>The color the video's footprint is drawn in, or null when none was chosen.</summary>
    public CIMColor Color => GetDefinition()?.FootprintColor;

    /// <summary>The KLV metadata channels the player reads.</summary>
    public int[] SelectedKLVChannels => GetDefinition()?.SelectedKLVChannels;

    /// <summary>Whether a player pane shows the video now.</summary>
    public bool IsPlayerOpen
    {
      get => _isPlayerOpen;
      set => SetProperty(ref _isPlayerOpen, value, nameof(IsPlayerOpen));
    }

    /// <summary>The video's CIM definition as the engine holds it now.</summary>
    public CIMStandaloneVideo GetDefinition()
    {
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService.QueryStandaloneVideoDefinitions(ProjectID, new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMStandaloneVideo;
    }

    /// <summary>Hands the changed definition to the engine and tells which property changed.</summary>
    public void SetDefinition(CIMStandaloneVideo definition, string propertyName = null)
    {
      MappingModule.Current.MapAuthoringService.UpdateStandaloneVideoDefinitions(ProjectID, new[] { Map?.URI }, new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML));
      NotifyPropertyChanged(propertyName ?? string.Empty);
    }

    /// <summary>Keeps where the video was stopped, in ticks from its start.</summary>
    public Task SetElapsedTimeAsync(double elapsedTime) => QueuedTask.Run(() =>
    {
      var definition = GetDefinition();
      if (definition == null || definition.ElapsedTime == elapsedTime)
        return;
      definition.ElapsedTime = elapsedTime;
      SetDefinition(definition, nameof(ElapsedTime));
    });

    /// <summary>Draws the video's footprint in the color.</summary>
    public Task SetColorAsync(CIMColor color) => QueuedTask.Run(() =>
    {
      var definition = GetDefinition();
      if (definition == null)
        return;
      definition.FootprintColor = color;
      SetDefinition(definition, nameof(Color));
    });
  }
}
