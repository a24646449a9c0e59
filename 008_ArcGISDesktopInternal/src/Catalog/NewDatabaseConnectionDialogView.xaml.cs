using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.DataGrid;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Win32;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Interaction logic for NewDatabaseConnectionDialogView.xaml
	/// </summary>
	public partial class NewDatabaseConnectionDialogView : UserControl
	{
		public NewDatabaseConnectionDialogView()
		{
			InitializeComponent();
		}

		#region Events

		/// <summary>
		/// The secure value goes to the field of the first sign-in flag that matches. If no flag
		/// matches, the value is dropped.
		/// </summary>
		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			// for MVVM we can't bind a secure astring from a password box
			// so use the event and bind that value to the property
			if (e.Source is PasswordBox pwbox)
			{
				if (pwbox.DataContext is AuthenticationProperty property)
				{
					if (property.IsDBMSAuthentication)
						property.DBMSPassword = ((PasswordBox)sender).SecurePassword;
					else if (property.IsUserAuthentication)
						property.RefreshToken = ((PasswordBox)sender).SecurePassword;
					else if (property.IsServiceAuthentication || property.IsKeyPairAuthentication)
						property.KeyFileContents = ((PasswordBox)sender).SecurePassword;
					else if (property.IsMicrosoftEntraPW)
						property.MicrosoftEntraPWPassword = ((PasswordBox)sender).SecurePassword;
					else if (property.IsAWSIAM)
						property.SecretAccessKey = ((PasswordBox)sender).SecurePassword;
					else if (property.IsNoSQLDBBasicAuthentication)
						property.NoSQLDBPassword = ((PasswordBox)sender).SecurePassword;
				}
			}
		}

		private void PasswordBox_PasscodeChanged(object sender, RoutedEventArgs e)
		{
			// for MVVM we can't bind a secure astring from a password box
			// so use the event and bind that value to the property
			if (e.Source is PasswordBox pwbox)
			{
				if (pwbox.DataContext is AuthenticationProperty property)
				{
					// A passcode is only stored for key-pair sign-in.
					if (property.IsKeyPairAuthentication)
						property.KeyFilePasscode = ((PasswordBox)sender).SecurePassword;
				}
			}
		}

		private async void ComboBox_DropDownOpened(object sender, EventArgs e)
		{
			if (sender is ArcGIS.Desktop.Internal.Framework.Controls.ComboBox cb)
			{
				// load derived DBMSs or cls data if not already
				if (cb.DataContext is DerivedProperty nested)
				{
					// remember what is in the dropdown text field in case we are reloading cls's
					var previousItemText = cb.Text;
					// The dropdown text is read before this await so the reloaded items can be
					// checked against it. After the load, the owning window is made active and
					// focused again.
					await nested.LoadDerived();
					var window = Window.GetWindow(cb);
					WindowPlacement.MakeNonTopmost(cb);
					window.Activate();
					window.Focus();

					// if our items don't contain the text we had - default to first item because of the new items
					// we will search linearly since we will basically have to do this anyway
					bool foundItem = false;
					// Each item is cast to string, and the comparison uses the current culture and
					// ignores case. If the old text is not among the new items, the selection
					// falls back to the first item.
					foreach (var item in cb.Items.SourceCollection)
					{
						foundItem = ((string)item).Equals(previousItemText, StringComparison.CurrentCultureIgnoreCase);
						if (foundItem)
							break;
					}

					// reset back to default/base
					if (!foundItem)
						cb.SelectedIndex = 0;

					// always refocus on text for all platforms
					var textEntry = cb.Template.FindName("PART_EditableTextBox", cb) as TextBox;
					// This only runs when the dropdown has closed. The dispatcher defers the
					// select-all and focus until the queued UI work has run.
					if (textEntry != null && !cb.IsDropDownOpen)
					{
						await Application.Current.Dispatcher.BeginInvoke(
							new Action(() =>
							{
								// Highlight the text
								textEntry.SelectAll();
								// have to do this because on sql server we changed ConnFile and we just set the foucs so now we focus away
								textEntry.Focus();
							}));
					}
				}
			}
		}
		#endregion

		#region Support

		private void PasswordBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e.Source is PasswordBox passwordBox)
			{
				passwordBox.SelectAll();
			}
		}

		private void PasswordBox_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.Source is PasswordBox passwordBox)
			{
				//dodge click-into, drag-select caused by focus transitions -- only select all on default focus
				if (!passwordBox.IsKeyboardFocusWithin)
				{
					// Marking the click handled stops caret placement and drag-select, so the
					// focus call triggers the select-all handler. Once the box has focus, clicks
					// behave normally.
					e.Handled = true;
					passwordBox.Focus();
				}
			}
		}

		/// Selects all the text when the box was reached with the tab key and clears the selection otherwise.
		private void TextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// A held Tab key means the box was reached by tabbing; any other way in counts as a
			// click.
			if (e.Source is TextBox textBox)
			{
				// when tab down we did tab to it - so select all text
				if (e.KeyboardDevice.IsKeyDown(Key.Tab))
				{
					// highlight the text cause we got here by tab, focus change
					textBox.SelectAll();
				}
				else
				{
					// clear selection cause we got here by click
					textBox.SelectionLength = 0;
				}
			}
		}

		private void ConnFileBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e.Source is TextBox textBox)
			{
				if (string.IsNullOrEmpty(textBox.Text))
				{
					// This expects the DataContext to be the dialog view model. Only the first
					// connection-file property supplies the hint.
					foreach (var property in (DataContext as NewDatabaseConnectionDialogViewModel).ConnectionProperties)
					{
						if (property.IsConnFileName)
						{
							textBox.Text = ((ConnFileNameProperty)property).ConnFileHint;
							break;
						}
					}
				}

				// when tab down we did tab to it - so select all text
				if (e.KeyboardDevice.IsKeyDown(Key.Tab))
				{
					// highlight the text cause we got here by tab, focus change
					textBox.SelectAll();
				}
				else
				{
					// clear selection cause we got here by click
					textBox.SelectionLength = 0;
				}
			}
		}

		//ensure selection is cleared if we are clicking into the filelocation conn string
		/// <summary>
		/// In wpf, when the cursor is within an invisible selection and the left button is pressed, the default behavior is to drag the selection rather than reset the text box focus/clear the selection. 
		/// We assume that a new selection must be started if we are already focused on the field.
		/// </summary>
		private void ConnFileBox_OnPreviewLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// when preview left button and focused, force the key down
			if (e.Source is TextBox textBox)
			{
				// A synthetic focus event reuses the hint and selection logic. Tab is not down
				// here, so the selection is cleared.
				if (textBox.IsFocused && string.IsNullOrEmpty(textBox.Text))
				{
					//selection will be made/cleared on left button down
					var eventArgs = new KeyboardFocusChangedEventArgs(Keyboard.PrimaryDevice, 0, textBox, textBox)
					{
						RoutedEvent = GotKeyboardFocusEvent, Source = e.Source
					};
					ConnFileBox_OnGotKeyboardFocus(sender, eventArgs);
				}
			}
		}

		// adding a new option property row in the grid - need this work around to put the focus on
		// the newly created row for this cool white border-run focus / keyboard focus effect
		private void ButtonNewRow_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// pressing space here clicks the row that holds the button for us
			if (e.Source is Button button)
			{
				if (e.KeyboardDevice.IsKeyDown(Key.Space))
				{
					// Handling the key stops the button's own Space click. A left-button-down
					// raised on the containing row makes the grid select it as if it were clicked.
					e.Handled = true;
					DependencyObject dependencyObject = button;
					while (dependencyObject != null && !(dependencyObject is DataGridRow))
						dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

					DataGridRow dataGridRow = dependencyObject as DataGridRow;
					if (dataGridRow != null)
					{
						MouseButtonEventArgs mouseEventArgs = new MouseButtonEventArgs(
							Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = MouseLeftButtonDownEvent };
						dataGridRow.RaiseEvent(mouseEventArgs);
					}
				}
			}
		}

		private void ConnPropView_CollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// toggle to rebind to whole and let the popup datacontext work itself out
			// we lose some of our cross dialog keyboard navigation behavior because
			// UpdateLayout unsets the focus so we do our own hack work around below
			DependencyObject dependencyObject = (DependencyObject)this;
			DependencyObject parent = VisualTreeModule.FindChild(dependencyObject, "OptionalPropertiesDataGrid");

			var dataGrid = parent as ThemedDataGrid;
			if (dataGrid != null)
			{
				// Switching virtualization off and calling UpdateLayout forces containers for
				// every row to be built, so the visual tree walks below can find them.
				// Virtualization is switched back on right after.
				dataGrid.EnableRowVirtualization = false;
				dataGrid.UpdateLayout();
				dataGrid.EnableRowVirtualization = true;
			}

			// With five items, last is 3. A current position of 3 sends focus to the new-row
			// button, and any other position focuses a cell in the next row.
			var used = dataGrid.Items.CurrentPosition;
			var last = dataGrid.Items.Count - 2;
			// this sucks... since this function is our own notify collection changed function
			// we have to trigger the focus on the last row in the grid ourselves so that
			// the grid is on our newly created last cls/dbms row - ideally we would like a more direct event handler to
			// do this since we are hacking in behavior the control doesn't expose for the delete case to take focus after
			// the row is removed
			if (used != last)
			{
				//get current control
				dependencyObject = Keyboard.FocusedElement as DependencyObject;

				while (dependencyObject != null && !(dependencyObject is DataGridRowsPresenter))
					dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

				if (dependencyObject is DataGridRowsPresenter presenter)
				{
					// The presenter child after the current position is the next row; for position
					// 1 that is child 2. The loop descends through first children until it reaches
					// a cell.
					dependencyObject = VisualTreeHelper.GetChild(presenter, used + 1);

					while (dependencyObject != null && !(dependencyObject is DataGridCell))
						dependencyObject = VisualTreeHelper.GetChild(dependencyObject, 0);

					if (dependencyObject is DataGridCell cell && cell != null)
					{
						// Layout changes during add and remove can make focusing fail; the failure
						// is only printed to debug output.
						try
						{
							Keyboard.Focus(cell);
						}
						catch (Exception exc)
						{
							// no way to check this as things change the visual layout constantly on our own on adding/removing etc
							Debug.Print($"Exception: Failed to set focus on: Optional Properties: table cell");
						}
					}
				}
			}
			else if (used == last)
			{
				DependencyObject newRow = VisualTreeModule.FindChild(parent, "NewRowButton");

				if (newRow != null)
				{
					try
					{
						Keyboard.Focus(newRow as Button);
					}
					catch (Exception exc)
					{
						// no way to check this as things change the visual layout constantly on our own on adding/removing etc
						Debug.Print($"Exception: Failed to set focus on: Optional Properties: new row");
					}
				}

				//hack to target the newly added combo-box-text. Supports giving focus into a given popup.
				if (dataGrid != null)
				{
					dataGrid.EnableRowVirtualization = false;
					dataGrid.UpdateLayout();
					dataGrid.EnableRowVirtualization = true;

					//Let the focus happen first
					Application.Current.Dispatcher.BeginInvoke(
						new Action(() =>
						{
							dataGrid.SelectedIndex = -1;
						}));
				}
			}
		}

		private void OptionalPropertiesDataGrid_Loaded(object sender, RoutedEventArgs e)
		{
			var properties = (DataContext as NewDatabaseConnectionDialogViewModel).ConnectionProperties;
			OptionalProperty op = null;
			foreach (var property in properties)
			{
				if (property.IsOptional)
				{
					op = (OptionalProperty)property;
					break;
				}
			}

			// add collection changed handler/action
			if (op == null)
				return;

			// Without an optional property, no callback is registered and row changes do not move
			// focus.
			op.registerDataGridCallback((NotifyCollectionChangedEventArgs eventArgs) => ConnPropView_CollectionChanged(eventArgs));
		}

		private void DatabasePlatformComboBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Text that is not a known platform is replaced with the view model's current platform
			// when focus leaves.
			if (e.Source is ComboBox comboBox && DataContext is NewDatabaseConnectionDialogViewModel viewModel && !NewDatabaseConnectionDialogViewModel.DatabasePlatforms.Contains(comboBox.Text))
			{
				comboBox.Text = viewModel.DatabasePlatform;
			}
		}

		#endregion
	}
}
