using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Option values that are configuring the centrality computation. 
	/// </summary>
	public class CentralityOptions : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		/// <summary>
		/// Raw, true, 1.0 and index 0 here are the same values that RefreshOptionValues(null)
		/// restores and compares against, so changing one default means changing both places.
		/// </summary>
		private CentralityScores _centralityMode = CentralityScores.Raw;
		private bool _includeShortestPathMeasures = true;
		private bool _cumulateImportance = true;
		private string _selectedRelationshipCostProperty;
		/// <summary>
		/// Index 0 always refers to the "no property selected" placeholder that heads
		/// _availableRelationshipProperties, so 0 means no cost property.
		/// </summary>
		private int _selectedRelationshipCostPropertyIndex = 0;
		private string _selectedRelationshipImportanceProperty;
		private int _selectedRelationshipImportancePropertyIndex = 0;

		private double _defaultRelationshipCostFactor = 1.0;
		private double _defaultRelationshipImportanceFactor = 1.0;

		/// <summary>
		/// Guards _availableRelationshipProperties while it is rebuilt or extended; all shown uses
		/// also run through the UI dispatcher.
		/// </summary>
		private object _availableRelationshipPropertiesSync = new object();
		private ObservableCollection<CentralityPropertyInfo> _availableRelationshipProperties = new ObservableCollection<CentralityPropertyInfo>();
		/// <summary>
		/// Replaced as a whole by RefreshAvailableProperties; the Check methods read it to split
		/// relationship types into those with and without the selected property.
		/// </summary>
		private Dictionary<string, List<string>> _relationshipTypePropertyNames = new Dictionary<string, List<string>>(); // relationship type name --> list of property names

		/// <summary>
		/// Stays null until ResetOptionsToNewValues runs, and every Get method called with
		/// refreshComputation true dereferences it.
		/// </summary>
		private CIMKnowledgeGraphLinkChartCentralityConfiguration _currentCentralityConfiguration;

		private bool _showImportancePropertyWarning = false;
		private bool _showCostPropertyWarning = false;

		private ObservableCollection<string> _typesWithImportanceProperty = new ObservableCollection<string>(); // available relationship names
		private ObservableCollection<string> _typesWithoutImportanceProperty = new ObservableCollection<string>();
		private ObservableCollection<string> _typesWithCostProperty = new ObservableCollection<string>();
		private ObservableCollection<string> _typesWithoutCostProperty = new ObservableCollection<string>();


		private bool _includeDocuments = false;

		private string _hasDocumentTypeName = string.Empty;

		private bool _hasChanges = false;

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public CentralityOptions() { }


		/// <summary>
		/// The setting how centrality values shall be normalized. 
		/// </summary>
		public CentralityScores CentralityMode
		{
			get
			{
				return _centralityMode;
			}
			set
			{
				if (value != _centralityMode)
				{
					_centralityMode = value;
					NotifyPropertyChanged("CentralityMode");
				}
			}
		}

		/// <summary>
		/// A value denoting if centrality values should be computated completely new and fetched from knowledge graph.
		/// </summary>
		public CentralityScores GetCentralityMode(bool refreshComputation)
		{
			// Passing true reads the last applied configuration instead of the values currently
			// being edited in the UI.
			return refreshComputation ? (CentralityScores)_currentCentralityConfiguration.Normalization : _centralityMode;
		}


		/// <summary>
		/// A value denoting if shortest path measures like centrality and closeness shall be computed.
		/// </summary>
		public bool IncludeShortestPathMeasures
		{
			get
			{
				return _includeShortestPathMeasures;
			}
			set
			{
				if (value != _includeShortestPathMeasures)
				{
					_includeShortestPathMeasures = value;
					NotifyPropertyChanged("IncludeShortestPathMeasures");
				}
			}
		}

		/// <summary>
		/// A value denoting if shortest path measures like centrality and closeness shall be computed.
		/// </summary>
		public bool GetIncludeShortestPathMeasures(bool refreshComputation)
		{
			return refreshComputation ? _currentCentralityConfiguration.ComputeShortestPathsBasedMeasures : _includeShortestPathMeasures;
		}


		/// <summary>
		/// Combine the relationship importance with the number of relationships and their cost values.
		/// </summary>
		public bool CumulateImportance
		{
			get
			{
				return _cumulateImportance;
			}
			set
			{
				if (value != _cumulateImportance)
				{
					_cumulateImportance = value;
					NotifyPropertyChanged("CumulateImportance");
				}
			}
		}

		/// <summary>
		/// Combine the relationship importance with the number of relationships and their cost values.
		/// </summary>
		public bool GetCumulateImportance(bool refreshComputation)
		{
			// The configuration stores a numeric multiedge factor and this option stores a flag;
			// anything above 0.5 counts as true, so 1.0 gives true and 0.0 gives false.
			return refreshComputation ? (_currentCentralityConfiguration.MultiedgeFactor > 0.5) : _cumulateImportance;
		}

		/// <summary>
		/// The name of the relationship cost property to be used for this computation. <c>Null</c> to use a default value.
		/// </summary>
		public string SelectedRelationshipCostProperty
		{
			get
			{
				return _selectedRelationshipCostProperty;
			}
			set
			{
				// There is no equality check, so assigning the same name still raises a
				// notification, marks HasChanges and rebuilds the type lists.
				_selectedRelationshipCostProperty = value;
				NotifyPropertyChanged("SelectedRelationshipCostProperty");
				CheckCostProperty();
			}
		}

		/// <summary>
		/// The name of the relationship cost property to be used for this computation. <c>Null</c> to use a default value.
		/// </summary>
		public string GetSelectedRelationshipCostProperty(bool refreshComputation)
		{
			string result = _selectedRelationshipCostProperty;
			if (refreshComputation)
			{
				// This runs synchronously on the UI thread because FindOrCreateIndexForProperty
				// may add to an observable collection that is bound to the UI.
				Application.Current.Dispatcher.Invoke(() =>
				{ 
					lock (_availableRelationshipPropertiesSync)
					{ 
						int? newIndex = FindOrCreateIndexForProperty(_currentCentralityConfiguration.RelationshipCostProperty);
						// Index 0 is the placeholder entry, so it maps to null just as a missing
						// or empty property name does.
						if ((newIndex != null) && (newIndex.Value > 0))
						{
							result = _availableRelationshipProperties[newIndex.Value].Name;
						}
						else
						{
							result = null;
						}
					}
				});
			}
			return result;
		}

		/// <summary>
		/// Index of selected relationship cost property.
		/// </summary>
		public int SelectedRelationshipCostPropertyIndex
		{
			get
			{
				return _selectedRelationshipCostPropertyIndex;
			}
			set
			{
				_selectedRelationshipCostPropertyIndex = value;
				NotifyPropertyChanged("SelectedRelationshipCostPropertyIndex");
				// The value is not range-checked; any index above 0 must lie inside
				// _availableRelationshipProperties or the lookup throws.
				if (_selectedRelationshipCostPropertyIndex > 0)
				{
					SelectedRelationshipCostProperty = _availableRelationshipProperties[_selectedRelationshipCostPropertyIndex].Name;
				}
				else
				{
					SelectedRelationshipCostProperty = null;
				}
			}
		}


		/// <summary>
		/// The name of the relationship importance property to be used for this computation. <c>Null</c> to use a default value.
		/// </summary>
		public string SelectedRelationshipImportanceProperty
		{
			get
			{
				return _selectedRelationshipImportanceProperty;
			}
			set
			{
				_selectedRelationshipImportanceProperty = value;
				NotifyPropertyChanged("SelectedRelationshipImportanceProperty");
				CheckImportanceProperty();
			}
		}

		/// <summary>
		/// The name of the relationship importance property to be used for this computation. <c>Null</c> to use a default value.
		/// </summary>
		public string GetSelectedRelationshipImportanceProperty(bool refreshComputation)
		{
			string result = _selectedRelationshipImportanceProperty;
			if (refreshComputation)
			{
				Application.Current.Dispatcher.Invoke(() => 
				{
					lock (_availableRelationshipPropertiesSync)
					{
						int? newIndex = FindOrCreateIndexForProperty(_currentCentralityConfiguration.RelationshipImportanceProperty);
						if ((newIndex != null) && (newIndex.Value > 0))
						{
							result = _availableRelationshipProperties[newIndex.Value].Name;
						}
						else
						{
							result = null;
						}
					}
				});
			}
			return result;
		}

		/// <summary>
		/// Index of selected relationship importance property.
		/// </summary>
		public int SelectedRelationshipImportancePropertyIndex
		{
			get
			{
				return _selectedRelationshipImportancePropertyIndex;
			}
			set
			{
				_selectedRelationshipImportancePropertyIndex = value;
				NotifyPropertyChanged("SelectedRelationshipImportancePropertyIndex");
				if (_selectedRelationshipImportancePropertyIndex > 0)
				{
					SelectedRelationshipImportanceProperty = _availableRelationshipProperties[_selectedRelationshipImportancePropertyIndex].Name;
				}
				else
				{
					SelectedRelationshipImportanceProperty = null;
				}
			}
		}


		/// <summary>
		/// The value denoting the default cost of a relationship. This values is used for all relationships where no individual cost value is provided and is not substituted with a default modell value.
		/// </summary>
		public double DefaultRelationshipCostFactor
		{
			get
			{
				return _defaultRelationshipCostFactor;
			}
			set
			{
				_defaultRelationshipCostFactor = value;
				NotifyPropertyChanged("DefaultRelationshipCostFactor");
			}
		}

		/// <summary>
		/// The value denoting the default cost of a relationship. This values is used for all relationships where no individual cost value is provided and is not substituted with a default modell value.
		/// </summary>
		public double GetDefaultRelationshipCostFactor(bool refreshComputation)
		{
			// Casting to float drops precision before the value is widened back to double, so 0.1
			// becomes about 0.10000000149.
			return refreshComputation ? (float)_currentCentralityConfiguration.DefaultRelationshipCost : _defaultRelationshipCostFactor;
		}


		/// <summary>
		/// The value denoting the default origin or destination importance of a relationship.
		/// </summary>
		public double DefaultRelationshipImportanceFactor
		{
			get
			{
				return _defaultRelationshipImportanceFactor;
			}
			set
			{
				_defaultRelationshipImportanceFactor = value;
				NotifyPropertyChanged("DefaultRelationshipImportanceFactor");
			}
		}

		/// <summary>
		/// The value denoting the default origin or destination importance of a relationship.
		/// </summary>
		public double GetDefaultRelationshipImportanceFactor(bool refreshComputation)
		{
			return refreshComputation ? (float)_currentCentralityConfiguration.DefaultRelationshipImportance : _defaultRelationshipImportanceFactor;
		}

		/// <summary>
		/// Contains all available relationship types and their origin/destination importance and cost properties with optional warnings messages.
		/// </summary>
		public ObservableCollection<CentralityPropertyInfo> AvailableRelationshipProperties
		{
			get
			{
				return _availableRelationshipProperties;
			}
		}

		/// <summary>
		/// Information to show a warning
		/// </summary>
		public bool ShowImportancePropertyWarning
		{
			get
			{
				return _showImportancePropertyWarning;
			}
			set
			{
				_showImportancePropertyWarning = value;
				NotifyPropertyChanged("ShowImportancePropertyWarning");
			}
		}

		/// <summary>
		/// Information to show a warning
		/// </summary>
		public bool ShowCostPropertyWarning
		{
			get
			{
				return _showCostPropertyWarning;
			}
			set
			{
				_showCostPropertyWarning = value;
				NotifyPropertyChanged("ShowCostPropertyWarning");
			}
		}

		/// <summary>
		/// Gets the collection of object types that have the selected importance property.
		/// </summary>
		public ObservableCollection<string> TypesWithImportanceProperty
		{
			get
			{
				return _typesWithImportanceProperty;
			}
		}

		/// <summary>
		/// Currently selected item in types with importance filter.
		/// </summary>
		public string SelectedTypeWithImportanceProperty
		{
			get
			{
				// This always reports the first entry; the setter ignores the value it receives
				// and only raises a notification so bindings read the first entry again.
				return _typesWithImportanceProperty.Count > 0 ? _typesWithImportanceProperty[0] : null;
			}
			set
			{
				NotifyPropertyChanged("SelectedTypeWithImportanceProperty");
			}
		}


		/// <summary>
		/// Gets the collection of object types that doesn't have the selected importance property.
		/// </summary>
		public ObservableCollection<string> TypesWithoutImportanceProperty
		{
			get
			{
				return _typesWithoutImportanceProperty;
			}
		}

		/// <summary>
		/// Currently selected item in types without importance filter.
		/// </summary>
		public string SelectedTypeWithoutImportanceProperty
		{
			get
			{
				return _typesWithoutImportanceProperty.Count > 0 ? _typesWithoutImportanceProperty[0] : null;
			}
			set
			{
				NotifyPropertyChanged("SelectedTypeWithoutImportanceProperty");
			}
		}


		/// <summary>
		/// Gets the collection of object types that have the selected cost property.
		/// </summary>
		public ObservableCollection<string> TypesWithCostProperty
		{
			get
			{
				return _typesWithCostProperty;
			}
		}

		/// <summary>
		/// Currently selected item in types with cost filter.
		/// </summary>
		public string SelectedTypeWithCostProperty
		{
			get
			{
				return _typesWithCostProperty.Count > 0 ? _typesWithCostProperty[0] : null;
			}
			set
			{
				NotifyPropertyChanged("SelectedTypeWithCostProperty");
			}
		}


		/// <summary>
		/// Gets the collection of object types that doesn't have the selected cost property.
		/// </summary>
		public ObservableCollection<string> TypesWithoutCostProperty
		{
			get
			{
				return _typesWithoutCostProperty;
			}
		}

		/// <summary>
		/// Currently selected item in types without cost filter.
		/// </summary>
		public string SelectedTypeWithoutCostProperty
		{
			get
			{
				return _typesWithoutCostProperty.Count > 0 ? _typesWithoutCostProperty[0] : null;
			}
			set
			{
				NotifyPropertyChanged("SelectedTypeWithoutCostProperty");
			}
		}

		/// <summary>
		/// Indicator if documents shall be used to compute centrality.
		/// </summary>
		public bool IncludeDocuments
		{
			get 
			{
				return _includeDocuments;
			}
			set
			{
				_includeDocuments = value;
				NotifyPropertyChanged("IncludeDocuments");
				// A document relationship type is only counted in the with and without lists when
				// documents are included, so both lists must be rebuilt here.
				CheckImportanceProperty();
				CheckCostProperty();
			}
		}

		/// <summary>
		/// A flag denoting if the options differ from the options given to the current computation.
		/// </summary>
		public bool HasChanges
		{
			get
			{
				return _hasChanges;
			}
		}

		/// <summary>
		/// Applies a givien configuration to the options, thus different to the current values, and saves the new options and configuration. 
		/// </summary>
		/// <param name="centralityConfiguration"></param>
		public void ResetOptionsToNewValues(CIMKnowledgeGraphLinkChartCentralityConfiguration centralityConfiguration)
		{
			// This must be stored before RefreshOptionValues runs, because later calls with
			// refreshComputation true read from it.
			_currentCentralityConfiguration = centralityConfiguration;
			RefreshOptionValues(centralityConfiguration);
			// RefreshOptionValues sets HasChanges through property notifications, so it is cleared
			// afterward.
			_hasChanges = false;
			NotifyPropertyChanged("HasChanges");
		}


		/// <summary>
		/// Resets the values to the latest request configuration. 
		/// </summary>
		public void ResetOptionsToFormerValues()
		{
			RefreshOptionValues(_currentCentralityConfiguration);
			_hasChanges = false;
			NotifyPropertyChanged("HasChanges");
		}


		/// <summary>
		/// Resets the values to default.
		/// </summary>
		public void ResetOptionsToDefaultValues()
		{
			// If any value differs from its default, HasChanges stays true, because the defaults
			// now differ from the applied configuration.
			bool hasChanges = RefreshOptionValues(null);
			if (!hasChanges && !DiffersFromDefaults(_currentCentralityConfiguration))
			{
				_hasChanges = false;
				NotifyPropertyChanged("HasChanges");
			}
		}


		/// <summary>
		/// Refreshes all possible configuration values for importance and cost properties. Must be called on UI-thread whenever the ArcGIS model has been changed.
		/// </summary>
		/// <param name="relationshipTypePropertyNames"></param>
		/// <param name="hasDocumentTypeName"></param>
		public void RefreshAvailableProperties(Dictionary<string, List<string>> relationshipTypePropertyNames, string hasDocumentTypeName)
		{
			_relationshipTypePropertyNames = relationshipTypePropertyNames;
			_hasDocumentTypeName = hasDocumentTypeName;
			Application.Current.Dispatcher.Invoke(() =>
			{
				// These are captured before the list is cleared, so that a selection absent from
				// the new model is kept and listed with a warning instead of being lost.
				string formerImportanceProperty = _selectedRelationshipImportanceProperty;
				string formerCostProperty = _selectedRelationshipCostProperty;

				lock (_availableRelationshipPropertiesSync)
				{ 
					// refresh available relationship properties
					_availableRelationshipProperties.Clear();
					_availableRelationshipProperties.Add(new CentralityPropertyInfo() { Name = Resources.Lch_CentralityNoPropertySelectedCaption });
					List<string> all = _relationshipTypePropertyNames.Values.SelectMany(lst => lst).ToList();
					// This holds only names from the model; the former selections added below go
					// into 'all' but not here, which is how they get the not-in-model warning.
					List<string> unique = all.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
					if (!String.IsNullOrEmpty(formerImportanceProperty))
					{
						all.Add(formerImportanceProperty);
					}
					if (!String.IsNullOrEmpty(formerCostProperty))
					{
						all.Add(formerCostProperty);
					}

					// Names are deduplicated without regard to case, but the check for membership
					// in the model and the reselection below compare names exactly.
					foreach (string propertyName in all.Distinct(StringComparer.CurrentCultureIgnoreCase).OrderBy(name => name))
					{
						CentralityPropertyInfo propInfo = new CentralityPropertyInfo() { Name = propertyName };
						if (unique.FirstOrDefault(prop => prop == propertyName) == null)
						{
							propInfo.SetNotInDataModelWarning();
						}
						_availableRelationshipProperties.Add(propInfo);
					}
				}

				if (!String.IsNullOrEmpty(formerImportanceProperty))
				{
					CentralityPropertyInfo formerImportance = _availableRelationshipProperties.FirstOrDefault(prop => String.Equals(prop.Name, formerImportanceProperty, StringComparison.CurrentCultureIgnoreCase));
					// If the name is not found, IndexOf(null) returns -1 and the setter stores -1
					// and selects null.
					SelectedRelationshipImportancePropertyIndex = _availableRelationshipProperties.IndexOf(formerImportance);
				}
				else
				{
					SelectedRelationshipImportancePropertyIndex = 0;
				}

				if (!String.IsNullOrEmpty(formerCostProperty))
				{
					CentralityPropertyInfo formerCost = _availableRelationshipProperties.FirstOrDefault(prop => String.Equals(prop.Name, formerCostProperty, StringComparison.CurrentCultureIgnoreCase));
					SelectedRelationshipCostPropertyIndex = _availableRelationshipProperties.IndexOf(formerCost);
				}
				else
				{
					SelectedRelationshipCostPropertyIndex = 0;
				}
			});
		}

		/// <summary>
		/// Returns true only when called with null and at least one value differed from its
		/// default; it always returns false when given a configuration.
		/// </summary>
		private bool RefreshOptionValues(CIMKnowledgeGraphLinkChartCentralityConfiguration centralityConfiguration)
		{
			bool requiresChanges = false;
			if (centralityConfiguration != null)
			{ 
				CentralityMode = (CentralityScores)centralityConfiguration.Normalization;
				CumulateImportance = centralityConfiguration.MultiedgeFactor > 0.5;
				DefaultRelationshipCostFactor = centralityConfiguration.DefaultRelationshipCost;
				DefaultRelationshipImportanceFactor = centralityConfiguration.DefaultRelationshipImportance;

				Application.Current.Dispatcher.Invoke(() => 
				{
					int? newCostPropIndex;
					int? newImportancePropIndex;

					lock (_availableRelationshipPropertiesSync)
					{ 
						newCostPropIndex = FindOrCreateIndexForProperty(centralityConfiguration.RelationshipCostProperty);
						newImportancePropIndex = FindOrCreateIndexForProperty(centralityConfiguration.RelationshipImportanceProperty);
					}
					
					// null means no property name was set, and 0 selects the placeholder.
					SelectedRelationshipCostPropertyIndex = newCostPropIndex ?? 0;
					SelectedRelationshipImportancePropertyIndex = newImportancePropIndex ?? 0;
				});

				IncludeShortestPathMeasures = centralityConfiguration.ComputeShortestPathsBasedMeasures;
			}
			else
			{
				// This must be worked out before the assignments below, because they overwrite the
				// values being compared.
				requiresChanges = CentralityMode != CentralityScores.Raw || CumulateImportance != true || DefaultRelationshipCostFactor != 1.0 || DefaultRelationshipImportanceFactor != 1.0 ||
					SelectedRelationshipCostPropertyIndex != 0 || SelectedRelationshipImportancePropertyIndex != 0 || IncludeShortestPathMeasures != true;

				CentralityMode = CentralityScores.Raw;
				CumulateImportance = true;
				DefaultRelationshipCostFactor = 1.0;
				DefaultRelationshipImportanceFactor = 1.0;
				SelectedRelationshipCostPropertyIndex = 0;
				SelectedRelationshipImportancePropertyIndex = 0;
				IncludeShortestPathMeasures = true;
			}

			return requiresChanges;
		}



		/// <summary>
		/// True when a configuration is given and any of its values differs from the defaults.
		/// </summary>
		private bool DiffersFromDefaults(CIMKnowledgeGraphLinkChartCentralityConfiguration configuration)
		{
			return configuration != null && ((CentralityScores)configuration.Normalization != CentralityScores.Raw || !(configuration.MultiedgeFactor > 0.5) ||
				configuration.DefaultRelationshipCost != 1.0 || configuration.DefaultRelationshipImportance != 1.0 ||
				!String.IsNullOrEmpty(configuration.RelationshipCostProperty) || !String.IsNullOrEmpty(configuration.RelationshipImportanceProperty) ||
				!configuration.ComputeShortestPathsBasedMeasures);
		}

		/// <summary>
		/// Returns null for a null or empty name. An unknown name is added at the end with a
		/// warning, so the list can grow past the names that exist in the model. Callers hold
		/// _availableRelationshipProperties lock.
		/// </summary>
		private int? FindOrCreateIndexForProperty(string propertyName)
		{
			if (String.IsNullOrEmpty(propertyName))
			{
				return null;
			}
			for (int i = 0; i < _availableRelationshipProperties.Count; i++)
			{
				if (_availableRelationshipProperties[i].Name == propertyName)
				{
					return i;
				}
			}

			// This keeps index 0 reserved for the placeholder, even if the list has not been
			// filled yet.
			if (_availableRelationshipProperties.IsEmpty())
			{
				_availableRelationshipProperties.Add(new CentralityPropertyInfo() { Name = Resources.Lch_CentralityNoPropertySelectedCaption });
			}
			var newProp = new CentralityPropertyInfo() { Name = propertyName };
			newProp.SetNotInDataModelWarning();
			_availableRelationshipProperties.Add(newProp);

			return _availableRelationshipProperties.Count - 1;
		}

		private void CheckImportanceProperty()
		{
			if (!String.IsNullOrEmpty(_selectedRelationshipImportanceProperty))
			{
				_typesWithImportanceProperty.Clear();
				_typesWithImportanceProperty.AddRange(_relationshipTypePropertyNames.Where(relType => relType.Value.Contains(_selectedRelationshipImportanceProperty)).Select(rel => rel.Key));
				// Removing the document type from both lists means it can never trigger the
				// warning when documents are excluded.
				if (!_includeDocuments && !String.IsNullOrEmpty(_hasDocumentTypeName) && _typesWithImportanceProperty.Contains(_hasDocumentTypeName))
				{
					_typesWithImportanceProperty.Remove(_hasDocumentTypeName);
				}
				SelectedTypeWithImportanceProperty = null;

				_typesWithoutImportanceProperty.Clear();
				_typesWithoutImportanceProperty.AddRange(_relationshipTypePropertyNames.Where(relType => !relType.Value.Contains(_selectedRelationshipImportanceProperty)).Select(rel => rel.Key));
				if (!_includeDocuments && !String.IsNullOrEmpty(_hasDocumentTypeName) && _typesWithoutImportanceProperty.Contains(_hasDocumentTypeName))
				{
					_typesWithoutImportanceProperty.Remove(_hasDocumentTypeName);
				}
				SelectedTypeWithoutImportanceProperty = null;

				// A warning appears as soon as any relationship type lacks the selected property.
				ShowImportancePropertyWarning = _typesWithoutImportanceProperty.Any();
			}
			else
			{
				ShowImportancePropertyWarning = false;
			}
		}

		private void CheckCostProperty()
		{
			if (!String.IsNullOrEmpty(_selectedRelationshipCostProperty))
			{
				_typesWithCostProperty.Clear();
				_typesWithCostProperty.AddRange(_relationshipTypePropertyNames.Where(relType => relType.Value.Contains(_selectedRelationshipCostProperty)).Select(rel => rel.Key));
				if (!_includeDocuments && !String.IsNullOrEmpty(_hasDocumentTypeName) && _typesWithCostProperty.Contains(_hasDocumentTypeName))
				{
					_typesWithCostProperty.Remove(_hasDocumentTypeName);
				}
				SelectedTypeWithCostProperty = null;

				_typesWithoutCostProperty.Clear();
				_typesWithoutCostProperty.AddRange(_relationshipTypePropertyNames.Where(relType => !relType.Value.Contains(_selectedRelationshipCostProperty)).Select(rel => rel.Key));
				if (!_includeDocuments && !String.IsNullOrEmpty(_hasDocumentTypeName) && _typesWithoutCostProperty.Contains(_hasDocumentTypeName))
				{
					_typesWithoutCostProperty.Remove(_hasDocumentTypeName);
				}
				SelectedTypeWithoutCostProperty = null;

				ShowCostPropertyWarning = _typesWithoutCostProperty.Any();
			}
			else
			{
				ShowCostPropertyWarning = false;
			}
		}

		/// <summary>
		/// Every notification except HasChanges itself marks the options as changed, including
		/// notifications raised while resetting; the Reset methods clear the flag afterward.
		/// </summary>
		protected override void NotifyPropertyChanged(string name)
		{
			if (name != "HasChanges")
			{
				_hasChanges = true;
			}

			base.NotifyPropertyChanged(name);
		}
	}
}
