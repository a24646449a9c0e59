namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Automation;
	using System.Windows.Controls;
	using System.Windows.Input;
	using QuaneniaSoftware.Windows.Controls.DataGrid;
	using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
	using ArcGIS.Desktop.Internal.Mapping;
	using ArcGIS.Desktop.Internal.Mapping.Controls;
	using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
	using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

	/// <summary>
	/// Interaction logic for LoxploreView.xaml
	/// </summary>
	internal partial class LoxploreView : UserControl, IExpandableControl
	{
		#region private fields

		private LoxploreViewModel _activeLoxploreViewModel;

		#endregion private fields

		#region ctor

		public LoxploreView()
		{
			InitializeComponent();
		}

		#endregion ctor

		#region overrides

		/// <summary>
		/// The getter reads the backing field, so only assignments through this setter are seen by
		/// it and by IsExpanded.
		/// </summary>
		internal LoxploreViewModel ActiveLoxploreViewModel
		{
			get { return _activeLoxploreViewModel; }
			set
			{
				_activeLoxploreViewModel = value;
				SetValue(ActiveLoxploreViewModelProperty, value);
			}
		}

		internal static readonly DependencyProperty ActiveLoxploreViewModelProperty = DependencyProperty.Register(
			"ActiveLoxploreViewModel",
			typeof(LoxploreViewModel),
			typeof(LoxploreView),
			new PropertyMetadata(null, OnActiveVMPropertyChanged)
		);

		/// <summary>
		/// Only a non-null LoxploreViewModel becomes the DataContext; setting null leaves the
		/// previous DataContext in place.
		/// </summary>
		private static void OnActiveVMPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is LoxploreView loxplore)
			{
				if (e.NewValue is LoxploreViewModel newDataContext)
				{
					loxplore.DataContext = newDataContext;
				}
			}
		}

		/// <summary>
		/// False while no view model has been set.
		/// </summary>
		public bool IsExpanded
		{
			get { return _activeLoxploreViewModel?.IsOverlayControlExpanded ?? false; }
		}

		#endregion overrides

		#region event handlers

		#region Loxplore event handlers

		private void Loxplore_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateCommandTooltips();
		}

		#endregion Loxplore event handlers

		#region LocationInfoDataGrid event handlers

		/// <summary>
		/// Delete with no modifiers and Ctrl+A are taken from the grid and re-raised on this view,
		/// so this view's key bindings run them. The match is exact: Ctrl+Shift+A or Shift+Delete
		/// reach the grid unchanged.
		/// </summary>
		private void LocationInfoDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var dataGrid = sender as DataGrid;
			if (dataGrid == null)
				return;

			var executeTriggerCmdWhenLocationInfoCtrlHasScopeKeyboardFocus = false;

			var modifierKeys = Keyboard.Modifiers;
			bool noModifierKeyPressed = (modifierKeys == ModifierKeys.None);
			bool ctrlPressed = (modifierKeys == ModifierKeys.Control);

			if (noModifierKeyPressed && e.Key==Key.Delete)
			{
				executeTriggerCmdWhenLocationInfoCtrlHasScopeKeyboardFocus = true;
			}
			else if (ctrlPressed && e.Key == Key.A)
			{
				executeTriggerCmdWhenLocationInfoCtrlHasScopeKeyboardFocus = true;
			}

			if (executeTriggerCmdWhenLocationInfoCtrlHasScopeKeyboardFocus)
			{
				e.Handled = true;
				// A new KeyDown is raised on this view itself because the original is now marked
				// handled and would not trigger its input bindings.
				var anotherKeyDownEventArgs =
						new KeyEventArgs(Keyboard.PrimaryDevice,
										 PresentationSource.FromVisual(this),
										 0,
										 e.Key) { RoutedEvent = Keyboard.KeyDownEvent };
				RaiseEvent(anotherKeyDownEventArgs);
			}
		}

		#endregion LocationInfoDataGrid event handlers

		#endregion event handlers

		#region internal methods

		/// <summary>
		/// Inverts the command-to-gesture map. Returns null before the view is loaded. If two
		/// commands share a gesture, the one enumerated last wins.
		/// </summary>
		internal Dictionary<KeyGesture, ICommand> QueryKeyGestureToCmdBindings()
		{
			Dictionary<ICommand, KeyGesture> cmdToKeyGestureBindings = QueryCmdToKeyGestureBindings();
			if (cmdToKeyGestureBindings == null)
				return null;

			var keyGestureToCmdBindings = new Dictionary<KeyGesture, ICommand>();
			foreach (KeyValuePair<ICommand, KeyGesture> pair in cmdToKeyGestureBindings)
			{
				keyGestureToCmdBindings[pair.Value] = pair.Key;
			}

			return keyGestureToCmdBindings;
		}

		#endregion internal methods

		#region private methods

		#region UI utility methods

		/// <summary>
		/// Null until loaded. Only KeyBinding entries with a KeyGesture are kept. Two key bindings
		/// with the same command keep the first one; bindings with no command are skipped.
		/// </summary>
		private Dictionary<ICommand, KeyGesture> QueryCmdToKeyGestureBindings()
		{
			if (!IsLoaded)
				return null;

			// Command to key gesture bindings may have changed since the last time we queried - (unlikely, but not impossible), so
			// always query.
			KeyBinding[] keyBindings = InputBindings.OfType<KeyBinding>()?.ToArray() ?? [];
			return keyBindings
				.Where(kb => kb.Command != null && kb.Gesture is KeyGesture)
				.GroupBy(kb => kb.Command)
				.ToDictionary(g => g.Key, g => g.First().Gesture as KeyGesture);
		}

		/// <summary>
		/// Called from Loaded. A button that already has a tooltip is skipped, so running this
		/// again keeps the earlier text.
		/// </summary>
		private void UpdateCommandTooltips()
		{
			try
			{
				//
				// In this method, we reverse engineer the command-key gesture bindings. We loop through the Loxplore
				// overlay control's buttons in its command area section, find each button's command and, if the command
				// is in the reverse-engineered list of command-key gesture bindings, find the button's tootip and append
				// the command's key gesture display string to the tooltip string of the button. This will make the key
				// gesture bindings easier for the user to remember, because she should be thinking of the functionality
				// she wants in terms of the commands (Find, Clear, Options) rather than in terms of keyboard mnemonics.
				//
				Dictionary<ICommand, KeyGesture> cmdToKeyGestureBindings = QueryCmdToKeyGestureBindings();
				if (cmdToKeyGestureBindings == null)
					return;

				var keyGestureToTextConverter = new KeyGestureToTextConverter();
				CultureInfo culture = CultureInfo.CurrentUICulture;

				// Only buttons inside the overlay's opened title content get tooltips.
				Button[] allButtons = loxploreOverlayControl.OpenedTitleContent.FindVisualChildren<Button>().ToArray();
				foreach (Button button in allButtons)
				{
					ICommand buttonCmd = button.Command;
					if (buttonCmd == null)
						continue;

					//
					// Honour the owner's intent if there's an explicit tooltip for this button.
					//
					// This is useful when an owner adds or overrides the default behaviour of the toolbar Loxplore Control
					// Options command for example. See OverlayIdentifyResultWindow.TitleContent.cs
					//
					if (button.ToolTip != null)
						continue;

					string cmdName = AutomationProperties.GetName(button);
					if (string.IsNullOrEmpty(cmdName)) // perform a sanity check
						continue;

					// Without a key binding, the tooltip is just the automation name.
					string str = cmdName;
					
					KeyGesture kg;
					if (cmdToKeyGestureBindings.TryGetValue(buttonCmd, out kg)) // If a binding exists for the command
					{
						if (kg == null) // sanity check
							continue;

						var kgTextObj = keyGestureToTextConverter.Convert(kg, typeof(string), null, culture);
						if (kgTextObj is string kgText && !string.IsNullOrEmpty(kgText))		// sanity check
						{
							// Name (Ctrl+O).
							str = cmdName + " (" + kgText + ")";

							// Let's deal with bi-directional issues. Examples:
							//		Sleutelcommando's Toevoegen (Ctrl +O)
							//		Raster-Attribuut-Filter (Ctrl+Shift+F)
							str = StringUtility.AdornBidirectionalPunctuation(str, false);
						}
					}

					button.ToolTip = str;
				}
			}
			catch (Exception exc)
			{
				// A failure only traces the message. Buttons handled before it keep their new
				// tooltips, and the rest get none.
				System.Diagnostics.Trace.WriteLine(exc.Message);
			}
		}

		#endregion UI utility methods

		#endregion private methods
	}
}
