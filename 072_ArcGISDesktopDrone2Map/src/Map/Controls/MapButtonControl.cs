/*
 * A user control that exposes an icon source string and a command as dependency properties, so
 * XAML can bind them. Each property reads and writes through GetValue and SetValue on its
 * registered field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Drone2Map.Map.Controls {
    /// <summary>
    /// Interaction logic for MapButtonControl.xaml
    /// </summary>
    public partial class MapButtonControl : UserControl {
        /// <summary>
        /// Defaults to an empty string, so an unset icon reads as empty rather than null.
        /// </summary>
        public static readonly DependencyProperty IconSourceProperty =
           DependencyProperty.Register("IconSource", typeof(string), typeof(MapButtonControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets / sets the icon image source.
        /// </summary>
        public string IconSource {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// Defaults to null, so the control has no command until one is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(MapButtonControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets / sets the control's command.
        /// </summary>
        public ICommand Command {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public MapButtonControl() {
            // Loads the control's XAML content.
            InitializeComponent();
        }
    }
}
