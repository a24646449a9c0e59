using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using HorizontalAlignment = ArcGIS.Core.CIM.HorizontalAlignment;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// The ribbon's text alignment buttons: they show the alignment the selected text shares (none when
  /// it differs) and a button chosen applies its alignment.
  /// </summary>
  public abstract class FontAlignCustomControlBase : CustomControl
  {
    private HorizontalAlignment? _alignment;
    private bool _refreshing;

    public abstract Task ApplyAsync(HorizontalAlignment alignment);

    /// <summary>The alignment of each selected text.</summary>
    public abstract Task<HorizontalAlignment?[]> QueryAsync();

    /// <summary>The alignment shown; setting it (a button chosen) applies it.</summary>
    public HorizontalAlignment? Alignment
    {
      get => _alignment;
      set
      {
        if (SetProperty(ref _alignment, value) && value.HasValue && !_refreshing)
          _ = ApplyAsync(value.Value);
      }
    }

    /// <summary>Reads the selection's alignments anew and shows the one they share.</summary>
    public async Task RefreshAsync()
    {
      var alignments = (await QueryAsync())?.Distinct().ToArray();
      _refreshing = true;
      try
      {
        Alignment = alignments?.Length == 1 ? alignments[0] : null;
      }
      finally
      {
        _refreshing = false;
      }
    }
  }

  /// <summary>
  /// The ribbon's bullets and numbering buttons: they show whether the edited text has bullets or
  /// numbers, and a button chosen runs its command.
  /// </summary>
  public abstract class FontBulletsAndNumberingControlBase : CustomControl
  {
    private BulletsAndNumberingInfo? _info;

    public abstract Task ApplyAsync(BulletsAndNumberingCommand cmd);

    /// <summary>The bullets and numbers of the edited text; null when no text is edited.</summary>
    public abstract Task<BulletsAndNumberingInfo?> QueryAsync();

    /// <summary>What the buttons show.</summary>
    public BulletsAndNumberingInfo? Info
    {
      get => _info;
      private set => SetProperty(ref _info, value);
    }

    /// <summary>Reads the edited text's bullets and numbers anew.</summary>
    public async Task RefreshAsync() => Info = await QueryAsync();

    /// <summary>Runs a button's command, then shows the text as it is after it.</summary>
    public async Task RunAsync(BulletsAndNumberingCommand cmd)
    {
      await ApplyAsync(cmd);
      await RefreshAsync();
    }
  }
}
