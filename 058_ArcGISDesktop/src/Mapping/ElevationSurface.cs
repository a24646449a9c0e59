/*
 * Wraps one elevation surface of a map, keeping a local copy of its settings and its list of
 * elevation sources read from a CIMMapElevationSurface definition. The edit methods never change
 * that copy directly. Each one works on QueuedTask, changes the map definition through the mapping
 * authoring service or by editing a queried definition, and then passes the change to the map's
 * OperationManager. The cached values are refreshed through UpdateProperty and read back through
 * GetElevationProperty. InitializeAsElevationSurface must run first, because it sets every cached
 * value and creates the source list that the move and remove methods read.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LocalResources = ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Properties = ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
	public sealed class ElevationSurface : MapMember
	{
		#region fields

		/// <summary>
		/// Created only by InitializeAsElevationSurface and null before that, so reading
		/// BaseSources earlier throws, because ReadOnlyCollection rejects a null list.
		/// </summary>
		private List<ElevationSource> _elevationSources;
		/// <summary>
		/// Stays true until initialization copies the surface's Expanded flag.
		/// </summary>
		private bool _expanded = true;

		#endregion

		#region constructor
		internal ElevationSurface() { }

		#endregion

		#region public properties

		/// <summary>
		/// Identification string (generated) for the ElevationSurface
		/// </summary>
		public string MapElevationSurfaceID { get; private set; }

		/// <summary>
		/// Returns a list of ElevationSources that are contained in the ElevationSurface.
		/// </summary>
		public IReadOnlyList<ElevationSource> BaseSources
		{
			// A read-only view that wraps the same list rather than copying it, so later changes
			// to ElevationSources show through it.
			get { return new ReadOnlyCollection<ElevationSource>(_elevationSources); }
		}

		#endregion

		#region internal properties

		internal bool IsExpanded
		{
			get { return _expanded; }
			private set { SetProperty(ref _expanded, value, nameof(IsExpanded)); }
		}

		internal List<ElevationSource> ElevationSources
		{
			get { return _elevationSources; }
			private set { _elevationSources = value; }
		}

		internal ElevationMode ElevationMode { get; private set; }

		internal bool EnableSurfaceShading { get; private set; }

		internal double VerticalExaggeration { get; private set; }

		internal string SurfaceColorXml { get; private set; }

		internal SurfaceTINShadingMode SurfaceTINShadingModeFlat { get; private set; }

		#endregion

		#region MapMember Overrides
		/// <summary>
		/// Returns false indicating an ElevationSurface does not have any metadata.  Metadata in ArcGIS Pro is at the MapMember level and not the ElevationSurface level
		/// </summary>
		public override bool SupportsMetadata
		{
			get { return false; }
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Copies the surface's settings into this object and builds one ElevationSource per base
		/// source, giving each this surface as its parent.
		/// </summary>
		protected internal override void InitializeAsElevationSurface(CIMMapElevationSurface elevationSurface, Map map, string[] invalidElevationSourceIDs)
		{
			// The base receives null instead of the invalid IDs, which are used only below to flag
			// each source.
			base.InitializeAsElevationSurface(elevationSurface, map, null);

			ElevationMode = elevationSurface.ElevationMode;
			MapElevationSurfaceID = elevationSurface.MapElevationID;
			EnableSurfaceShading = elevationSurface.EnableSurfaceShading;
			IsExpanded = elevationSurface.Expanded;
			VerticalExaggeration = elevationSurface.VerticalExaggeration;
			SurfaceTINShadingModeFlat = elevationSurface.SurfaceTINShadingMode;
			// This call is not awaited, so the color is serialized on the queued task and
			// SurfaceColorXml is assigned only when that task finishes.
			QueuedTask.Run(() => SurfaceColorXml = XmlUtil.SerializeCartoXObject(elevationSurface.Color));

			// The list is created before the empty check, so a surface with no base sources still
			// gets an empty, non-null list.
			_elevationSources = new List<ElevationSource>();
			if (elevationSurface.BaseSources == null || elevationSurface.BaseSources.Count() == 0)
			{
				return;
			}

			foreach (var source in elevationSurface.BaseSources)
			{
				// A null array marks every source valid; otherwise a source is invalid only if its
				// ID is listed.
				var isValid = invalidElevationSourceIDs == null || !invalidElevationSourceIDs.Contains(source.ElevationSourceID);
				var newSrc = new ElevationSource(source, this, isValid);
				ElevationSources.Add(newSrc);
			}
		}

		/// <summary>
		/// Adds the given data connections to every selected surface in one authoring service call,
		/// then notifies about transformations and reports the result; null arguments do nothing.
		/// </summary>
		internal async Task InsertElevationSources(IList<ElevationSurface> selectedElevationSurfaces, IList<string> dataConnections)
		{
			if (selectedElevationSurfaces == null || dataConnections == null) return;

			IAddDataResultInterop addDataResult = null;
			bool dataAdded = false;
			TransformationNotification transformationNotification = TransformationNotification.NoNotifications;
			try
			{
				await QueuedTask.Run(() =>
				{
					// This definition is captured before the insert and becomes the before state
					// of the recorded operation.
					var map = this.Map.GetDefinition();
					// New sources go in at position 0 of each selected surface; dataAdded and
					// transformationNotification are filled by the service.
					addDataResult = MappingModule.Current.MapAuthoringService.InsertElevationSources(Project.Current.GetID(),
					  this.Map.URI,
					  dataConnections.ToArray(),
					  selectedElevationSurfaces.Select(x => x.MapElevationSurfaceID).ToArray(),
					  0,
					  out dataAdded, out transformationNotification);
					if (dataAdded)
					{
						var newMap = this.Map.GetDefinition();
						if (newMap == null) return;
						this.Map.OperationManager.Do(
						  new PostFactoInsertElevationSourcesOperation(map, newMap, selectedElevationSurfaces.Select(x => x.MapElevationSurfaceID).ToArray(), null,
							 OperationsRes.AddElevationSources));
					}
				});
			}
			catch
			{
			}

			//Confirm/notify for transformation
			if (dataAdded && Properties.Settings.Default.ConfirmTransformation && transformationNotification != TransformationNotification.NoNotifications)
			{
				// Reached only when data was added, the ConfirmTransformation setting is on and
				// the service reported a transformation outcome.
				if (transformationNotification == TransformationNotification.TransformNotAvailable)
					MappingModule.NotifyMissingTransformation(this.Map.URI);
				else if (transformationNotification == TransformationNotification.TransformAdded)
					MappingModule.ConfirmTransformation(this.Map.URI);
			}
			// Called after success as well; with an HRESULT of 0 and no error messages or paths,
			// it shows nothing.
			ShowErrorMessage(addDataResult, this.Map);
		}

		/// <summary>
		/// Picks at most one message box from the HRESULT, error messages and map member paths of
		/// an add or move result; a null result counts as an invalid source.
		/// </summary>
		internal static void ShowErrorMessage(IAddDataResultInterop addDataResult, Map map)
		{
			if (addDataResult == null)
			{
				DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

			var hr = addDataResult.GetHRESULT();
			string[] paths = addDataResult.GetMapMemberPaths();

			// On an HRESULT of 0, the first service error message wins, and the generic
			// invalid-source message appears only if paths came back.
			if (hr == 0)
			{
				var msg = addDataResult.GetErrorMessages();
				if (msg != null && msg.Count() > 0)
				{
					DialogManager.ShowMessageBox(msg[0], LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
				else if (paths != null && paths.Length > 0)
				{
					DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
			else if (hr == -2147220979)
			{
				DialogManager.ShowMessageBox(LocalResources.MapPropertyManagerRes.ElevationSourceExists, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			else if (hr == -2147209193)
			{
				// This branch expects at least one path and joins them one per line, so paths "a"
				// and "b" become "a", a newline, then "b", which goes with the count 2 to the
				// toast.
				var invalidElevationSourceNameForCoordinateSystem = paths[0];
				if (paths.Length > 1)
				{
					for (int i = 1; i < paths.Length; i++)
					{
						invalidElevationSourceNameForCoordinateSystem = invalidElevationSourceNameForCoordinateSystem + Environment.NewLine + paths[i];
					}
				}
				MappingModule.PrepareToastForUndefinedCoordinateSystem(map, paths.Length, invalidElevationSourceNameForCoordinateSystem);
				DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			else if (hr == -2147209189)
			{
				DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource_RasterBands, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			else
			{
				// Any other nonzero code falls back to the generic invalid-source message.
				DialogManager.ShowMessageBox(LocalResources.AddDataRes.InvalidElevationSource, LocalResources.AddDataRes.AddDataWarningCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		/// <summary>
		/// Reorders sources inside this surface by editing a fresh copy of the map definition and
		/// applying it as one operation.
		/// </summary>
		internal async Task MoveWithin(IList<string> elevationIds, int insertionIndex)
		{
			// Keeps only IDs found in this surface's cached list, in the surface's own order, so
			// unknown IDs are dropped.
			var sourceIDs = ElevationSources.Select(x => x.ElevationSourceID).Where(ID => elevationIds.Contains(ID)).ToList();
			if (sourceIDs == null) return;
			await QueuedTask.Run(() =>
			{
				var map = MappingModule.Current.QueryMapDefinition(Project.Current.GetID(), this.Map.URI);
				if (map == null)
					return;

				// The surface is matched by MapElevationID within the queried definition, not
				// taken from the cached list.
				var modifiedSurface = map.ElevationSurfaces.ToList().Where(x => string.Equals(x.MapElevationID, MapElevationSurfaceID)).FirstOrDefault();
				if (modifiedSurface == null)
					return;

				var elevationSources = modifiedSurface.BaseSources?.ToList();
				if (elevationSources == null || elevationSources.Count == 0)
					return;

				// The moved sources keep their current relative order, whatever the order of
				// elevationIds.
				var movedSrcs = elevationSources.Where(x => sourceIDs.Contains(x.ElevationSourceID)).ToList();
				if (movedSrcs == null)
					return;

				foreach (var src in movedSrcs)
				{
					elevationSources.Remove(src);
				}

				int index = insertionIndex;

				// The index counts positions after removal. For A,B,C,D with B moved to 2, removal
				// gives A,C,D and the insert gives A,C,B,D. An index past the remaining count
				// throws ArgumentOutOfRangeException.
				elevationSources.InsertRange(index, movedSrcs);
				modifiedSurface.BaseSources = elevationSources.ToArray();

				var opName = OperationsRes.MoveElevationSource;
				// The current definition and the edited copy are both passed, and the edited copy
				// holds the reordered BaseSources.
				var op = new UpdateMapDefinitionForElevationSurfaceOperation(this.Map.GetDefinition(), map, new string[] { MapElevationSurfaceID }, elevationIds.ToArray(), opName);
				this.Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Serializes copied CIM sources and has the authoring service place them at index 0 of
		/// every selected surface; empty or null inputs return with no message.
		/// </summary>
		internal async Task PasteSourcesIntoSurfaces(List<CIMElevationSource> elevationSources, List<ElevationSurface> selectedSurfaces)
		{
			if (elevationSources == null || elevationSources.Count == 0)
			{
				return;
			}
			if (selectedSurfaces == null || selectedSurfaces.Count() == 0)
			{
				return;
			}

			var surfaceIDs = selectedSurfaces.Select(x => x.MapElevationSurfaceID).ToArray();
			var sourceIDs = elevationSources.Select(x => x.ElevationSourceID).ToArray();

			IAddDataResultInterop addDataResult = null;
			try
			{
				await QueuedTask.Run(() =>
				{
					bool addDataSucceeded = false;

					var oldMapDefn = this.Map.GetDefinition();
					var sourceData = new List<string>();
					foreach (var source in elevationSources)
						sourceData.Add(XmlUtil.SerializeCartoXObject(source));

					// The flag passed here is true, while MoveElevationSources passes false for
					// the same parameter.
					addDataResult = MappingModule.Current.MapAuthoringService.MoveElevationSources(Project.Current.GetID(),
					 this.Map.URI,
					 surfaceIDs,
					 0,
					 sourceData.ToArray(),
					 true, out addDataSucceeded);
					if (addDataSucceeded)
					{
						var newMap = this.Map.GetDefinition();
						if (newMap == null)
							return;

						this.Map.OperationManager.Do(new PostFactoInsertElevationSourcesOperation(oldMapDefn, newMap, surfaceIDs, sourceIDs,
						   OperationsRes.MoveElevationSource));
					}
				});
			}
			catch
			{
			}
			ShowErrorMessage(addDataResult, this.Map);
		}

		/// <summary>
		/// Moves sources to the given index of this surface, taking the in-surface path when the
		/// first source already belongs here and the service path otherwise.
		/// </summary>
		internal async Task MoveElevationSources(List<ElevationSource> sources, int index)
		{
			IAddDataResultInterop addDataResult = null;
			var sourceToMove = sources.Select(x => x.ElevationSourceID).ToList();
			// Only the first source is tested, so a mixed list is handled by whichever case that
			// source selects.
			if (this.ElevationSources.Contains(sources.FirstOrDefault()))
			{//Within the same surface
				await MoveWithin(sourceToMove, index);
			}
			else //Move sources from one surfaces to another within a map - not a group move
			{
				bool dataAdded = false;
				try
				{
					List<string> orderedElevationIDs = null;
					// Uses the first surface in map order that holds any of the IDs, so sources in
					// other surfaces are left out of the move.
					foreach (var surface in this.Map.InternalElevationSurfaces)
					{
						orderedElevationIDs = surface.ElevationSources.Select(x => x.ElevationSourceID).Where(ID => sourceToMove.Contains(ID)).ToList();
						if (orderedElevationIDs != null && (orderedElevationIDs.Count()) > 0)
						{
							// The IDs are reversed from that surface's order before serialization,
							// so the service receives the last one first.
							orderedElevationIDs.Reverse();
							break;
						}
					}
					await QueuedTask.Run(() =>
					{
						var oldMapDefn = this.Map.GetDefinition();
						List<string> sourceData = new List<string>();

						foreach (string sourceId in orderedElevationIDs)
						{
							foreach (CIMMapElevationSurface elevation in oldMapDefn.ElevationSurfaces)
							{
								// Each ID is looked up across all surfaces of the pre-move
								// definition, and the first match is serialized.
								var source = elevation.BaseSources?.Where(x => x.ElevationSourceID == sourceId).FirstOrDefault();
								if (source != null)
								{
									sourceData.Add(XmlUtil.SerializeCartoXObject(source));
									break;
								}
							}

						}
						// Sources go to the caller's index in this surface only, and the
						// definition captured above is the before state.
						addDataResult =
							MappingModule.Current.MapAuthoringService.MoveElevationSources(Project.Current.GetID(),
						  this.Map.URI,
						  new string[] { MapElevationSurfaceID },
						  index,
						  sourceData.ToArray(),
						  false, out dataAdded);
						if (dataAdded)
						{
							var newMap = this.Map.GetDefinition();
							if (newMap == null)
								return;

							this.Map.OperationManager.Do(new PostFactoInsertElevationSourcesOperation(oldMapDefn, newMap,
								new string[] { MapElevationSurfaceID }, sources.Select(x => x.ElevationSourceID).ToArray(),
												 OperationsRes.MoveElevationSource));
						}
					});
				}
				catch
				{
				}
				ShowErrorMessage(addDataResult, this.Map);
			}
		}

		/// <summary>
		/// Removes each listed source from its parent surface in a queried map definition, then
		/// applies that definition as one operation.
		/// </summary>
		internal async Task RemoveElevationSources(List<ElevationSource> sourcesToRemove)
		{
			if (this.Map == null)
				return;
			await QueuedTask.Run(() =>
			{
				var oldMap = MappingModule.Current.QueryMapDefinition(Project.Current.GetID(), this.Map.URI);
				if (oldMap == null)
					return;

				var modSurfaces = oldMap.ElevationSurfaces.ToList();
				foreach (var source in sourcesToRemove)
				{
					// If any source's parent surface or its sources are missing, the whole removal
					// stops and no operation is recorded, even for sources already removed from
					// the copy.
					var modSurface = modSurfaces.Where(x => string.Equals(x.MapElevationID, source.Parent.MapElevationSurfaceID)).FirstOrDefault();
					if (modSurface == null)
						return;
					var elevationSources = modSurface.BaseSources?.ToList();
					if (elevationSources == null || elevationSources.Count == 0)
						return;

					var src = elevationSources.Where(x => x.ElevationSourceID == source.ElevationSourceID).FirstOrDefault();
					if (src != null)
					{
						elevationSources.Remove(src);
						modSurface.BaseSources = elevationSources.ToArray();
					}
				}

				//Pass in list of surfaces with updated BaseSources list
				var op = string.Format(OperationsRes.RemoveSingleElevationSource, sourcesToRemove[0].Name);
				// A single source gets an operation name that includes its name; two or more get
				// the generic plural name.
				if (sourcesToRemove.Count > 1)
				{
					op = OperationsRes.RemoveElevationSources;
				}

				// Only this surface's ID is passed, even when removed sources belonged to other
				// surfaces in the edited definition.
				var updateMapDefOp = new UpdateMapDefinitionForElevationSurfaceOperation(this.Map.GetDefinition(), oldMap, new string[] { MapElevationSurfaceID }, null, op);
				this.Map.OperationManager.Do(updateMapDefOp);

			});
		}

		/// <summary>
		/// The rename is queued without being awaited, and the cached name changes only when
		/// UpdateProperty receives the Name property.
		/// </summary>
		internal void Rename(string name)
		{
			// A surface in BaseGlobeSurface mode keeps its name.
			if (ElevationMode == ElevationMode.BaseGlobeSurface)
			{
				return;
			}
			if (this.Map == null)
				return;
			QueuedTask.Run(() =>
			{
				var op = new UpdateElevationSurfacePropertyOperation(this.Map, this.Map.URI, new[] { this }, ElevationSurfaceProperty.Name, new object[] { name });
				this.Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Sets the Expanded flag on all given surfaces through one operation; with no map or an
		/// empty array it returns null instead of a Task.
		/// </summary>
		internal static Task ExpandSurfaces(bool expand, Map map, ElevationSurface[] elevationSurfaces)
		{
			if (map == null || elevationSurfaces?.Count() == 0)
			{
				return null;
			}
			return QueuedTask.Run(() =>
			{
				var op = new UpdateElevationSurfacePropertyOperation(map, map.URI, elevationSurfaces, ElevationSurfaceProperty.Expanded, new object[] { expand });
				map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Updates the cached value for one property; value must match the property's type, since
		/// the casts throw otherwise, and unlisted properties are ignored.
		/// </summary>
		internal void UpdateProperty(object value, ElevationSurfaceProperty prop)
		{
			switch (prop)
			{
				case ElevationSurfaceProperty.Expanded:
					IsExpanded = (bool)value;
					break;

				case ElevationSurfaceProperty.VerticalExaggeration:
					VerticalExaggeration = (double)value;
					break;

				case ElevationSurfaceProperty.SurfaceColor:
					SurfaceColorXml = value?.ToString();
					break;

				case ElevationSurfaceProperty.EnableSurfaceShading:
					EnableSurfaceShading = (bool)value;
					break;

				case ElevationSurfaceProperty.SurfaceTINShadingMode:
					// A boolean true means Flat and false means Smooth, the same mapping that
					// GetElevationProperty reverses.
					SurfaceTINShadingModeFlat = (bool)value ? SurfaceTINShadingMode.Flat : SurfaceTINShadingMode.Smooth;
					break;

				case ElevationSurfaceProperty.Name:
					SetElevationSurfaceName(value.ToString());
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Returns the cached value boxed, using the same value types that UpdateProperty accepts,
		/// so a value read here can be passed back there.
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
					// Returns a boolean rather than the enum: true only for Flat.
					return SurfaceTINShadingModeFlat == SurfaceTINShadingMode.Flat ? true : false;

				case ElevationSurfaceProperty.Name:
					return Name;

				case ElevationSurfaceProperty.Expanded:
					return IsExpanded;
			}
			// Any property not listed above yields null.
			return null;
		}
		#endregion
	}
}
