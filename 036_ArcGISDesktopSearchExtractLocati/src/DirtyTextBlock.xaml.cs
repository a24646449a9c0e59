/*
 * A user control that carries text together with a dirty flag and an option to show an asterisk.
 * Its three dependency properties are there for bindings, and the code-behind adds no behaviour
 * beyond loading the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// Interaction logic for DirtyTextBlock.xaml
    /// </summary>
    internal partial class DirtyTextBlock : UserControl
    {
        public DirtyTextBlock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text to display; it defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
             "Text",
               typeof(string),
               typeof(DirtyTextBlock),
               new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        /// <summary>
        /// Marks the value as changed; it defaults to false, so a new control starts out clean.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register(
                "IsDirty",
                  typeof(bool),
                  typeof(DirtyTextBlock),
                  new PropertyMetadata(false));

        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Controls whether the asterisk may be shown; it defaults to true, so bindings must set it
        /// to false to hide it.
        /// </summary>
        public static readonly DependencyProperty ShowAsteriskProperty = DependencyProperty.Register(
                "ShowAsterisk",
                  typeof(bool),
                  typeof(DirtyTextBlock),
                  new PropertyMetadata(true));

        public bool ShowAsterisk
        {
            get { return (bool)GetValue(ShowAsteriskProperty); }
            set { SetValue(ShowAsteriskProperty, value); }
        }
    }
}
