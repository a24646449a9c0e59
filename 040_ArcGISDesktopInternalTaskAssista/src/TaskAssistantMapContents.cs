/*
 * Holds the map entries of a task step and one optional open flag shared by all of them,
 * serialized as a "mapsSettings" element. Execute passes that flag to every map's Execute.
 * RemoveResource prunes whole maps or their layer references when a resource goes away.
 */
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal class TaskAssistantMapContents : TaskAssistantXMLObject, IDisposable
	{
		internal TaskAssistantMapContents()
		{
			_maps = new ObservableCollectionEx<TaskAssistantMap>();
			_maps.CollectionChanged += _maps_CollectionChanged;

			_open = null;
		}

		/// <summary>
		/// Each name becomes a map entry with Active left null, so such entries never activate or
		/// write snapping or corrections.
		/// </summary>
		internal TaskAssistantMapContents(List<string> mapNames, bool? openState) : this()
		{
			if( mapNames != null )
			{
				foreach(string mapName in mapNames)
					_maps.Add(new TaskAssistantMap(mapName, null));
			}

			_open = openState;
		}		

		public TaskAssistantMapContents(XElement p) : this()
		{
			if (p == null)
				return;

			if (p.Elements("map") != null)
			{
				_maps.Clear();
				foreach (XElement xMap in p.Elements("map"))
				{
					_maps.Add(new TaskAssistantMap(xMap));
				}
			}

			// A missing "open" attribute gives whatever ReadBoolean returns for it, and Execute
			// passes that value to each map.
			_open = ReadBoolean(p, "open");
		}

		public override object Clone()
		{
			return new TaskAssistantMapContents(this.AsXElement());
		}

		#region properties
		private ObservableCollectionEx<TaskAssistantMap> _maps;
		public ObservableCollectionEx<TaskAssistantMap> Maps { get { return _maps; } }

		private bool? _open;
		public bool? Open { get { return _open; } }

		#endregion properties

		#region maps events

		private void _maps_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			NotifyPropertyChanged("Maps");
		}

		#endregion maps events

		public XElement AsXElement()
		{
			XElement xMapsSettings = new XElement("mapsSettings");

			if (this.Open != null)
				xMapsSettings.Add(new XAttribute("open", this.Open));

			xMapsSettings.Add(this.Maps.Select(map => map.AsXElement()));

			return xMapsSettings;
		}

		public Task Execute()
		{
			// Starts every map's Execute before awaiting any of them. The returned task completes
			// when all have finished.
			return Task.WhenAll(this.Maps.Select(map => map.Execute(this.Open)));			
		}

		public virtual void Dispose()
		{
			if (Maps != null)
			{
				_maps.Clear();
				_maps.CollectionChanged -= _maps_CollectionChanged;
				_maps = null;
			}
		}

		// used for removing resource
		internal void RemoveResource(string key)
		{
			// Walks backward so RemoveAt keeps unvisited indexes valid. An entry whose name equals
			// key exactly, with case counted, is removed. Every other entry only has key pruned
			// from its layer settings.
			for (int iIndex = Maps.Count() - 1; iIndex >= 0; iIndex--)
			{
				TaskAssistantMap setting = Maps[iIndex];
				if (setting.Name == key)
					Maps.RemoveAt(iIndex);
				else
					setting.RemoveLayerResource(key);
			}
		}

		internal bool IsEmpty()
		{
			return (Maps.Count == 0);
		}
	}
}
