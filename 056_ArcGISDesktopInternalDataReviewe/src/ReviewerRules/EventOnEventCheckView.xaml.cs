/*
 * Delays building this WPF control's XAML content until the rule view model in its DataContext
 * reports the rule as selected. On load it takes that view model, subscribes to its property
 * changes, and builds the content straight away if the rule is already selected or if no such view
 * model is present. Unloading drops the subscription. The mouse handlers set the Tag of two
 * elements to "on" while the pointer is over their panels and clear it when the pointer leaves.
 */
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for EventOnEventCheckView.xaml
	/// </summary>
	internal partial class EventOnEventCheckView : UserControl
  {
		/// <summary>
		/// Records that InitializeComponent has run, so a later "IsRuleSelected" change does not
		/// run it a second time.
		/// </summary>
		private bool _guiInitialized;
		private EventOnEventRuleVM _ruleVM;
	  public EventOnEventCheckView()
	  {
		  Loaded += EventOnEventCheckView_Loaded;
		  Unloaded += EventOnEventCheckView_Unloaded;
		}

		private void EventOnEventCheckView_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_ruleVM != null)
				_ruleVM.PropertyChanged -= RuleVM_PropertyChanged;
		}

		private void EventOnEventCheckView_Loaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire more than once, so the old handler is removed first to stop handlers
			// from piling up.
			if (_ruleVM != null)
				_ruleVM.PropertyChanged -= RuleVM_PropertyChanged;
			_ruleVM = DataContext as EventOnEventRuleVM;
			if (_ruleVM != null)
			{
				if (_ruleVM.IsRuleSelected)
				{
					InitializeComponent();
					_guiInitialized = true;
				}

				_ruleVM.PropertyChanged += RuleVM_PropertyChanged;
			}
			else
			{
				// With no rule view model the content is built at once, but the flag is not set
				// here.
				InitializeComponent();
			}
		}

		private void RuleVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (_ruleVM == null)
				return;
			if (e.PropertyName == "IsRuleSelected")
			{
				// Builds the content only when the rule becomes selected and has not been built
				// yet.
				if (_ruleVM.IsRuleSelected && !_guiInitialized)
				{
					InitializeComponent();
					_guiInitialized = true;
				}
			}
		}

	  private void OverlayQueryPanel_MouseEnter(object sender, MouseEventArgs e)
	  {
		  ExecuteTemplate.Tag = "on";
	  }

	  private void OverlayQueryPanel_MouseLeave(object sender, MouseEventArgs e)
	  {
		  ExecuteTemplate.Tag = "";
	  }

	  private void InvertOverlayQueryPanel_MouseEnter(object sender, MouseEventArgs e)
	  {
		  InvertExecuteTemplate.Tag = "on";
	  }

	  private void InvertOverlayQueryPanel_MouseLeave(object sender, MouseEventArgs e)
	  {
		  InvertExecuteTemplate.Tag = "";
	  }
  }
}
