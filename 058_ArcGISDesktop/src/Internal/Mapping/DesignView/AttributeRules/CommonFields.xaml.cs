using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing.AttributeRules;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	/// <summary>
	/// This tool gets the common fields between source/destination fields and is used for reviewer rules
	/// </summary>
	internal partial class CommonFields : UserControl, INotifyPropertyChanged
	{
		#region Members

		private ObservableCollection<string> _commonFieldslist = null;
		private static List<esriFieldType> RouteIDFieldTypeFilter = new() { esriFieldType.GlobalID, esriFieldType.GUID, esriFieldType.String };
		private static List<esriFieldType> MeasureFieldTypeFilter = new() { esriFieldType.Double, esriFieldType.Integer, esriFieldType.SmallInteger };
		private static List<esriFieldType> DateFieldTypeFilter = new() { esriFieldType.Date };

		/// <summary>
		/// The callback runs only when the value changes, so the list stays unfilled until a table
		/// is assigned.
		/// </summary>
		public static readonly DependencyProperty SourceTableProperty =
			DependencyProperty.Register(
			  "SourceTable",
			  typeof(DETable),
			  typeof(CommonFields),
			  new FrameworkPropertyMetadata(new DETable(), OnSourceTableChanged)
		  );

		public static readonly DependencyProperty SelectedItemProperty =
		 DependencyProperty.Register(
			 "SelectedItem",
			 typeof(string),
			 typeof(CommonFields),
			 new PropertyMetadata(string.Empty)
	 );

		public static readonly DependencyProperty IsEventProperty =
		 DependencyProperty.Register(
			 "IsEvent",
			 typeof(string),
			 typeof(CommonFields),
			 new PropertyMetadata(string.Empty)
	 );

		public static readonly DependencyProperty FieldTypeFiltersProperty =
		DependencyProperty.Register(
		  "FieldTypeFilters",
		  typeof(List<esriFieldType>),
		  typeof(CommonFields),
		  new PropertyMetadata()
	  );
		#endregion
		#region Properties

		public DETable SourceTable
		{
			get => (DETable)GetValue(SourceTableProperty);
			set => SetValue(SourceTableProperty, value);
		}

		public string SelectedItem
		{
			get => (string)GetValue(SelectedItemProperty);
			// WPF bindings call SetValue directly and skip this wrapper, so only assignments made
			// in code are upper-cased here.
			set => SetValue(SelectedItemProperty, value?.ToUpper());
		}

		public string IsEvent
		{
			get => (string)GetValue(IsEventProperty);
			set => SetValue(IsEventProperty, value?.ToUpper());
		}

		public List<esriFieldType> FieldTypeFilters
		{
			get => (List<esriFieldType>)GetValue(FieldTypeFiltersProperty);
			set => SetValue(FieldTypeFiltersProperty, value);
		}
		#endregion

		#region Event Handler

		/// <summary>
		/// After the await this resumes on the UI thread, so the control and its collection can be
		/// updated directly.
		/// </summary>
		private static async void OnSourceTableChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender is not CommonFields control)
				return;

			//Get the Name of the DE - Table to be used to get the Fields on each Tab
			DETable destinationTable = null;

			// A table without a name falls back to the rules pane's data connection, and stays
			// null when there is no pane view model.
			if (control.SourceTable != null && control.SourceTable.Name != null)
				destinationTable = control.SourceTable;
			else
			{
				var vm = RevUtils.GetRulesPaneViewModel();
				if (vm != null)
					destinationTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(CartoXSerializer.SerializeObject(vm.DataConnection));
			}
			// When no field type filters are given, the Date and Route ID field pickers
			// get their default filters from the control's name
			if (control.FieldTypeFilters == null)
			{
				// Defaults apply only when no filters were given, and the shared static list is
				// assigned rather than copied.
				if (control.Name == "EventOnEventRouteFromDateFieldsCbx" || control.Name == "EventOnEventRouteToDateFieldsCbx")
                    control.FieldTypeFilters = DateFieldTypeFilter;
            }

			if (control.FieldTypeFilters == null && control.Name == "EventOnEventRouteRouteIDFieldsCbx")
				control.FieldTypeFilters = RouteIDFieldTypeFilter;

			var commonFields = RevUtils.GetCommonFieldList(destinationTable, control.FieldTypeFilters, true);
			ObservableCollection<string> commonFieldList = new ObservableCollection<string>();
			
			if (commonFields != null)
			{
				foreach (var item in commonFields)
				{
					// Entries with null or empty names are skipped, and names are upper-cased so
					// they compare equal to SelectedItem.
					if (!string.IsNullOrEmpty(item?.Name))
						commonFieldList.Add(item.Name.ToUpper());
				}
			}

			//In the Event on Event reviewer view, the fields based on the fieldtype filter setting are to be update correctly during design time.
			//Resetting the CommonFieldsList for event rule only  
			if (control.Name == "EventOnEventRouteFromDateFieldsCbx" || control.Name == "EventOnEventRouteToDateFieldsCbx" || control.Name == "EventOnEventRouteRouteIDFieldsCbx")
			{
				// An existing list is refilled, and an empty result
				// returns before notifying, so the earlier entries stay.
				if (control._commonFieldslist != null)
				{
					if (commonFieldList.Count == 0)
						return;
					//Saving the selected value to reset back if present after updating the CommonFieldsList
					string temp = control.SelectedItem;
					// The same collection instance is cleared and refilled so the bound ComboBox
					// sees the changes without rebinding.
					control._commonFieldslist.Clear();
					foreach (var item in commonFieldList)
						control._commonFieldslist.Add(item);
					//Setting the selected Item back
					if (temp != null && control._commonFieldslist.Contains(temp))
						control.SelectedItem = temp;
				}
				else if (control._commonFieldslist == null)
					control._commonFieldslist = commonFieldList;
			}
			else
				control._commonFieldslist = commonFieldList;
			control.NotifyPropertyChanged("CommonFieldsList");
		}
		#endregion

		#region INotifyPropertyChanged
		/// <summary>
		/// INotifyPropertyChanged event.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Notify the subscribers a property change event has occurred.
		/// </summary>
		/// <param name="info">The name of the property whose value has changed.</param>
		protected void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(info));
		}

		public ObservableCollection<string> CommonFieldsList
		{
			get
			{
				return this._commonFieldslist;
			}
			private set
			{
				this._commonFieldslist = value;
				this.NotifyPropertyChanged("CommonFieldsList");
			}
		}
		#endregion
		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="CommonFields"/> class.
		/// </summary>
		public CommonFields()
		{
			InitializeComponent();
			// The DataContext is set on the inner grid rather than on the control itself, so a
			// host's bindings on SourceTable and SelectedItem still resolve against the host's own
			// DataContext.
			CommonFieldGrid.DataContext = this;
		}

		#endregion
	}
}
