/*
 * Ribbon controls for layout text elements that show the fonts of the current selection and push
 * font edits back to it. FontStyleComboBox and FontControl each subscribe to element and selection
 * events in their constructors, re-query the selected fonts on a style change or selection change,
 * and unsubscribe in Dispose. Both send edits through the static ApplyFont on the queued task,
 * which updates the text symbols of the selected elements and reapplies them as serialized styles.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class FontStyleComboBox : Mapping.CommonControls.Ribbon.FontStyleComboBox, System.IDisposable
  {
    public FontStyleComboBox()
    {
      ElementEvent.Subscribe(OnElementEvent);

      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
    }

    public void Dispose()
    {
      ElementEvent.Unsubscribe(OnElementEvent);
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
    }

    /// <summary>
    /// Event handlers are synchronous, so this starts the refresh without the caller waiting; the
    /// handlers for both events end up here.
    /// </summary>
    private async void Refresh()
    {
      await RefreshAsync();
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Only StyleChanged hints refresh; other element hints and null args are ignored.
      if (args?.Hint == ElementEventHint.StyleChanged)
      {
        Refresh();
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Refresh();
    }

    protected override Task<FontInfos> QuerySelectedFontsAsync()
    {
      return Element.QuerySelectedFontsAsync();
    }

    /// <summary>
    /// ApplyFont reads and writes element styles, so it runs on the queued task; FontControl and
    /// the variable-settings control call it the same way.
    /// </summary>
    public override async Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
    {
      await QueuedTask.Run(() => ApplyFont(fontNames, fontStyles, fontTypes, fontVariations));
    }

    /// <summary>
    /// Index i of each list applies to every text symbol in the i-th symbol-reference array, and a
    /// null or too-short list leaves that property unchanged. For example, with two arrays and a
    /// single font name, only the first array's symbols get the new family. Non-text symbols are
    /// skipped, and nothing is applied when GetTextSymbols returns null or no arrays.
    /// </summary>
    internal static void ApplyFont(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
    {
      var symbolReferenceArrays = Element.GetTextSymbols();
      if (symbolReferenceArrays != null && symbolReferenceArrays.Any())
      {
        for (int i = 0; i < symbolReferenceArrays.Count; i++)
        {
          foreach (var symRef in symbolReferenceArrays[i])
          {
            if (symRef.Symbol is CIMTextSymbol tsym)
            {
              string fontName = fontNames?.ElementAtOrDefault(i);
              if (fontName != null)
              {
                tsym.FontFamilyName = fontName;
              }
              string fontStyle = fontStyles?.ElementAtOrDefault(i);
              if (fontStyle != null)
              {
                tsym.FontStyleName = fontStyle;
              }
              // FontType is a value type, so an explicit bounds check gives null rather than the
              // enum default that ElementAtOrDefault would return; a null fontTypes makes the
              // comparison false.
              FontType? fontType = i < fontTypes?.Count ? fontTypes[i] : null;
              if (fontType.HasValue)
              {
                tsym.FontType = fontType.Value;
              }
              CIMFontVariation[] fontVariation = fontVariations?.ElementAtOrDefault(i);
              if (fontVariation != null)
                tsym.FontVariationSettings = fontVariation;
            }
          }
        }

        // One serialized style per array, in the same order as the arrays, is then applied with
        // SubStyle.All to the selected elements of the active element view.
        List<string> styles = new();
        foreach (var symRefArray in symbolReferenceArrays)
        {
          if (symRefArray.Length == 1 && symRefArray.FirstOrDefault() != null)
          {
            // Easier to read when we send it across (otherwise, it thinks it's an array sometimes...).
            styles.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symRefArray.FirstOrDefault()));
          }
          else
          {
            styles.Add(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(symRefArray));
          }
        }
        Element.ApplyStyle(LayoutsModule.ActiveElementView, Utilities.ElementUtil.SelectedElements, styles.ToArray(), ServiceContracts.SubStyle.All);
      }
    }

    /// <summary>
    /// Enabled from the FontStyle substyle, while FontControl uses FontName.
    /// </summary>
    public override bool IsEnabled()
    {
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontStyle);
    }
  }
  internal class FontControl : FontControlVMBase
  {
    public FontControl()
    {
      ElementEvent.Subscribe(OnElementEvent);

      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
    }

    public override void Dispose()
    {
      base.Dispose();
      ElementEvent.Unsubscribe(OnElementEvent);
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
    }

    private async void Refresh()
    {
      await RefreshAsync();
    }
    private void OnElementEvent(ElementEventArgs args)
    {
      if (args?.Hint == ElementEventHint.StyleChanged)
      {
        Refresh();
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Refresh();
    }

    public override async Task ApplyAsync(IList<string> fontNames, IList<string> fontStyles, IList<FontType> fontTypes, IList<CIMFontVariation[]> fontVariations)
    {
      await QueuedTask.Run(() => FontStyleComboBox.ApplyFont(fontNames, fontStyles, fontTypes, fontVariations));
    }

    public override Task<FontInfos> QuerySelectedFontsAsync()
    {
      return Element.QuerySelectedFontsAsync();
    }

    /// <summary>
    /// Recomputes Enabled on each update from the FontName substyle.
    /// </summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = IsEnabled();
    }
    public bool IsEnabled()
    {
      return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontName);
    }
  }
}
