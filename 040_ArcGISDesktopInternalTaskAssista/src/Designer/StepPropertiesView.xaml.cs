/*
 * Commits edits from text fields to their bound sources before those values could be lost.
 * Pressing Enter in a text box commits that box at once, and when the control becomes hidden,
 * every dirty text box and rich text editor under ControlGrid is written back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for StepPropertiesView.xaml
    /// </summary>
    internal partial class StepPropertiesView : UserControl
    {
        public StepPropertiesView()
        {
            InitializeComponent();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter pushes the Text binding to its source right away, without waiting for focus to
            // leave the box.
            if (e.Key == Key.Enter)
            {
                BindingExpression be = ((TextBox)e.Source).GetBindingExpression(TextBox.TextProperty);
                be.UpdateSource();
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to hidden matters; NewValue arrives boxed, so its type is checked
            // before the cast.
            if (e.NewValue is bool && (bool)e.NewValue == false)
            {
                List<TextBox> list = TaskUtil.FindVisualChildren<TextBox>(ControlGrid);
                foreach (TextBox textBox in list)
                {
                    BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
                    // The binding expression is null when Text is unbound, and only dirty bindings
                    // are pushed, so untouched fields do not write their values back.
                    if (bindingExpression != null && bindingExpression.IsDirty)
                    {
                        bindingExpression.UpdateSource();
                    }
                }

                List<RichTextBoxEditor> richTextEditors = TaskUtil.FindVisualChildren<RichTextBoxEditor>(ControlGrid);
                foreach (RichTextBoxEditor rtbEditor in richTextEditors)
                {
                    // Rich text editors track their own dirty state and write back through
                    // UpdateBoundItem rather than through a binding expression.
                    if (rtbEditor.IsDirty)
                    {
                        rtbEditor.UpdateBoundItem();
                    }
                }
            }
        }
    }
}
