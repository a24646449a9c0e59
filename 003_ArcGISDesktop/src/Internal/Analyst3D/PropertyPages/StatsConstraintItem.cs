/*
 * Holds one row of LAS constraint statistics for a property page. The row is filled field by field
 * through SetPropsFromIndex, where each index selects a LasConstraintStatsIndex member.
 * FeatureClass shows either the short name or the full path, chosen by ShowFullFCPath. A numeric
 * surface type code is turned into display text, with a default for codes that cannot be mapped.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.Analyst3DDatasetUtils;
using esriTinSurfaceType = ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset.esriTinSurfaceType;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal class StatsConstraintItem : ViewModelBase
	{
		/// <summary>
		/// These plain auto-properties raise no change notification when set.
		/// </summary>
		public string Name { get; set; }

		public string FullPath { get; set; }

		public string GeometryType { get; set; }

		public string ID { get; set; }

		public string HeightSource { get; set; }

		public string SurfaceType { get; set; }

		private string _featureClass;
		public string FeatureClass
		{
			get { return _featureClass; }
			set
			{
				SetProperty(ref _featureClass, value, () => FeatureClass);
			}
		}

		private ImageSource _imageSmall;
		public ImageSource ImageSmall
		{
			get { return _imageSmall; }
			set
			{
				SetProperty(ref _imageSmall, value, () => ImageSmall);
			}
		}

		private bool _showFullFCPath = false;
		public bool ShowFullFCPath
		{
			get { return _showFullFCPath; }
			set
			{
				_showFullFCPath = value;
				// FeatureClass is refreshed only here, so Name or FullPath set later stays hidden
				// until ShowFullFCPath is assigned again. Only FeatureClass raises a notification.
				FeatureClass = _showFullFCPath ? this.FullPath : this.Name;
			}
		}

		private static readonly int _propsCount = System.Enum.GetNames(typeof(LasConstraintStatsIndex)).Length;

		public void SetPropsFromIndex(int index, string value)
		{
			// Indices outside 0 to the enum's name count minus one are silently ignored.
			if (index < 0 || index >= _propsCount)
				return;

			LasConstraintStatsIndex lasStatsIndex = (LasConstraintStatsIndex)index;

			switch (lasStatsIndex)
			{
				case LasConstraintStatsIndex.Name:
					this.Name = value;
					break;

				case LasConstraintStatsIndex.FullPath:
					this.FullPath = value;
					break;

				case LasConstraintStatsIndex.GeometryType:
					this.GeometryType = value;
					break;

				case LasConstraintStatsIndex.ID:
					this.ID = value;
					break;

				case LasConstraintStatsIndex.HeightSource:
					this.HeightSource = value;
					break;

				case LasConstraintStatsIndex.SurfaceType:
					string surfaceType;
					// For a code such as "3", the value is parsed as a long, narrowed to int, cast
					// to esriTinSurfaceType and looked up in the dictionary. Non-numeric text,
					// null and codes missing from the dictionary all fall back to the MassPoints
					// resource string.
					if (long.TryParse(value, out long resultSurfaceType) &&
						GeneralUtils.SurfaceTypeToStringDict.TryGetValue((esriTinSurfaceType)(int)long.Parse(value), out surfaceType))
					{
						SurfaceType = surfaceType;
					}
					else
					{
						SurfaceType = LASPropertyPagesRes.MassPoints;
					}

					break;

				default:
					break;
			}
		}
	}
}
