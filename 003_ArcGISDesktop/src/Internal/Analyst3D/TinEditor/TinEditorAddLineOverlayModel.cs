/*
 * View model for the add-breakline overlay: it offers line types and line height sources as
 * localized choices and holds the chosen values and a Height. The breakline tool reads
 * SelectedLineType, SelectedHeightSource and Height when a sketch finishes, and it writes Height
 * from surface interpolation while the source is FromSurface. Height accepts writes only while the
 * source is Constant or FromSurface, and the height input is visible for exactly those two
 * sources.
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
	public class TinEditorAddLineOverlayModel : ViewModelBase, ITinEditorOverlayModel
	{
		/// <summary>
		/// Static, so every instance shares the same localized lists.
		/// </summary>
		private static LocalizedEnum<TinLineType> _lineTypes = new LocalizedEnum<TinLineType>(typeof(TinDatasetRes));
		private static LocalizedEnum<TinLineHeightSource> _heightSources = new LocalizedEnum<TinLineHeightSource>(typeof(TinDatasetRes));
		private TinLineType _selectedLineType;
		private double _height;
		private TinLineHeightSource _selectedHeightSource = TinLineHeightSource.FromSurface;


		public TinEditorAddLineOverlayModel() { }

		public LocalizedEnum<TinLineType> LineTypes
		{
			get { return _lineTypes; }
		}

		/// <summary>
		/// Pair of enum value and display text for binding; setting it forwards to SelectedLineType
		/// and raises its own change notification.
		/// </summary>
		public Tuple<TinLineType, string> LocalizedLineType
		{
			get { return _lineTypes[_selectedLineType]; }
			set
			{
				this.SelectedLineType = value.Item1;
				this.NotifyPropertyChanged("LocalizedLineType");
			}
		}

		public TinLineType SelectedLineType
		{
			get
			{
				return _selectedLineType;
			}
			set
			{
				SetProperty(ref _selectedLineType, value, () => SelectedLineType);
			}
		}

		public LocalizedEnum<TinLineHeightSource> HeightSources
		{
			get { return _heightSources; }
		}

		public Tuple<TinLineHeightSource, string> LocalizedHeightSource
		{
			get { return _heightSources[_selectedHeightSource]; }
			set
			{
				this.SelectedHeightSource = value.Item1;
				this.NotifyPropertyChanged("LocalizedHeightSource");
				// HeightFieldVisibility depends on the source, so it is notified here; setting
				// SelectedHeightSource directly does not raise it.
				this.NotifyPropertyChanged("HeightFieldVisibility");
			}
		}

		public TinLineHeightSource SelectedHeightSource
		{
			get
			{
				return _selectedHeightSource;
			}
			set
			{
				// The previous source decides whether a switch to Constant should reset Height.
				var selHeightSource = _selectedHeightSource;
				if (SetProperty(ref _selectedHeightSource, value, () => SelectedHeightSource))
				{
					if (_selectedHeightSource != TinLineHeightSource.FromSurface)
					{
						var tds = TinEditor.Instance.ActiveEditionSession?.TinDatasetInterop;
						if (tds != null)
						{
							if (_selectedHeightSource == TinLineHeightSource.Constant)
							{
								// A switch from FromSurface to Constant keeps the last
								// interpolated height; from any other source, Height becomes the
								// dataset's maximum Z, for example MinZFromSurface to Constant
								// sets Height to GetMaxZ().
								if (selHeightSource != TinLineHeightSource.FromSurface)
								{
									Height = tds.GetMaxZ();
								}
							}
							else if (_selectedHeightSource == TinLineHeightSource.MaxZFromSurface)
							{
								Height = tds.GetMaxZ();
							}
							else if (_selectedHeightSource == TinLineHeightSource.MinZFromSurface)
							{
								Height = tds.GetMinZ();
							}
						}
					}
				}
			}
		}
		public double Height
		{
			get { return _height; }
			set
			{
				// Writes made while another source is selected are ignored, so Height keeps its
				// previous value.
				if (_selectedHeightSource == TinLineHeightSource.Constant || _selectedHeightSource == TinLineHeightSource.FromSurface)
				{
					SetProperty(ref _height, value, () => Height);
				}
			}
		}
		public Visibility HeightFieldVisibility
		{
			get
			{
				if (_selectedHeightSource != TinLineHeightSource.Constant && _selectedHeightSource != TinLineHeightSource.FromSurface)
				{
					return Visibility.Collapsed;
				}
				else return Visibility.Visible;
			}
		}

		#region ITinEditorOverlayModel implementations

		public void Dispose()
		{
		}

		/// <summary>
		/// The same breakline title is shown whether the overlay is open or closed.
		/// </summary>
		public string OpenedTitle { get => TinDatasetRes.AddTinBreakline; }

		public string ClosedTitle { get => TinDatasetRes.AddTinBreakline; }

		public void OnShowInformation()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120001822");
		}
		#endregion


	}
}
