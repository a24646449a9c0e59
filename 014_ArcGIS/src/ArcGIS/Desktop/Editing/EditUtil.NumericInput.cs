using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Editing
{
  internal static partial class EditUtil
  {
    /// <summary>Whether typed text holds a character that a number in the current culture doesn't (digits, sign, separators).</summary>
    internal static bool IsPreviewTextNotNumeric(string text)
    {
      var format = NumberFormatInfo.CurrentInfo;
      string allowed = format.NumberDecimalSeparator + format.NumberGroupSeparator + format.NegativeSign + format.PositiveSign;
      return !(text ?? string.Empty).All(c => char.IsDigit(c) || allowed.IndexOf(c) >= 0);
    }

    /// <summary>Cancels a paste whose text is not a number in the current culture.</summary>
    internal static void ValidatePastedTextNumeric(DataObjectPastingEventArgs e)
    {
      var text = e.DataObject.GetData(typeof(string)) as string;
      if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out _))
        e.CancelCommand();
    }

    /// <summary>Gives the loaded element the keyboard focus, or the first element inside it that takes focus.</summary>
    internal static void FocusOnLoaded(object sender)
    {
      if (sender is UIElement element && !element.Focus())
        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
    }
  }
}
