using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
	/// <summary>
	/// Interaction logic for CommonFields.xaml
	/// </summary>
	internal partial class CommonFields : System.Windows.Controls.UserControl, INotifyPropertyChanged
		{
		/// <summary>
		/// Null until SourceTables is first set; the change callback uses null to tell the first
		/// build from an update.
		/// </summary>
		ObservableCollection<string> _commonFieldslist;
		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
		#endregion //INotifyPropertyChanged

		#region Dependency properties

		public ObservableCollection<DETable> SourceTables
		{
			get { return (ObservableCollection<DETable>)GetValue(SourceTablesProperty); }
			set { SetValue(SourceTablesProperty, value); }
		}

		public static readonly DependencyProperty SourceTablesProperty =
			DependencyProperty.Register("SourceTables", typeof(ObservableCollection<DETable>), typeof(CommonFields),
	new FrameworkPropertyMetadata(new ObservableCollection<DETable>(), OnSourceTablesChanged));

		/// <summary>
		/// Fires only when SourceTables is replaced, not when tables are added to the same
		/// collection. The metadata default is one collection shared by every CommonFields.
		/// </summary>
		static void OnSourceTablesChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var ofd = (CommonFields)sender;
			// Setting FieldTypeFilters alone triggers no rebuild, so it must be set before
			// SourceTables to take effect.
			var fields = ReviewerRulesUtilities.GetCommonFieldList(ofd.SourceTables, ofd.FieldTypeFilters, true);
			ObservableCollection<string> updatedCommonFieldsList = new ObservableCollection<string>();

			if (fields != null)
			{
				// Upper-cased to match SelectedItem, whose setter also upper-cases, so the
				// Contains check ignores case.
				foreach (var f in fields)
					updatedCommonFieldsList.Add(f.Name.ToUpper());
			}

			// Check if this is an update and not initial setitng
			if (ofd._commonFieldslist != null)
			{
				//Capture current selection and if still available then reselect after the refresh
				string selectedItem = ofd.SelectedItem;
				// Refilled in place so the bound combo keeps the same instance; clearing can push
				// a null selection back through the two-way binding, hence the capture above.
				ofd._commonFieldslist.Clear();
				// store the new fieldlist in the current observable collection
				foreach (var f in updatedCommonFieldsList)
					ofd._commonFieldslist.Add(f); // fields are kept in upper case
				// If the old field is gone, the selection is left as the combo set it.
				if (selectedItem != null && ofd._commonFieldslist.Contains(selectedItem))
					ofd.SelectedItem = selectedItem;
			}
			else
				ofd._commonFieldslist = updatedCommonFieldsList;
			// On the first build this is what makes the binding pick up the new collection.
			ofd.NotifyPropertyChanged("CommonFieldsList");
		}

		//We do not directly bind the _commonFieldslist since  we need to cause a new field list whenever the SourceTables Is
		//changed. Binding will not respond to changes to the SourceTables during runtime
		/// <summary>
		/// Bindable observable collection of common fields
		/// </summary>
		public ObservableCollection<string> CommonFieldsList
		{
			get { return _commonFieldslist; }
			private set
			{
				_commonFieldslist = value;
				NotifyPropertyChanged("CommonFieldsList");
			}
		}

		// Using a DependencyProperty as the backing store for SelectedItem.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(string), typeof(CommonFields),
										new PropertyMetadata(""));

		public string SelectedItem
		{
			get { return (string)GetValue(SelectedItemProperty); }
			// Null stays null; the registered default is an empty string.
			set { SetValue(SelectedItemProperty, value?.ToUpper()); } //Fields kept always in upper case
		}

		public List<esriFieldType> FieldTypeFilters
		{
			get { return (List<esriFieldType>)GetValue(FieldTypeFiltersProperty); }
			set { SetValue(FieldTypeFiltersProperty, value); }
		}

		/// <summary>
		/// No default, so null until set.
		/// </summary>
		public static readonly DependencyProperty FieldTypeFiltersProperty =
					DependencyProperty.Register("FieldTypeFilters", typeof(List<esriFieldType>), typeof(CommonFields), new PropertyMetadata());

		#endregion // Dependency properties

		public CommonFields()
		{
			InitializeComponent();
			// Set on the inner grid, not the control, so the control's own DataContext stays the
			// parent's and outer bindings resolve there.
			CommonFieldGrid.DataContext = this;

		}
	}
}
