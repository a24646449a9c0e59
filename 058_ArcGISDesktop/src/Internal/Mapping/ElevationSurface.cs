using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{

	/// <summary>
	/// class representing Elevation Surface layer
	/// </summary>
	public sealed class ElevationSurface : MapMember
	{
		#region Fields

		private bool _expanded;
		private List<ElevationSource> _elevationSources;
		#endregion Fields

		#region Constructors
		
		internal ElevationSurface() : base() {	}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Value that determines if the ElevationSurface is expanded in the contents pane
		/// </summary>
		public Boolean IsExpanded
		{
			get { return _expanded; }
			private set
			{
				SetProperty(ref _expanded, value, "IsExpanded");
			}
		}

		/// <summary>
		/// Gets a collection of Base elevation sources associated with the elevation surface
		/// </summary>
		public List<ElevationSource> ElevationSources
		{
			get { return _elevationSources; }
			set { _elevationSources = value; }
		}

		/// <summary>
		/// Gets the elevation mode of the Elevation Surface
		/// </summary>
		public ElevationMode ElevationMode { get; private set; }

		/// <summary>
		/// Gets the Map Element Surface ID for this elevation surface. This ID can be used to manipulate
		/// the underlying map layer.
		/// </summary>
		public string MapElevationSurfaceID { get; private set; }

		/// <summary>
		/// Gets or sets the value that indicates whether surface shading is displayed.
		/// </summary>
		public bool EnableSurfaceShading { get; set; }

		/// <summary>
		/// Gets or sets vertical exaggeration of the elevation surface.
		/// </summary>
		public double VerticalExaggeration { get; set; }

		/// <summary>
		/// Gets or sets surface color
		/// </summary>
		public string SurfaceColorXml { get; set; }

		/// <summary>
		/// Gets or sets the TIN shading mode of the surface.
		/// </summary>
		public SurfaceTINShadingMode SurfaceTINShadingModeFlat { get; set; }

		#endregion Properties

		#region Internal Methods

		/// <summary>
		/// Initializes the ElevationSurface from a CIMelevationSurface
		/// </summary>
		/// <param name="elevationSurface">CIM elevation surface</param>
		/// <param name="map">parent map</param>
		protected internal override void InitializeAsElevationSurface(CIMMapElevationSurface elevationSurface, Map map)
		{
			base.InitializeAsElevationSurface(elevationSurface, map);

			ElevationMode = elevationSurface.ElevationMode;
			MapElevationSurfaceID = elevationSurface.MapElevationID;
			EnableSurfaceShading = elevationSurface.EnableSurfaceShading;
			// Goes through SetProperty so bound contents-pane views are notified of the expansion
			// state.
			IsExpanded = elevationSurface.Expanded;
			VerticalExaggeration = elevationSurface.VerticalExaggeration;
			SurfaceTINShadingModeFlat = elevationSurface.SurfaceTINShadingMode;

			// serialize  cim color to xml so we can pass it to the api in string format
			QueuedTask.Run(() =>
			{
				SurfaceColorXml = XmlUtil.SerializeCartoXObject(elevationSurface.Color);
			});

			// Component Elevation Sources
			_elevationSources = new List<ElevationSource>();
			if (elevationSurface.BaseSources == null || elevationSurface.BaseSources.Count() == 0)
				return;

			// create the new Elevation Sources
			foreach (var item in elevationSurface.BaseSources)
			{
				var ElevationSource = new ElevationSource(item, this);
				ElevationSources.Add(ElevationSource);
			}
		}

		internal async Task InsertElevationSources(IList<ElevationSurface> selectedElevationSurfaces, IList<string> dataConnections)
		{
			if (selectedElevationSurfaces == null || dataConnections == null)
				return;

			IAddDataResultInterop result = null;
			CIMMap oldMap = null;

			// One new ID per connection, in the same order, so each inserted source receives its
			// own ID.
			var newGUIDs = new List<string>();
			foreach (var connection in dataConnections)
				newGUIDs.Add(Guid.NewGuid().ToString());

			bool dataAdded = false;
			bool transformAdded = false;
			try
			{
				// The old definition is taken before inserting so the post-facto operation can
				// restore it on undo.
				result = await QueuedTask.Run<IAddDataResultInterop>(() =>
				{
					oldMap = this.Map.GetDefinition();
					return MappingModule.Current.MapAuthoringService.InsertElevationSources(
						Project.Current.GetID(),
						Map.URI,
						dataConnections.ToArray(),
						selectedElevationSurfaces.Select((x) =>
						{
							return x.MapElevationSurfaceID;
						}).ToArray(),
						0,
						newGUIDs.ToArray(),
						out dataAdded,
						out transformAdded);
				});
			}
			catch
			{
				DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			if (dataAdded)
			{
				// The map is read again after the insert, so the operation holds the state that
				// the service actually produced.
				CIMMap cimFact = await MappingModule.Current.QueryMapDefinitionAsync(Project.Current.GetID(), Map.URI, Progressor.None);
				if (cimFact == null)
					return;

				// The insert has already happened; this operation only records old and new
				// definitions so undo and redo can swap them.
				var op = new PostFactoInsertElevationSourcesOperation(oldMap, cimFact,
					selectedElevationSurfaces.Select((x) => { return x.MapElevationSurfaceID; }).ToArray(), null, ArcGIS.Desktop.Internal.Mapping.LocalResources.OperationsRes.AddElevationSources);
				
				Map.OperationManager.Do(op);

				// see if we need to prompt for missing transform
				if (Properties.Settings.Default.ConfirmTransformation && transformAdded)
				{
					MappingModule.ConfirmTransformation(Map.URI);
				}
			}

			// report error
			if (result != null)
			{
				int result_HRESULT_GetHASCODE = result.GetHRESULT();

				// This result code marks a source that is already in the surface and gets its own
				// message; any other nonzero code gets the generic invalid-source message.
				const int HRESULT_ELEVATION_SOURCE_EXISTS = unchecked ((int) 0x80040212);

				if (result_HRESULT_GetHASCODE != 0)
				{
					if (result_HRESULT_GetHASCODE == HRESULT_ELEVATION_SOURCE_EXISTS)
						DialogManager.ShowMessageBox(LocalResources.MapPropertyManagerRes.ElevationSourceExists, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
					else
						DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
		}

		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// Moves elevation sources within the elevation surface.
		/// </summary>
		/// <param name="elevationIds">List of elevation sources IDs to move</param>
		/// <param name="insertionIndex">Position to move to</param>
		public async Task MoveWithin(IList<string> elevationIds, int insertionIndex)
		{
			// Kept in surface order, not in the order of elevationIds, so moved sources keep their
			// relative order.
			var sourceIDs = ElevationSources.Select((x) => { return x.ElevationSourceID; }).Where((ID) => { return elevationIds.Contains(ID); }).ToList();
			if (sourceIDs == null)
				return;

			await QueuedTask.Run(() =>
			{
				CIMMap cimFact = MappingModule.Current.QueryMapDefinition(Project.Current.GetID(), Map.URI);
				if (cimFact == null)
					return;

				var mapElevationSurface = cimFact.ElevationSurfaces.ToList().Where((CIMMapElevationSurface x) => string.Equals(x.MapElevationID, MapElevationSurfaceID)).FirstOrDefault();
				if (mapElevationSurface == null)
					return;

				// Works on a copy of the queried definition; nothing changes on the map until the
				// operation is done.
				var BaseSources = mapElevationSurface.BaseSources?.ToList();
				if (BaseSources == null || BaseSources.Count == 0)
					return;

				List<CIMElevationSource> movingSources = BaseSources.Where((CIMElevationSource x) => sourceIDs.Contains(x.ElevationSourceID)).ToList();
				if (movingSources == null)
					return;

				// remove elevation source(s) from collection
				foreach (CIMElevationSource source in movingSources)
				{
					BaseSources.Remove(source);
				}

				// insert source(s)
				BaseSources.InsertRange(insertionIndex, movingSources);

				// transfer back
				mapElevationSurface.BaseSources = BaseSources.ToArray();

				// create operation
				string operationDescription = LocalResources.OperationsRes.MoveElevationSource;

				// The current map definition is the undo state and cimFact is the redo state.
				var op = new UpdateMapDefinitionForElevationSurfaceOperation(this.Map.GetDefinition(), cimFact, new[] { this.MapElevationSurfaceID }, elevationIds.ToArray(), operationDescription);

				//execute
				this.Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Sources are pasted by data connection, so two copies that share one connection are
		/// inserted only once.
		/// </summary>
		internal async Task PasteSourcesIntoSurfaces(List<CIMElevationSource> elevationSources, List<ElevationSurface> selectedSurfaces)
		{
			if (elevationSources == null || elevationSources.Count == 0)
				return;
			if (selectedSurfaces == null || selectedSurfaces.Count() == 0)
				return;

			await QueuedTask.Run(async () =>
			{
				IList<string> dataConnections = new List<string>();
				foreach (var source in elevationSources)
				{
					// Connections are compared by their serialized XML text, which drops exact
					// duplicates.
					var datasetIndexCon = XmlUtil.SerializeCartoXObject(source.DataConnection);
					if (!dataConnections.Contains(datasetIndexCon))
						dataConnections.Add(datasetIndexCon);
				}

				await InsertElevationSources(selectedSurfaces, dataConnections);
			});
		}

		/// <summary>
		/// Removes elevation source(s) from an elevation surface
		/// </summary>
		/// <param name="sourcesToRemove">list of elevation sources to remove</param>
		public async Task RemoveElevationSources(List<ElevationSource> sourcesToRemove)
		{
			if (Map == null)
				return;
			if (sourcesToRemove == null || sourcesToRemove.Count == 0)
				return;

			await QueuedTask.Run(() =>
			{
				CIMMap cimFact = MappingModule.Current.QueryMapDefinition(Project.Current.GetID(), Map.URI);
				if (cimFact == null)
					return;

				var mapElevationSurfaces = cimFact.ElevationSurfaces.ToList();
				foreach (var source in sourcesToRemove)
				{
					// Looks up each source's own parent surface, so sources from several surfaces
					// can be removed in one operation.
					CIMMapElevationSurface cimElevationSurface = mapElevationSurfaces.Where((CIMMapElevationSurface x) => string.Equals(x.MapElevationID, source.Parent.MapElevationSurfaceID)).FirstOrDefault();
					if (cimElevationSurface == null)
						return;

					var BaseSources = cimElevationSurface.BaseSources?.ToList();
					if (BaseSources == null || BaseSources.Count == 0)
						return;

					CIMElevationSource removeSource = BaseSources?.Where((CIMElevationSource x) => x.ElevationSourceID == source.ElevationSourceID).FirstOrDefault();
					if (removeSource != null)
					{
						//remove from basesources
						BaseSources.Remove(removeSource);
						cimElevationSurface.BaseSources = BaseSources.ToArray();
					}
				}

				// A single source is named in the undo text; two or more get the generic plural
				// text.
				string opDescrption = string.Format(LocalResources.OperationsRes.RemoveSingleElevationSource, sourcesToRemove[0].Name);
				if (sourcesToRemove.Count > 1)
					opDescrption = LocalResources.OperationsRes.RemoveElevationSources;

				var op = new UpdateMapDefinitionForElevationSurfaceOperation(Map.GetDefinition(), cimFact, new[] { this.MapElevationSurfaceID }, null, opDescrption);

				//execute
				Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Rename the elevation surface layer
		/// </summary>
		/// <param name="name">new name</param>
		public void Rename(string name)
		{
			// The base globe surface cannot be renamed.
			if (ElevationMode == ElevationMode.BaseGlobeSurface)
				return;
			if (Map == null)
				return;

			// Not awaited; the rename is queued and recorded for undo once it runs.
			QueuedTask.Run(() =>
			{
				var op = new UpdateElevationSurfacePropertyOperation(Map, Map.URI, new[] { this }, ElevationSurfaceProperty.Name, new object[] { name }, "");
				Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Used by <see cref="UpdateElevationSurfacePropertyOperation"/> to actually update the underlying CIMMapElevationSurface
		/// </summary>
		/// <param name="value">New Value</param>
		/// <param name="prop">Property being updated</param>
		internal void UpdateProperty(object value, ElevationSurfaceProperty prop)
		{
			switch (prop)
			{
				case ElevationSurfaceProperty.VerticalExaggeration:
					VerticalExaggeration = (double)value;
					break;
				case ElevationSurfaceProperty.SurfaceColor:
					SurfaceColorXml = value != null ? value.ToString() : null;
					break;
				case ElevationSurfaceProperty.EnableSurfaceShading:
					EnableSurfaceShading = (bool)value;
					break;
				case ElevationSurfaceProperty.SurfaceTINShadingMode:
					// The value is a bool flag: true means Flat and false means Smooth;
					// GetElevationProperty returns the same mapping.
					SurfaceTINShadingModeFlat = (bool)value ? SurfaceTINShadingMode.Flat : SurfaceTINShadingMode.Smooth;
					break;
				case ElevationSurfaceProperty.Name:
					// A null value throws here.
					SetElevationSurfaceName(value.ToString());
					break;
			}
		}
		#endregion Public Methods

		#region Internal Methods

		/// <summary>
		/// Returns each value in the same form UpdateProperty takes back, so an operation can save
		/// it and restore it on undo.
		/// </summary>
		internal object GetElevationProperty(ElevationSurfaceProperty prop)
		{
			switch (prop)
			{
				case ElevationSurfaceProperty.VerticalExaggeration:
					return VerticalExaggeration;
				case ElevationSurfaceProperty.SurfaceColor:
					return SurfaceColorXml;
				case ElevationSurfaceProperty.EnableSurfaceShading:
					return EnableSurfaceShading;
				case ElevationSurfaceProperty.SurfaceTINShadingMode:
					return (SurfaceTINShadingModeFlat == SurfaceTINShadingMode.Flat) ? true : false;
				case ElevationSurfaceProperty.Name:
					return Name;
			}
			return null;
		}

	#endregion Internal Methods
}
}
