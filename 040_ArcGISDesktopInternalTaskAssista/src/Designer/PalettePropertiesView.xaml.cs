namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for PalettePropertiesView.xaml
    /// </summary>
    internal partial class PalettePropertiesView : System.Windows.Controls.UserControl
    {
        public PalettePropertiesView()
        {
            InitializeComponent();
        }

        // Update the source when a user types in textbox and hits enter
        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Text bindings push on lost focus by default, and Enter keeps focus, so the source is
            // updated here.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                ((System.Windows.Controls.TextBox)e.Source).GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
            }
        }

        // Force update the source before properties view is hidden for last modified textbox
        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            foreach (System.Windows.Controls.TextBox child in TaskUtil.FindVisualChildren<System.Windows.Controls.TextBox>(ControlGrid))
            {
                var exp = child.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                // Fires on show as well as hide; only edited, unsaved text is pushed, and boxes
                // without a Text binding are skipped.
                if (exp != null && exp.IsDirty)
                {
                    exp.UpdateSource();
                }
            }
        }
    }
}
