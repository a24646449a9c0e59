/*
 * Builds the picker control: at run time it relays the inner picker's date and popup events, while
 * in the designer it hides the picker.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
    public partial class DateTimePickerControl
    {
        public DateTimePickerControl()
        {
            InitializeComponent();
            // XAML bindings under LayoutRoot resolve against this control's own properties.
            LayoutRoot.DataContext = this;
            if (!IsDesignMode)
            {
                DesignTimeBorder.Visibility = Visibility.Collapsed;
                // Picker edits flow back into SelectedDate and then raise SelectedDateChanged.
                dtPicker.DateChanged += DtPicker_DateChanged;
                dtPicker.PopupOpened += DtPicker_PopupOpened;
                dtPicker.PopupClosed += DtPicker_PopupClosed;
            }
            else
            {
                dtPicker.Visibility = Visibility.Collapsed;
            }
        }
    }
}
