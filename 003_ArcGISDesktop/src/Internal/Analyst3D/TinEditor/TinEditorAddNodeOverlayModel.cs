/*
 * View model for the add-node overlay: it offers point height sources as localized choices and
 * holds the chosen source and a Height. The add-node tool reads both when a point sketch finishes
 * and writes Height from surface interpolation while the source is FromSurface.
 */
using System;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	public class TinEditorAddNodeOverlayModel : ViewModelBase, ITinEditorOverlayModel
	{
		/// <summary>
		/// Static list shared by all instances.
		/// </summary>
		private static LocalizedEnum<TinPointHeightSource> _heightSources = new LocalizedEnum<TinPointHeightSource>(typeof(TinDatasetRes));
		private double _height;
		private TinPointHeightSource _selectedHeightSource = TinPointHeightSource.FromSurface;


		public TinEditorAddNodeOverlayModel() { }

		public LocalizedEnum<TinPointHeightSource> HeightSources
		{
			get { return _heightSources; }
		}

		public Tuple<TinPointHeightSource, string> LocalizedHeightSource
		{
			get { return _heightSources[_selectedHeightSource]; }
			set
			{
				this.SelectedHeightSource = value.Item1;
				this.NotifyPropertyChanged("LocalizedHeightSource");
			}
		}

		public TinPointHeightSource SelectedHeightSource
		{
			get
			{
				return _selectedHeightSource;
			}
			set
			{
				SetProperty(ref _selectedHeightSource, value, () => SelectedHeightSource);
				// Raised even when the value did not change, so bindings to the display pair
				// always refresh.
				NotifyPropertyChanged("LocalizedHeightSource");
			}
		}
		public double Height
		{
			get { return _height; }
			set
			{
				// Unlike the line and polygon models, Height accepts writes under every height
				// source.
				SetProperty(ref _height, value, () => Height);
			}
		}

		#region ITinEditorOverlayModel implementations

		public void Dispose()
		{
		}

		/// <summary>
		/// The open and closed titles use the same add-node text.
		/// </summary>
		public string OpenedTitle { get => TinDatasetRes.AddTinNode; }

		public string ClosedTitle { get => TinDatasetRes.AddTinNode; }

		public void OnShowInformation()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120001821");
		}

		#endregion


	}
}
