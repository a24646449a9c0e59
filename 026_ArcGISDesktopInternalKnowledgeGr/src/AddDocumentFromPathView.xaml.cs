/*
 * Replaces the default paste into a text box with custom handling. When the whole text is
 * selected, the pasted text is trimmed, cut to its first line and stripped of one pair of
 * enclosing double quotes; otherwise it is inserted unchanged. The handler cancels the built-in
 * paste, rebuilds the text itself and puts the caret after the inserted text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for AddDocumentFromPathView.xaml
	/// </summary>
	public partial class AddDocumentFromPathView : MetroWindow
	{
		public AddDocumentFromPathView()
		{
			InitializeComponent();
		}


		private void OnPaste(object sender, DataObjectPastingEventArgs e)
		{
			if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
				return;

			var pasteText = e.SourceDataObject.GetData(DataFormats.Text) as string;
			if (string.IsNullOrEmpty(pasteText))
				return;

			var tb = (TextBox)(sender);
			var tbText = "";
			// Text after the selection is kept as the tail, so a pasted value replaces only the
			// selected span.
			var paddingText = tb.Text.Substring(tb.SelectionStart + tb.SelectionLength);
			if (tb.SelectionStart > 0)
			{
				tbText = tb.Text.Substring(0, tb.SelectionStart);
				paddingText = tb.Text.Substring(tb.SelectionStart + tb.SelectionLength);
			}

			string textToInsert;

			// This branch runs only when the entire text is selected, so the pasted value replaces
			// it outright.
			if (tb.SelectionStart == 0 && tb.SelectionLength > 0 && tb.SelectionLength == tb.Text.Length)
			{
				pasteText = pasteText.Trim();
				// Splitting on the characters of the newline sequence breaks at either a carriage
				// return or a line feed, so only the first line survives.
				var parts = pasteText.Split(System.Environment.NewLine.ToCharArray());
				if (parts.Count() > 0)
				{
					textToInsert = parts[0];
				}
				else
				{
					textToInsert = pasteText;
				}

				// For example, pasting "C:\docs\a.pdf" with its quotes leaves C:\docs\a.pdf.
				if (!string.IsNullOrWhiteSpace(textToInsert) && textToInsert[0] == '"' && textToInsert[textToInsert.Length - 1] == '"')
				{
					textToInsert = textToInsert.Remove(0, 1);
					textToInsert = textToInsert.Remove(textToInsert.Length - 1, 1);
				}
			}
			else
			{
				// paste behavior inside tb when text is present
				textToInsert = pasteText;
			}

			// the new place where the caret should be
			var caretIndex = tbText.Length + textToInsert.Length;

			// cancel the paste action
			e.CancelCommand();

			// and just insert the text we want
			tb.Text = tbText + textToInsert + paddingText;
			// For example, with "ab" before the caret and "xyz" inserted, the caret lands at index
			// 5.
			tb.CaretIndex = caretIndex;

		}
	}
}
