/*
 * Holds one map or layout entry of a task step: its name, whether it should become active,
 * per-layer settings, and optional snapping and ground-to-grid corrections, all read from and
 * written back to XML. Clone round-trips through AsXElement, so anything AsXElement leaves out is
 * lost in the copy. Execute resolves the name through the current symbol table, opens or closes
 * the matching layout or map view, and activates it and applies snapping and corrections when
 * Active is true. For maps it then runs each layer setting. ChangeResource and RemoveLayerResource
 * rewrite or prune the names this entry refers to when a project item is renamed or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.TaskAssistant;
using System.Collections.Specialized;
using System.IO;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal class TaskAssistantMap : TaskAssistantXMLObject, IDisposable
	{
		/// <summary>
		/// Sets the shared defaults every public constructor builds on. The layer collection is
		/// subscribed here, so any later add, remove or clear calls NotifyPropertyChanged with
		/// "Layers".
		/// </summary>
		private TaskAssistantMap()
		{
			_active = null;
			_name = "";
			_layers = new ObservableCollectionEx<TaskAssistantLayerSettings>();
			_layers.CollectionChanged += _layers_CollectionChanged;
			_snapping = null;
		}

		// used to create mapName for now
		internal TaskAssistantMap(string name, bool? active) : this()
		{
			_name = name;
			_active = active;
		}

		/// <summary>
		/// A null element leaves the defaults from the private constructor. Each "layersSettings"
		/// child becomes one layer setting, in document order.
		/// </summary>
		public TaskAssistantMap(XElement p) : this()
		{
			if (p == null)
				return;

			_name = ReadString(p, "name");
			_active = ReadBoolean(p, "active");

			if (p.Elements("layersSettings") != null)
			{
				_layers.Clear();
				foreach (XElement xSetting in p.Elements("layersSettings"))
				{
					_layers.Add(new TaskAssistantLayerSettings(xSetting));
				}
			}

			// should only be one snapping
			if (p.Element("snapping") != null)
			{
				_snapping = null;
				// Only the first "snapping" child is read, and any further ones are ignored.
				// Corrections below follow the same rule.
				_snapping = new TaskAssistantSnapping(p.Elements("snapping").First());
			}

			if (p.Element("corrections") != null)
			{
				_corrections = null;
				_corrections = new TaskAssistantCorrections(p.Elements("corrections").First());
			}

		}

		public override object Clone()
		{
			// Copies by serializing and parsing again. Because AsXElement writes snapping and
			// corrections only for an active map, a copy of an inactive map has neither.
			return new TaskAssistantMap(this.AsXElement(true));
		}

		public object CloneWithoutLayers()
		{
			// Same round-trip as Clone, but the copy starts with an empty layer list.
			return new TaskAssistantMap(this.AsXElement(false));
		}

		#region properties

		private string _name;
		public string Name { get { return _name; } }

		private bool? _active;
		public bool? Active { get { return _active; } }

		private ObservableCollectionEx<TaskAssistantLayerSettings> _layers;
		public ObservableCollectionEx<TaskAssistantLayerSettings> Layers { get { return _layers; } }
		#endregion properties

		#region layer events

		private void _layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyPropertyChanged("Layers");
		}

		#endregion layer events

		#region add snapping

		private TaskAssistantSnapping _snapping;
		public TaskAssistantSnapping Snapping { get { return _snapping; } }

		/// <summary>
		/// Discards any existing snapping and creates a new one from the constructor taking true.
		/// </summary>
		internal void AddSnapping()
		{
			if (_snapping != null)
				_snapping = null;

			_snapping = new TaskAssistantSnapping(true);
		}

		/// <summary>
		/// Replaces the snapping with one built from the constructor taking false, then sets every
		/// flag from the arguments.
		/// </summary>
		internal void AddSnapping(bool snappingOn, bool pointSnap, bool endSnap, bool vertexSnap,
													  bool edgeSnap, bool intersectionSnap, bool midPointSnap,
													  bool tangentSnap, bool guideSnap, bool elementSnap)
		{
			if (_snapping != null)
				_snapping = null;

			_snapping = new TaskAssistantSnapping(false);
			_snapping.IsOn = snappingOn;
			_snapping.Point = pointSnap;
			_snapping.End = endSnap;
			_snapping.Vertex = vertexSnap;
			_snapping.Edge = edgeSnap;
			_snapping.Intersection = intersectionSnap;
			_snapping.MidPoint = midPointSnap;
			_snapping.Tangent = tangentSnap;
			_snapping.Guide = guideSnap;
			_snapping.Element = elementSnap;

		}

		#endregion add snapping

		#region add corrections

		private TaskAssistantCorrections _corrections;
		public TaskAssistantCorrections Corrections { get { return _corrections; } }

		/// <summary>
		/// The corrections object is always replaced, even when map is null. In that case it keeps
		/// whatever defaults its constructor gives. Otherwise its settings are taken from the map's
		/// current ground-to-grid correction.
		/// </summary>
		internal async Task AddCorrections(Map map)
		{
			if (_corrections != null)
				_corrections = null;

			_corrections = new TaskAssistantCorrections();

			if (map == null)
				return;

			_corrections.CurrentGroundToGridSettings = await GroundToGridCorrection.GetGroundToGridCorrection(map);
		}

		/// <summary>
		/// Writes the given values straight into the settings object that the freshly constructed
		/// corrections holds.
		/// </summary>
		internal void AddCorrections(bool correctionsEnabled, bool useDirection, double direction, bool useScale, double scaleFactor)
		{
			if (_corrections != null)
				_corrections = null;

			_corrections = new TaskAssistantCorrections();

			_corrections.CurrentGroundToGridSettings.Enabled = correctionsEnabled;
			_corrections.CurrentGroundToGridSettings.UseDirection = useDirection;
			_corrections.CurrentGroundToGridSettings.Direction = direction;
			_corrections.CurrentGroundToGridSettings.UseScale = useScale;
			_corrections.CurrentGroundToGridSettings.ConstantScaleFactor = scaleFactor;
		}

		#endregion add corrections

		/// <summary>
		/// A false or null Active both serialize without an "active" attribute. Snapping and
		/// corrections are written only when Active is true.
		/// </summary>
		internal XElement AsXElement(bool includeLayers = true)
		{
			XElement xMap = new XElement("map", new XAttribute("name", this.Name));
			if (this.Active != null && this.Active == true)
				xMap.Add(new XAttribute("active", this.Active));

			if (includeLayers)
			{
				if (this._layers.Count > 0)
					xMap.Add(this._layers.Select(layer => layer.AsXElement()));
			}

			if (this.Active != null && this.Active == true && this._snapping != null)
				xMap.Add(this._snapping.AsXElement());

			if (this.Active != null && this.Active == true && this._corrections != null)
				xMap.Add(this._corrections.AsXElement());

			return xMap;
		}

		/// <summary>
		/// Has two modes. When layersTablesOnly is false and the name matches oldKey ignoring case,
		/// the name becomes newKey and every layer setting is pointed at the part of newKey before
		/// the first "/". For example, newKey "Map2/Roads" gives IndexOf 4 and mapName "Map2". When
		/// it is true, oldKey and newKey are passed unchanged to each layer setting.
		/// </summary>
		internal void ChangeResource(string oldKey, string newKey, bool layersTablesOnly)
		{
			if (!layersTablesOnly)
			{
				if (Name.ToLower().CompareTo(oldKey.ToLower()) == 0)
				{
					_name = newKey;

					int iLength = newKey.IndexOf("/");
					string mapName = newKey;
					if (iLength != -1)
						mapName = newKey.Substring(0, iLength);

					foreach (TaskAssistantLayerSettings setting in this.Layers)
						setting.ChangeResource(mapName);
				}
			}
			else
			{
				foreach (TaskAssistantLayerSettings setting in this.Layers)
					setting.ChangeResource(oldKey, newKey);
			}
		}

		/// <summary>
		/// Walks backward so RemoveAt does not shift entries not yet visited. A layer setting left
		/// with no map members is dropped, whether or not key was one of them.
		/// </summary>
		internal void RemoveLayerResource(string key)
		{
			for (int iIndex = Layers.Safe().Count() - 1; iIndex >= 0; iIndex--)
			{
				TaskAssistantLayerSettings setting = Layers[iIndex];
				if (setting.MapMembers.Contains(key))
					setting.RemoveMapMemberName(key);

				if (setting.MapMembers.Count == 0)
					Layers.RemoveAt(iIndex);
			}
		}

		/// <summary>Applies the map's settings and leaves its views open or closed as they are.</summary>
		public Task Execute() => Execute(null);

		/// <summary>
		/// With open true, a view is opened if none shows the item; with false, its views are
		/// closed; with null, views are left as they are. Nothing happens if the name is not in the
		/// current symbols.
		/// </summary>
		public async Task Execute(bool? open)
		{
			Dictionary<string, TaskAssistantParameter> dDict = TaskAssistantSymbolTable.CurrentSymbols; // symbols used under this file and this file only
			if (dDict != null && dDict.ContainsKey(this.Name))
			{
				TaskAssistantParameter value = dDict[this.Name];

				if (value.Type == "esriDTLayout")
				{
					Layout layout = await TaskUtil.GetLayoutAsync(value.Path);
					if (layout != null)
					{
						bool bIsOpen = false;
						if (open == true)
						{
							// Skips creating a pane when one already shows this layout.
							if (FrameworkApplication.Panes?.FindLayoutPanes(layout)?.Any() == true)
								bIsOpen = true;

							if (!bIsOpen)
							{
								ILayoutPane layoutPane = await FrameworkApplication.Panes?.CreateLayoutPaneAsync(layout);
								if (layoutPane != null)
								{
									// Waits until the new view is ready and the application is
									// idle, so activation and snapping below act on a loaded view.
									await TaskUtil.BlockUntil(() => { return layoutPane.LayoutView != null && layoutPane.LayoutView.IsReady; });

									await TaskUtil.BlockUntil(()=> !FrameworkApplication.IsBusy);
								}
							}
						}
						else if (open == false)	// close
						{
							FrameworkApplication.Panes?.CloseLayoutPanes(value.Path);
						}

						if (Active == true)
						{
							// Activation targets the first pane found for the layout. Corrections
							// are not applied to layouts.
							IList<ILayoutPane>  layoutPane = FrameworkApplication.Panes?.FindLayoutPanes(layout);
							if ((layoutPane != null) && layoutPane.Any())
								((Pane)layoutPane.FirstOrDefault())?.Activate();

							if (this._snapping != null)
								this._snapping.Execute();
						}

					}
				}
				else if (value.Type == "esriDTMap")
				{
					// map panes
					Map map = await TaskAssistantModule.MappingInternal.GetMapAsync(value.Path);
					if (open == true)
					{
						ArcGIS.Core.CIM.MapViewingMode mapViewingMode = ArcGIS.Core.CIM.MapViewingMode.Map;
						bool bFound = false;
						bool bMapPaneFound = false;

						// With no loaded map, the viewing mode comes from the project item whose
						// path matches. If none matches, bFound stays false and no view is opened.
						if (map == null)
						{
							foreach (MapProjectItem mapProjectItem in TaskUtil.GetAllMapProjectItems())
							{
								if (mapProjectItem.Path == value.Path)
								{
									mapViewingMode = mapProjectItem.ViewingMode;
									bFound = true;
									break;
								}
							}

						}
						else
						{
							bFound = true;
							mapViewingMode = map.DefaultViewingMode;
							IList<IMapPane> mapPane = TaskAssistantModule.MappingInternal.GetMapPanes(map);
							if ((mapPane != null) && mapPane.Count > 0)
								bMapPaneFound = true;
						}

						// Opens a view only when the map exists somewhere and no pane shows it
						// yet. It then waits until the view has a non-negative viewer id and the
						// application is idle.
						if (!bMapPaneFound && bFound)
						{
							IMapPane mapPaneDrawn = TaskAssistantModule.MappingInternal.OpenMapView(value.Path, mapViewingMode);
							await TaskUtil.BlockUntil(() =>
							{
								MapViewInternal mapViewInternal = MapViewInternal.FromMapView(mapPaneDrawn.MapView);
								return mapViewInternal != null && mapViewInternal.ViewerID >= 0 && !FrameworkApplication.IsBusy;
							});
						}
					}
					else if (open == false)	// close
					{
						if (map != null)
						{
							IList<IMapPane> mapPane = TaskAssistantModule.MappingInternal.GetMapPanes(map);
							while ((mapPane != null) && mapPane.Count > 0)
								FrameworkApplication.Panes.ClosePane((mapPane[mapPane.Count - 1] as Pane).InstanceID);
						}
					}

					// activate
					if (Active == true)
					{
						if (map != null)
						{
							IList<IMapPane> mapPane = TaskAssistantModule.MappingInternal.GetMapPanes(map);
							if ((mapPane != null) && mapPane.Count > 0)
							{
								Pane childPane = mapPane[0] as Pane;
								// Activates the first pane of the map only if it is not already
								// the active pane.
								if (childPane != FrameworkApplication.Panes.ActivePane)
									childPane.Activate();
							}

							if (this._snapping != null)
								this._snapping.Execute();

							if (this._corrections != null)
								this._corrections.Execute(map);
						}

					}

					// one more thing -- turn visibility for layers on or off
					if (map != null)
					{
						foreach (TaskAssistantLayerSettings layerSetting in this.Layers)						
							await layerSetting.Execute(map);
					}
				}
			}
		}

		/// <summary>
		/// After disposal Layers, Snapping and Corrections return null, and the handler no longer
		/// listens to the cleared collection.
		/// </summary>
		public virtual void Dispose()
		{
			if (this._layers != null)
			{
				this._layers.Clear();
				this._layers.CollectionChanged -= _layers_CollectionChanged;
				this._layers = null;
			}

			if( this._snapping != null)
			{
				this._snapping = null;
			}

			if (this._corrections != null)
			{
				this._corrections = null;
			}
		}
	}
}
