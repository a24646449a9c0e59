/*
 * Code-behind for a templates list control that exposes a boolean dependency property, true unless
 * set otherwise, and swallows right-button presses on the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
    internal partial class RecentTemplatesListControl : UserControl
    {
        public RecentTemplatesListControl()
        {
            InitializeComponent();
        }

        public bool UseStartPageHelpHyperlinkColor
        {
            get
            {
                return (bool)GetValue(UseStartPageHelpHyperlinkColorProperty);
            }
            set
            {
                SetValue(UseStartPageHelpHyperlinkColorProperty, value);
            }
        }
        private static readonly DependencyProperty UseStartPageHelpHyperlinkColorProperty =
                    DependencyProperty.Register("UseStartPageHelpHyperlinkColor", typeof(bool), typeof(RecentTemplatesListControl), new PropertyMetadata(true));

        private void TemplatesListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled stops the right press from reaching the
            // list and its items, so a right click does not change the selection.
            e.Handled = true;
        }
    }
}
