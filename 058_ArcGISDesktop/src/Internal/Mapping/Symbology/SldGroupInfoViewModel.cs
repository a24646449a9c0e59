using System;
using System.Text.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using HelixModelData = ArcGIS.Core.CIM.ModelData;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Extensions;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// One group of symbol drawing levels under SymbolLevelPropertiesViewModel. Its
	/// SldInfoViewModel children are built from _sldInfos on first expansion, or supplied directly
	/// for advanced groups.
	/// </summary>
	internal class SldGroupInfoViewModel : TreeViewItemViewModel
	{
		#region Private Fields

		private SldGroupBasicViewDrawType _selectedBasicViewGroupDrawType;
		private bool _generatedSymbolPreviews = false;
		private bool _childrenLoaded = false;
		private string _originalGroupName = null;
		private string _groupName = null;
		private System.Windows.Media.ImageSource _groupSymbolPreview = null;
		private ISLDInfoInterop[] _sldInfos = null;
		private RelayCommand _basicViewGroupDrawTypeChangedCmd = null;
		private bool _showScaleBasedTooltip;

		#endregion Private Fields

		#region Initialized Fields

		private int _repositoryID = -1;
		private string _layerURI = String.Empty;
		private SldGroupDrawType _groupDrawType = SldGroupDrawType.Advanced;
		private ObservableCollection<SldGroupBasicViewDrawType> _allBasicViewGroupDrawTypes = new ObservableCollection<SldGroupBasicViewDrawType>();
		private object _allBasicViewGroupDrawTypesLock = new object();
		private int _legendClassIndex = -1;
		private int _legendGroupIndex = -1;
		private bool _visibleAtCurrentScaleRange = true;
		private string _symbolReferenceXML = String.Empty;
		private double _groupedSymbolPreviewHeight = 20.0;
		private double _groupedSymbolPreviewWidth = 30.0;
		private string _minScaleString = String.Empty;
		private string _maxScaleString = String.Empty;

		#endregion Initialized Fields

		#region Constructors

		public SldGroupInfoViewModel(SymbolLevelPropertiesViewModel parent, int repositoryID)
			: base()
		{
			Parent = parent;
			_repositoryID = repositoryID;
			// Registers the lock with WPF so bound views can follow changes to this collection
			// made from threads other than the UI thread.
			BindingOperations.EnableCollectionSynchronization(_allBasicViewGroupDrawTypes, _allBasicViewGroupDrawTypesLock);

			// Without a parent the scale-based tooltip flag stays false.
			if (parent != null)
				ShowScaleBasedTooltip = parent.DoesRendererSupportScaleBasedSymbols();
		}

		~SldGroupInfoViewModel()
		{
			// Passing true skips the command and the UI-bound collection and only visits the
			// children.
			InternalDispose(true);
		}

		#endregion Constructors

		#region Overrides

		public override string ToString()
		{
			return GroupName;
		}

		public override bool RequiresAsyncExpansion
		{
			get { return true; }
		}

		public override async Task ExpandThisItemAndNeighborsAsync(bool expand)
		{
			if (Parent is SymbolLevelPropertiesViewModel slp && slp.IsInitialized())
				await slp.ExpandAllCollapseAllGroups(expand);
		}

		public override async Task ExpandAsync(bool value)
		{
			// Loading happens only when the expanded state actually changes. Children are built
			// before previews because LoadSymbolPreviews returns early on an empty Children list.
			if (SetProperty(ref _isExpanded, value, () => IsExpanded))
			{
				await LoadChildrenAsync();
				await LoadSymbolPreviews();
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected override Task LoadChildrenAsync()
		{
			// After the first load, later changes to _sldInfos through PopSldInfoAt or AddSldInfo
			// do not rebuild Children.
			if (_childrenLoaded)
				return Task.FromResult(0);

			// With no infos nothing is built and _childrenLoaded stays false, so a later call
			// tries again.
			if (_sldInfos == null)
				return Task.FromResult(0);

			Children.Clear();
			foreach (ISLDInfoInterop info in _sldInfos)
			{
				SldInfoViewModel sldInfoViewModel = new SldInfoViewModel(this, _repositoryID);
				// One failing info aborts the load and leaves _childrenLoaded false, so the next
				// call clears Children and rebuilds from the start.
				if (!sldInfoViewModel.Initialize(info))
					throw new Exception("SldGroupInfoViewModel : LoadChildrenAsync failed");

				Children.Add(sldInfoViewModel);
			}

			_childrenLoaded = true;

			return base.LoadChildrenAsync();
		}

		#endregion Overrides

		#region Public Properties


		public bool ShowScaleBasedTooltip
		{
			get { return _showScaleBasedTooltip; }
			set
			{
				SetProperty(ref _showScaleBasedTooltip, value, "ShowScaleBasedTooltip");
			}
		}

		public string MinScaleString
		{
			get { return _minScaleString; }
			set
			{
				SetProperty(ref _minScaleString, value, () => MinScaleString);
			}
		}

		public string MaxScaleString
		{
			get { return _maxScaleString; }
			set
			{
				SetProperty(ref _maxScaleString, value, () => MaxScaleString);
			}
		}

		public bool VisibleAtCurrentScaleRange
		{
			get { return _visibleAtCurrentScaleRange; }
			set
			{
				SetProperty(ref _visibleAtCurrentScaleRange, value, () => VisibleAtCurrentScaleRange);
				// UpdateToolTip runs even when the value is unchanged, so the scale strings
				// refresh on every set.
				UpdateToolTip();
			}
		}

		/// <summary>
		/// Whether to show Basic View mode related UIs
		/// </summary>
		public bool ShowBasicView
		{
			// Only groups with a draw type other than Advanced get the None, Join and Merge list
			// and the command.
			get { return _groupDrawType != SldGroupDrawType.Advanced; }
		}

		/// <summary>
		/// Name of this group.
		/// </summary>
		public string GroupName
		{
			get
			{
				return _groupName;
			}
			set
			{
				SetProperty(ref _groupName, value, () => GroupName);
			}
		}

		/// <summary>
		/// DrawType of this group.
		/// </summary>
		public SldGroupDrawType GroupDrawType
		{
			get { return _groupDrawType; }
		}

		/// <summary>
		/// Basic view group DrawType of this group.
		/// </summary>
		public SldGroupBasicViewDrawType SelectedBasicViewGroupDrawType
		{
			get { return _selectedBasicViewGroupDrawType; }
			set { SetProperty(ref _selectedBasicViewGroupDrawType, value, () => SelectedBasicViewGroupDrawType); }
		}

		/// <summary>
		/// List of group DrawTypes
		/// </summary>
		public ObservableCollection<SldGroupBasicViewDrawType> AllBasicViewGroupDrawTypes
		{
			get { return _allBasicViewGroupDrawTypes; }
		}

		/// <summary>
		/// URI of the layer containing this group.
		/// </summary>
		public string LayerURI
		{
			get { return _layerURI; }
		}

		/// <summary>
		/// Index, within the renderer, of the symbol preview for this group.
		/// </summary>
		public int LegendGroupIndex
		{
			get { return _legendGroupIndex; }
		}

		/// <summary>
		/// Index within the Sld info of the symbol preview for this group.
		/// </summary>
		public int LegendClassIndex
		{
			get { return _legendClassIndex; }
		}

		/// <summary>
		/// Symbol preview for this group.
		/// </summary>
		public System.Windows.Media.ImageSource GroupSymbolPreview
		{
			get { return _groupSymbolPreview; }
			set { SetProperty(ref _groupSymbolPreview, value, () => GroupSymbolPreview); }
		}

		/// <summary>
		/// Height of the read-only symbol preview for this group.
		/// </summary>
		public double GroupSymbolPreviewHeight
		{
			get
			{
				// A loaded preview's height replaces the cached value. Anything outside 0 to 20
				// becomes 20, e.g. a 32-pixel preview reports 20.
				if (_groupSymbolPreview != null)
					_groupedSymbolPreviewHeight = _groupSymbolPreview.Height;

				if (_groupedSymbolPreviewHeight < 0.0 || _groupedSymbolPreviewHeight > 20.0)
					_groupedSymbolPreviewHeight = 20.0;

				return _groupedSymbolPreviewHeight;
			}
		}

		/// <summary>
		/// Width of the read-only symbol preview for this group.
		/// </summary>
		public double GroupSymbolPreviewWidth
		{
			get
			{
				if (_groupSymbolPreview != null)
					_groupedSymbolPreviewWidth = _groupSymbolPreview.Width;

				// The width uses a 0 to 30 range. With no preview, the initial 30 is
				// returned.
				if (_groupedSymbolPreviewWidth < 0.0 || _groupedSymbolPreviewWidth > 30.0)
					_groupedSymbolPreviewWidth = 30.0;

				return _groupedSymbolPreviewWidth;
			}
		}

		/// <summary>
		/// ICommand - basic view, group type changed.
		/// </summary>
		public System.Windows.Input.ICommand BasicViewGroupDrawTypeChangedCmd
		{
			get { return _basicViewGroupDrawTypeChangedCmd; }
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Basic view group type has changed
		/// </summary>
		internal async Task BasicViewGroupTypeChanged(object sender)
		{
			// Advanced groups have no basic draw type list, so nothing changes.
			if (_groupDrawType == SldGroupDrawType.Advanced)
				return;

			Layer layer = (this.Parent as SymbolLevelPropertiesViewModel).SelectedLayer;
			bool errorMessage = false;

			//this flag guards against calling get_SymbolReference on the layer during LYRX/JSON serialization
			SymbolizerUtils.SetLayerSymbologyContentProviderFlags(layer, true, true, errorMessage, null, true, null);

			try
			{
				SldGroupDrawType originalDrawType = _groupDrawType;
				SldGroupDrawType newDrawType = this.SelectedBasicViewGroupDrawType.DrawType;
				// This position is used both to find the neighbouring groups and as the group
				// index sent to the layer update, so the order of the parent's Children must match
				// the layer's group order.
				int groupIndex = this.Parent.Children.IndexOf(this);

				//update ourselves
				_groupDrawType = newDrawType;

				//update group below if able
				if (groupIndex < (this.Parent.Children.Count() - 1))
				{
					SldGroupInfoViewModel group_below = this.Parent.Children[groupIndex + 1] as SldGroupInfoViewModel;
					if (group_below == null)
						throw new Exception("BasicViewGroupTypeChanged : logic error!");

					SldGroupBasicViewDrawType mergeDrawType = group_below.AllBasicViewGroupDrawTypes.FirstOrDefault(val => val.DrawType == SldGroupDrawType.JoinMerge);

					//change from 'none'
					if (originalDrawType == SldGroupDrawType.None &&
						newDrawType != SldGroupDrawType.None)
					{
						// Merge is added only when missing, so repeated switches between Join and
						// Merge never duplicate the entry. It reuses the geometry type of the
						// first entry in the list below.
						if (mergeDrawType == null && _sldInfos.Count() > 1 && group_below._sldInfos.Count() > 1)
							group_below.AllBasicViewGroupDrawTypes.Add(new SldGroupBasicViewDrawType(SldGroupDrawType.JoinMerge, group_below.AllBasicViewGroupDrawTypes[0].GroupGeometryType));
					}
					//change to 'none'
					else if (originalDrawType != SldGroupDrawType.None &&
						newDrawType == SldGroupDrawType.None &&
						mergeDrawType != null)
					{
						group_below.AllBasicViewGroupDrawTypes.Remove(mergeDrawType);
					}
				}

				//update group above if able
				if (groupIndex > 0)
				{
					SldGroupInfoViewModel group_above = this.Parent.Children[groupIndex - 1] as SldGroupInfoViewModel;
					if (group_above == null)
						throw new Exception("BasicViewGroupTypeChanged : logic error!");

					SldGroupBasicViewDrawType noneDrawType = group_above.AllBasicViewGroupDrawTypes.FirstOrDefault(val => val.DrawType == SldGroupDrawType.None);

					//change to 'merge'
					if (newDrawType == SldGroupDrawType.JoinMerge)
						group_above.AllBasicViewGroupDrawTypes.Remove(noneDrawType);
					//change to something other than 'merge'
					else if (noneDrawType == null)
						group_above.AllBasicViewGroupDrawTypes.Insert(0, new SldGroupBasicViewDrawType(SldGroupDrawType.None, group_above.AllBasicViewGroupDrawTypes[0].GroupGeometryType));
				}

				//getting a new parent id
				string parentId = (this.Parent as SymbolLevelPropertiesViewModel).ParentViewModelIdentifier();

				//need to save the new results to layerdoc
				(Parent as SymbolLevelPropertiesViewModel).SldGroupsGeneratedForFirstTime = false;

				//use LayerSymbologyContentProvider if we are in an EditOperation
				bool layerInEdit = false;
				// A content provider routes the change through an operation. In TestMode, or
				// without a provider, the module update is called directly.
				LayerSymbologyContentProvider contentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(layer, false);
				if (contentProvider != null && !FrameworkApplication.TestMode)
					layerInEdit = true;

				if (layerInEdit)
				{
					SldGroupDrawTypeChangedOperation operation = new SldGroupDrawTypeChangedOperation(layer, groupIndex, originalDrawType, newDrawType, (this.Parent as SymbolLevelPropertiesViewModel).GetSldViewType(), parentId);
					await contentProvider.DoOperation(operation);
				}
				else
				{
					// Feature layers and other layers use different module calls. The non-feature
					// call also needs the map type.
					if (layer is FeatureLayer)
					{
						await MappingModule.SldUpdateGroupDrawTypeFeatureLayer(layer.ProjectID, layer.Map.URI, layer.URI, groupIndex, newDrawType, parentId);
					}
					else
					{
						await MappingModule.SldUpdateGroupDrawTypeGroupLayer(layer.ProjectID, layer.Map.URI, layer.URI, groupIndex, layer.Map.MapType, newDrawType, parentId);
					}
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("--- Advanced Symbology dock pane - SLD : begin ---");
				System.Diagnostics.Trace.WriteLine(e.Message);
				System.Diagnostics.Trace.WriteLine("--- Advanced Symbology dock pane - SLD : end ---");
				errorMessage = true;
			}
			finally
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(layer, false, false, errorMessage, null, false, null);
			}
		}

		/// <summary>
		/// Update minScale and maxScale strings
		/// </summary>
		public void UpdateToolTip()
		{
			if (_sldInfos != null && _sldInfos.Count() > 0)
			{
				// A scale of zero means no limit and shows None. Only the first SLD info's scales
				// are shown for the whole group. "N0" gives group separators and no decimals, e.g.
				// 25000 shows as "25,000" under en-US.
				this.MaxScaleString = _sldInfos[0].GetMaxScale() == 0.0 ? SymbolizerRes.None : _sldInfos[0].GetMaxScale().ToString("N0");
				this.MinScaleString = _sldInfos[0].GetMinScale() == 0.0 ? SymbolizerRes.None : _sldInfos[0].GetMinScale().ToString("N0");
			}
			else
			{
				this.MaxScaleString = SymbolizerRes.None;
				this.MinScaleString = SymbolizerRes.None;
			}
		}

		/// <summary>
		/// Update whether this group is visible at the current scale range of the map
		/// </summary>
		public void UpdateVisibilityBasedOnCurrentScaleRange()
		{
			if (Children == null)
				return;

			if (_sldInfos == null)
				return;

			// Each child is paired with the info at the same index. Mismatched counts, e.g. before
			// children load or after an info is popped, skip the update.
			if (Children.Count != _sldInfos.Count())
				return;

			int index = 0;
			foreach (TreeViewItemViewModel item in Children)
			{
				SldInfoViewModel info = item as SldInfoViewModel;
				if (info != null)
				{
					info.UpdateVisibilityBasedOnCurrentScaleRange(_sldInfos[index]);
					index += 1;
				}
			}

			if (_groupDrawType != SldGroupDrawType.Advanced)
			{
				// Visibility of a basic group is decided by its first SLD info only. The name is
				// rebuilt from _originalGroupName each time, so the prefix never stacks.
				if (_sldInfos[0].IsVisibleAtCurrentMapScale(_repositoryID, SymbolizerUtils.GetMapScale()) == false)
				{
					VisibleAtCurrentScaleRange = false;
					_groupName = SymbolizerRes.NotVisibleDash;

					_groupName += _originalGroupName;
				}
				else
				{
					VisibleAtCurrentScaleRange = true;
					_groupName = _originalGroupName;
				}

				// _groupName is assigned directly rather than through the setter, so the change is
				// announced here.
				NotifyPropertyChanged("GroupName");
			}
		}

		/// <summary>
		/// Return Sld infos from this group.
		/// </summary>
		public ISLDInfoInterop[] GetSLDInfos()
		{
			// The internal array itself is returned. PopSldInfoAt and AddSldInfo replace the array
			// rather than modify it, so an array returned earlier keeps its old contents.
			return _sldInfos;
		}

		/// <summary>
		/// Remove the SLD info at index from this group and return it.
		/// </summary>
		public ISLDInfoInterop PopSldInfoAt(int index)
		{
			// An index outside the range returns null and keeps every info, though the array is
			// still replaced by a copy.
			ISLDInfoInterop removedSldInfo = null;

			List<ISLDInfoInterop> infos = new List<ISLDInfoInterop>();
			for (int i = 0; i < _sldInfos.Count(); i++)
			{
				if (index == i)
					removedSldInfo = _sldInfos[i];
				else
					infos.Add(_sldInfos[i]);
			}

			_sldInfos = infos.ToArray();

			return removedSldInfo;
		}

		/// <summary>
		/// Add a Sld info to this group.
		/// </summary>
		public void AddSldInfo(ISLDInfoInterop info)
		{
			if (_sldInfos == null)
			{
				List<ISLDInfoInterop> infos = new List<ISLDInfoInterop>();
				infos.Add(info);
				_sldInfos = infos.ToArray();
				return;
			}

			List<ISLDInfoInterop> tmp = _sldInfos.ToList();
			tmp.Add(info);
			_sldInfos = tmp.ToArray();
		}

		/// <summary>
		/// Dispose managed and unmanaged resources
		/// </summary>
		public void InternalDispose(bool garbageCollector)
		{
			//called from GC finalizer : don't touch any other managed objects
			if (!garbageCollector)
			{
				//cleanup command
				if (_basicViewGroupDrawTypeChangedCmd != null)
				{
					_basicViewGroupDrawTypeChangedCmd.Disconnect();
					_basicViewGroupDrawTypeChangedCmd = null;
				}

				//collection needs disposing on the UI thread
				Util.NonAwaitCall(async () =>
				{
					await Utilities.StartOnUIThread(() =>
					{
						if (_allBasicViewGroupDrawTypes != null)
						{
							_allBasicViewGroupDrawTypes.Clear();
							_allBasicViewGroupDrawTypes = null;
						}
					});
				});

				//handled by GC for us
				_layerURI = String.Empty;

				_groupDrawType = SldGroupDrawType.Advanced;
				_selectedBasicViewGroupDrawType = null;
				_legendClassIndex = -1;
				_legendGroupIndex = -1;
				_generatedSymbolPreviews = false;
				_childrenLoaded = false;
				_groupName = null;
				_originalGroupName = null;
				_symbolReferenceXML = String.Empty;
				_groupSymbolPreview = null;
				_sldInfos = null;
				_visibleAtCurrentScaleRange = true;
			}

			//dispose children
			if (Children != null)
			{
				foreach (TreeViewItemViewModel item in Children)
				{
					SldInfoViewModel sldInfoViewModel = item as SldInfoViewModel;
					if (sldInfoViewModel != null)
						sldInfoViewModel.InternalDispose(garbageCollector);
				}
			}
		}

		/// <summary>
		/// Initialize from the interop sld group.
		/// </summary>
		public bool Initialize(ISLDGroupInfoInterop sldGroupInfoInterop, ImageSource groupSymbolPreview, object group_above, object group_below, mitaDorType geometryType)
		{
			//the combined args of the parent SymbolLevelPropertiesViewModel and
			//the sldGroupInfoInterop is expected to have all the data we need to construct this object
			if ((sldGroupInfoInterop == null) || (Parent == null))
				return false;

			SymbolLevelPropertiesViewModel parent = Parent as SymbolLevelPropertiesViewModel;
			if (parent == null)
				return false;

			//get group basics
			_sldInfos = sldGroupInfoInterop.GetSLDInfos();
			// An empty group is rejected before any other field is read.
			if (_sldInfos == null || _sldInfos.Count() < 1)
				return false;
			_legendClassIndex = sldGroupInfoInterop.GetLegendClassIndex();
			_legendGroupIndex = sldGroupInfoInterop.GetLegendGroupIndex();
			_layerURI = sldGroupInfoInterop.GetLayerURI();
			_symbolReferenceXML = sldGroupInfoInterop.GetSymbolReferenceXML();

			//get info
			_sldInfos = sldGroupInfoInterop.GetSLDInfos();
			_groupDrawType = sldGroupInfoInterop.GetDrawType();
			_originalGroupName = sldGroupInfoInterop.GetGroupName();

			//prepare basic view data
			if (_groupDrawType != SldGroupDrawType.Advanced)
			{
				_allBasicViewGroupDrawTypes.Clear();
				SldGroupBasicViewDrawType noneDrawType = new SldGroupBasicViewDrawType(SldGroupDrawType.None, geometryType);
				SldGroupBasicViewDrawType joinDrawType = new SldGroupBasicViewDrawType(SldGroupDrawType.Join, geometryType);
				SldGroupBasicViewDrawType mergeDrawType = new SldGroupBasicViewDrawType(SldGroupDrawType.JoinMerge, geometryType);

				//Any group can have a 'none' draw type
				_allBasicViewGroupDrawTypes.Add(noneDrawType);

				//If there is more than one SLDInfo in the group, then we can choose from 'none' and 'join' and 'merge'.
				//Whether to include 'merge' depends on our context in the lists of all groups.
				if (_sldInfos.Count() > 1)
				{
					//'join' is available to any group with more than one SLDInfo
					_allBasicViewGroupDrawTypes.Add(joinDrawType);

					//'merge' requires the group above to have more than one SLDInfo and a draw type other than 'none'
					if (group_above != null)
					{
						ISLDGroupInfoInterop group_above_i = group_above as ISLDGroupInfoInterop;
						SldGroupInfoViewModel group_above_vm = group_above as SldGroupInfoViewModel;

						if (group_above_i != null)
						{
							if ((_sldInfos.Count() > 1) &&
								(group_above_i.GetSLDInfos() != null) &&
								(group_above_i.GetSLDInfos().Count() > 1) &&
								(group_above_i.GetDrawType() != SldGroupDrawType.None))
							{
								_allBasicViewGroupDrawTypes.Add(mergeDrawType);
							}
						}
						else if (group_above_vm != null)
						{
							if (group_above_vm != null &&
								(_sldInfos.Count() > 1) &&
								(group_above_vm.GetSLDInfos() != null) &&
								(group_above_vm.GetSLDInfos().Count() > 1) &&
								(group_above_vm.GroupDrawType != SldGroupDrawType.None))
							{
								_allBasicViewGroupDrawTypes.Add(mergeDrawType);
							}
						}
					}

					//a group followed by a 'merge' cannot be 'none'
					if (group_below != null)
					{
						ISLDGroupInfoInterop group_below_i = group_below as ISLDGroupInfoInterop;
						SldGroupInfoViewModel group_below_vm = group_below as SldGroupInfoViewModel;

						if (group_below_i != null)
						{
							if (group_below_i.GetDrawType() == SldGroupDrawType.JoinMerge)
								_allBasicViewGroupDrawTypes.Remove(noneDrawType);
						}
						else if (group_below_vm != null)
						{
							if (group_below_vm.GroupDrawType == SldGroupDrawType.JoinMerge)
								_allBasicViewGroupDrawTypes.Remove(noneDrawType);
						}
					}
				}
				//If it's a single, then either it is 'none' or there has been a problem with initialization
				else
				{
					// A group with a single SLD info can only be None.
					if (_groupDrawType != SldGroupDrawType.None)
						return false;
				}

				//sanity check
				if (_allBasicViewGroupDrawTypes.FirstOrDefault(val => val.DrawType == _groupDrawType) == null)
					return false;

				NotifyPropertyChanged("AllBasicViewGroupDrawTypes");
				SelectedBasicViewGroupDrawType = _allBasicViewGroupDrawTypes.FirstOrDefault(val => val.DrawType == _groupDrawType);
				// The command exists only for basic groups. For advanced groups it stays null.
				_basicViewGroupDrawTypeChangedCmd = new RelayCommand(async (object sender) =>
				{
					await BasicViewGroupTypeChanged(sender);
				}, () => true);

				// The prefix is set before the name is appended below, so it precedes the name.
				// Advanced groups never get the prefix.
				if (_sldInfos[0].IsVisibleAtCurrentMapScale(_repositoryID, SymbolizerUtils.GetMapScale()) == false)
				{
					VisibleAtCurrentScaleRange = false;
					_groupName = SymbolizerRes.NotVisibleDash;
				}
			}

			//append group name that we were given.
			_groupName += sldGroupInfoInterop.GetGroupName();
			GroupSymbolPreview = groupSymbolPreview;
			NotifyPropertyChanged("GroupName");
			NotifyPropertyChanged("ShowBasicView");
			UpdateToolTip();

			return true;
		}

		/// <summary>
		/// Initialize from the name and children of this group.
		/// </summary>
		public bool Initialize(string groupName, List<SldInfoViewModel> children)
		{
			// This path never sets _sldInfos. The tooltip then shows None for both scales, and
			// UpdateVisibilityBasedOnCurrentScaleRange returns early.
			if (Parent == null || children == null || children.Count < 1)
				return false;

			SymbolLevelPropertiesViewModel parent = Parent as SymbolLevelPropertiesViewModel;
			if (parent == null)
				return false;

			//force the advanced group view draw type
			_groupDrawType = SldGroupDrawType.Advanced;

			//append group name that we were given.
			_originalGroupName = groupName;
			GroupName = groupName;

			//always visible
			VisibleAtCurrentScaleRange = true;

			//no basic view stuff
			NotifyPropertyChanged("ShowBasicView");

			//add children
			Children.Clear();
			foreach (SldInfoViewModel child in children)
				Children.Add(child);

			// Marking the children as loaded stops LoadChildrenAsync from clearing the children
			// supplied here.
			_childrenLoaded = true;

			return true;
		}

		/// <summary>
		/// Load a symbol preview image for the symbol at the specified index. index is relative to the Children collection in this VM.
		/// </summary>
		public async Task LoadSymbolPreviewAtIndex(int index)
		{
			//check for validity
			if (Children == null || Children.Count == 0 || index >= Children.Count)
				return;

			//get associated view model object
			SldInfoViewModel sldInfoVm = Children.ElementAt(index) as SldInfoViewModel;
			if (sldInfoVm == null)
				return;

			//update symbol preview
			int height = 20;
			int width = 30;
			// Child previews use 30 by 20 unless the group preview is smaller. A larger group
			// preview never enlarges them, e.g. a 24 by 16 group preview gives 24 by 16, and 48 by
			// 32 gives 30 by 20.
			if (_groupSymbolPreview != null)
			{
				//notice that this will drop any fractional element of the height. Safe for render target creation.
				if (_groupSymbolPreview.Height < 20.0)
					height = Convert.ToInt32(_groupSymbolPreview.Height);

				//notice that this will drop any fractional element of the width. Safe for render target creation.
				if (_groupSymbolPreview.Width < 30.0)
					width = Convert.ToInt32(_groupSymbolPreview.Width);
			}

			await sldInfoVm.GenerateSymbolPreview(width, height);
		}

		/// <summary>
		/// Generate symbol preview images as needed. Recurse to our children.
		///<para> As an easy optimization, if the images have already been created, just return.</para>
		/// </summary>
		public async Task LoadSymbolPreviews(bool forceGenerate = false)
		{
			// forceGenerate is also passed to every child, so images the children already hold are
			// redrawn too.
			if (!forceGenerate && _generatedSymbolPreviews)
				return;

			if (Children == null || Children.Count == 0)
				return;

			//generate symbol preview images
			foreach (TreeViewItemViewModel item in Children)
			{
				SldInfoViewModel sldInfoVm = item as SldInfoViewModel;
				if (sldInfoVm != null)
				{
					//update symbol preview
					int height = 20;
					int width = 30;
					if (_groupSymbolPreview != null)
					{
						//notice that this will drop any fractional element of the height. Safe for render target creation.
						if (_groupSymbolPreview.Height < 20.0)
							height = Convert.ToInt32(_groupSymbolPreview.Height);

						//notice that this will drop any fractional element of the width. Safe for render target creation.
						if (_groupSymbolPreview.Width < 30.0)
							width = Convert.ToInt32(_groupSymbolPreview.Width);
					}

					await sldInfoVm.GenerateSymbolPreview(width, height, forceGenerate);
				}
			}

			// This flag is set only after every child finishes. An exception leaves it false, so
			// the next call tries again.
			_generatedSymbolPreviews = true;
		}

		/// <summary>
		/// Returns whether this object has generated its symbol preview images.
		/// </summary>
		public bool SymbolPreviewsGenerated()
		{
			return _generatedSymbolPreviews;
		}

		/// <summary>
		/// Public entry to the protected loader. It follows the same run-once rule.
		/// </summary>
		public Task LoadChildren()
		{
			return LoadChildrenAsync();
		}

		#endregion Public Methods
	}
}
