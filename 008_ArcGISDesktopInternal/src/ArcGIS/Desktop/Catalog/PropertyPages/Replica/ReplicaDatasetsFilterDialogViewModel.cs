/*
 * View model for a dialog that shows the filter settings of one replicated dataset.
 * InitializeAsync asks the external dependency model for a property set and copies up to four
 * optional entries into bindable properties. Assigning SelectionIDs also rebuilds a readable list
 * of the IDs. OK only sets DialogResult to true, and the values are left in the properties.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using LocalResources = ArcGIS.Desktop.Internal.Catalog.LocalResources;

namespace ArcGIS.Desktop.Catalog.PropertyPages.Replica
{
	internal class ReplicaDatasetsFilterDialogViewModel : ViewModelBase
	{
		#region private properties

		private bool? _dialogResult;
		private bool _isUseDefQuery;
		private bool _isUseSelection;
		private string _definitionQuery = "";
		/// <summary>
		/// The defaults are an empty ID array and an empty display string, so both stay empty if
		/// the property set has no selection entry.
		/// </summary>
		private int[] _selectionIDs = new int[] { };
		private string _selectionIDsDisplayString = "";

		private IReplicaDatasetsFilterDialogExternalDependencyModel _externalDependencyModel;

        private ReplicaViewModel _parentReplicaViewModel;
		private ReplicatedDataItemViewModel _parentReplicaDataItem;
		#endregion

		#region properties

		public IReplicaDatasetsFilterDialogExternalDependencyModel ExternalDependencyModel
		{
			get
			{
				// Created lazily on first use; the setter lets another implementation be supplied
				// before InitializeAsync is called.
				if (_externalDependencyModel == null)
				{
					_externalDependencyModel = new ReplicaDatasetsFilterDialogExternalDependencyModel();
				}
				return _externalDependencyModel;
			}
			set
			{
				_externalDependencyModel = value;
			}
		}

		public bool? DialogResult
		{
			get
			{
				return this._dialogResult;
			}
			set
			{
				this.SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool IsUseDefQuery
		{
			get
			{
				return this._isUseDefQuery;
			}
			set
			{
				this.SetProperty(ref _isUseDefQuery, value, () => IsUseDefQuery);
			}
		}

		public bool IsUseSelection
		{
			get
			{
				return this._isUseSelection;
			}
			set
			{
				this.SetProperty(ref _isUseSelection, value, () => IsUseSelection);
			}
		}

		public string DefinitionQuery
		{
			get
			{
				return this._definitionQuery;
			}
			set
			{
				this.SetProperty(ref _definitionQuery, value, () => DefinitionQuery);
			}
		}

		public int[] SelectionIDs
		{
			get
			{
				return this._selectionIDs;
			}
			set
			{
				// A null array is ignored, and the display string is rebuilt only when SetProperty
				// returns true.
				if (value != null && (this.SetProperty(ref _selectionIDs, value, () => SelectionIDs)))
				{
					// build string result
					StringBuilder tempString = new StringBuilder(LocalResources.DistributedGeodatabase.SelectionSetIncludes);
					tempString.Append("\n");

					foreach (int id in _selectionIDs)
					{
						// A separator is added only once at least one ID follows the prefix and
						// its "\n". For IDs {3, 7}, this gives the prefix, a newline and "3, 7".
						if (tempString.Length > LocalResources.DistributedGeodatabase.SelectionSetIncludes.Length + 1)
						{
							tempString.Append(", ");
						}
						tempString.Append(id.ToString());
					}
					SelectionIDsDisplayString = tempString.ToString();
				}
			}
		}


		public string SelectionIDsDisplayString
		{
			get
			{
				return this._selectionIDsDisplayString;
			}
			set
			{
				this.SetProperty(ref _selectionIDsDisplayString, value, () => SelectionIDsDisplayString);
			}
		}

		#endregion properties

		internal ReplicaDatasetsFilterDialogViewModel(ReplicaViewModel parentReplicaViewModel, ReplicatedDataItemViewModel parentReplicaDataItem)
		{
			this._parentReplicaViewModel = parentReplicaViewModel;
			this._parentReplicaDataItem = parentReplicaDataItem;
		}

		public async Task InitializeAsync()
		{
			// Each key is looked up independently, and a missing key leaves that property at its
			// current value.
			string DEFQUERY_KEY = "DEFQUERY";
			string ISUSEDEFQUERY_KEY = "ISUSEDEFQUERY";
			string ISUSESSELECTION_KEY = "ISUSESELECTION";
			string SELECTIONIDS_KEY = "SELECTIONIDS";


			// gather and populate fields
			ArcGIS.Core.CIM.esriDatasetType cimType = (ArcGIS.Core.CIM.esriDatasetType)(int)this._parentReplicaDataItem.TranslateDatasetTypeManagedToNative(this._parentReplicaDataItem.DatasetType);
			try
			{
				INativePropertySet properties = await ExternalDependencyModel.GetReplicaDatasetFilterInfoAsync(this._parentReplicaViewModel.ParentItemInfo, this._parentReplicaViewModel.Guid, this._parentReplicaDataItem.DataName, cimType);
				if (properties.ContainsKey(ISUSEDEFQUERY_KEY))
				{
					// Convert.ToBoolean throws for a value it cannot convert; the catch below then
					// reports that exception.
					this.IsUseDefQuery = Convert.ToBoolean(properties.GetValue(ISUSEDEFQUERY_KEY));
				}
				if (properties.ContainsKey(ISUSESSELECTION_KEY))
				{
					this.IsUseSelection = Convert.ToBoolean(properties.GetValue(ISUSESSELECTION_KEY));
				}
				if (properties.ContainsKey(DEFQUERY_KEY))
				{
					this.DefinitionQuery = Convert.ToString(properties.GetValue(DEFQUERY_KEY));
				}
				if (properties.ContainsKey(SELECTIONIDS_KEY))
				{
					// If the stored value is not an int[], the "as" cast gives null, and the
					// setter ignores it, so the previous IDs stay.
					this.SelectionIDs = properties.GetValue(SELECTIONIDS_KEY) as int[];
				}
			}
			catch (Exception ex)
			{
				// When loading fails, DialogResult is set to true, the same value OK sets, and
				// then the error text is shown with the exception message.
				DialogResult = true;
				DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_GetReplicaFilterInfo + "\n\n" + ex.Message,
						LocalResources.DistributedGeodatabase.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
		}


		public void OnOK()
		{
			this.DialogResult = true;
		}

	}
}
