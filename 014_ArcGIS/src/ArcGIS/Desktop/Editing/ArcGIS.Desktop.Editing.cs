/*
 * Declares shared types for the editing namespace: enumerations of modes, states and options, two
 * structs that carry data only as fields, and interfaces that other editing types implement or
 * consume. None of it holds behaviour: interface members have no bodies and the structs have no
 * methods. A change here therefore takes effect wherever these types are switched over, marshaled
 * or implemented. FindReplaceParams is annotated for COM interop marshaling, and
 * CopyParallelResult holds raw IntPtr values next to managed arrays. Types without an access
 * modifier are internal; five enums are declared public.
 */
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Editing.DifferenceEditing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using ESRI.ArcGIS.ItemIndex;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Members have no explicit values, so Normal is 0 and DimensionEdit is 9.
	/// default(EditSketchMode) is therefore Normal, and inserting a member in the middle renumbers
	/// every member after it.
	/// </summary>
	[VMTesting]
	enum EditSketchMode
	{
		Normal,
		Add,
		Delete,
		Continue,
		Move,
		Rotate,
		Scale,
		Replace,
		TextEdit,
		DimensionEdit,
	}
	/// <summary>
	/// A C# struct defaults to sequential layout, so field order is the marshaled layout. When the
	/// struct crosses to native code, the MarshalAs attributes convert the strings to BSTRs, the
	/// bools to two-byte VARIANT_BOOLs and the array to a SAFEARRAY. EditorBrowsable(Never) only
	/// hides the type from editor code completion.
	/// </summary>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	struct FindReplaceParams
	{
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public string SearchText;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
		public string ReplaceText;
		/// <summary>
		/// This field has no MarshalAs attribute, so this enum field is marshaled as its underlying
		/// int: AnyPart 0, StartField 1, WholeField 2.
		/// </summary>
		public ArcGIS.Desktop.Editing.FindReplaceFieldMatchType FieldMatchType;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		public bool MatchCase;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
		public bool FilterResults;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray)]
		public string[] Fields;
	}
	enum FindReplaceFieldMatchType
	{
		AnyPart,
		StartField,
		WholeField,
	}
	/// <summary>
	/// Both merge enums start at zero, so an unset field of either type reads as its first member.
	/// </summary>
	enum EnumMergeType
	{
		eMergeExistingFeature,
		eMergeNewFeature,
	}
	enum EnumMergeSource
	{
		eMergeSourceTemplate,
		eMergeSourceFeatures,
	}
	enum EditSketchContextItem
	{
		AbsoluteXYZ,
		DeltaXYZ,
		Direction,
		Deflection,
		Distance,
		SegmentDeflection,
	}
	enum CurrentZState
	{
		None,
		Constant,
		Surface,
	}
	enum ComponentOperation
	{
		None,
		Initial,
		Move,
		Split,
	}
	enum GeometryViewEventType
	{
		CancelEdits,
		FocusGrid,
		GoToRecord,
		ClearSelection,
		AddVertex,
	}
	enum AngleModeEnum
	{
		deflection,
		backsight,
	}
	enum BearingTypeEnum
	{
		entranceTangentBearing,
		chordBearing,
		entranceRadialBearing,
		exitTangentBearing,
		exitRadialBearing,
	}
	/// <summary>
	/// The result arrives through a Task, so callers must await it before using the array.
	/// </summary>
	interface IDifferenceTypeModel
	{
		System.Threading.Tasks.Task<long[]> GetChildren(ArcGIS.Desktop.Mapping.MapMember member, string className, VersionDifferenceType type);
	}
	/// <summary>
	/// The property is nullable, so implementers may report no difference type and consumers must
	/// handle null.
	/// </summary>
	interface IDifferenceItem
	{
		VersionDifferenceType? DifferenceType
		{
			get;
		}
	}
	/// <summary>
	/// This interface and IConflictWorkspaceModel declare GetMaps and GetMapMemberId with identical
	/// signatures. Neither inherits the other, so one class can satisfy both with a single pair of
	/// methods.
	/// </summary>
	interface IConflictClassModel
	{
		System.Collections.Generic.IEnumerable<ArcGIS.Desktop.Mapping.Map> GetMaps();
		int GetMapMemberId(ArcGIS.Desktop.Mapping.MapMember member);
	}
	interface IConflictAttributeDependency
	{
		bool IsComObject(object value);
	}
	interface IConflictWorkspaceModel
	{
		/// <summary>
		/// The tuple pairs a native property set with a bool. The interface itself does not fix
		/// what the bool means.
		/// </summary>
		System.Threading.Tasks.Task<System.Tuple<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet, bool>> GetChildren(string workspaceKey);
		System.Collections.Generic.IEnumerable<ArcGIS.Desktop.Mapping.Map> GetMaps();
		int GetMapMemberId(ArcGIS.Desktop.Mapping.MapMember member);
		System.Threading.Tasks.Task<bool> GetServerSupportsDifferences(string workspaceKey);
	}
	/// <summary>
	/// Every member returns a Task. QueryExtent takes two DifferenceVersionView values, so it can
	/// be asked about any pair of the four views declared below.
	/// </summary>
	interface IDifferenceModel
	{
		System.Threading.Tasks.Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetUpdate(ArcGIS.Desktop.Mapping.MapMember member, long oid, VersionDifferenceType type, string itemName, bool rowLevel, bool @async);
		System.Threading.Tasks.Task<ArcGIS.Core.Geometry.Envelope> QueryExtent(ArcGIS.Desktop.Mapping.MapMember member, string className, long oid, string targetVersionName, DifferenceVersionView version1, DifferenceVersionView version2);
		System.Threading.Tasks.Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> AssembleSelectionSet(ArcGIS.Desktop.Mapping.MapMember[] mapMembers, long[] oids);
		System.Threading.Tasks.Task<ArcGIS.Desktop.Mapping.MapMember[]> GetWorkspaceLayers(ArcGIS.Desktop.Mapping.Map map, ArcGIS.Desktop.Mapping.MapMember mapMember, string targetVersionName);
	}
	/// <summary>
	/// The message text is paired with the ErrorSeverity and ErrorKind enums declared later in this
	/// namespace.
	/// </summary>
	interface IErrorMessage
	{
		string Message
		{
			get;
		}
		ErrorSeverity Severity
		{
			get;
		}
		ErrorKind Kind
		{
			get;
		}
	}
	/// <summary>
	/// Each node exposes both Children and Parent, so the tree can be walked in either direction.
	/// FindAncestor&lt;T&gt; is constrained to reference types, which lets an implementation return
	/// null when no ancestor matches.
	/// </summary>
	interface IDifferenceTreeItem
	{
		System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Editing.IDifferenceTreeItem> Children
		{
			get;
		}
		System.ComponentModel.ICollectionView ChildrenView
		{
			get;
		}
		bool HasDummyChild
		{
			get;
		}
		long Count
		{
			get;
		}
		bool IsExpanded
		{
			get;
			set;
		}
		bool IsSelected
		{
			get;
			set;
		}
		bool IsLoading
		{
			get;
			set;
		}
		bool? IsFeatureService
		{
			get;
			set;
		}
		bool? IsBranch
		{
			get;
			set;
		}
		bool IsVisited
		{
			get;
		}
		bool HasMembers
		{
			get;
		}
		string TargetVersionName
		{
			get;
		}
		string CurrentVersionName
		{
			get;
		}
		bool CanMarkVisited
		{
			get;
		}
		bool CanMarkNotVisited
		{
			get;
		}
		/// <summary>
		/// These are paired with CanMarkVisited and CanMarkNotVisited, but nothing in the interface
		/// links them. Callers check the Can property themselves before invoking.
		/// </summary>
		void OnMarkVisited();
		void OnMarkNotVisited();
		bool CanReplaceWithTargetVersion
		{
			get;
		}
		string ReplaceWithTargetTooltip
		{
			get;
		}
		bool CanReplaceWithPreReconcileVersion
		{
			get;
		}
		string ReplaceWithPreReconcileTooltip
		{
			get;
		}
		bool CanReplaceWithCommonAncestorVersion
		{
			get;
		}
		string ReplaceWithCommonAncestorTooltip
		{
			get;
		}
		void OnReplaceWithVersion(ArcGIS.Desktop.Editing.ReplaceVersion version);
		bool CanResolveParcelConflicts
		{
			get;
		}
		ArcGIS.Desktop.Editing.IDifferenceTreeItem Parent
		{
			get;
		}
		T FindAncestor<T>() where T : class;
		void NotifyTreeViewItemPropertyChanged(string property);
		void NotifyMenuTreeViewItemPropertyChanged();
		/// <summary>
		/// Subscribers to the first event receive the conflict list together with a ReplaceVersion;
		/// subscribers to the second receive the list alone.
		/// </summary>
		event Action<List<ConflictViewModel>, ReplaceVersion> ConflictsReplaceWithVersionInParentViewModel;
		event Action<List<ConflictViewModel>> ConflictsResolveParcelConflictsInParentViewModel;
	}
	/// <summary>
	/// Dispose is declared directly rather than inherited from IDisposable. A reference typed as
	/// this interface therefore cannot be used in a using statement.
	/// </summary>
	interface IEditingStateManager
	{
		void OnProjectOpened(object state);
		void OnProjectClosed();
		object GetStateForSaving();
		IEnumerable<Type> SaveTypes();
		void Dispose();
	}
	/// <summary>
	/// Extends INotifyPropertyChanged, so implementers raise PropertyChanged themselves. Counting
	/// and loading are asynchronous, while the error, busy, removal and reset members are
	/// synchronous notifications.
	/// </summary>
	interface IItemsProvider<T> : INotifyPropertyChanged where T : class
	{
		Task<ItemsCountArgs> GetCount();
		Task<ItemsLoadArgs<T>> LoadPage(int pageIndex, int pageItems);
		/// <summary>
		/// Unlike LoadPage, this takes explicit item indexes rather than a page index and page
		/// size.
		/// </summary>
		Task<ItemsLoadArgs<T>> LoadItems(int[] itemIndexes);
		bool CanLoadPage(VirtualItemsPage<T> page);
		void OnLoadPageError(Exception ex);
		Task UpdatePage(VirtualItemsPage<T> virtualPage, object requestArgs);
		void OnCollectionBusy(bool isBusy);
		Task InitializeNewItem(VirtualItem<T> item);
		void OnItemRemoved(VirtualItem<T> item);
		void LoadPageCompleted(int pageIndex, int itemsLoaded);
		void OnCollectionReset();
		bool CanRefreshView
		{
			get;
		}
		void RefreshView();
		VirtualItem<T> CreateNewItem();
	}
	interface IFeatureMInfoProvider
	{
		Task<FeatureMInfo> GetFeatureMInfo();
	}
	interface IDefaultNewDataItemCopy<T> where T : class
	{
		T CopyNewDataItem();
	}
	enum AnnotationTagType
	{
		None,
		Underline,
		AllCaps,
		SmallCaps,
		SuperScript,
		SubScript,
	}
	enum CreateParcelLinkToolMode
	{
		ByDigitizing,
		WithinRectangle,
	}
	/// <summary>
	/// Public, so reordering members changes the values that code outside this assembly sees:
	/// Create 0, Change 1, Delete 2.
	/// </summary>
	public enum EditType
	{
		Create,
		Change,
		Delete,
	}
	public enum EditOperationType
	{
		Short,
		Long,
	}
	public enum ExecuteModeType
	{
		Default,
		Sequential,
	}
	enum FilletState
	{
		NeedFirstSegment,
		NeedSecondSegment,
		NeedRadius,
		Completed,
		Failed,
		Deactivated,
	}
	enum ErrorKind
	{
		IntializationError,
		LocatorError,
		InputFieldError,
		GeocodingError,
		MapError,
	}
	enum ErrorSeverity
	{
		Fatal,
		Warning,
		Info,
	}
	enum DifferenceVersionView
	{
		Current,
		PreReconcile,
		Target,
		CommonAncestor,
	}
	enum AttributeTransferState
	{
		SourceChosenNoChip,
		SourceChosenChipShown,
		TargetChosenChipShown,
		TransferFailed,
		TransferSucceeded,
	}
	enum CommandListType
	{
		Favorites,
		System,
	}
	enum CommandListSet
	{
		AllEditCommands,
		KnowledgeGraph,
	}
	enum CommandViewMode
	{
		LargeIcons,
		SmallIcons,
		List,
	}
	internal enum AlignOption
	{
		PreserveAngles,
		MaximizeLengthAlong,
		PreserveShapeOutside,
	}
	public enum ClipMode
	{
		PreserveArea,
		DiscardArea,
		PreserveBothAreasSplit,
		Contain,
	}
	enum CreateSketchMode
	{
		Line,
		Arc,
		EndPointArc,
		TangentArc,
		Bezier,
		Trace,
		RightLine,
		Midpoint,
		Stream,
		DistanceDistance,
		Intersection,
		DirectionDistance,
		DirectionDirection,
	}
	enum CurveParameterEnum
	{
		arcLength,
		chordLength,
		deltaAngle,
	}
	enum FollowFeatureState
	{
		ClickToSpecify,
		PlaceAnnotation,
	}
	/// <summary>
	/// The explicit values 0 to 4 match what implicit numbering would give, but they stay fixed
	/// even if members are reordered.
	/// </summary>
	enum GeodeticTypeEnum
	{
		esriGeodeticTypeGeodesic = 0,
		esriGeodeticTypeLoxodrome = 1,
		esriGeodeticTypeGreatElliptic = 2,
		esriGeodeticTypeCircle = 3,
		esriGeodeticTypeEllipse = 4,
	}
	enum COGOAttribute
	{
		Direction,
		Distance,
		Radius,
		ArcLength,
		Radius2,
	}
	/// <summary>
	/// Constant and ConstantValue share the value 1, and implicit numbering continues from
	/// ConstantValue, so Surface is 2. A switch cannot list both Constant and ConstantValue as
	/// cases, because they are duplicate labels. ToString on 1 may return either name.
	/// </summary>
	public enum ElevationCaptureMode
	{
		Off,
		Constant,
		ConstantValue = Constant,
		Surface,
	}
	enum CircularArcLengthMethod
	{
		Chord,
		DeltaAngle,
		Arc,
		Radius,
	}
	enum DivideToolMode
	{
		Select,
		MultipartPicker,
		PolygonSidePicker,
		PolygonSketchLine,
	}
	enum AnnotationAttributeMode
	{
		attributeMode,
		activeTemplateViewMode,
		templatePropertyMode,
	}
	/// <summary>
	/// A default value has null arrays, a null Map, an InputFeatureCount of 0 and Succeeded false,
	/// so an unfilled result reads as failed. Copying the struct copies the array references, not
	/// the arrays. Nothing in the struct releases the native pointers in Geoms or OrigGeoms.
	/// </summary>
	struct CopyParallelResult
	{
		internal Map Map;
		internal IntPtr[] Geoms;
		internal int[] LayerIDs;
		internal long[] OIDs;
		internal bool CanTreatSelectionAsSingleLine;
		internal IntPtr[] OrigGeoms;
		internal int InputFeatureCount;
		internal bool Succeeded;
	}
}
namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// This second block reopens the same namespace, and C# merges both blocks. As with
	/// IEditingStateManager, Dispose is not inherited from IDisposable. Lock exposes an object for
	/// callers to synchronize on, alongside the Queue and Await task members.
	/// </summary>
	interface IMapLayersDialogViewModel : INotifyPropertyChanged
	{
		void Dispose();
		TreeViewItemViewModel ViewModel
		{
			get;
		}
		Task SetSelectedItem(TreeViewItemViewModel item);
		LayerBaseViewModel FindMapMemberViewModel(MapMember layer);
		void LayerPropertiesChanged(MapMember mapMember, PropertyChangedEventArgs e, bool isAll);
		void MapLayersCollectionChanged(Map map, NotifyCollectionChangedEventArgs e);
		LayerBaseViewModel LayerViewModelSelection
		{
			get;
		}
		ItemSearch ItemSearch
		{
			get;
		}
		object Lock
		{
			get;
		}
		void NeedToCallStartEditing(TreeViewItemViewModel child);
		void Queue(Task t);
		Task Await();
		Task Await(Func<Task> f);
	}
	interface IMapSwitchingListener
	{
		string GetID();
		/// <summary>
		/// Save takes the outgoing view and returns a MapSwitchingState. OnMapSwitched accepts a
		/// state of that same type for the incoming view.
		/// </summary>
		MapSwitchingState Save(MapViewInternal outgoingMapView);
		Task CleanUp();
		Task OnMapViewSwitched(MapViewInternal incoming, MapViewInternal outgoing);
		Task OnMapSwitched(MapViewInternal incoming, MapViewInternal outgoing, MapSwitchingState incomingState);
	}
	/// <summary>
	/// Every member is keyed by the same string id.
	/// </summary>
	interface IDamlToolbarContext
	{
		IPlugInWrapper GetPlugInWrapper(string id);
		Task Execute(string id);
		bool CanExecute(string id);
		bool IsVisible(string id);
	}
	/// <summary>
	/// Each edit step takes the VirtualItem&lt;T&gt; wrapper that IItemsProvider&lt;T&gt; also
	/// creates and initializes.
	/// </summary>
	interface IEditableVirtualItem<T> where T : class
	{
		void BeginEdit(VirtualItem<T> item);
		void CancelEdit(VirtualItem<T> item);
		void EndEdit(VirtualItem<T> item);
	}
}
