/*
 * Holds the editable state of one chart guide for binding: a numeric or time value or range, a
 * field-driven value, or a polyline of XY points, along with its name, label, visibility, line
 * style and color swatches. Each constructor fills the properties for its kind of guide and only
 * then subscribes GuideInfo_PropertyChanged, so the setup assignments do not reach the caller's
 * callback. Later property changes pass through that handler's filter before reaching the callback
 * passed in. Polyline points are watched separately through Polyline_PropertyChanged, which
 * rebuilds the point list and calls the callback.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Charts
{
	internal class GuideInfo : ViewModelBase
	{
		#region Private Members

		private string _guideName;

		private string _guideLabel;

		private double _valueFrom;

		private double? _valueTo = null;

		private FieldInfo _valueFromField;

		private string _valueFromFieldAggregationLabel;

		private DateTime _timeFrom;

		private DateTime? _timeTo = null;

		private ChartGuideType _guideType;

		private bool _isExpanded;

		private bool _visible;

		private bool _isNameEditing;

		private ColorSwatchesHelper _lineColorSwatches;

		private ColorSwatchesHelper _fillColorSwatches;

		private ColorSwatchesHelper _textColorSwatches;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Builds a guide at a fixed numeric value. valueT is kept only for Interval guides, so a
		/// Regular guide built with valueF 5 and valueT 9 ends with ValueTo null.
		/// </summary>
		public GuideInfo(string name, string label, double valueF, double valueT, ChartGuideType guideType, CIMSymbol lineSymbol, CIMSymbol polygonSymbol, Action<object> onPropertyChangedFunction,
			bool visible = true, ChartLineDashStyle lineDashStyle = ChartLineDashStyle.Solid, bool skipStringValueChanged = true, bool isExpanded = false)
		{
			GuideName = name;

			GuideLabel = label;

			ValueFrom = valueF;

			GuideType = guideType;
			// _valueTo is written directly, not through ValueTo, because that setter would
			// recompute GuideType from whether a value is present and overwrite the type just set.
			if (guideType == ChartGuideType.Interval)
				_valueTo = valueT;
			else
				_valueTo = null;

			// Only Regular guides are flagged as line symbols; an Interval guide ends with
			// IsLineSymbol false.
			IsLineSymbol = guideType == ChartGuideType.Regular;

			IsDataDriven = false;

			LineColorSwatches = new ColorSwatchesHelper(lineSymbol);
			FillColorSwatches = new ColorSwatchesHelper(polygonSymbol);
			TextColorSwatches = new ColorSwatchesHelper(polygonSymbol, ColorSwatchesImageType.Font);

			Visible = visible;

			IsExpanded = isExpanded;

			LineDashStyle = lineDashStyle;

			_onPropertyChangedFunction = onPropertyChangedFunction;

			_skipStringValueChanged = skipStringValueChanged;

			_valueType = ChartValueType.NumericScale;

			// Subscribing last keeps every assignment above from invoking the callback.
			this.PropertyChanged += GuideInfo_PropertyChanged;
		}

		/// <summary>
		/// Builds a data-driven guide whose value comes from a field plus an aggregation label. It
		/// is always Regular, and IsLineSymbol keeps its initial true because it is not set here.
		/// </summary>
		public GuideInfo(string name, string label, FieldInfo valueFromField, string valueFromFieldAggregationLabel, CIMSymbol lineSymbol, CIMSymbol polygonSymbol, Action<object> onPropertyChangedFunction,
			bool visible = true, ChartLineDashStyle lineDashStyle = ChartLineDashStyle.Solid, bool skipStringValueChanged = true, bool isExpanded = false)
		{
			GuideName = name;

			GuideLabel = label;

			ValueFromField = valueFromField;

			ValueFromFieldAggregationLabel = valueFromFieldAggregationLabel;

			IsDataDriven = true;

			GuideType = ChartGuideType.Regular;

			LineColorSwatches = new ColorSwatchesHelper(lineSymbol);
			FillColorSwatches = new ColorSwatchesHelper(polygonSymbol);
			TextColorSwatches = new ColorSwatchesHelper(polygonSymbol, ColorSwatchesImageType.Font);

			Visible = visible;

			IsExpanded = isExpanded;

			LineDashStyle = lineDashStyle;

			_onPropertyChangedFunction = onPropertyChangedFunction;

			_skipStringValueChanged = skipStringValueChanged;

			_valueType = ChartValueType.NumericScale;

			this.PropertyChanged += GuideInfo_PropertyChanged;
		}

		/// <summary>
		/// Builds a polyline guide from a flat coordinate array read as x0, y0, x1, y1 and so on; a
		/// null array throws at Length.
		/// </summary>
		public GuideInfo(string name, string label, double[] polyline, CIMSymbol lineSymbol, CIMSymbol polygonSymbol, CIMChartMarkerSymbolProperties markerSymbol, Action<object> onPropertyChangedFunction,
			bool visible = true, ChartLineDashStyle lineDashStyle = ChartLineDashStyle.Solid, bool skipStringValueChanged = true, bool isExpanded = false)
		{
			GuideName = name;

			GuideLabel = label;

			// Integer division drops a trailing odd element, so a length of 5 yields two points.
			// The loop bound uses the capacity, which equals that count.
			List<XYInfo> values = new List<XYInfo>(polyline.Length / 2);
			for (int i = 0; i < values.Capacity; i++)
			{
				values.Add(new XYInfo(polyline[i * 2], polyline[i * 2 + 1]));
			}

			// One point is flagged as a marker and two or more as a line; with zero points both
			// flags are false. The counts are taken before the blank point is added.
			IsMarkerSymbol = values.Count == 1;
			IsLineSymbol = values.Count > 1;
			// A trailing (NaN, NaN) point is kept at the end of the list as an empty entry to type
			// into; Polyline_PropertyChanged restores it after each edit.
			values.Add(new XYInfo());
			// Assigning through the property subscribes each point, including the blank one, to
			// Polyline_PropertyChanged.
			PolylineValues = values;

			GuideType = ChartGuideType.Polyline;

			LineColorSwatches = new ColorSwatchesHelper(lineSymbol);
			FillColorSwatches = new ColorSwatchesHelper(polygonSymbol);
			TextColorSwatches = new ColorSwatchesHelper(polygonSymbol, ColorSwatchesImageType.Font);

			MarkerSymbolProperties = markerSymbol;

			Visible = visible;

			IsExpanded = isExpanded;

			LineDashStyle = lineDashStyle;

			_onPropertyChangedFunction = onPropertyChangedFunction;

			_skipStringValueChanged = skipStringValueChanged;

			_valueType = ChartValueType.NumericScale;

			this.PropertyChanged += GuideInfo_PropertyChanged;
		}

		/// <summary>
		/// Time counterpart of the numeric constructor: timeT is kept only for Interval guides, and
		/// ValueType is TimeScale instead of NumericScale.
		/// </summary>
		public GuideInfo(string name, string label, DateTime timeF, DateTime timeT, ChartGuideType guideType, CIMSymbol lineSymbol, CIMSymbol polygonSymbol, Action<object> onPropertyChangedFunction,
			bool visible = true, ChartLineDashStyle lineDashStyle = ChartLineDashStyle.Solid, bool skipStringValueChanged = true, bool isExpanded = false)
		{
			GuideName = name;

			GuideLabel = label;

			TimeFrom = timeF;

			GuideType = guideType;
			// Written to the fields for the same reason as _valueTo, so TimeTo's setter does not
			// reset GuideType.
			if (guideType == ChartGuideType.Interval)
				_timeTo = timeT;
			else
				_timeTo = null;

			IsLineSymbol = guideType == ChartGuideType.Regular;

			IsDataDriven = false;

			LineColorSwatches = new ColorSwatchesHelper(lineSymbol);
			FillColorSwatches = new ColorSwatchesHelper(polygonSymbol);
			TextColorSwatches = new ColorSwatchesHelper(polygonSymbol, ColorSwatchesImageType.Font);

			Visible = visible;

			IsExpanded = isExpanded;

			LineDashStyle = lineDashStyle;

			_onPropertyChangedFunction = onPropertyChangedFunction;

			_skipStringValueChanged = skipStringValueChanged;

			_valueType = ChartValueType.TimeScale;

			this.PropertyChanged += GuideInfo_PropertyChanged;
		}

		#endregion Constructor

		#region Properties

		public string GuideName
		{
			get { return _guideName; }

			set { SetProperty(ref _guideName, value, () => GuideName); }
		}

		public string GuideLabel
		{
			get { return _guideLabel; }

			set { SetProperty(ref _guideLabel, value, () => GuideLabel); }
		}

		public double ValueFrom
		{
			get { return _valueFrom; }

			set { SetProperty(ref _valueFrom, value, () => ValueFrom); }
		}

		public double? ValueTo
		{
			get { return _valueTo; }

			set
			{
				// The type follows the range end: null makes the guide Regular and any value makes
				// it Interval, even for a Polyline guide. GuideType is set first, and
				// GuideInfo_PropertyChanged filters that change out, so only the ValueTo change is
				// forwarded.
				GuideType = !value.HasValue ? ChartGuideType.Regular : ChartGuideType.Interval;
				SetProperty(ref _valueTo, value, () => ValueTo);
			}
		}

		public FieldInfo ValueFromField
		{
			get { return _valueFromField; }

			set { SetProperty(ref _valueFromField, value, () => ValueFromField); }
		}

		public string ValueFromFieldAggregationLabel
		{
			get { return _valueFromFieldAggregationLabel; }

			set { SetProperty(ref _valueFromFieldAggregationLabel, value, () => ValueFromFieldAggregationLabel); }
		}

		public DateTime TimeFrom
		{
			get { return _timeFrom; }

			set { SetProperty(ref _timeFrom, value, () => TimeFrom); }
		}

		public DateTime? TimeTo
		{
			get { return _timeTo; }

			set
			{
				// Same rule as ValueTo: null gives Regular, a value gives Interval.
				GuideType = !value.HasValue ? ChartGuideType.Regular : ChartGuideType.Interval;
				SetProperty(ref _timeTo, value, () => TimeTo);
			}
		}

		public bool IsExpanded
		{
			get => _isExpanded;
			set => SetProperty(ref _isExpanded, value, () => IsExpanded);
		}

		public bool Visible
		{
			get { return _visible; }

			set { SetProperty(ref _visible, value, () => Visible); }
		}

		private bool _isDataDriven;

		public bool IsDataDriven
		{
			get { return _isDataDriven; }

			set { SetProperty(ref _isDataDriven, value, () => IsDataDriven); }
		}

		private bool _isMarkerSymbol;

		public bool IsMarkerSymbol
		{
			get { return _isMarkerSymbol; }

			set { SetProperty(ref _isMarkerSymbol, value, () => IsMarkerSymbol); }
		}

		/// <summary>
		/// Starts true, so a guide whose constructor never sets it, such as the field-driven one,
		/// is flagged as a line symbol.
		/// </summary>
		private bool _isLineSymbol = true;

		public bool IsLineSymbol
		{
			get { return _isLineSymbol; }

			set { SetProperty(ref _isLineSymbol, value, () => IsLineSymbol); }
		}

		public bool IsNameEditing
		{
			get { return _isNameEditing; }

			set { SetProperty(ref _isNameEditing, value, () => IsNameEditing); }
		}

		private ChartValueType _valueType;

		public ChartValueType ValueType
		{
			get { return _valueType; }

			set
			{
				SetProperty(ref _valueType, value, () => ValueType);
			}
		}

		public ChartGuideType GuideType
		{
			get { return _guideType; }

			set
			{
				SetProperty(ref _guideType, value, () => GuideType);
			}
		}

		public ColorSwatchesHelper LineColorSwatches
		{
			get { return _lineColorSwatches; }

			set { SetProperty(ref _lineColorSwatches, value, () => LineColorSwatches); }
		}

		public ColorSwatchesHelper FillColorSwatches
		{
			get { return _fillColorSwatches; }

			set { SetProperty(ref _fillColorSwatches, value, () => FillColorSwatches); }
		}

		public ColorSwatchesHelper TextColorSwatches
		{
			get { return _textColorSwatches; }

			set { SetProperty(ref _textColorSwatches, value, () => TextColorSwatches); }
		}

		private CIMChartMarkerSymbolProperties _markerSymbolProperties;

		public CIMChartMarkerSymbolProperties MarkerSymbolProperties
		{
			get { return _markerSymbolProperties; }
			set { SetProperty(ref _markerSymbolProperties, value, () => MarkerSymbolProperties); }
		}

		#region Guide Property Changed Event Helper

		/// <summary>
		/// Property Change Function Pointer Delegate Object
		/// </summary>
		private Action<object> _onPropertyChangedFunction;

		/// <summary>
		/// True to skip string aspects in the change the property handler against GuideName, GuideLabel, false is not.
		/// </summary>
		private bool _skipStringValueChanged = true;

		/// <summary>
		/// Handler for GuideInfo object property changes. Calls the action delegate that was passed in to the GuideInfo.
		/// This method will call the delegate for all GuideInfo properties except IsNameEditing, IsExpanded, GuideType.
		/// It will also skip GuideName and GuideLabel unless the _skipStringValueChanged flag is set to false.
		/// </summary>
		private void GuideInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsNameEditing" ||
				e.PropertyName == "IsExpanded" ||
				e.PropertyName == "GuideType")
				return;

			if (_skipStringValueChanged)
				if (e.PropertyName == "GuideName" ||
					e.PropertyName == "GuideLabel")
					return;

			_onPropertyChangedFunction(sender);
		}

		#endregion Guide Property Changed Event Helper

		private ChartLineDashStyle _lineDashStyle;

		public ChartLineDashStyle LineDashStyle
		{
			get { return _lineDashStyle; }

			set { SetProperty(ref _lineDashStyle, value, () => LineDashStyle); }
		}

		private double _lineWidth = 2;

		public double LineWidth
		{
			get { return _lineWidth; }

			set { SetProperty(ref _lineWidth, value, () => LineWidth); }
		}

		private List<XYInfo> _polylineValues = new List<XYInfo>();

		public List<XYInfo> PolylineValues
		{
			get { return _polylineValues; }

			set
			{
				// The old list is captured before SetProperty replaces the field, so its points
				// can still be unsubscribed.
				List<XYInfo> pre_values = _polylineValues;
				if (SetProperty(ref _polylineValues, value, () => PolylineValues))
				{
					// Handlers move from the old list to the new one only when the setter accepts
					// the new value. Points present in both lists are removed and then re-added,
					// so each stays subscribed once.
					pre_values.ForEach(it => it.PropertyChanged -= Polyline_PropertyChanged);

					_polylineValues.ForEach(it => it.PropertyChanged += Polyline_PropertyChanged);
				}
			}
		}

		/// <summary>
		/// Runs when any coordinate of any point changes. It rebuilds the list so that only points
		/// with at least one non-NaN coordinate remain, then ends it with a fresh blank point. For
		/// example, [(1,2), blank] with the blank's X set to 5 becomes [(1,2), (5,NaN), new blank],
		/// and clearing both coordinates of a point removes it.
		/// </summary>
		private void Polyline_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var values = new List<XYInfo>();
			foreach (XYInfo it in PolylineValues)
			{
				if (!Double.IsNaN(it.ValueX) ||
					!Double.IsNaN(it.ValueY))
					values.Add(it);
			}
			values.Add(new XYInfo());

			// A new list object is assigned so the setter treats it as a change and moves the
			// point subscriptions onto it; the callback is then also invoked directly with this
			// guide.
			PolylineValues = values;

			_onPropertyChangedFunction.Invoke(this);
		}

		private CIMChartTextProperties _guideLabelText;
		public CIMChartTextProperties GuideLabelText
		{
			get => _guideLabelText;
			set
			{
				// Keeps the text swatch helper's TextProps in step with the label text when the
				// value changes; the check skips this when TextColorSwatches is null.
				if (SetProperty(ref _guideLabelText, value, () => GuideLabelText))
				{
					if (TextColorSwatches is not null)
						TextColorSwatches.TextProps = value;
				}
			}
		}

		#endregion  Properties
	}
}
