/*
 * Date picker whose text box lets Return keep routing to parent elements even after built-in
 * handling has marked the key handled.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Indoors
{
  class EsriDatePicker : DatePicker
  {
    protected override void OnRender(DrawingContext drawingContext)
    {
      // Re-attached on every render: removing first keeps a single handler, and handledEventsToo
      // lets it run after the text box has handled the key.
      DatePickerTextBox textBox = RawDatePickerTextBox;
      textBox.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(HandleDatePickerKeyDown));
      textBox.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(HandleDatePickerKeyDown), true);
    }


    private static void HandleDatePickerKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        // Even though we handled here, we don't want that to influence
        // the event that goes to our parent.
        e.Handled = false;
      }
    }

    private DatePickerTextBox RawDatePickerTextBox
    {
      get
      {
        // Reads DatePicker's non-public _textBox field through reflection.
        FieldInfo textBoxField = typeof(DatePicker).GetField("_textBox", BindingFlags.Instance | BindingFlags.NonPublic);
        return (DatePickerTextBox)textBoxField.GetValue(this);
      }
    }
  }

}
