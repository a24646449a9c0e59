/*
 * Holds view models for a masking tree. MaskingSourceItemViewModel records one layer and a checked
 * flag for each symbol layer, keyed by name plus layer URIs. MaskingGroupItemViewModel is a
 * tri-state node for one symbol layer name. It pushes definite check changes to its
 * SymbolLayerMaskingAdvancedViewModel parent. When first expanded, it builds
 * MaskingSymbolLayerItemViewModel leaves from its SLD infos and then renders their preview bitmaps
 * using the parent's layer transparency.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.FeatureLayers.Ribbon
{
	internal class MaskingSourceItemViewModel : ViewModelBase
	{
		private string _layerCIMPath;
		private string _layerName;
		private bool _isChecked;
		private bool _isSelected;
		/// <summary>
		/// Keys are fixed in the constructor from allSymbolLayerNames. Later calls only read or
		/// overwrite existing entries, which is why UpdateSymbolLayerCheckedStatus throws on an
		/// unknown key.
		/// </summary>
		private Dictionary<SymbolLayerNameWithLayerURI, bool> _symbolLayerNames2CheckStatusDict = new Dictionary<SymbolLayerNameWithLayerURI, bool>(); // symbol layer names to checked status

		public MaskingSourceItemViewModel(Layer layer, bool checkedState, CIMSymbolLayerIdentifier[] checkSymbolLayerIdentifiers, List<SymbolLayerNameWithLayerURI> allSymbolLayerNames)
		{
			LayerName = layer.Name;
			_layerCIMPath = layer.URI;
			IsChecked = checkedState;
			SetAllSymbolLayersCheckedStatus(checkSymbolLayerIdentifiers, allSymbolLayerNames);
		}

		public string LayerName
		{
			get
			{
				return _layerName;
			}
			set
			{
				SetProperty(ref _layerName, value, () => LayerName);
			}
		}

		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				SetProperty(ref _isSelected, value, () => IsSelected);
			}
		}

		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				SetProperty(ref _isChecked, value, () => IsChecked);
			}
		}

		public string LayerPath
		{
			get
			{
				return _layerCIMPath;
			}
		}

		/// <summary>
		/// Returns false only when every entry is false, because the distinct values are then
		/// exactly {false}. A mix such as {true, false} gives two distinct values and returns true.
		/// An empty dictionary gives a count of zero and also returns true.
		/// </summary>
		public bool QueryCheckedStatusOfSymbolLayers()
		{
			var checkStatusList = _symbolLayerNames2CheckStatusDict.Values.ToList().Distinct();

			return (checkStatusList.Count() != 1 || checkStatusList.First() != false);
		}

		/// <summary>
		/// Keeps entries that are checked and whose LayerURIs include layerURI, then emits an
		/// identifier carrying only the symbol layer name. When nothing matches, it returns null
		/// rather than an empty array.
		/// </summary>
		public CIMSymbolLayerIdentifier[] GetAllCheckedSymbolLayers(string layerURI)
		{
			var checkedSymbolLayerItems = _symbolLayerNames2CheckStatusDict.Where(val => val.Value && val.Key.LayerURIs.Contains(layerURI));
			if (checkedSymbolLayerItems == null || checkedSymbolLayerItems.Count() < 1)
			{
				return null;
			}

			List<CIMSymbolLayerIdentifier> retVal = new List<CIMSymbolLayerIdentifier>();

			foreach (var checkedSymbolLayerItem in checkedSymbolLayerItems)
			{
				retVal.Add(new CIMSymbolLayerIdentifier() { SymbolLayerName = checkedSymbolLayerItem.Key.SymbolLayerName });
			}

			return retVal.ToArray();
		}

		/// <summary>
		/// Null identifiers leave every name unchecked, while an empty array checks every name.
		/// Otherwise a name is checked only if some identifier has the same SymbolLayerName; layer
		/// URIs are ignored. For example, identifiers [A] against names A and B give A=true and
		/// B=false.
		/// </summary>
		private void SetAllSymbolLayersCheckedStatus(CIMSymbolLayerIdentifier[] checkSymbolLayerIdentifiers, List<SymbolLayerNameWithLayerURI> allSymbolLayerNames)
		{
			foreach (var nextSymbolLayerName in allSymbolLayerNames)
			{
				if (checkSymbolLayerIdentifiers == null)
				{
					_symbolLayerNames2CheckStatusDict[nextSymbolLayerName] = false;
				}
				else if (checkSymbolLayerIdentifiers.Count() < 1)
				{
					_symbolLayerNames2CheckStatusDict[nextSymbolLayerName] = true;
				}
				else if (checkSymbolLayerIdentifiers.FirstOrDefault(val => val.SymbolLayerName == nextSymbolLayerName.SymbolLayerName) != null)
				{
					_symbolLayerNames2CheckStatusDict[nextSymbolLayerName] = true;
				}
				else
				{
					_symbolLayerNames2CheckStatusDict[nextSymbolLayerName] = false;
				}
			}
		}

		/// <summary>
		/// An unknown key reads as unchecked instead of throwing.
		/// </summary>
		public bool GetSymbolLayerCheckedStatus(SymbolLayerNameWithLayerURI symbolLayerName)
		{
			return _symbolLayerNames2CheckStatusDict.ContainsKey(symbolLayerName) && _symbolLayerNames2CheckStatusDict[symbolLayerName];
		}

		public void UpdateSymbolLayerCheckedStatus(SymbolLayerNameWithLayerURI symbolLayerName, bool updatedStatus)
		{
			if (!_symbolLayerNames2CheckStatusDict.ContainsKey(symbolLayerName))
			{
				throw new Exception("Logic error - UpdateSymbolLayerCheckedStatus failed");
			}

			_symbolLayerNames2CheckStatusDict[symbolLayerName] = updatedStatus;
		}

		public override string ToString()
		{
			return LayerName;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	internal class MaskingGroupItemViewModel : TreeViewItemViewModel
	{
		private string _symbolLayerName; 
		private bool _childrenLoaded;
		private List<ISLDInfoInterop> _sldInfos = null;
		/// <summary>
		/// Null represents the indeterminate checkbox state. Only true or false are forwarded to
		/// the parent.
		/// </summary>
		private bool? _isChecked = false; // may be true|false|null
		private bool _generatedSymbolPreviews = false;
		private HashSet<string> _layerURIOfSymbolLayers = new HashSet<string>();
		private SymbolLayerMaskingAdvancedViewModel _parent; // needed when a sub item is checked and parent needs to be updated
			
		/// <summary>
		/// Gates parent notification from the IsChecked setter. It is false while the constructor
		/// assigns IsChecked, and UpdateCheckedStatus can clear it briefly to suppress the
		/// callback.
		/// </summary>
		public bool Initialized { get; set; } = false;

		// so draw with a checkbox rather than a nothing
		public System.Windows.Visibility ExpanderVisibility
		{
			get
			{
				var retVal = System.Windows.Visibility.Visible;

				return retVal;
			}
		}

		public SymbolLayerMaskingAdvancedViewModel GetParentViewModel()
		{
			return _parent;
		}

		public string SymbolLayerName
		{
			get
			{
				return _symbolLayerName;
			}
			set
			{
				SetProperty(ref _symbolLayerName, value, () => SymbolLayerName);
			}
		}

		public bool? IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				// The parent is told only when the value actually changed, Initialized is true and
				// the new value is not null. This keeps the parent and the node from echoing
				// updates back and forth during programmatic sets.
				if (SetProperty(ref _isChecked, value, () => IsChecked))
				{
					if (Initialized)
					{
						if (IsChecked.HasValue)
						{
							// Passes every layer URI gathered from this group's SLD infos, so one
							// check applies across all layers sharing the symbol layer name.
							_parent.UpdateSymbolLayerCheckedState(SymbolLayerName, _layerURIOfSymbolLayers.ToList(), IsChecked.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets IsChecked before _parent is assigned and before Initialized becomes true, so the
		/// initial value never calls the parent. Layer URIs go into a HashSet, which collapses
		/// duplicates.
		/// </summary>
		public MaskingGroupItemViewModel(string symbolLayerName, bool? shouldCheck, List<ISLDInfoInterop> sldInfos, SymbolLayerMaskingAdvancedViewModel parent) : base(null, null, true)
		{
			SymbolLayerName = symbolLayerName;
			IsChecked = shouldCheck;
			_parent = parent;
			_sldInfos = sldInfos;
			IsExpanded = false;
			Initialized = true;

			if (_sldInfos != null)
			{
				foreach (var nextSLDInfo in _sldInfos)
				{
					_layerURIOfSymbolLayers.Add(nextSLDInfo.GetLayerURI());
				}
			}
		}

		public override string ToString()
		{
			return SymbolLayerName;
		}

		public override bool RequiresAsyncExpansion { get { return true; } }

		/// <summary>
		/// Children and previews load only when IsExpanded actually changes. Both loaders guard
		/// themselves with flags, so repeated expansion does no extra work.
		/// </summary>
		public override async Task ExpandAsync(bool value)
		{
			if (SetProperty(ref _isExpanded, value, () => IsExpanded))
			{
				await LoadChildrenAsync();
				await LoadSymbolPreviews();
			}

			await base.ExpandAsync(value);
		}

		/// <summary>
		/// Loads and sets the children asynchronously (to prevent UI blocking).
		/// </summary>
		protected override Task LoadChildrenAsync()
		{
			if (_childrenLoaded)
				return Task.FromResult(0);

			if (_sldInfos == null)
				return Task.FromResult(0);

			// Replaces whatever children exist with one leaf per SLD info. _childrenLoaded then
			// prevents rebuilding, which would discard the generated previews.
			Children.Clear();
			foreach (var nextSLDInfo in _sldInfos)
			{
				MaskingSymbolLayerItemViewModel nextMaskingSymbolLayer = new MaskingSymbolLayerItemViewModel(nextSLDInfo.GetDisplayLabel(), nextSLDInfo.GetSymbolReferenceXML(), nextSLDInfo.GetLayerURI());

				Children.Add(nextMaskingSymbolLayer);
			}

			_childrenLoaded = true;

			return base.LoadChildrenAsync();
		}

		public bool GetPreserveIndeterminateCheckBoxState()
		{
			if (_parent == null)
				return false;
			return _parent.PreserveIndeterminateCheckBoxState;
		}

		public List<string> GetAllLayerURIs()
		{
			return _layerURIOfSymbolLayers.ToList();
		}

		/// <summary>
		/// The done flag is set only after every child is processed. An early return for no
		/// children leaves it unset, so a later call can still generate previews.
		/// </summary>
		public async Task LoadSymbolPreviews()
		{
			if (_generatedSymbolPreviews)
			{
				return;
			}

			if (Children == null || Children.Count == 0)
			{
				return;
			}

			foreach (var nextChild in Children)
			{
				MaskingSymbolLayerItemViewModel nextSymbolLayer = nextChild as MaskingSymbolLayerItemViewModel;

				if (nextSymbolLayer != null)
				{
					// Previews render one at a time at 30 by 20, using the parent's current layer
					// transparency.
					await nextSymbolLayer.GenerateSymbolPreview(30, 20, _parent.GetLayerTransparency());
				}
			}

			_generatedSymbolPreviews = true;
		}

		/// <summary>
		/// Clearing Initialized makes the IsChecked setter skip the parent callback. Afterwards it
		/// is set back to true regardless of its earlier value.
		/// </summary>
		public void UpdateCheckedStatus(bool? checkedStatus, bool doNotFireChangedEvent = false)
		{
			if (doNotFireChangedEvent)
			{
				Initialized = false;
			}

			IsChecked = checkedStatus;

			if (doNotFireChangedEvent)
			{
				Initialized = true;
			}
		}
	}

	internal class MaskingSymbolLayerItemViewModel : TreeViewItemViewModel, IEqualityComparer<MaskingSymbolLayerItemViewModel>
	{
		private string _symbolReferenceXML = string.Empty;
		private string _layerURI = string.Empty;
		private string _displayLabel;
		private System.Windows.Media.ImageSource _symbolPreview;

		// so draw with nothing rather than a checkbox
		public System.Windows.Visibility ExpanderVisibility
		{
			get
			{
				return System.Windows.Visibility.Hidden;
			}
		}

		public string DisplayLabel
		{
			get
			{
				return _displayLabel;
			}
			set
			{
				SetProperty(ref _displayLabel, value, () => DisplayLabel);
			}
		}

		public System.Windows.Media.ImageSource SymbolPreview
		{
			get
			{
				return _symbolPreview;
			}
			set
			{
				SetProperty(ref _symbolPreview, value, () => SymbolPreview);
			}
		}

		public string SymbolReferenceXML
		{
			get
			{
				return _symbolReferenceXML;
			}
		}

		public string LayerURI
		{
			get
			{
				return _layerURI;
			}
		}

		/// <summary>
		/// Leaves only display a label and preview and cannot be selected in the tree.
		/// </summary>
		public override bool IsSelectable => false;

		public MaskingSymbolLayerItemViewModel(string displayLabel, string symbolReferenceXML, string layerURI) : base(null, null, false)
		{
			DisplayLabel = displayLabel;
			_symbolReferenceXML = symbolReferenceXML;
			_layerURI = layerURI;
		}


		/// <summary>
		/// Two items are equal when both are null or their SymbolReferenceXML strings match. The
		/// comparison is culture-sensitive through string.Compare; the label and layer URI are
		/// ignored.
		/// </summary>
		public bool Equals(MaskingSymbolLayerItemViewModel x, MaskingSymbolLayerItemViewModel y)
		{
			if (x == null && y == null)
				return true;
			else if (x == null && y != null)
				return false;
			else if (x != null && y == null)
				return false;

			if (string.Compare(x.SymbolReferenceXML, y.SymbolReferenceXML) != 0)
			{
				return false;
			}
			return true;
		}

		public int GetHashCode(MaskingSymbolLayerItemViewModel obj)
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Does nothing if a preview already exists or there is no symbol XML. An empty or null
		/// buffer leaves SymbolPreview null, so a later call retries.
		/// </summary>
		public async Task GenerateSymbolPreview(int width = 30, int height = 20, double transparency = 0.0)
		{
			if (SymbolPreview != null || string.IsNullOrEmpty(SymbolReferenceXML))
			{
				return;
			}

			// The helper takes height before width, so the defaults request a 20-high by 30-wide
			// image.
			IPreviewBufferInterop buffer = await SymbolUtil.GenerateStyleItemPreviewBufferAsync(SymbolReferenceXML, height, width, Progressor.None, false, transparency);

			if (buffer == null || buffer.GetSize() == 0)
			{
				return;
			}

			var symbolPreview = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), height, width);

			// Freezing the WPF bitmap makes it immutable, which lets it be used from a thread
			// other than the one that created it.
			symbolPreview.Freeze();

			SymbolPreview = symbolPreview;
		}

		public override string ToString()
		{
			return DisplayLabel;
		}
	}
}
