/*
 * Shared view model for the add-polygon overlays, with the same line type, height source and
 * Height rules as the breakline model plus a ReplaceOffset value. The base reports Clip mode, a
 * collapsed ReplaceOffset field and empty titles. The clip and erase subclasses override the mode
 * and the titles and leave ReplaceOffset hidden.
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
	public class TinEditorAddPolygonOverlayModel : ViewModelBase, ITinEditorOverlayModel
	{
		/// <summary>
		/// Instance fields rather than static ones, so each overlay model builds its own localized
		/// lists; they are protected so subclasses can reach them.
		/// </summary>
		protected LocalizedEnum<TinLineType> _lineTypes = new LocalizedEnum<TinLineType>(typeof(TinDatasetRes));
		protected LocalizedEnum<TinLineHeightSource> _heightSources = new LocalizedEnum<TinLineHeightSource>(typeof(TinDatasetRes));

		private TinLineType _selectedLineType;
		private double _height;
		private TinLineHeightSource _selectedHeightSource = TinLineHeightSource.FromSurface;

		/// <summary>
		/// Neither subclass here overrides ReplaceOffsetVisibility, so this value stays behind a
		/// collapsed field for both.
		/// </summary>
		private double _replaceOffset;

		public TinEditorAddPolygonOverlayModel()
		{
		}

		public double ReplaceOffset
		{
			get { return _replaceOffset; }
			set
			{
				SetProperty(ref _replaceOffset, value, () => ReplaceOffset);
			}
		}

		/// <summary>
		/// Virtual so each subclass reports its own mode; the base answer is Clip.
		/// </summary>
		public virtual TinAddPolygonMode PolygonMode
		{
			get {return TinAddPolygonMode.Clip; }
		}

		public virtual System.Windows.Visibility ReplaceOffsetVisibility
		{
			get { return Visibility.Collapsed; }
		}

		public LocalizedEnum<TinLineType> LineTypes
		{
			get { return _lineTypes; }
		}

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
				// This follows the breakline model: it forwards to SelectedHeightSource and
				// notifies HeightFieldVisibility, which the direct setter does not.
				this.SelectedHeightSource = value.Item1;
				this.NotifyPropertyChanged("LocalizedHeightSource");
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
				// Kept so a switch to Constant from FromSurface keeps the interpolated height,
				// while a switch from another source resets Height to the dataset's maximum Z.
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
				// Writes made while MaxZFromSurface or MinZFromSurface is selected are dropped.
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
				// The height input is collapsed for any source other than Constant or FromSurface.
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
		/// Empty unless overridden; both subclasses supply their own text.
		/// </summary>
		public virtual string OpenedTitle { get => String.Empty; }

		public virtual string ClosedTitle { get => String.Empty; }

		public void OnShowInformation()
		{
			// The polygon overlays open the same help topic number as the breakline overlay.
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120001822");
		}

		#endregion


	}
	/// <summary>
	/// Clip variant: its mode matches the base default, but it supplies the clip titles.
	/// </summary>
	internal class TinEditorAddClipPolygonOverlayModel : TinEditorAddPolygonOverlayModel
	{
		public override TinAddPolygonMode PolygonMode
		{
			get { return TinAddPolygonMode.Clip; }
		}

		/// <summary>
		/// This overrides the base member, so access through the base type or the interface gets
		/// the clip title.
		/// </summary>
		public override string OpenedTitle { get => TinDatasetRes.AddClipPolygon; }

		/// <summary>
		/// The closed title matches the opened one.
		/// </summary>
		public override string ClosedTitle { get => TinDatasetRes.AddClipPolygon; }

	}
	/// <summary>
	/// Erase variant: it reports Erase mode and the erase titles and otherwise behaves like the
	/// base.
	/// </summary>
	internal class TinEditorAddErasePolygonOverlayModel : TinEditorAddPolygonOverlayModel
	{
		public override TinAddPolygonMode PolygonMode
		{
			get { return TinAddPolygonMode.Erase; }
		}

		/// <summary>
		/// This overrides the base member, so access through the base type or the interface gets
		/// the erase title.
		/// </summary>
		public override string OpenedTitle { get => TinDatasetRes.AddErasePolygon; }

		public override string ClosedTitle { get => TinDatasetRes.AddErasePolygon; }

	}
}
