/*
 * Backs a dialog that places a model's local coordinates in world coordinates using one uniform
 * scale, a rotation about Z in degrees, and a translation. These values can be typed in directly,
 * derived from two pairs of control points (UpdateRSTByControlPoint), or read from a matrix
 * (UpdateRSTByMatrix). Commit does nothing unless IsDirty reports a change. Otherwise it runs
 * UpdateRSTByLocalGrid on the queued task: that method writes a two-line .wld3 file next to the
 * item's dataset path and reloads that dataset through the data sources service. OK and Cancel set
 * DialogResult only.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.IO;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.Dialogs.ModelToWorld
{
	public class ModelToWorldViewModel : ViewModelBase
	{
		/// <summary>
		/// Point3D is a struct, so the X, Y and Z setters change the _point field in place and
		/// raise their own notifications; the Point setter raises none.
		/// </summary>
		public class ControlPoint : ViewModelBase
		{
			private Point3D _point;

			public Point3D Point
			{
				get => _point;
				set => _point = value;
			}

			public double X
			{
				get => Point.X;
				set
				{
					if (Point.X == value)
						return;
					_point.X = value;
					NotifyPropertyChanged("X");
				}
			}

			public double Y
			{
				get => Point.Y;
				set
				{
					if (Point.Y == value)
						return;
					_point.Y = value;
					NotifyPropertyChanged("Y");
				}
			}

			public double Z
			{
				get => Point.Z;
				set
				{
					if (Point.Z == value)
						return;
					_point.Z = value;
					NotifyPropertyChanged("Z");
				}
			}

			public string Name { get; set; }
		}

		/// <summary>
		/// Both services are looked up once for the type, on first use of the class.
		/// </summary>
		private static readonly IGeoReferenceService _georeferenceService = ServiceManager.Find<IGeoReferenceService>();
		private static readonly IDataSourcesFileService _dataSourcesFileService = ServiceManager.Find<IDataSourcesFileService>();

		private readonly SpatialReference _spatialReference;
		private readonly Item _item;

		private ICommand _ok;
		private ICommand _cancel;
		/// <summary>
		/// The second point of each pair defaults to X = 1, so both default pairs are the vector
		/// (1,0): scale 1, rotation 0 and translation 0.
		/// </summary>
		public ControlPoint FromPoint1 { get; } = new ControlPoint() { Name = PropertyPagesRes.ModelToWorld_From };

		public ControlPoint FromPoint2 { get; } = new ControlPoint() { Name = PropertyPagesRes.ModelToWorld_From, X = 1 };

		public ControlPoint ToPoint1 { get; } = new ControlPoint() { Name = PropertyPagesRes.ModelToWorld_To };

		public ControlPoint ToPoint2 { get; } = new ControlPoint() { Name = PropertyPagesRes.ModelToWorld_To, X = 1 };

		public ModelToWorldViewModel(Item item, string WKT = "", string vcsWKT = "")
		{
			_item = item;
			// The spatial reference supplies the unit names and the horizontal conversion factor
			// used by UpdateRSTByLocalGrid.
			_spatialReference = SpatialReferenceBuilder.CreateSpatialReference(WKT, vcsWKT);

			XScale = 1;
			YScale = 1;
			ZScale = 1;
			Rotation = 0;
			XTranslation = 0;
			YTranslation = 0;
			ZTranslation = 0;
		}

		public string HorizontalUnit => _spatialReference.Unit?.Name ?? string.Empty;
		/// <summary>
		/// With no Z unit, the vertical unit shows the horizontal unit's name.
		/// </summary>
		public string VerticalUnit => _spatialReference.ZUnit?.Name ?? HorizontalUnit;
		/// <summary>
		/// Falls back to 1 when the spatial reference has no unit, which leaves the 10000 offset in
		/// UpdateRSTByLocalGrid unchanged.
		/// </summary>
		public double HorizonalUnitConversionFactor => _spatialReference.Unit?.ConversionFactor ?? 1;

		public double LocalEasting
		{
			get => _localEasting;
			set
			{
				if (_localEasting == value)
					return;
				SetProperty(ref _localEasting, value, () => LocalEasting);
			}
		}

		public double GridEasting
		{
			get => _gridEasting;
			set
			{
				if (_gridEasting == value)
					return;
				SetProperty(ref _gridEasting, value, () => GridEasting);
			}
		}

		public double LocalNorthing
		{
			get => _localNorthing;
			set
			{
				if (_localNorthing == value)
					return;
				SetProperty(ref _localNorthing, value, () => LocalNorthing);
			}
		}

		public double GridNorthing
		{
			get => _gridNorthing;
			set
			{
				if (_gridNorthing == value)
					return;
				SetProperty(ref _gridNorthing, value, () => GridNorthing);
			}
		}

		private bool _transformByControlPoints;
		private bool _transformByMatrix;

		private double _rotation;

		private double _offSetX;

		private double _offSetY;

		private double _offSetZ;

		private double _localNorthing;
		private double _localEasting;
		private double _gridNorthing;
		private double _gridEasting;
		/// <summary>
		/// One _scale field backs all three scales: YScale and ZScale forward to XScale, so setting
		/// any one changes all three, and only the XScale notification is raised.
		/// </summary>
		public double XScale
		{
			get => _scale;
			set
			{
				if (_scale == value)
					return;
				SetProperty(ref _scale, value, () => XScale);
			}
		}

		public double YScale
		{
			get => XScale;
			set => XScale = value;
		}

		public double ZScale
		{
			get => XScale;
			set => XScale = value;
		}

		public double Rotation
		{
			get => _rotation;
			set
			{
				if (_rotation == value)
					return;
				SetProperty(ref _rotation, value, () => Rotation);
			}
		}

		/// <summary>
		/// The translation setters also copy the value into the matrix offsets; scale and rotation
		/// setters do not touch _currentTransform.
		/// </summary>
		public double XTranslation
		{
			get => _offSetX;
			set
			{
				if (_offSetX == value)
					return;
				SetProperty(ref _offSetX, value, () => XTranslation);
				_currentTransform.OffsetX = value;
			}
		}

		public double YTranslation
		{
			get => _offSetY;
			set
			{
				if (_offSetY == value)
					return;
				SetProperty(ref _offSetY, value, () => YTranslation);
				_currentTransform.OffsetY = value;
			}
		}

		public double ZTranslation
		{
			get => _offSetZ;
			set
			{
				if (_offSetZ == value)
					return;
				SetProperty(ref _offSetZ, value, () => ZTranslation);
				_currentTransform.OffsetZ = value;
			}
		}

		/// <summary>
		/// The matrix element setters write _currentTransform directly and raise no change
		/// notification.
		/// </summary>
		public double M11
		{
			get => _currentTransform.M11;
			set
			{
				if (_currentTransform.M11 == value)
					return;
				_currentTransform.M11 = value;
			}
		}

		public double M12
		{
			get => _currentTransform.M12;
			set
			{
				if (_currentTransform.M12 == value)
					return;
				_currentTransform.M12 = value;
			}
		}

		public double M21
		{
			get => _currentTransform.M21;
			set
			{
				if (_currentTransform.M21 == value)
					return;
				_currentTransform.M21 = value;
			}
		}

		public double M22
		{
			get => _currentTransform.M22;
			set
			{
				if (_currentTransform.M22 == value)
					return;
				_currentTransform.M22 = value;
			}
		}

		public double M33
		{
			get => _currentTransform.M33;
			set
			{
				if (_currentTransform.M33 == value)
					return;
				_currentTransform.M33 = value;
			}
		}

		private bool? _dialogResult;
		public bool? DialogResult
		{
			get => _dialogResult;
			set => SetProperty(ref _dialogResult, value, () => DialogResult);
		}

		public ICommand OK => _ok ?? (_ok = new RelayCommand(OnOK, () => { return true; }));

		public ICommand Cancel => _cancel ?? (_cancel = new RelayCommand(OnCancel, () => { return true; }));

		/// <summary>
		/// Only the Z angle is used, converted from degrees to radians (for example, 90 becomes
		/// pi/2). The pivot is the origin and all three scales come from XScale.
		/// </summary>
		internal RSTProperties RSTProperties =>
			new RSTProperties()
			{
				xAngle = 0,
				yAngle = 0,
				zAngle = (1 * Rotation / 180 * Math.PI),
				xScale = XScale,
				yScale = XScale,
				zScale = XScale,
				pivotPoint = new WKSPointZ() { X = 0, Y = 0, Z = 0 },
				translation = new WKSPointZ() { X = XTranslation, Y = YTranslation, Z = ZTranslation }
			};
		private readonly
			Matrix3D _initialTransform = Matrix3D.Identity;

		private Matrix3D _currentTransform = Matrix3D.Identity;
		private bool _transformByRST = true;
		private double _scale = 1;

		public bool TransformByRST
		{
			get => _transformByRST;
			set
			{
				if (value == _transformByRST)
					return;
				SetProperty(ref _transformByRST, value, () => TransformByRST);
			}
		}

		public bool TransformByControlPoints
		{
			get => _transformByControlPoints;
			set
			{
				if (value == _transformByControlPoints)
					return;
				SetProperty(ref _transformByControlPoints, value, () => TransformByControlPoints);
			}
		}

		public bool TransformByMatrix
		{
			get => _transformByMatrix;
			set
			{
				if (value == _transformByMatrix)
					return;
				SetProperty(ref _transformByMatrix, value, () => TransformByMatrix);
			}
		}

		public string ControlPointHeader1 => PropertyPagesRes.ModelToWorld_ControlLink + " 1";

		public string ControlPointHeader2 => PropertyPagesRes.ModelToWorld_ControlLink + " 2";

		#region Handlers

		public Task Commit()
		{
			// Scale, rotation, translation and a local point that differs from its grid point
			// count as edits. With none of these, no world file is written.
			if (!IsDirty())
				return Task.CompletedTask;

			// NotImplementedException and InvalidCastException are swallowed; any other exception
			// is rethrown and surfaces through the returned task.
			return QueuedTask.Run(() =>
			{
				try
				{
					UpdateRSTByLocalGrid();
				}
				catch (NotImplementedException)
				{
				}
				catch (InvalidCastException)
				{
					//ignore - a simple raster has no georef
				}
				catch (Exception)
				{
					throw;
				}
			});
		}

		#endregion

		private void OnOK()
		{
			DialogResult = true;
		}

		private void OnCancel()
		{
			DialogResult = false;
		}

		/// <summary>
		/// True when any RST value differs from identity: scale 1, rotation 0, no translation,
		/// or when the local point differs from the grid point.
		/// </summary>
		private bool IsDirty()
		{
			return _localEasting != _gridEasting
					|| _localNorthing != _gridNorthing
					|| XScale != 1
					|| YScale != 1
					|| ZScale != 1
					|| Rotation != 0
					|| XTranslation != 0
					|| YTranslation != 0
					|| ZTranslation != 0;
		}

		/// <summary>
		/// Scale is the ratio of the target vector's length to the source vector's length, and
		/// rotation is the difference of their angles. Translation moves the rotated, scaled
		/// FromPoint1 onto ToPoint1. Example: From (0,0)-(1,0) and To (10,10)-(10,12) give vectorA
		/// (1,0) and vectorB (0,2), so scale is 2, rotation is 90 and translation is
		/// (10,10,ToPoint1.Z).
		/// </summary>
		private void UpdateRSTByControlPoint()
		{
			var vectorB = new Vector3D(ToPoint2.Point.X - ToPoint1.Point.X, ToPoint2.Point.Y - ToPoint1.Point.Y, 0);
			var vectorA = new Vector3D(FromPoint2.Point.X - FromPoint1.Point.X, FromPoint2.Point.Y - FromPoint1.Point.Y, 0);

			// NaN marks a degenerate source pair whose two points coincide.
			YScale = XScale = ZScale = vectorA.Length != 0 ? vectorB.Length / vectorA.Length : Double.NaN;
			// The angle difference is not normalised, so it can fall anywhere between -360 and 360
			// degrees.
			Rotation = 180 / Math.PI * (Math.Atan2(vectorB.Y, vectorB.X) - Math.Atan2(vectorA.Y, vectorA.X));
			var angle = Rotation * Math.PI / 180;
			var translatedPoint = new Point3D()
			{
				X = (FromPoint1.X * Math.Cos(angle) - FromPoint1.Y * Math.Sin(angle)) * XScale,
				Y = (FromPoint1.X * Math.Sin(angle) + FromPoint1.Y * Math.Cos(angle)) * YScale,
				Z = FromPoint1.Z * ZScale
			};

			XTranslation = ToPoint1.X - translatedPoint.X;
			YTranslation = ToPoint1.Y - translatedPoint.Y;
			ZTranslation = ToPoint1.Z - translatedPoint.Z;
		}

		private void UpdateRSTByMatrix()
		{
			XScale = _currentTransform.GetXScale();
			YScale = _currentTransform.GetYScale();
			ZScale = _currentTransform.GetZScale();
			// The Z rotation is converted from radians to degrees.
			Rotation = 1 * _currentTransform.GetZRotation() * 180 / Math.PI;
		}

		/// <summary>
		/// Builds two local-to-grid point pairs. The first maps the local point to the grid point,
		/// a pure translation. The second takes a point offset diagonally by 10000 divided by the
		/// unit factor, rotates it and scales it about the local point, then applies the same
		/// translation. Example with factor 1, local (0,0), grid (100,200), rotation 0 and scale 2:
		/// the diagonal point (10000,10000) is scaled to (20000,20000) and lands at (20100,20200).
		/// </summary>
		private void UpdateRSTByLocalGrid()
		{
			var pLocal = new Coordinate2D(_localEasting, _localNorthing);
			var pGrid = new Coordinate2D(_gridEasting, _gridNorthing);

			var translationX = pGrid.X - pLocal.X;
			var translationY = pGrid.Y - pLocal.Y;

			var pLocalDiagonal = new Coordinate2D(pLocal.X + 10000 / HorizonalUnitConversionFactor,
				pLocal.Y + 10000 / HorizonalUnitConversionFactor);


			// GeometryEngine rotates in radians, so Rotation is converted from degrees before the
			// call.
			var rLocalTemp = GeometryEngine.Instance.Rotate(pLocalDiagonal.ToMapPoint(), pLocal.ToMapPoint(),
				Rotation * Math.PI / 180); // get a new point rotated which will have the same rotation as the dataset
			var rLocalScaled = (MapPoint)GeometryEngine.Instance.Scale(rLocalTemp, pLocal.ToMapPoint(),
				XScale, YScale); // scale that point

			var pLocalTranslated = new Coordinate2D(rLocalScaled.X + translationX, rLocalScaled.Y + translationY);
			// Each value is written with up to ten decimal places and no trailing zeros.
			string pLocalX = (pLocal.X).ToString("0.##########");
			string pLocalY = (pLocal.Y).ToString("0.##########");

			string pLocalDiagonalX = (pLocalDiagonal.X).ToString("0.##########");
			string pLocalDiagonalY = (pLocalDiagonal.Y).ToString("0.##########");

			string pGridX = (pGrid.X).ToString("0.##########");
			string pGridY = (pGrid.Y).ToString("0.##########");

			string pLocalTranslatedX = (pLocalTranslated.X).ToString("0.##########");
			string pLocalTranslatedY = (pLocalTranslated.Y).ToString("0.##########");
			string inputFile = _item.ItemInfoValue.catalogPath;
			// Climbs the catalog path until it reaches a component that has an extension, such as
			// a dataset path with a sub-item below it. An empty path ends the loop.
			while (!string.IsNullOrEmpty(inputFile) && (string.IsNullOrEmpty(Path.GetExtension(inputFile))))
				inputFile = Path.GetDirectoryName(inputFile);
			// Replaces the extension: data\model.obj\part becomes data\model.obj, then
			// data\model.wld3.
			var wldfile = Path.ChangeExtension(inputFile, ".wld3");

			try
			{
				// StreamWriter replaces any existing world file at this path.
				using (var fileStream = new StreamWriter(wldfile))
				{
					// Each line holds the local x,y,0, then a space, then the grid x,y,0.
					var line1 = pLocalX + "," + pLocalY + ",0 " + pGridX + "," + pGridY + ",0"; // lcl, grd
					fileStream.WriteLine(line1);

					var line2 = pLocalDiagonalX + "," + pLocalDiagonalY + ",0 " + pLocalTranslatedX + "," + pLocalTranslatedY + ",0"; // lcl, grd
					fileStream.WriteLine(line2);


					fileStream.Close();
				}

				// The item for the dataset path is created and its file reloaded, so the dataset
				// is read again after the world file is written.
				var item = ItemFactory.Instance.Create(inputFile, ItemFactory.ItemType.PathItem);
				ItemInfoValue itemInfo = item.ItemInfoValue;
				_dataSourcesFileService.ReloadFile(ref itemInfo);
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
