/*
 * Limits the integer text boxes to input that passes a regular-expression check, and keeps the
 * view model's remaining-character count in step with the message box. Typed text and pasted text
 * go through the same check, and the space key is blocked separately. Every change to the message
 * text sends the text and its MaxLength to StepQAViewModel.
 */
using ArcGIS.Desktop.TaskAssistant.Properties;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for StepQAView.xaml
    /// </summary>
    internal partial class StepQAView : UserControl
    {
        public StepQAView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evaluates to null whenever DataContext is not a StepQAViewModel, so callers must check
        /// it.
        /// </summary>
        private StepQAViewModel ViewModel
        {
            get { return DataContext as StepQAViewModel; }
        }

        #region Integer Validation
        /// <summary>
        /// The pattern comes from resources and describes rejected text: a match blocks the input.
        /// It is static, so all instances share one Regex.
        /// </summary>
        private static readonly Regex _regex = new Regex(ArcGIS.Desktop.TaskAssistant.Properties.Resources.IntegerRegEx);

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true drops the typed characters before they reach the box.
            e.Handled = IsTextNotNumeric(e.Text);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Do not allow space
            e.Handled = e.Key == Key.Space;
        }

        private void TextBox_Paste(object sender, DataObjectPastingEventArgs e)
        {
            // A paste with no string data is cancelled outright.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));

                if (IsTextNotNumeric(text))
                {
                    e.CancelCommand();
                }
                else
                {
                    // Accepted text has its spaces removed and is repasted as a new plain-text
                    // DataObject, so no other clipboard formats get through.
                    text = text.Replace(" ", "");
                    DataObject textObject = new DataObject();
                    textObject.SetData(DataFormats.Text, text);
                    e.DataObject = textObject;
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private bool IsTextNotNumeric(string str)
        {
            return _regex.IsMatch(str);
        }
        #endregion

        private void ErrorMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                // Update "Remaining_Chars" field when "Message" field is changed.
                TextBox textBox = sender as TextBox;
                if (ViewModel != null)
                {
                    // MaxLength is passed along so that the view model can work out how many
                    // characters remain.
                    ViewModel.UpdateRemainingChars(textBox.Text, textBox.MaxLength);
                }
            }
        }
    }
}
