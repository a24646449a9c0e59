using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon
{
	/// <summary>
	/// Base of the ribbon tool galleries: default items, the items saved in the project's folder
	/// (one XML file a gallery, named by its key, under the root element "un_project_root"), and
	/// the tool opened when an item is picked.
	/// </summary>
	internal abstract class NetworkGalleryViewModelBase : Gallery
	{
		// Trace types as the trace geoprocessing tools take them.
		protected const string c_ttConnected = "CONNECTED";
		protected const string c_ttSubnetwork = "SUBNETWORK";
		protected const string c_ttSubnetworkControllers = "SUBNETWORK_CONTROLLERS";
		protected const string c_ttUpstream = "UPSTREAM";
		protected const string c_ttDownstream = "DOWNSTREAM";
		protected const string c_ttLoops = "LOOPS";
		protected const string c_ttShortestPath = "SHORTEST_PATH";
		protected const string c_ttIsolation = "ISOLATION";
		protected const string c_ttPath = "PATH";
		protected const string c_ttCircuit = "CIRCUIT";

		protected readonly string _galleryKey;
		protected object[] _defaultList = new object[] { };
		protected List<object> _savedList = new List<object>();
		protected object _lastSelectedItem;

		protected NetworkGalleryViewModelBase(string galleryKey)
		{
			_galleryKey = galleryKey;
			AlwaysFireOnClick = true;
		}

		public object[] DefaultItems => _defaultList;

		public abstract Task Initialize();

		protected abstract void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e);

		protected abstract void OpenTool();

		protected override void OnClick(GalleryItem item)
		{
			_lastSelectedItem = item;
			OpenTool();
		}

		protected override void OnDropDownOpened()
		{
			NAFacilityUtil.NonAwaitCall(Initialize);
		}

		protected static NetworkGalleryItem BuildTraceGalleryItem(string text, string toolName)
		{
			return new NetworkGalleryItem(text, toolName, esriUtilityNetworkToolType.esriUNTTTracing);
		}

		protected void ClearItemsSelection()
		{
			_lastSelectedItem = null;
			SelectedItem = null;
		}

		protected List<object> CopyToList() => ItemCollection.ToList();

		/// <summary>
		/// The gallery file in the project's folder; null without an open project.
		/// </summary>
		protected string GetGalleryFilePath()
		{
			string projectPath = NAFacilityUtil.GetProjectPath();
			return string.IsNullOrEmpty(projectPath) ? null : Path.Combine(projectPath, _galleryKey + ".xml");
		}

		/// <summary>
		/// The items saved with the project, or the default items when none were saved.
		/// </summary>
		protected Task<object[]> LoadXml()
		{
			return Task.Run(() =>
			{
				string path = GetGalleryFilePath();
				if (path == null || !File.Exists(path))
					return _defaultList;

				XElement root = XElement.Load(path);
				return root.Elements("tool").Select(element =>
				{
					var item = new NetworkGalleryItem(string.Empty, string.Empty, esriUtilityNetworkToolType.esriUNTTOther);
					item.LoadFromXML(element);
					return (object)item;
				}).ToArray();
			});
		}

		protected void SaveXml()
		{
			string path = GetGalleryFilePath();
			if (path == null)
				return;

			var root = new XElement(NetworkGalleryItem.rootNodeName,
				ItemCollection.OfType<NetworkGalleryItem>().Select(item => item.ToXML()));
			root.Save(path);
		}

		/// <summary>
		/// Saves the items with the project once they differ from the ones saved last.
		/// </summary>
		protected void NetworkGalleryViewModel_NewItemAdded(object sender, PropertyChangedEventArgs e)
		{
			if (ItemCollection.SequenceEqual(_savedList))
				return;

			SaveXml();
			_savedList = CopyToList();
		}
	}
}
