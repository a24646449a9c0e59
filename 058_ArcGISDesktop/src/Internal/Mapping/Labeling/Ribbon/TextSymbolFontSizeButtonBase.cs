using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// The labeling tab's grow and shrink font buttons: they step the font size of the text symbols of the label
  /// classes selected in the contents to the next (or previous) standard size.
  /// </summary>
  internal abstract class TextSymbolFontSizeButtonBase : FontSizeButtonBase
  {
    protected TextSymbolFontSizeButtonBase(bool increase) : base(increase)
    {
    }

    private static LabelClass[] SelectedLabelClasses => MappingModule.ActiveTOC?.SelectedLabelClasses?.ToArray() ?? new LabelClass[0];

    public override bool IsEnabled() => SelectedLabelClasses.Length > 0;

    /// <summary>The font sizes of the selected label classes' text symbols, in their order.</summary>
    public override Task<double[]> QueryAsync()
    {
      var labelClasses = SelectedLabelClasses;
      return QueuedTask.Run(() => labelClasses.Select(lc => lc.GetTextSymbol()?.Height ?? 0).ToArray());
    }

    /// <summary>Gives each selected label class's text symbol the size of its place in the sizes.</summary>
    public override Task ApplyAsync(double[] fontSizes)
    {
      var labelClasses = SelectedLabelClasses;
      return QueuedTask.Run(() =>
      {
        for (int i = 0; i < labelClasses.Length && i < fontSizes.Length; i++)
        {
          var textSymbol = labelClasses[i].GetTextSymbol();
          if (textSymbol == null)
            continue;
          textSymbol.Height = fontSizes[i];
          labelClasses[i].SetTextSymbol(textSymbol);
        }
      });
    }
  }
}
