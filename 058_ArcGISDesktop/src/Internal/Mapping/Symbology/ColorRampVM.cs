/*
 * Wraps a CIM color ramp as a WPF view model for the symbology ramp editor, holding the ramp, an
 * optional owning multipart ramp view model and a change callback. It exposes a preview image,
 * XML, a localized scheme name and keyboard and editing commands. Arrow and delete commands all
 * funnel into the virtual KeyPressed, and other virtual hooks such as stop colors, dragging and
 * reversing are no-ops here for subclasses to override. BuildRampVM picks the subclass from the
 * CIM ramp's type, and CreateNewColorRamp builds default or randomized ramps for each scheme type.
 * Change notification bubbles up through UpdatePreview, either to the owner or to the callback.
 */
using ArcGIS.Desktop.Framework;
using System.Windows;
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public class ColorRampVM : ReadOnlyViewModelBase, System.IDisposable
	{
		/// <summary>
		/// Local read-only flag, consulted only while ReadOnlyParent is null.
		/// </summary>
		private bool _isReadOnly = false;
		/// <summary>
		/// Owning multipart ramp, null for a standalone ramp; when set, removal, sub-ramp editing
		/// and preview refreshes are forwarded to it.
		/// </summary>
		protected MultiPartColorRampVM _OwnerRamp;
		protected ArcGIS.Core.CIM.CIMColorRamp _ColorRamp;
		protected Size _PreviewSize;
		/// <summary>
		/// Callback fired by UpdatePreview only when there is no owner and a property actually
		/// changed.
		/// </summary>
		protected Action _PropertyChanged;
		private RelayCommand _rightArrowCmd;
		private RelayCommand _leftArrowCmd;
		private RelayCommand _upArrowCmd;
		private RelayCommand _downArrowCmd;
		private RelayCommand _deleteCmd;
		private RelayCommand _removeRampCmd;
		private RelayCommand _editSubRampCmd;
		private bool disposedValue;

		/// <summary>
		/// A ReadOnlyParent's state wins over the local flag, so SetReadOnly has no visible effect
		/// while a parent is set.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				if (ReadOnlyParent != null)
					return ReadOnlyParent.IsReadOnly;
				return _isReadOnly;
			}
		}
		public override bool IsReadWrite
		{
			get
			{
				if (ReadOnlyParent != null)
					return !ReadOnlyParent.IsReadOnly;
				return !_isReadOnly;
			}
		}

		/// <summary>
		/// Both notifications are raised because IsReadWrite is derived from the same flag.
		/// </summary>
		public void SetReadOnly(bool readOnly)
		{
			_isReadOnly = readOnly;
			NotifyPropertyChanged("IsReadOnly");
			NotifyPropertyChanged("IsReadWrite");
		}

		public MultiPartColorRampVM GetOwner()
		{
			return _OwnerRamp;
		}

		public ArcGIS.Core.CIM.CIMColorRamp GetCIMColorRamp()
		{
			return _ColorRamp;
		}

		/// <summary>
		/// The preview defaults to 200 by 32, the same fallback PreviewImage uses when a dimension
		/// is zero.
		/// </summary>
		public ColorRampVM(ArcGIS.Core.CIM.CIMColorRamp colorRamp, MultiPartColorRampVM owner, Action propertyChanged)
		{
			_ColorRamp = colorRamp;
			_OwnerRamp = owner;
			_PropertyChanged = propertyChanged;
			_rightArrowCmd = new RelayCommand(() => RightArrowExecute(), true);
			_leftArrowCmd = new RelayCommand(() => LeftArrowExecute(), true);
			_upArrowCmd = new RelayCommand(() => UpArrowExecute(), true);
			_downArrowCmd = new RelayCommand(() => DownArrowExecute(), true);
			_deleteCmd = new RelayCommand(() => DeleteExecute(), true);
			_removeRampCmd = new RelayCommand(() => Remove(), true);
			_editSubRampCmd = new RelayCommand(() => EditSubRamp(), true);
			_PreviewSize.Width = 200;
			_PreviewSize.Height = 32;
		}

		public enum ControlOrientation
		{
			Horizontal,
			Vertical
		}

		public ControlOrientation Orientation { get; set; }

		public ImageSource PreviewImage
		{
			get
			{
				// Convert.ToInt32 rounds rather than truncates, so a width of 199.6 becomes 200; a
				// size that rounds to 0 falls back to 200 by 32.
				int width = Convert.ToInt32(_PreviewSize.Width);
				int height = Convert.ToInt32(_PreviewSize.Height);
				if (width == 0)
					width = 200;
				if (height == 0)
					height = 32;

				// Multipart ramps draw with the selected sub-ramp range highlighted, using the
				// selection pen and brush from ColorRampColor.
				if (this is MultiPartColorRampVM)
				{
					MultiPartColorRampVM vm = this as MultiPartColorRampVM;
					return ColorHelper.RampPreview(_ColorRamp, width, height, vm.SelectedFrom(), vm.SelectedTo(), ColorRampColor._SelectionPen, ColorRampColor._SelectionBrush);
				}
				return ColorHelper.RampPreview(_ColorRamp, width, height);
			}
		} // end PreviewImage

		public string Xml
		{
			get
			{
				// BuildRampVM(string) reverses this by deserializing the same XML back into a ramp
				// view model.
				return XmlUtil.SerializeCartoXObject(_ColorRamp);
			}
		}
		public string DisplayName { get; set; }

		/// <summary>
		/// Maps the view model subclass to its localized scheme label; any subclass not listed here
		/// falls through to the placeholder text.
		/// </summary>
		public string Name
		{
			get
			{
				if (this is ContinuousColorRampVM)
					return SymbolRes.ContinuousColorScheme;
				if (this is PresetColorRampVM)
					return SymbolRes.DiscreteColorScheme;
				if (this is RandomColorRampVM)
					return SymbolRes.RandomColorScheme;
				if (this is MultiPartColorRampVM)
					return SymbolRes.MultiPartColorScheme;
				if (this is BivariateColorRampVM)
					return SymbolRes.BivariateColorScheme;

				return "??? ramp";
			}
		}

		/// <summary>
		/// Same labels chosen from the CIM ramp instead, so a quadratic fixed ramp reads as
		/// bivariate, matching the subclass BuildRampVM would create for it.
		/// </summary>
		public static string GetName(ArcGIS.Core.CIM.CIMColorRamp ramp)
		{
			if (ramp is ArcGIS.Core.CIM.CIMContinuousColorRamp)
				return SymbolRes.ContinuousColorScheme;

			if (ramp is ArcGIS.Core.CIM.CIMFixedColorRamp)
			{
				if ((ramp as ArcGIS.Core.CIM.CIMFixedColorRamp).Arrangement == ArcGIS.Core.CIM.FixedColorRampArrangementType.Quadratic)
					return SymbolRes.BivariateColorScheme;
				return SymbolRes.DiscreteColorScheme;
			}

			if (ramp is ArcGIS.Core.CIM.CIMRandomHSVColorRamp)
				return SymbolRes.RandomColorScheme;

			if (ramp is ArcGIS.Core.CIM.CIMMultipartColorRamp)
				return SymbolRes.MultiPartColorScheme;

			return "??? ramp";
		}

		public bool IsValidRamp
		{
			// Only a multipart ramp can be invalid, and only when it has no sub-ramps; every other
			// ramp kind counts as valid.
			get { return !(this is MultiPartColorRampVM) || (this as MultiPartColorRampVM).Ramps.Count > 0; }
		}

		public ICommand RightArrowCmd
		{
			get { return _rightArrowCmd; }
		}

		/// <summary>
		/// KeyPressed does nothing in this class, so each arrow and delete command has an effect
		/// only where a subclass overrides it.
		/// </summary>
		public void RightArrowExecute()
		{
			KeyPressed(Key.Right);
		}

		public ICommand LeftArrowCmd
		{
			get { return _leftArrowCmd; }
		}

		public void LeftArrowExecute()
		{
			KeyPressed(Key.Left);
		}

		public ICommand UpArrowCmd
		{
			get { return _upArrowCmd; }
		}

		public void UpArrowExecute()
		{
			KeyPressed(Key.Up);
		}

		public ICommand DownArrowCmd
		{
			get { return _downArrowCmd; }
		}

		public void DownArrowExecute()
		{
			KeyPressed(Key.Down);
		}

		public ICommand DeleteCmd
		{
			get { return _deleteCmd; }
		}

		public void DeleteExecute()
		{
			KeyPressed(Key.Delete);
		}

		public ICommand RemoveRampCmd
		{
			get { return _removeRampCmd; }
		}

		public ICommand EditSubRampCmd
		{
			get { return _editSubRampCmd; }
		}

		public Size GetPreviewSize()
		{
			return _PreviewSize;
		}

		/// <summary>
		/// Counts stops whose IsSelected is true; an empty collection gives 0.
		/// </summary>
		protected int SelectedStopColorCount(ObservableCollection<ColorRampColor> colors)
		{
			int selectedColors = 0;
			foreach (ColorRampColor c in colors)
			{
				if (c.IsSelected)
					selectedColors++;
			}
			return selectedColors;
		}

		/// <summary>
		/// A standalone ramp ignores this; otherwise the owner is asked to remove the underlying
		/// CIM ramp, not this view model.
		/// </summary>
		public void Remove()
		{
			if (_OwnerRamp == null)
				return;
			_OwnerRamp.RemoveRamp(_ColorRamp);
		}

		public void EditSubRamp()
		{
			if (_OwnerRamp == null)
				return;
			_OwnerRamp.EditSubRamp(this);
		}

		/// <summary>
		/// Standalone ramps are always editable; inside a multipart owner, random HSV sub-ramps are
		/// not.
		/// </summary>
		public bool CanEditSubRamp
		{
			get {
				if (_OwnerRamp == null)
					return true;
				return !(_ColorRamp is ArcGIS.Core.CIM.CIMRandomHSVColorRamp);
			}
		}

		/// <summary>
		/// The own preview is refreshed first, then the flag is handed up to the owner so nested
		/// ramps refresh their container; only a top-level ramp fires the callback, and only when
		/// propertyChanged is true.
		/// </summary>
		protected virtual void UpdatePreview(bool propertyChanged)
		{
			NotifyPropertyChanged("PreviewImage");
			if (_OwnerRamp != null)
			{
				_OwnerRamp.UpdatePreview(propertyChanged);
			}
			else
			{
				if (propertyChanged && _PropertyChanged != null)
					_PropertyChanged();
			}
		}

		/// <summary>
		/// Default hooks for ramp kinds without editable stops: they do nothing or report zero
		/// stops, offset 0 and null results.
		/// </summary>
		public virtual void UpdateSelection(ColorRampColor c, bool ctrlPressed) { }

		public virtual double GetStopColorXOffet(int colorIdx)
		{
			return 0;
		}

		public virtual ArcGIS.Core.CIM.CIMColor GetStopColor(int colorIdx)
		{
			return null;
		}

		public virtual int GetStopcolorCount()
		{
			return 0;
		}

		public virtual ColorRampColor Drag(ColorRampColor stopColor, double dX)
		{
			return null;
		}

		public virtual void StopDrag()
		{
		}

		public virtual void RemoveSelectedColors()
		{
		}

		public virtual void InsertColor()
		{
		}

		public virtual void ReverseColors()
		{
		}

		public virtual void SetPreviewSize(Size s)
		{
		}

		public virtual void KeyPressed(Key k)
		{
		}

		/// <summary>
		/// Null or empty XML yields null; otherwise the ramp is deserialized and built with no
		/// owner and no style name.
		/// </summary>
		public static ColorRampVM BuildRampVM(string xml, Action propertyChanged)
		{
			if (string.IsNullOrEmpty(xml))
				return null;

			return BuildRampVM(XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMColorRamp>(xml, false), propertyChanged, null, null);
		}

		/// <summary>
		/// Dispatch order matters: the multistop test runs first, then quadratic fixed ramps become
		/// bivariate and other fixed ramps preset. Each result gets ReadOnlyParent set to the owner
		/// so its read-only state follows it, even the multipart one, whose constructor takes no
		/// owner. Unknown ramp types give null.
		/// </summary>
		public static ColorRampVM BuildRampVM(ArcGIS.Core.CIM.CIMColorRamp cr, Action propertyChanged, MultiPartColorRampVM owner = null, string styleName = null)
		{
			if (ContinuousColorRampVM.IsMultistopColorRamp(cr))
				return new ContinuousColorRampVM(cr, owner, propertyChanged) { ReadOnlyParent = owner };

			if (cr is ArcGIS.Core.CIM.CIMFixedColorRamp)
			{
				if ((cr as ArcGIS.Core.CIM.CIMFixedColorRamp).Arrangement == ArcGIS.Core.CIM.FixedColorRampArrangementType.Quadratic)
					return new BivariateColorRampVM(cr, owner, propertyChanged, styleName) { ReadOnlyParent = owner };
				return new PresetColorRampVM(cr, owner, propertyChanged) { ReadOnlyParent = owner };
			}

			if (cr is ArcGIS.Core.CIM.CIMRandomHSVColorRamp)
				return new RandomColorRampVM(cr, owner, propertyChanged) { ReadOnlyParent = owner };

			if (cr is ArcGIS.Core.CIM.CIMMultipartColorRamp)
				return new MultiPartColorRampVM(cr, propertyChanged) { ReadOnlyParent = owner };

			return null;
		}

		/// <summary>
		/// Scheme types not listed return null; bivariate types build square grids, so 2, 3 and 4
		/// give 4, 9 and 16 colors.
		/// </summary>
		public static ArcGIS.Core.CIM.CIMColorRamp CreateNewColorRamp(ColorRampSchemeType type, Random rand)
		{
			switch (type)
			{
				case ColorRampSchemeType.PolarContinuousColorRamp:
					return CreatePolarContinuousRamp(rand);

				case ColorRampSchemeType.LinearContinuousColorRamp:
					return CreateLinearContinuousRamp(rand);

				case ColorRampSchemeType.FixedColorDefaultRamp:
					return CreateNewFixedColorRamp();

				case ColorRampSchemeType.RandomHSVColorRamp:
					return CreateNewRandomHSVColorRamp(rand);

				case ColorRampSchemeType.MultipartColorRamp:
					return new ArcGIS.Core.CIM.CIMMultipartColorRamp();

				case ColorRampSchemeType.BivariateTwoByTwoRamp:
					return CreateNewBivariateRamp(2, rand);

				case ColorRampSchemeType.BivariateThreeByThreeRamp:
					return CreateNewBivariateRamp(3, rand);

				case ColorRampSchemeType.BivariateFourByFourRamp:
					return CreateNewBivariateRamp(4, rand);
			}

			return null;
		}

		private static ArcGIS.Core.CIM.CIMRandomHSVColorRamp CreateNewRandomHSVColorRamp(Random rand)
		{
			var ramp = new ArcGIS.Core.CIM.CIMRandomHSVColorRamp()
			{
				MinAlpha = 100,
				MaxAlpha = 100
			};

			// Without a generator the bounds span hue 0 to 360 and saturation and value 0 to 100;
			// with one, two random HSV colors supply the minimum and maximum components.
			if (rand == null)
			{
				ramp.MinH = ramp.MinS = ramp.MinV = 0;
				ramp.MaxH = 360;
				ramp.MaxS = ramp.MaxV = 100;
			}
			else
			{
				var hsv = ColorHelper.RandomHSV(rand);
				ramp.MinH = hsv.H; ramp.MinS = hsv.S; ramp.MinV = hsv.V;
				hsv = ColorHelper.RandomHSV(rand);
				ramp.MaxH = hsv.H; ramp.MaxS = hsv.S; ramp.MaxV = hsv.V;
			}
			ramp.Seed = 100;
			return ramp;
		}

		/// <summary>
		/// The Quadratic arrangement is what GetName and BuildRampVM use to tell a bivariate ramp
		/// from a plain fixed one.
		/// </summary>
		private static ArcGIS.Core.CIM.CIMFixedColorRamp CreateNewBivariateRamp(int squares, Random rand)
		{
			var ramp = new ArcGIS.Core.CIM.CIMFixedColorRamp();
			var numColors = squares * squares;
			ramp.Colors = new ArcGIS.Core.CIM.CIMColor[numColors];
			ramp.Arrangement = ArcGIS.Core.CIM.FixedColorRampArrangementType.Quadratic;
			// With a generator each cell gets independent random RGB channels; without one every
			// cell is black; both branches set alpha to 100.
			if (rand != null)
			{
				for (int i = 0; i < numColors; i++)
				{
					var rgb = CIMColor.CreateRGBColor(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255)) as CIMRGBColor;
					rgb.Alpha = 100;
					ramp.Colors[i] = rgb;
				}
			}
			else
			{
				for (int i = 0; i < numColors; i++)
				{
					var rgb = CIMColor.CreateRGBColor(0, 0, 0) as CIMRGBColor;
					rgb.Alpha = 100;
					ramp.Colors[i] = rgb;
				}
			}

			return ramp;
		}

		private static ArcGIS.Core.CIM.CIMFixedColorRamp CreateNewFixedColorRamp()
		{
			var ramp = new ArcGIS.Core.CIM.CIMFixedColorRamp();
			// Five preset opaque colors, independent of any random generator.
			int numColors = 5;
			var c1 = CIMColor.CreateRGBColor(166, 38, 57) as CIMRGBColor; // red
			c1.Alpha = 100;
			var c2 = CIMColor.CreateRGBColor(71, 121, 152) as CIMRGBColor; // slate
			c2.Alpha = 100;
			var c3 = CIMColor.CreateRGBColor(255, 196, 130) as CIMRGBColor; // apricot
			c3.Alpha = 100;
			var c4 = CIMColor.CreateRGBColor(196, 144, 209) as CIMRGBColor; // mauve
			c4.Alpha = 100;
			var c5 = CIMColor.CreateRGBColor(182, 238, 166) as CIMRGBColor; // green
			c5.Alpha = 100;
			ramp.Colors = new ArcGIS.Core.CIM.CIMColor[numColors];
			ramp.Colors[0] = c1;
			ramp.Colors[1] = c2;
			ramp.Colors[2] = c3;
			ramp.Colors[3] = c4;
			ramp.Colors[4] = c5;

			return ramp;
		}

		private static ArcGIS.Core.CIM.CIMLinearContinuousColorRamp CreateLinearContinuousRamp(Random rand)
		{
			var ramp = new ArcGIS.Core.CIM.CIMLinearContinuousColorRamp();

			// A null generator gives two fixed endpoints that share a hue; otherwise both
			// endpoints are random HSV colors.
			if (rand == null)
			{
				ramp.FromColor = CIMColor.CreateHSVColor(270, 0, 100, 100);
				ramp.ToColor = CIMColor.CreateHSVColor(270, 100, 100, 100);
			}
			else
			{
				ramp.FromColor = ColorHelper.RandomHSV(rand);
				ramp.ToColor = ColorHelper.RandomHSV(rand);
			}

			return ramp;
		}

		private static ArcGIS.Core.CIM.CIMPolarContinuousColorRamp CreatePolarContinuousRamp(Random rand)
		{
			var ramp = new ArcGIS.Core.CIM.CIMPolarContinuousColorRamp();
			if (rand == null)
			{
				ramp.FromColor = CIMColor.CreateHSVColor(270, 0, 100, 100);
				ramp.ToColor = CIMColor.CreateHSVColor(270, 100, 100, 100);
			}
			else
			{
				ramp.FromColor = ColorHelper.RandomHSV(rand);
				ramp.ToColor = ColorHelper.RandomHSV(rand);
			}
			// The direction is computed only after both endpoints are set, taking the shorter way
			// around the hue circle between them.
			ramp.InterpolationSpace = ArcGIS.Core.CIM.ColorSpaceType.HSV;
			ramp.PolarDirection = ColorHelper.ShortestHSVColorsPath(ramp.FromColor, ramp.ToColor);
			return ramp;
		}

		#region IDisposable
		/// <summary>
		/// The disposedValue flag makes repeated calls harmless; on explicit disposal the delete
		/// command is disconnected and released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_deleteCmd.Disconnect();
					_deleteCmd = null;
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
		}
		#endregion
	}
}
