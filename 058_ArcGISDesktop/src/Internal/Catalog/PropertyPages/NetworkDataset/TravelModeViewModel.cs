using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A travel mode of the network dataset as the travel modes tab shows it: its name, whether it is
	/// the default, its costs, the restrictions it obeys and whether it uses the hierarchy. The view
	/// model keeps its travel mode model (ModelTravelMode) in step, except for the name, which the tab
	/// hands on to the attributes before it renames the model.
	/// </summary>
	public sealed class TravelModeViewModel : ViewModelBase
	{
		/// <summary>The name of the template travel mode that new travel modes are made from.</summary>
		public const string CustomName = "Custom";

		private string _name;
		private bool _isDefault;
		private bool _useHierarchy;
		private TravelModeNetworkAttributeViewModel _impedance;
		private TravelModeNetworkAttributeViewModel _timeCost;
		private TravelModeNetworkAttributeViewModel _distanceCost;

		public TravelModeViewModel(NetworkTravelMode travelMode, IEnumerable<NetworkAttribute> networkAttributeModels, string nameOfDefaultTravelMode)
			: this(travelMode, networkAttributeModels, nameOfDefaultTravelMode, null)
		{
		}

		/// <summary>
		/// The form the network dataset layer's travel modes page calls, with its format provider; the names
		/// are compared ordinally, so nothing here depends on it.
		/// </summary>
		public TravelModeViewModel(NetworkTravelMode travelMode, IEnumerable<NetworkAttribute> networkAttributeModels, string nameOfDefaultTravelMode, IFormatProvider formatProvider)
		{
			ModelTravelMode = travelMode ?? throw new ArgumentNullException(nameof(travelMode));
			Model = travelMode;
			_name = travelMode.Name;
			_isDefault = !string.IsNullOrEmpty(_name) && string.Equals(_name, nameOfDefaultTravelMode, StringComparison.Ordinal);
			_useHierarchy = travelMode.UseHierarchy;
			UseHierarchyHint = _useHierarchy;

			var restrictionNames = travelMode.RestrictionAttributeNames ?? [];
			var attributes = new List<TravelModeNetworkAttributeViewModel>();
			foreach (var attributeModel in networkAttributeModels ?? [])
			{
				if (attributeModel == null)
					continue;
				bool isActive;
				switch (attributeModel.UsageType)
				{
					case esriNetworkAttributeUsageType.esriNAUTCost:
						isActive = IsSameName(attributeModel.Name, travelMode.ImpedanceAttributeName) ||
											 IsSameName(attributeModel.Name, travelMode.TimeAttributeName) ||
											 IsSameName(attributeModel.Name, travelMode.DistanceAttributeName);
						break;
					case esriNetworkAttributeUsageType.esriNAUTRestriction:
						isActive = restrictionNames.Any(n => IsSameName(n, attributeModel.Name));
						break;
					case esriNetworkAttributeUsageType.esriNAUTHierarchy:
						isActive = travelMode.UseHierarchy;
						break;
					default:
						continue;
				}
				var attribute = new TravelModeNetworkAttributeViewModel(attributeModel, isActive);
				attribute.PropertyChanged += TravelModeAttribute_PropertyChanged;
				attributes.Add(attribute);
			}
			TravelModeAttributes = new ObservableCollection<TravelModeNetworkAttributeViewModel>(attributes);

			_impedance = FindCostAttribute(travelMode.ImpedanceAttributeName);
			_timeCost = FindCostAttribute(travelMode.TimeAttributeName);
			_distanceCost = FindCostAttribute(travelMode.DistanceAttributeName);
		}

		/// <summary>A copy of the travel mode (of its model as the source shows it), not the default.</summary>
		public TravelModeViewModel(TravelModeViewModel source)
			: this(CopyModel(source), source.TravelModeAttributes.Select(a => a.AttributeModel).ToArray(), null)
		{
			UseHierarchyHint = source.UseHierarchyHint;
		}

		public static bool IsCustomName(string name) =>
			string.Equals(name?.Trim(), CustomName, StringComparison.OrdinalIgnoreCase);

		public NetworkTravelMode ModelTravelMode { get; }

		public ObservableCollection<TravelModeNetworkAttributeViewModel> TravelModeAttributes { get; }

		public string Name
		{
			get => _name;
			set => SetProperty(ref _name, value, nameof(Name));
		}

		public bool IsDefault
		{
			get => _isDefault;
			set => SetProperty(ref _isDefault, value, nameof(IsDefault));
		}

		public bool UseHierarchy
		{
			get => _useHierarchy;
			set
			{
				if (!SetProperty(ref _useHierarchy, value, nameof(UseHierarchy)))
					return;
				ModelTravelMode.UseHierarchy = value;
				foreach (var attribute in TravelModeAttributes.Where(a => a.UsageType == esriNetworkAttributeUsageType.esriNAUTHierarchy))
					attribute.IsActive = value;
			}
		}

		/// <summary>The hierarchy setting to go back to when the dataset's hierarchy is available again.</summary>
		public bool UseHierarchyHint { get; set; }

		public TravelModeNetworkAttributeViewModel Impedance
		{
			get => _impedance;
			set
			{
				if (SetProperty(ref _impedance, value, nameof(Impedance)))
					SynchronizeCosts();
			}
		}

		public TravelModeNetworkAttributeViewModel TimeCost
		{
			get => _timeCost;
			set
			{
				if (SetProperty(ref _timeCost, value, nameof(TimeCost)))
					SynchronizeCosts();
			}
		}

		public TravelModeNetworkAttributeViewModel DistanceCost
		{
			get => _distanceCost;
			set
			{
				if (SetProperty(ref _distanceCost, value, nameof(DistanceCost)))
					SynchronizeCosts();
			}
		}

		/// <summary>Writes the view model's state, its name too, into its travel mode model.</summary>
		public void SynchronizeModel()
		{
			ModelTravelMode.Name = Name;
			ModelTravelMode.UseHierarchy = UseHierarchy;
			SynchronizeCosts();
			SynchronizeRestrictions();
		}

		private void SynchronizeCosts()
		{
			ModelTravelMode.ImpedanceAttributeName = Impedance?.Name;
			ModelTravelMode.TimeAttributeName = TimeCost?.Name;
			ModelTravelMode.DistanceAttributeName = DistanceCost?.Name;
		}

		private void SynchronizeRestrictions()
		{
			ModelTravelMode.RestrictionAttributeNames = TravelModeAttributes
				.Where(a => a.IsActive && a.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction)
				.Select(a => a.Name)
				.ToArray();
		}

		private void TravelModeAttribute_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
		{
			if (sender is TravelModeNetworkAttributeViewModel attribute &&
					eargs.PropertyName == nameof(TravelModeNetworkAttributeViewModel.IsActive) &&
					attribute.UsageType == esriNetworkAttributeUsageType.esriNAUTRestriction)
				SynchronizeRestrictions();

			NotifyPropertyChanged(new NestedPropertyChangedEventArgs(nameof(TravelModeAttributes), sender, eargs.PropertyName));
		}

		private TravelModeNetworkAttributeViewModel FindCostAttribute(string name) =>
			string.IsNullOrEmpty(name)
				? null
				: TravelModeAttributes.FirstOrDefault(a => a.UsageType == esriNetworkAttributeUsageType.esriNAUTCost && IsSameName(a.Name, name));

		private static bool IsSameName(string a, string b) =>
			!string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		private static NetworkTravelMode CopyModel(TravelModeViewModel source)
		{
			source.SynchronizeModel();
			return NetworkTravelMode.FromJson(source.ModelTravelMode.ToJson());
		}
	}
}
