using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NetworkDataset
{
	/// <summary>
	/// Represents a ComboBox that allows in-place rename when the user presses F2, avoiding using a modal dialog.
	/// </summary>
	internal sealed class ConditionalRenameComboBox : ComboBox
	{
		public static readonly DependencyProperty CanRenameProperty =
			DependencyProperty.Register("CanRename", typeof(Boolean), typeof(ConditionalRenameComboBox),
				new PropertyMetadata(true));

		/// <summary>
		/// Both rules must pass before a rename is accepted; any failure or exception reverts the
		/// text.
		/// </summary>
		private ValidationRule[] TextValidationRules { get; } = { new WhiteSpaceValidationRule(), new InvalidCharactersValidationRule() };

		public ConditionalRenameComboBox()
		{
			KeyDown += ConditionalRenameComboBox_KeyDown;
		}

		public Boolean CanRename
		{
			get { return (Boolean)GetValue(CanRenameProperty); }
			set { SetValue(CanRenameProperty, value); }
		}

		private TextBox TextBox { get; set; }

		/// <summary>
		/// The template can be reapplied, so handlers on the previous text box are removed before
		/// the new part is looked up and hooked.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			SetHooks(false);
			TextBox = Template.FindName("PART_EditableTextBox", this) as TextBox;

			if (TextBox == null) // Not found
				return;

			if (IsEditable)
			{
				TextBox.Focus();
				TextBox.SelectAll();
			}

			SetHooks(true);
		}

		private void SetHooks(Boolean startListening)
		{
			if (TextBox == null) // PART reference obtained?
				return;

			if (startListening)
			{
				TextBox.KeyDown += TextBox_KeyDown;
				TextBox.GotKeyboardFocus += _textBox_GotKeyboardFocus;
				TextBox.LostKeyboardFocus += _textBox_LostKeyboardFocus;
			}
			else
			{
				// IMPORTANT: Remove these event subscriptions any time
				// OnApplyTemplate gets called to set the TextBox part.
				TextBox.LostKeyboardFocus -= _textBox_LostKeyboardFocus;
				TextBox.GotKeyboardFocus -= _textBox_GotKeyboardFocus;
				TextBox.KeyDown -= TextBox_KeyDown;
			}
		}

		/// <summary>
		/// F2 switches to edit mode only when CanRename allows it; other keys pass through.
		/// </summary>
		private void ConditionalRenameComboBox_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = false;
			if (!IsEditable)
			{
				switch (e.Key)
				{
					case Key.F2:
						// Check if CanRename, according to NetworkDataset or not.
						IsEditable = CanRename;
						e.Handled = true;
						break;
				}
			}
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = false;
			if (IsEditable)
			{
				switch (e.Key)
				{
					// Moving focus back to the combo box makes the text box lose focus, which runs
					// the rename validation and commit.
					case Key.Return:
						this.Focus();
						// Enter key accepts the change.
						e.Handled = true;
						break;
					// Undo restores the text before leaving edit mode, so the focus loss that
					// follows sees the previous name.
					case Key.Escape:
						if (TextBox != null && TextBox.CanUndo)
						{
							TextBox.Undo();
						}

						IsEditable = false;
						this.Focus();
						// Escape key rejects the change.
						e.Handled = true;
						break;
					default:
						e.Handled = false;
						break;
				}
			}
		}

		private void _textBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (FrameworkApplication.TestMode)
				return;

			NDSLayerTravelModesPropertyPage page = DataContext as NDSLayerTravelModesPropertyPage;
			if (page == null || !page.IsEditingItemName)
			{
				return;
			}

			// Highlight all the text in the editable textbox as needed
			TextBox.Select(0, TextBox.Text.Length);
		}

		 private void _textBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (FrameworkApplication.TestMode)
				return;

			// Check if the ContextMenu has focus (if the user was clicking), then focus should remain locked in the TextBox with the ContextMenu open
			ContextMenu newFocusControl = e.NewFocus as ContextMenu;
			// Opening the text box's own context menu must not end the edit, so the rename is
			// skipped in that case.
			if (newFocusControl != null && Equals((newFocusControl as ContextMenu).PlacementTarget, TextBox))
			{
				return;
			}

			NDSLayerTravelModesPropertyPage page = DataContext as NDSLayerTravelModesPropertyPage;
			if (page == null || !page.IsEditingItemName)
			{
				return;
			}
			// The editing flag is cleared before validation so the rename is handled once,
			// whatever the outcome.
			page.IsEditingItemName = false;

			var view = page.ItemsView;

			TravelModeViewModel currentTravelMode = page.ItemsView.CurrentItem as TravelModeViewModel;

			if (currentTravelMode == null)
			{
				return;
			}

			// initial value.
			string prevName = currentTravelMode.Name ?? string.Empty;
			string newName = Text;
			bool valid = true;
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

			foreach (ValidationRule rule in TextValidationRules)
			{
				try
				{
					ValidationResult result = rule.Validate(newName, culture);
					if (!result.IsValid)
					{
						valid = false;
						break;
					}
				}
				catch
				{
					valid = false;
					break;
				}
			}

			if (valid)
			{
				// check for duplicates above where we accept the text change
				TravelModeViewModel dupItem = page.TravelModes.FirstOrDefault(tmCompare => string.Equals(newName, tmCompare.Name, StringComparison.OrdinalIgnoreCase));
				// assert the change to the Model
				if (dupItem == null || dupItem == currentTravelMode)
				{
					currentTravelMode.Name = Text;
				}
				else
				{
					// move the selection over to the existing travel mode to make it clear that there is a conflict
					if (view != null)
					{
						// On a duplicate the new name is not applied and the existing mode becomes
						// current, showing the conflict.
						view.MoveCurrentTo((object)dupItem);
					}
				}

			}
			else
			{
				// do not allow a name with whitespace or invalid characters, we are reverting to the name before the edit (<undo>).
				Text = prevName;
			}
		}
	}
}
