/*
 * Code-behind that defers loading its XAML content until the bound rule is selected. On Loaded, an
 * InvalidGeometryRuleVM data context loads the content at once only if its rule is already
 * selected; otherwise a PropertyChanged listener loads it when IsRuleSelected first turns true.
 * Any other data context loads the content immediately.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for InvalidGeometryCheckView.xaml
	/// </summary>
	internal partial class InvalidGeometryCheckView : UserControl
	{
		/// <summary>
		/// Keeps InitializeComponent from running a second time when IsRuleSelected changes again.
		/// </summary>
		private bool _guiInitialized;
		private InvalidGeometryRuleVM _ruleVM;

		public InvalidGeometryCheckView()
		{
			this.Loaded += InvalidGeometryCheckView_Loaded;
		}

		private void InvalidGeometryCheckView_Loaded(object sender, RoutedEventArgs e)
		{
			_ruleVM = this.DataContext as InvalidGeometryRuleVM;
			if (_ruleVM != null)
			{
				// If the rule isn't selected we'll wait until it is before we initialize our GUI components.
				bool ruleSelected = _ruleVM.IsRuleSelected;
				if (ruleSelected)
				{
					InitializeComponent();
					_guiInitialized = true;
				}
				(_ruleVM as PropertyChangedBase).PropertyChanged += RuleVM_PropertyChanged;
				return;
			}

			InitializeComponent();
		}

		private void RuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_ruleVM == null)
				return;

			if (e.PropertyName == "IsRuleSelected")
			{
				if (_ruleVM.IsRuleSelected && !_guiInitialized)
				{
					InitializeComponent();
					_guiInitialized = true;
				}
			}
		}
	}
}
