/*
 * Builds a fixed list of four start-page resource entries. Each entry points back to this view
 * model, so all of them share one lazily created command that runs CoreService.ShowHelpTopic.
 * Dispose disconnects that command and drops it.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;
using ArcGIS.Desktop.Intelligence.Services;
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	internal sealed class StartPageResourcesViewModel : IDisposable
	{
		private RelayCommand _helpCommand;

		public StartPageResourcesViewModel()
		{
			StartPageResources = CreateResources();
		}

		public void Dispose()
		{
			_helpCommand?.Disconnect();
			_helpCommand = null;
		}

		/// <summary>
		/// The property is typed as ICollection but backed by an ObservableCollection, so bindings
		/// get change notifications.
		/// </summary>
		public ICollection<StartPageResource> StartPageResources { get; }

		private ObservableCollection<StartPageResource> CreateResources()
		{
			var resources = new ObservableCollection<StartPageResource>();

            // The Hyperlink argument holds either a plain identifier or a full link. The list
            // keeps the order in which entries are added.
            var whatsNew = new StartPageResource(this, "WhatsNew", Resources.WhatsNewResourceText, "120002870", "WhatsNew32");
			resources.Add(whatsNew);

			var arcGisLearn = new StartPageResource(this, "ArcGISLearn", Resources.ArcGISLearnResourceText, "https://links.example/learn-lessons", "ArcGISLearn32");
			resources.Add(arcGisLearn);

			var geoNet = new StartPageResource(this, "GeoNet", Resources.GeoNetResourceText, "https://links.example/community-forum", "ElraVoGeonet32");
			resources.Add(geoNet);

			var help = new StartPageResource(this, "Help", Resources.HelpResourceText, "120002658", "ElraVoHelp32");
			resources.Add(help);

			return resources;
		}

		/// <summary>
		/// The command is created on first read with a can-execute check that always returns true.
		/// Because Dispose nulls the field, a later read creates a fresh command.
		/// </summary>
		public RelayCommand HelpCommand => _helpCommand ?? (_helpCommand = new RelayCommand(CoreService.ShowHelpTopic, () => true, false, false));
	}
}
