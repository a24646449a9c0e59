using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// An evaluated network attribute (cost, restriction, descriptor or hierarchy) as the travel
	/// attributes page lists it: its model, its units, the travel modes that use it and the
	/// attributes that it depends on.
	/// </summary>
	public partial class EvaluatedNetworkAttributeViewModel : NetworkAttributeViewModelBase
	{
		public const string PN_Name = nameof(Name);

		public const string PN_NetworkAttributeUnitsDescriptor_DomainSortOrder = nameof(NetworkAttributeUnitsDescriptor) + "." + nameof(NetworkAttributeUnitsDescriptor.DomainSortOrder);

		public const string PN_NetworkAttributeUnitsDescriptor_EnumValueSortOrder = nameof(NetworkAttributeUnitsDescriptor) + "." + nameof(NetworkAttributeUnitsDescriptor.EnumValueSortOrder);

		private NetworkAttributeUnitsDescriptor _networkAttributeUnitsDescriptor;
		private bool _isEditFocused;
		private string _editName;
		private ArcGIS.Desktop.Internal.Framework.Controls.MessageType _messageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.None;
		private string _messageLabel;

		internal EvaluatedNetworkAttributeViewModel(NetworkAttribute attributeModel, NetworkDatasetSchemaProps networkDatasetSchemaProps)
		{
			AttributeModel = attributeModel ?? throw new ArgumentNullException(nameof(attributeModel));
			NetworkDatasetSchemaProps = networkDatasetSchemaProps;
			_networkAttributeUnitsDescriptor = new NetworkAttributeUnitsDescriptor(attributeModel.Units);
			_editName = attributeModel.Name;
			ResetEditNameCmd = new RelayCommand(() =>
			{
				EditName = Name;
				IsEditFocused = false;
			}, () => true);
		}

		public NetworkAttribute AttributeModel { get; }

		internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get; }

		public override string Name
		{
			get => AttributeModel.Name;
			set
			{
				if (string.Equals(AttributeModel.Name, value, StringComparison.Ordinal))
					return;
				AttributeModel.Name = value;
				NotifyPropertyChanged(nameof(Name));
			}
		}

		/// <summary>
		/// The name as it is typed while the attribute is renamed; the reset command puts it back
		/// to the attribute's name.
		/// </summary>
		public string EditName
		{
			get => _editName;
			set => SetProperty(ref _editName, value, nameof(EditName));
		}

		public esriNetworkAttributeUsageType UsageType => AttributeModel.UsageType;

		public esriNetworkAttributeDataType DataType => AttributeModel.DataType;

		/// <summary>
		/// The item type of the page that lists the attribute.
		/// </summary>
		public TravelAttributeItemType ItemType => UsageType switch
		{
			esriNetworkAttributeUsageType.esriNAUTCost => TravelAttributeItemType.Cost,
			esriNetworkAttributeUsageType.esriNAUTRestriction => TravelAttributeItemType.Restriction,
			esriNetworkAttributeUsageType.esriNAUTHierarchy => TravelAttributeItemType.Hierarchy,
			_ => TravelAttributeItemType.Descriptor
		};

		/// <summary>
		/// Setting the units also sets them on the model.
		/// </summary>
		public override NetworkAttributeUnitsDescriptor NetworkAttributeUnitsDescriptor
		{
			get => _networkAttributeUnitsDescriptor;
			set
			{
				if (value == null)
					return;
				if (SetProperty(ref _networkAttributeUnitsDescriptor, value, nameof(NetworkAttributeUnitsDescriptor)))
					AttributeModel.Units = value.Enum2Value;
			}
		}

		public bool IsEditFocused
		{
			get => _isEditFocused;
			set => SetProperty(ref _isEditFocused, value, nameof(IsEditFocused));
		}

		public ICommand ResetEditNameCmd { get; }

		/// <summary>
		/// The names of the travel modes that use this attribute (as impedance, time, distance,
		/// restriction or hierarchy).
		/// </summary>
		public ObservableCollection<string> TravelModeAttributeAssignments { get; } = new ObservableCollection<string>();

		/// <summary>
		/// The attributes that this attribute's evaluators read; an attribute that others read
		/// can't be deleted.
		/// </summary>
		public ObservableCollection<string> DependsOnAttributeNames { get; } = new ObservableCollection<string>();

		public bool HasDependencies => TravelModeAttributeAssignments.Any() || DependsOnAttributeNames.Any();

		/// <summary>
		/// The travel modes that use the attribute, as one list; empty when none does.
		/// </summary>
		public string TravelModeAssignmentsUsageDescription =>
			TravelModeAttributeAssignments.Any() ? string.Join(", ", TravelModeAttributeAssignments) : string.Empty;

		/// <summary>
		/// The attributes that the attribute depends on, as one list; empty when none.
		/// </summary>
		public string EvaluatorAssignmentsUsageDescription =>
			DependsOnAttributeNames.Any() ? string.Join(", ", DependsOnAttributeNames) : string.Empty;

		public ArcGIS.Desktop.Internal.Framework.Controls.MessageType MessageType
		{
			get => _messageType;
			set => SetProperty(ref _messageType, value, nameof(MessageType));
		}

		public string MessageLabel
		{
			get => _messageLabel;
			set => SetProperty(ref _messageLabel, value, nameof(MessageLabel));
		}

		/// <summary>
		/// The evaluator assignments of the schema that belong to this attribute.
		/// </summary>
		internal NetworkAssignment[] QueryAssignmentModels()
		{
			return NetworkDatasetSchemaProps?.NetworkAssignmentModels?
				.Where(a => string.Equals(a.NetworkAttributeName, Name, StringComparison.OrdinalIgnoreCase))
				.ToArray() ?? Array.Empty<NetworkAssignment>();
		}

		public void NotifyPropertyChangedUsageDescriptions()
		{
			NotifyPropertyChanged(nameof(TravelModeAssignmentsUsageDescription));
			NotifyPropertyChanged(nameof(EvaluatorAssignmentsUsageDescription));
			NotifyPropertyChanged(nameof(HasDependencies));
		}

		public override string ToString() => Name;
	}
}
