using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Base ViewModel for the spell checker DockPanes.
	/// </summary>
	public abstract class SpellCheckDockPaneVMBase : DockPane
	{
		// backing variables
		private string _heading;
		private string _disabledMessage;
		private bool _isChecking = false;
		private bool _shown = false;
		private string _message;
		private ObservableCollection<WordItem> _wordItems;
		private Action<WordItem, string> _applySuggestionFunc;
		private Action<WordItem> _zoomToFunc;
		private DelayedInvoker _invoker = new DelayedInvoker(100);

		/// <summary>
		/// Constructor for SpellCheckDockPaneVMBase.
		/// This class is designed to be inherited.
		/// </summary>
		/// <param name="heading">Message shown when there are words in <see cref="WordItems"/></param>
		/// <param name="disabledMessage">Message shown when the pane is disabled while spell checking is enabled</param>
		public SpellCheckDockPaneVMBase(string heading, string disabledMessage)
		{
			_heading = heading;
			_disabledMessage = disabledMessage;
			// Connect is virtual and runs here, before a derived constructor body, so an override
			// must not depend on fields that the derived constructor sets.
			Connect();
		}

		~SpellCheckDockPaneVMBase()
		{
			Disconnect();
		}

		private void ActivePaneChanged(PaneEventArgs obj)
		{
			// Clearing the flag first stops Message showing the checking status while the refresh
			// is still pending.
			IsChecking = false;
			Refresh();
		}

		private void OnDictionaryChanged(EventArgs changed)
		{
			IsChecking = false;
			Refresh();
		}

		/// <summary>
		/// Trigger refreshing after the delayed invoker
		/// </summary>
		protected void Refresh()
		{
			// RefreshAsync is queued on the WPF dispatcher so it runs on the UI thread, where the
			// bound properties it raises are observed.
			_invoker.Invoke(() =>
			{
				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					RefreshAsync();
				}));
			});
		}

		/// <summary>
		/// Refresh all of the contents from the ISpellCheck instance. Derived classes should override
		/// as needed.
		/// </summary>
		/// <remarks>Called when any of the items in WordItems have changed, or when the underlying ISpellCheck dictionaries change</remarks>
		public virtual Task RefreshAsync()
		{
			// The base version only re-raises Message; derived classes rebuild WordItems
			// themselves.
			NotifyPropertyChanged(() => Message);
			return Task.FromResult(0);
		}

		/// <summary>
		/// Wire up event handlers.
		/// </summary>
		/// <remarks>Called from the constructor. Derived classes are welcome to override this method as needed
		/// (for instance to NOT connect to standard behavior of re-spellchecking when the active document is changed
		/// or one of the ISpellCheck dictionaries changes. </remarks>
		protected virtual void Connect()
		{
			ActivePaneChangedEvent.Subscribe(ActivePaneChanged, false);
			DictionaryChangedEvent.Subscribe(OnDictionaryChanged, false);
		}

		/// <summary>
		/// Undo the wire ups from Connect
		/// </summary>
		/// <remarks>Called from the destructor. Derived classes are welcome to override this method as needed</remarks>
		protected virtual void Disconnect()
		{
			ActivePaneChangedEvent.Unsubscribe(ActivePaneChanged);
			DictionaryChangedEvent.Unsubscribe(OnDictionaryChanged);
		}

		/// <summary>
		/// Static variant so that the pane can be found and shown from the ribbon buttons.
		/// </summary>
		/// <param name="ID">The DAML id of the dock pane</param>
		/// <returns>The dock pane, or null if it is not a SpellCheckDockPaneVMBase</returns>
		public static SpellCheckDockPaneVMBase GetPane(string ID)
		{
			// Returns null when the ID is not found or the pane is of another type.
			return FrameworkApplication.DockPaneManager.Find(ID) as SpellCheckDockPaneVMBase;
		}

		// in order to automatically spell check and have the left and right sides of dock panels sync, we need
		// to cache the isChecking property
		public bool IsChecking
		{
			get { return _isChecking; }
			set
			{
				SetProperty(ref _isChecking, value, () => IsChecking);
				// Message depends on IsChecking, so bindings to it must be told to read it again.
				NotifyPropertyChanged(() => Message);
			}
		}

		protected internal override void OnShow(bool show)
		{
			// Only a real change in visibility goes on, so repeated calls with the same value do
			// not queue extra refreshes.
			if (_shown == show)
				return;
			_shown = show;
			//Refresh in case the checker finished it's check while the pane was hidden:
			if (show)
				Refresh();
			base.OnShow(show);
		}

		/// <summary>
		/// The message corresponding to what stage the spell check operation.
		/// </summary>
		public string Message
		{
			get
			{
				// The getter recomputes the message on every read, so a value set through the
				// protected setter is replaced on the next read. The checks run in order:
				// disabled, then checking, then whether any words are listed.
				if (!Enabled)
					_message = FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled ? _disabledMessage : SpellCheckRes.SpellCheckDisabled;

				else if (FrameworkApplication.ApplicationProperties.IsSpellCheckingEnabled && IsChecking)
					_message = Properties.Resources.SpellCheckStatus;

				else
					_message = WordItems?.Any() == true ? _heading : SpellCheckRes.SpellCheckCorrectMessage;

				return _message;
			}

			protected set { SetProperty(ref _message, value, () => Message); }
		}

		/// <summary>
		/// The collection of <see cref="WordItem"/> objects to display in the mispelled/corrected lists of the derived <see cref="DockPane"/> view.
		/// </summary>
		public ObservableCollection<WordItem> WordItems
		{
			get { return _wordItems; }
			protected set
			{
				SetProperty(ref _wordItems, value, () => WordItems);
				// Message switches between the heading and the correct message based on this
				// collection, so it is raised as well.
				NotifyPropertyChanged(() => Message);
			}
		}

		public Action<WordItem, string> ApplySuggestionFunc
		{
			get { return _applySuggestionFunc; }
			protected set
			{
				SetProperty(ref _applySuggestionFunc, value, () => ApplySuggestionFunc);
			}
		}

		public Action<WordItem> ZoomToFunc
		{
			get { return _zoomToFunc; }
			protected set { SetProperty(ref _zoomToFunc, value, () => ZoomToFunc); }
		}
		public override OperationManager OperationManager
		{
			get
			{
				return base.OperationManager;
			}
		}

		public void ShowPane()
		{
			// A docked pane is left as it is and is not activated.
			if (DockState == DockPaneState.Docked)
				return;

			Activate(true);
		}
	}
}
