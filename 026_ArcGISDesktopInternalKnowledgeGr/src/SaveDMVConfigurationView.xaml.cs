/*
 * Code-behind for the save-configuration window. It attaches to its SaveDMVConfigurationViewModel
 * either in the constructor, if the DataContext is already set, or later through
 * DataContextChanged. After that, every property change on the view model re-evaluates whether the
 * Save button is enabled. Focus moves to a combo box through a queued dispatcher call, and the
 * button click runs the view model's SaveCommand.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal partial class SaveDMVConfigurationView : MetroWindow
	{
		private SaveDMVConfigurationViewModel _viewmodel;

        public SaveDMVConfigurationView()
		{
			InitializeComponent();

			// When the view model is already present, the window attaches to it here and returns
			// early, so the DataContextChanged handler is never subscribed.
			if (this.DataContext != null)
			{
				if (this.DataContext is SaveDMVConfigurationViewModel vm)
				{
					_viewmodel = vm;
					_viewmodel.PropertyChanged += OnPropertyChanged;

					ValidateUIState();

					// The focus call is queued at Input priority rather than run directly, so it
					// happens after the constructor returns. It chooses the configuration box when
					// an investigation exists and the investigation box otherwise.
					this.Dispatcher.BeginInvoke((System.Action)(() =>
						{
							// give focus to the combo box
							if (_viewmodel.HasInvestigation)
								ConfigurationComboBox.Focus();
							else InvestigationComboBox.Focus();
						}),
						System.Windows.Threading.DispatcherPriority.Input);
					return;
				}
			}
			// Otherwise the window waits until a DataContext arrives to attach.
			DataContextChanged += SaveConfigurationView_DataContextChanged;
		}

		private void SaveConfigurationView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.DataContext is SaveDMVConfigurationViewModel vm)
			{
				_viewmodel = vm;
				_viewmodel.PropertyChanged += OnPropertyChanged;

				ValidateUIState();

				this.Dispatcher.BeginInvoke((System.Action)(() =>
					{
						// give focus to the combo box
						if (_viewmodel.HasInvestigation)
							ConfigurationComboBox.Focus();
						else InvestigationComboBox.Focus();
					}),
					System.Windows.Threading.DispatcherPriority.Input);
			}
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ValidateUIState();
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			this._viewmodel.SaveCommand.Execute(null);
		}

		private void ValidateUIState()
		{
			if (_viewmodel != null)
			{
                // Save needs an existing or new configuration name that the view model accepts, a
                // target investigation and no design errors. Any view-model change re-checks this.
                bool emptyConfigName = string.IsNullOrEmpty(_viewmodel.Configuration) && string.IsNullOrEmpty(_viewmodel.NewConfigurationName);
                // The indexer returns a validation message for NewConfigurationName, and any
                // non-empty message disables Save. For example, with no Configuration, a new name
                // "A" that has no message, a target investigation and no design errors, the button
                // is enabled.
                SaveButton.IsEnabled = !(emptyConfigName || _viewmodel.TargetInvestigation == null || _viewmodel.DesignHasErrors ||
                    !string.IsNullOrEmpty(_viewmodel["NewConfigurationName"]));
			}
		}
	}
}
