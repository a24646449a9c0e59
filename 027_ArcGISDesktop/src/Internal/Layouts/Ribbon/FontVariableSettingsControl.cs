/*
 * Ribbon control for the font variation settings of selected layout text elements, refreshed on
 * element style and selection events and populated once at construction. Its edits go through
 * FontStyleComboBox.ApplyFont on the queued task, and a flag held during that apply stops
 * refreshes until it returns.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class FontVariableSettingsControl : FontVariableSettingsControlBase, System.IDisposable
  {
    /// <summary>
    /// True only between the start and end of ApplyAsync; Refresh does nothing while it is set,
    /// whatever raised the event.
    /// </summary>
    private bool _applying = false;

    public FontVariableSettingsControl()
    {
      ArcGIS.Desktop.Layouts.Events.ElementEvent.Subscribe(OnElementEvent);
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);

      // Starts the first query without awaiting, since a constructor cannot await.
      Util.NonAwaitCall(RefreshAsync);
    }

    public void Dispose()
    {
      ArcGIS.Desktop.Layouts.Events.ElementEvent.Unsubscribe(OnElementEvent);
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
    }

    protected override Task<FontInfos> QuerySelectedFontsAsync()
    {
      return Element.QuerySelectedFontsAsync();
    }

    public override async Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
    {
      _applying = true;
      await QueuedTask.Run(() => FontStyleComboBox.ApplyFont(fontNames, fontStyles, fontTypes, fontVariations));
      _applying = false;
    }

    public override bool IsEnabled()
    {
      // Enabled from the FontStyle substyle.
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontStyle);
    }

    private async void Refresh()
    {
      // Ignore when it is self notifier
      if (_applying) return;

      await RefreshAsync();
    }

    private void OnElementEvent(ArcGIS.Desktop.Layouts.Events.ElementEventArgs args)
    {
      if (args?.Hint == ArcGIS.Desktop.Layouts.Events.ElementEventHint.StyleChanged)
      {
        Refresh();
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Refresh();
    }
  }
}
