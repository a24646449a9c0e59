/*
 * A ribbon control's view model that shows the grid router settings of the active ModelBuilder
 * pane as bindable properties. Values are loaded from the pane's Settings whenever a ModelBuilder
 * pane is activated, or on OnUpdate if no load has yet succeeded. Each property setter raises
 * change notification through SetProperty and then writes the value back into Settings as a byte,
 * so ribbon edits go straight to the active pane.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Events;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Wpf;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using DrawingPoint = System.Drawing.Point;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Ribbon
{
#pragma warning disable AGP008
	internal class GridRouterSettingsViewModel : CustomControl, IDisposable
	{
		bool Initialised;
		ArcGIS.Core.Events.SubscriptionToken token;

		public GridRouterSettingsViewModel() : base()
		{
			Initialised = false;
			// Every pane activation calls Initialize again, so the properties are reloaded from
			// the newly activated pane's settings.
			token = MBPaneActivatedEvent.Subscribe(OnInitEvent, false);
		}

		protected void OnInitEvent(EventArgs arg)
		{
			Initialised = Initialize();
		}

		private bool Initialize()
		{
			// Returns false when the active pane is not a ModelBuilder pane or has no Settings,
			// which leaves Initialised false so OnUpdate tries again later.
			if (ViewModel?.Settings is null)
			{
				return false;
			}

			// Each assignment goes through its property setter, so the values loaded here are also
			// written back into Settings.
			LengthCost = ViewModel.Settings.LengthCost;
			GridSize = ViewModel.Settings.GridSize;
			TurnCost = ViewModel.Settings.TurnCost;
			CrossingCost = ViewModel.Settings.CrossingCost;
			NodeVicinityCost = ViewModel.Settings.NodeVicinityCost;
			NodeVicinitySize = ViewModel.Settings.NodeVicinitySize;
			return true;
		}

		/// <summary>
		/// Called when the custom control is made visible.
		/// It will also get called on creation of the CustomControl if it is visible.
		/// (which happens the first time a tab on the dockpane is activated.)
		/// </summary>
		protected override void OnUpdate()
		{
			if (!Initialised)
				Initialised = Initialize();

		}

		/// <summary>
		/// This is evaluated on every access, so it always refers to the currently active pane
		/// rather than the pane active at construction.
		/// </summary>
		protected ModelBuilderPaneViewModel ViewModel => FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

		double _GridSize;
		public double GridSize
		{
			get => _GridSize;
			set
			{
				SetProperty(ref _GridSize, value, () => GridSize);
				// The cast drops the fraction, so a GridSize of 12.7 is stored as 12.
				ViewModel.Settings.GridSize = (byte)value;
			}
		}

		int _LengthCost;
		public int LengthCost
		{
			get => _LengthCost;
			set
			{
				SetProperty(ref _LengthCost, value, () => LengthCost);
				// In an unchecked context the byte cast keeps only the low eight bits, so 300 is
				// stored as 44.
				ViewModel.Settings.LengthCost = (byte)value;
			}
		}

		int _CrossingCost;
		public int CrossingCost
		{
			get => _CrossingCost;
			set
			{
				SetProperty(ref _CrossingCost, value, () => CrossingCost);
				ViewModel.Settings.CrossingCost = (byte)value;
			}
		}

		int _TurnCost;
		public int TurnCost
		{
			get => _TurnCost;
			set
			{
				SetProperty(ref _TurnCost, value, () => TurnCost);
				ViewModel.Settings.TurnCost = (byte)value;
			}
		}

		int _NodeVicinityCost;
		public int NodeVicinityCost
		{
			get => _NodeVicinityCost;
			set
			{
				SetProperty(ref _NodeVicinityCost, value, () => NodeVicinityCost);
				ViewModel.Settings.NodeVicinityCost = (byte)value;
			}
		}

		int _NodeVicinitySize;
		public int NodeVicinitySize
		{
			get => _NodeVicinitySize;
			set
			{
				SetProperty(ref _NodeVicinitySize, value, () => NodeVicinitySize);
				ViewModel.Settings.NodeVicinitySize = (byte)value;
			}
		}


		#region IDisposable Support
		private bool disposedValue = false; // To detect redundant calls

		// This code added to correctly implement the disposable pattern.
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
		}
		#endregion
	}
#pragma warning restore AGP008
}
