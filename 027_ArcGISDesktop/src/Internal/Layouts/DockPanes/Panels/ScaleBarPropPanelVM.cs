/*
 * Backs the property panel for scale bar elements on a layout, with one view-model property per
 * scale bar setting. Query reads each setting from the selected elements, reduces a
 * multi-selection to one common value (null or -1 where the elements differ), stores it in a
 * backing field and raises change notifications. Each setter updates its field through SetProperty
 * and, only when the value changed, writes it back to the elements, mostly through CommitValue on
 * the QueuedTask thread. For dual scale bars, reads come from the UpperScaleBar path and writes go
 * to both the upper and lower paths. Create must build the commands before base.Create runs, and
 * Dispose releases them before base.Dispose.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class ScaleBarPropPanelVM : MapSurroundPanelVM
	{
		#region Command

		/// <summary>
		/// Symbol buttons bind to these commands; each one switches the element dock pane to the
		/// matching symbol tab and publishes the current symbol reference.
		/// </summary>
		public RelayCommand LabelSymbolCmd { get; private set; }
		public RelayCommand DivisionMarkSymbolCmd { get; private set; }
		public RelayCommand SubdivisionMarkSymbolCmd { get; private set; }
		public RelayCommand MidpointMarkSymbolCmd { get; private set; }
		public RelayCommand Symbol1Cmd { get; private set; }
		public RelayCommand Symbol2Cmd { get; private set; }
		public RelayCommand SingleFillSymbolCmd { get; private set; }
		public RelayCommand LineSymbolCmd { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Every command must be assigned before base.Create runs, so the base setup sees non-null
		/// command properties.
		/// </summary>
		internal override void Create()
		{
			LabelSymbolCmd = new RelayCommand(() => OnLabelSymbol(), true);
			DivisionMarkSymbolCmd = new RelayCommand(() => OnDivisionMarkSymbol(), true);
			SubdivisionMarkSymbolCmd = new RelayCommand(() => OnSubdivisionMarkSymbol(), true);
			MidpointMarkSymbolCmd = new RelayCommand(() => OnMidpointMarkSymbol(), true);
			Symbol1Cmd = new RelayCommand(() => OnSymbol1(), true);
			Symbol2Cmd = new RelayCommand(() => OnSymbol2(), true);
			SingleFillSymbolCmd = new RelayCommand(() => OnSingleFillSymbol(), true);
			LineSymbolCmd = new RelayCommand(() => OnLineSymbol(), true);
			base.Create();
		}

		/// <summary>
		/// Each command is disconnected and then nulled; the null checks let Dispose skip commands
		/// already released, and base.Dispose runs only after all eight are handled.
		/// </summary>
		internal override void Dispose()
		{
			if (LabelSymbolCmd != null)
			{
				LabelSymbolCmd.Disconnect();
				LabelSymbolCmd = null;
			}

			if (DivisionMarkSymbolCmd != null)
			{
				DivisionMarkSymbolCmd.Disconnect();
				DivisionMarkSymbolCmd = null;
			}

			if (SubdivisionMarkSymbolCmd != null)
			{
				SubdivisionMarkSymbolCmd.Disconnect();
				SubdivisionMarkSymbolCmd = null;
			}

			if (MidpointMarkSymbolCmd != null)
			{
				MidpointMarkSymbolCmd.Disconnect();
				MidpointMarkSymbolCmd = null;
			}

			if (Symbol1Cmd != null)
			{
				Symbol1Cmd.Disconnect();
				Symbol1Cmd = null;
			}

			if (Symbol2Cmd != null)
			{
				Symbol2Cmd.Disconnect();
				Symbol2Cmd = null;
			}

			if (SingleFillSymbolCmd != null)
			{
				SingleFillSymbolCmd.Disconnect();
				SingleFillSymbolCmd = null;
			}

			if (LineSymbolCmd != null)
			{
				LineSymbolCmd.Disconnect();
				LineSymbolCmd = null;
			}

			base.Dispose();
		}

		#endregion

		/// <summary>
		/// Compares each main tab's TabText with the given localized caption and selects the first
		/// match. With no dock pane, no tab list or no matching caption, the current selection is
		/// left as it is.
		/// </summary>
		private static void SelectTab(string tabName)
		{
			var dockPane = ElementDockPaneVM.GetElementDockPane();
			if (dockPane != null && dockPane.MainTabs != null)
			{
				foreach (var m in dockPane.MainTabs)
				{
					if (m.TabText == tabName)
					{
						dockPane.SelectedMainTab = m;
						break;
					}
				}
			}
		}

		#region commands

		/// <summary>
		/// The tab is selected before the event is published, so the symbol listener refreshes on
		/// the tab that is already showing.
		/// </summary>
		internal void OnLabelSymbol()
		{
			SelectTab(Resources.SEScaleBarNumbers);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LabelSymbol));
		}

		internal void OnDivisionMarkSymbol()
		{
			SelectTab(Resources.SEScaleBarMarks);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(DivisionMarkSymbol));
		}

		internal void OnSubdivisionMarkSymbol()
		{
			SelectTab(Resources.SEScaleBarSubMarks);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(SubdivisionMarkSymbol));
		}

		internal void OnMidpointMarkSymbol()
		{
			SelectTab(Resources.SEScaleBarMidpointMarks);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(MidpointMarkSymbol));
		}

		internal void OnSymbol1()
		{
			SelectTab(Resources.SEScaleBarSym1);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(DoubleFillSymbol1));
		}

		internal void OnSymbol2()
		{
			SelectTab(Resources.SEScaleBarSym2);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(DoubleFillSymbol2));
		}

		/// <summary>
		/// The single fill symbol reuses the first double-fill symbol tab caption instead of a tab
		/// of its own.
		/// </summary>
		internal void OnSingleFillSymbol()
		{
			SelectTab(Resources.SEScaleBarSym1);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(SingleFillSymbol));
		}

		/// <summary>
		/// The line symbol also opens the first symbol tab, so the single fill, line and first
		/// double-fill symbols all share that tab.
		/// </summary>
		internal void OnLineSymbol()
		{
			SelectTab(Resources.SEScaleBarSym1);
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(LineSymbol));
		}
		#endregion

		#region defind point

		internal override string Caption
		{
			get { return Resources.ScaleBarOptions; }
		}
		/// <summary>
		/// Returns the symbol reference stored under propertyName when every selected CIM element
		/// holds an equal one, otherwise defaultVal. The first element's value is serialized to
		/// XML; each later element must match first by SymbolName and then by XML. Example: two
		/// elements that both use the same named symbol, but one recoloured, pass the name test and
		/// fail the XML test, so defaultVal is returned. If every element has no value, the loop
		/// skips every pair and the first element's null is returned. Any exception while reading
		/// or serializing also yields defaultVal.
		/// </summary>
		internal CIMSymbolReference InitialSymbolValue(string propertyName, CIMSymbolReference defaultVal = null)
		{
			// With no CIM elements there is nothing to compare, so the caller's default is
			// returned unchanged.
			if (_cimElements == null || _cimElements.Length < 1)
				return defaultVal;

			CIMSymbolReference intialResults = defaultVal;
			// Tokens named VerticalAlignment are left out of the XML comparison, so symbols that
			// differ only there still count as the same.
			StyleCompareFilter filter = new StyleCompareFilter()
			{
				IgnoreTokens = new[] { "VerticalAlignment" }
			};
			try
			{
				intialResults = LayoutUtil.GetValue<CIMSymbolReference>(_cimElements[0], propertyName);
				string oldXML = intialResults != null ? XmlUtil.SerializeCartoXObject(intialResults) : null;
				for (int i = 1; i < _cimElements.Length; ++i)
				{
					CIMSymbolReference symbolValue = LayoutUtil.GetValue<CIMSymbolReference>(_cimElements[i], propertyName);
					// A pair where both values are null matches and is skipped; a pair with
					// exactly one null goes on to the checks below.
					if (intialResults != null || symbolValue != null)
					{
						// The cheap name comparison runs before serializing, so elements with
						// different named symbols stop the loop without any XML work.
						if (intialResults?.SymbolName != symbolValue?.SymbolName)
						{
							intialResults = defaultVal;
							break;
						}

						string newXML = symbolValue != null ? XmlUtil.SerializeCartoXObject(symbolValue) : null;
						// A null oldXML here means the first element had no symbol while this one
						// has one, which counts as a mismatch.
						if (oldXML == null || !LayoutStyleUtil.XmlCompare(oldXML, newXML, filter))
						{
							intialResults = defaultVal;
							break;
						}
					}
				}
			}
			catch (Exception)
			{
				intialResults = defaultVal;
			}
			return intialResults;
		}
		/// <summary>
		/// Rebuilds every panel field from the current selection and notifies the bindings, then
		/// lets the base class run its own query last. Nothing is reloaded when there are no
		/// elements.
		/// </summary>
		internal async override System.Threading.Tasks.Task Query()
		{
			if (_elements != null && _elements.Length >= 1)
			{
				// Division values
				_divisionValue = InitialValue<double?>("Division");
				if (_divisionValue != null)
					_divisionValueText = Convert.ToString(_divisionValue);
				// A selection without a common fitting strategy falls back to DivisionSize.
				ScaleBarFittingStrategy fitting = InitialValue("FittingStrategy", ScaleBarFittingStrategy.DivisionSize);
				_fittingStrategyIndex = GetFittingStrategyIndex(fitting);
				// For DivisionSize and ScaleBarWidth the division text shows the localized Auto
				// caption instead of the number read just above.
				if (fitting == ArcGIS.Core.CIM.ScaleBarFittingStrategy.DivisionSize || fitting == ArcGIS.Core.CIM.ScaleBarFittingStrategy.ScaleBarWidth)
				{
					_divisionValueText = Resources.Auto;
				}
				// All of these bindings depend on the fitting strategy or the division value, so
				// they are all refreshed together.
				NotifyPropertyChanged(() => DivisionValue);
				NotifyPropertyChanged(() => DivisionValueText);
				NotifyPropertyChanged(() => DivisionValueEnabled);
				NotifyPropertyChanged(() => IsScaleBarWidthVisible);
				NotifyPropertyChanged(() => DivisionsEnabled);
				NotifyPropertyChanged(() => FittingStrategyIndex);
				NotifyPropertyChanged(() => IsDualScaleBar);

				// Bar width
				_barWidth = InitialValue<double?>("BarWidth");
				NotifyPropertyChanged(() => BarWidth);

				// Divisions
				if (!_deDivisions.IsActive)
				{
					// Divisions is reloaded only when no delayed commit is pending, so a value
					// still being typed is not replaced by the older element value.
					_divisions = InitialValue<int?>("Divisions");
					NotifyPropertyChanged(() => Divisions);
				}

				// Subdivisions
				if (!_deSubdivisions.IsActive)
				{
					_subdivisions = InitialValue<int?>("Subdivisions");
					NotifyPropertyChanged(() => Subdivisions);
				}

				// Number of divisions before zero
				int? showDiv = InitialValue<int?>("DivisionsBeforeZero");
				// The stored count becomes a checkbox state: any positive count (for example 2)
				// shows as checked, 0 as unchecked, and differing counts (null) as indeterminate.
				if (showDiv != null)
					_showDivisionBeforeZero = showDiv > 0;
				else
					_showDivisionBeforeZero = null;
				NotifyPropertyChanged(() => ShowDivisionBeforeZero);

				// Label number format
				int? roundingValue;
				// The cast gives null both when the elements disagree and when the common format
				// is not a numeric one; the else branch then collects whatever fields the elements
				// share. A null _numberFormat also makes CommitNumberFormat edit each element's
				// own format later.
				_numberFormat = InitialValue<CIMNumberFormat>("NumberFormat") as CIMNumericFormat;
				if (_numberFormat != null)
				{
					_roundingOptionIndex = (int)_numberFormat.RoundingOption;
					_padWithZeros = _numberFormat.ZeroPad;
					roundingValue = _numberFormat.RoundingValue;
					_showPlusSign = _numberFormat.ShowPlusSign;
					_showThousandsSeparators = _numberFormat.UseSeparator;
				}
				else
				{
					try // with multi-select, all values have to be equal to set
					{
						CIMNumericFormat numberFormat = LayoutUtil.GetValue<CIMNumericFormat>(_cimElements[0], "NumberFormat");
						// -1 stands for no common rounding option, matching the -1 used by the
						// other index fields.
						_roundingOptionIndex = numberFormat?.RoundingOption == null ? -1 : (int)numberFormat.RoundingOption;
						_padWithZeros = numberFormat?.ZeroPad;
						roundingValue = numberFormat?.RoundingValue;
						_showPlusSign = numberFormat?.ShowPlusSign;
						_showThousandsSeparators = numberFormat?.UseSeparator;
						for (int i = 1; i < _cimElements.Length; ++i)
						{
							CIMNumericFormat format2 = LayoutUtil.GetValue<CIMNumericFormat>(_cimElements[i], "NumberFormat");
							// Two elements without a numeric format agree, so the pair is skipped;
							// the loop keeps looking only while one side has a format.
							if (numberFormat != null || format2 != null) // still looking for value
							{
								// Remove non-common data
								if (format2 == null)
								{
									_roundingOptionIndex = -1;
									_padWithZeros = null;
									roundingValue = null;
									_showPlusSign = null;
									_showThousandsSeparators = null;
									break;
								}
								// Each field is cleared on its own, so fields the elements share
								// survive. Example: both round to 2 but only one pads with zeros,
								// so RoundingValue stays 2 and PadWithZeros becomes null.
								if (_roundingOptionIndex != (int)format2.RoundingOption)
									_roundingOptionIndex = -1;
								if (_padWithZeros != format2.ZeroPad)
									_padWithZeros = null;
								if (roundingValue != format2.RoundingValue)
									roundingValue = null;
								if (_showPlusSign != format2.ShowPlusSign)
									_showPlusSign = null;
								if (_showThousandsSeparators != format2.UseSeparator)
									_showThousandsSeparators = null;
							}
						}
					}
					catch (Exception)
					{
						_roundingOptionIndex = -1;
						_padWithZeros = null;
						roundingValue = null;
						_showPlusSign = null;
						_showThousandsSeparators = null;
					}
				}
				// Rounding value deferred, so don't change if the value has been changed by user
				if (!_deRounding.IsActive)
				{
					_roundingValue = roundingValue;
					NotifyPropertyChanged(() => RoundingValue);
				}
				// Rounding option
				NotifyPropertyChanged(() => RoundingOptionIndex);
				// Pad with zeros
				NotifyPropertyChanged(() => PadWithZeros);
				// Show plus sign for positive values
				NotifyPropertyChanged(() => ShowPlusSign);
				// Show thousands separators
				NotifyPropertyChanged(() => ShowThousandsSeparators);

				// Label first outside
				_displayFirstOutside = InitialValue<bool?>("DisplayFirstOutside");
				NotifyPropertyChanged(() => DisplayFirstOutside);
				NotifyPropertyChanged(() => DisplayFirstOutsideEnabled);
				// Label last outside
				_displayLastOutside = InitialValue<bool?>("DisplayLastOutside");
				NotifyPropertyChanged(() => DisplayLastOutside);
				NotifyPropertyChanged(() => DisplayLastOutsideEnabled);
				// Label fractions
				_useFractionCharacters = InitialValue<bool?>("UseFractionCharacters");
				NotifyPropertyChanged(() => UseFractionCharacters);
				// Label gap
				_labelGap = InitialValue<double?>("LabelGap");
				NotifyPropertyChanged(() => LabelGap);

				// Label symbol
				_labelSymbol = InitialSymbolValue("LabelSymbol");
				NotifyPropertyChanged(() => LabelSymbol);

				// Label frequency
				ScaleBarFrequency? frequency = InitialValue<ScaleBarFrequency?>("LabelFrequency");
				// A label frequency not found in common becomes -1, the value the index properties
				// use for a mixed selection.
				_labelFrequencyIndex = frequency != null ? LabelFrequencyEnums.Index((ScaleBarFrequency)frequency) : -1;
				NotifyPropertyChanged(() => LabelFrequencyIndex);
				// Label position
				ScaleBarVerticalPosition? position = InitialValue<ScaleBarVerticalPosition?>("LabelPosition");
				// A Left position is shown as Above and a Right position as Below before the index
				// is looked up in LabelPositionEnums.
				if (position == ScaleBarVerticalPosition.Left)
					position = ScaleBarVerticalPosition.Above;
				if (position == ScaleBarVerticalPosition.Right)
					position = ScaleBarVerticalPosition.Below;
				_labelPositionIndex = position != null ? LabelPositionEnums.Index((ScaleBarVerticalPosition)position) : -1;
				NotifyPropertyChanged(() => LabelPositionIndex);
				// Label gap enabled
				NotifyPropertyChanged(() => LabelGapEnabled);

				// Mark frequency
				NotifyPropertyChanged(() => MarkFrequencyEnums);
				frequency = InitialValue<ScaleBarFrequency?>("MarkFrequency");
				_markFrequencyIndex = frequency != null ? MarkFrequencyEnums.Index((ScaleBarFrequency)frequency) : -1;
				NotifyPropertyChanged(() => MarkFrequencyIndex);
				// Mark position
				position = InitialValue<ScaleBarVerticalPosition?>("MarkPosition");
				_markPositionIndex = position != null ? MarkPositionEnums.Index((ScaleBarVerticalPosition)position) : -1;
				NotifyPropertyChanged(() => MarkPositionIndex);

				// Division mark height
				_divisionMarkHeight = InitialValue<double?>("DivisionMarkHeight");
				NotifyPropertyChanged(() => DivisionMarkHeight);
				// Division mark symbol
				_divisionMarkSymbol = InitialSymbolValue("DivisionMarkSymbol");
				NotifyPropertyChanged(() => DivisionMarkSymbol);
				// Subdivision mark height
				_subdivisionMarkHeight = InitialValue<double?>("SubdivisionMarkHeight");
				NotifyPropertyChanged(() => SubdivisionMarkHeight);
				// Subdivision mark symbol
				_subdivisionMarkSymbol = InitialSymbolValue("SubdivisionMarkSymbol");
				NotifyPropertyChanged(() => SubdivisionMarkSymbol);
				// Midpoint mark height
				_midpointMarkHeight = InitialValue<double?>("MidpointMarkHeight");
				NotifyPropertyChanged(() => MidpointMarkHeight);
				// Midpoint mark symbol
				_midpointMarkSymbol = InitialSymbolValue("MidpointMarkSymbol");
				NotifyPropertyChanged(() => MidpointMarkSymbol);

				// Bar height
				_barHeight = InitialValue<double?>("BarHeight");
				NotifyPropertyChanged(() => BarHeight);

				// Getting fill symbol 1
				_doubleFillSymbol1 = InitialSymbolValue("FillSymbol1");
				if (IsDualScaleBar)
					_doubleFillSymbol1 = InitialSymbolValue("UpperScaleBar.FillSymbol1");
				NotifyPropertyChanged(() => DoubleFillSymbol1);
				// Getting fill symbol 2
				_doubleFillSymbol2 = InitialSymbolValue("FillSymbol2");
				if (IsDualScaleBar)
					_doubleFillSymbol2 = InitialSymbolValue("UpperScaleBar.FillSymbol2");
				NotifyPropertyChanged(() => DoubleFillSymbol2);
				// Double scale bar style
				DoubleFillScaleBarStyle? style = InitialValue<DoubleFillScaleBarStyle?>("Style");
				if (IsDualScaleBar)
				{
					//Getting the style for the dual scalebar upper/lower proeprty
					style = InitialValue<DoubleFillScaleBarStyle?>("UpperScaleBar.Style");
				}
				_doubleScalebarStyleIndex = style != null ? DoubleFillStyleEnums.Index((DoubleFillScaleBarStyle)style) : -1;
				NotifyPropertyChanged(() => DoubleScalebarStyleIndex);
				// Getting single fill symbol
				_singleFillSymbol = InitialSymbolValue("FillSymbol");
				NotifyPropertyChanged(() => SingleFillSymbol);
				// Getting line symbol
				_lineSymbol = InitialSymbolValue("LineSymbol");
				if (IsDualScaleBar)
				{
					_lineSymbol = InitialSymbolValue("UpperScaleBar.LineSymbol");
				}
				NotifyPropertyChanged(() => LineSymbol);
				// Stepped
				_stepped = InitialValue<bool?>("Stepped");
				NotifyPropertyChanged(() => Stepped);

				//check if the scalebar is CIMScaleBar and AlternatingScaleBar style, CIMScaleBar and DoubleAlternatingScaleBar style or ScaleLine style

				bool AlternatingScaleBar = false;
				bool DoubleAlternatingScaleBar = false;
				bool ScaleLine = false;

				foreach (ArcGIS.Desktop.Layouts.Element element in _elements)
				{
					if (element.CIMElement is CIMDoubleFillScaleBar || (element.CIMElement as CIMDualScaleBar)?.UpperScaleBar is CIMDoubleFillScaleBar)
					{
						DoubleAlternatingScaleBar = true;
					}
					if (element.CIMElement is CIMSingleFillScaleBar || (element.CIMElement as CIMDualScaleBar)?.UpperScaleBar is CIMSingleFillScaleBar)
					{
						AlternatingScaleBar = true;
					}
					if (element.CIMElement is CIMScaleLine || (element.CIMElement as CIMDualScaleBar)?.UpperScaleBar is CIMScaleLine)
					{
						ScaleLine = true;
					}
				}
				AlternatingScaleBarVisibility = AlternatingScaleBar && !DoubleAlternatingScaleBar && !ScaleLine ? Visibility.Visible : Visibility.Collapsed;
				DoubleAlternatingScaleBarVisibility = !AlternatingScaleBar && DoubleAlternatingScaleBar && !ScaleLine ? Visibility.Visible : Visibility.Collapsed;
				ScaleLineVisibility = !AlternatingScaleBar && !DoubleAlternatingScaleBar && ScaleLine ? Visibility.Visible : Visibility.Collapsed;
				// The three visibility properties are plain auto-properties that raise no
				// notification themselves, so these explicit calls are what update the view.
				NotifyPropertyChanged(() => AlternatingScaleBarVisibility);
				NotifyPropertyChanged(() => DoubleAlternatingScaleBarVisibility);
				NotifyPropertyChanged(() => ScaleLineVisibility);
				await base.Query();
			}

		}
		#endregion
		#region scalebar
		/// <summary>
		/// Reads ElementUtil.SelectedElements rather than the panel's own element arrays. A null
		/// array gives false, but an empty array gives true, because All is true over an empty
		/// sequence.
		/// </summary>
		public bool IsDualScaleBar
		{
			get
			{
				ArcGIS.Desktop.Layouts.Element[] elements = ElementUtil.SelectedElements;
				if (elements == null) return false;
				return elements.All(e => { return e.CIMElement is CIMDualScaleBar; });
			}
		}
		#endregion

		#region SIZE
		public double? DivisionValue
		{
			get { return _divisionValue; }
			set
			{
				// The Division property is written only when the value actually changed.
				if (SetProperty(ref _divisionValue, value, () => DivisionValue))
					CommitValue((double)_divisionValue, "Division");
			}
		}

		public string DivisionValueText
		{
			get
			{
				if (FittingStrategy == ArcGIS.Core.CIM.ScaleBarFittingStrategy.DivisionSize)
				{
					return Resources.Auto;
				}
				return _divisionValueText;
			}
			set
			{
				if (value == null || value == Resources.Auto)
				{
					_divisionValue = null;
					return;
				}
				_divisionValueText = value;
				try
				{
					double val = Convert.ToDouble(value);
					DivisionValue = val;
				}
				catch
				{
					// Ignore parsing error
				}
			}
		}
		/// <summary>
		/// Manual entry of the division value is allowed only for strategies other than
		/// DivisionSize, ScaleDifference and ScaleBarWidth.
		/// </summary>
		public bool DivisionValueEnabled
		{
			get
			{
				return FittingStrategy != ArcGIS.Core.CIM.ScaleBarFittingStrategy.DivisionSize && FittingStrategy != ArcGIS.Core.CIM.ScaleBarFittingStrategy.ScaleDifference && FittingStrategy != ArcGIS.Core.CIM.ScaleBarFittingStrategy.ScaleBarWidth;

			}
		}

		public bool IsScaleBarWidthVisible
		{
			get
			{
				return (FittingStrategy == ArcGIS.Core.CIM.ScaleBarFittingStrategy.ScaleBarWidth);
			}
		}

		/// <summary>
		/// The division count is editable except under DivisionCount and ScaleDifference.
		/// </summary>
		public bool DivisionsEnabled
		{
			get
			{
				return FittingStrategy != ArcGIS.Core.CIM.ScaleBarFittingStrategy.DivisionCount && FittingStrategy != ArcGIS.Core.CIM.ScaleBarFittingStrategy.ScaleDifference;
			}
		}

		/// <summary>
		/// Every fitting strategy index in this panel is a position in this shared list, in both
		/// directions.
		/// </summary>
		public EnumList<ScaleBarFittingStrategy> FittingStrategyEnums
		{
			get { return ScaleBarEnumItems._fittingStrategyEnums; }
		}

		private int GetFittingStrategyIndex(ScaleBarFittingStrategy fitting)
		{
			return FittingStrategyEnums.Index(fitting);
		}

		private ScaleBarFittingStrategy GetFittingStrategy(int fittingStrategyIndex)
		{
			return FittingStrategyEnums.Value(fittingStrategyIndex);
		}

		private ScaleBarFittingStrategy GetFittingStrategy(string stringValue)
		{
			return FittingStrategyEnums.Value(stringValue);
		}

		/// <summary>
		/// A changed index commits the strategy, then refreshes the bindings that depend on it;
		/// refreshing DivisionValueText is what makes the Auto caption appear or disappear.
		/// </summary>
		public int FittingStrategyIndex
		{
			get { return _fittingStrategyIndex; }
			set
			{
				if (SetProperty(ref _fittingStrategyIndex, value, () => FittingStrategyIndex))
				{
					CommitValue(FittingStrategy, "FittingStrategy");
					NotifyPropertyChanged(() => DivisionValueText);
					NotifyPropertyChanged(() => DivisionValueEnabled);
					NotifyPropertyChanged(() => DivisionsEnabled);
					NotifyPropertyChanged(() => IsScaleBarWidthVisible);
				}
			}
		}

		private ScaleBarFittingStrategy FittingStrategy
		{
			get { return GetFittingStrategy(_fittingStrategyIndex); }
		}

		public int? Divisions
		{
			get { return _divisions; }
			set
			{
				if (SetProperty(ref _divisions, value, () => Divisions))
				{
					// The commit waits 500 ms. The lambda reads _divisions when it runs, so it
					// writes the value current at that moment, not the one seen when it was
					// scheduled.
					_deDivisions.Execute(500, new Action<object>((obj) =>
					{
						CommitValue((int)_divisions, "Divisions");
					}), null);
				}
			}
		}

		public int? Subdivisions
		{
			get { return _subdivisions; }
			set
			{
				if (SetProperty(ref _subdivisions, value, () => Subdivisions))
				{
					// Debounced the same way as Divisions, and Query likewise skips reloading it
					// while the delay is active.
					_deSubdivisions.Execute(500, new Action<object>((obj) =>
					{
						CommitValue((int)_subdivisions, "Subdivisions");
					}), null);
				}
			}
		}

		public bool? ShowDivisionBeforeZero
		{
			get { return _showDivisionBeforeZero; }
			set
			{
				if (SetProperty(ref _showDivisionBeforeZero, value, () => ShowDivisionBeforeZero))
				{
					// The checkbox is stored as a count: checked writes 1 division before zero and
					// unchecked writes 0.
					CommitValue((bool)_showDivisionBeforeZero ? 1 : 0, "DivisionsBeforeZero");
				}
			}
		}

		#endregion
		#region LabelOptions
		public EnumList<ScaleBarFrequency> LabelFrequencyEnums
		{
			get { return ScaleBarEnumItems._scaleBarFrequencyEnums; }
		}

		public EnumList<ScaleBarVerticalPosition> LabelPositionEnums
		{
			get { return ScaleBarEnumItems._scaleBarVerticalPositionEnums; }
		}

		/// <summary>
		/// Dual scale bars use their own mark frequency list, so the same index can stand for a
		/// different frequency depending on IsDualScaleBar when it is read.
		/// </summary>
		public EnumList<ScaleBarFrequency> MarkFrequencyEnums
		{
			get
			{
				if (IsDualScaleBar)
				{
					return ScaleBarEnumItems._dualScaleBarMarkFrequencyEnums;
				}
				else
					return ScaleBarEnumItems._scaleBarMarkFrequencyEnums;
			}
		}

		public EnumList<ScaleBarVerticalPosition> MarkPositionEnums
		{
			get { return ScaleBarEnumItems._scaleBarMarkVerticalPositionEnums; }
		}
		public EnumList<DoubleFillScaleBarStyle> DoubleFillStyleEnums
		{
			get { return ScaleBarEnumItems._doubleFillScaleBarStyleEnums; }
		}


		#endregion
		#region common

		public int LabelFrequencyIndex
		{
			get { return _labelFrequencyIndex; }
			set
			{
				// The frequency is resolved from the index through LabelFrequencyEnums at commit
				// time.
				if (SetProperty(ref _labelFrequencyIndex, value, () => LabelFrequencyIndex))
				{
					CommitValue(LabelFrequency, "LabelFrequency");
				}
			}
		}

		private ScaleBarFrequency LabelFrequency
		{
			get { return LabelFrequencyEnums.Value(_labelFrequencyIndex); }
		}

		/// <summary>
		/// A -1 index (mixed selection) updates the field but writes nothing. After a real commit,
		/// any position other than End turns off DisplayLastOutside and any position other than
		/// Start turns off DisplayFirstOutside, both through their setters so the change is
		/// committed. Hide leaves both alone. Example: choosing Above clears both flags.
		/// </summary>
		public int LabelPositionIndex
		{
			get { return _labelPositionIndex; }
			set
			{
				if (SetProperty(ref _labelPositionIndex, value, () => LabelPositionIndex) && value >= 0)
				{
					CommitValue(LabelPosition.Value, "LabelPosition");
					NotifyPropertyChanged(() => LabelGapEnabled);

					if (LabelPosition != null)
					{
						if (LabelPosition != ScaleBarVerticalPosition.Hide)
						{
							if (LabelPosition != ScaleBarVerticalPosition.End)
							{
								DisplayLastOutside = false;
							}
							if (LabelPosition != ScaleBarVerticalPosition.Start)
							{
								DisplayFirstOutside = false;
							}
						}
					}
					NotifyPropertyChanged(() => DisplayFirstOutsideEnabled);
					NotifyPropertyChanged(() => DisplayLastOutsideEnabled);
				}
			}
		}

		/// <summary>
		/// Null here stands for a mixed selection, so the comparisons that use it treat mixed as
		/// neither Hide, Start nor End.
		/// </summary>
		private ScaleBarVerticalPosition? LabelPosition
		{
			get { return _labelPositionIndex >= 0 ? LabelPositionEnums.Value(_labelPositionIndex) : (ScaleBarVerticalPosition?)null; }
		}
		/// <summary>
		/// The label gap stays enabled for a mixed selection, because null is not equal to Hide.
		/// </summary>
		public bool LabelGapEnabled
		{
			get { return LabelPosition != ScaleBarVerticalPosition.Hide; }
		}
		public int RoundingOptionIndex
		{
			get { return _roundingOptionIndex; }
			set
			{
				if (SetProperty(ref _roundingOptionIndex, value, () => RoundingOptionIndex))
				{
					// The index is cast straight to esriRoundingOptionEnum, so the list positions
					// must follow that enum's numbering.
					CommitNumberFormat(f => f.RoundingOption = (esriRoundingOptionEnum)_roundingOptionIndex);
				}
			}
		}
		public int? RoundingValue
		{
			get { return _roundingValue; }
			set
			{
				if (SetProperty(ref _roundingValue, value, () => RoundingValue))
				{
					// The value is written to the elements only after the 500 ms delay. Query
					// skips reloading it until then.
					_deRounding.Execute(500, new Action<object>((obj) =>
					{
						// Reads _roundingValue when the delay ends, so only the value current at
						// that moment is written.
						CommitNumberFormat(f => f.RoundingValue = (int)_roundingValue);
					}), null);
				}
			}
		}

		public bool? UseFractionCharacters
		{
			get { return _useFractionCharacters; }
			set
			{
				if (SetProperty(ref _useFractionCharacters, value, () => UseFractionCharacters))
				{
					// Written as a plain element property through CommitValue, not as part of the
					// number format.
					CommitValue((bool)_useFractionCharacters, "UseFractionCharacters");
				}
			}
		}
		public bool? ShowThousandsSeparators
		{
			get { return _showThousandsSeparators; }
			set
			{
				// This setter edits each element's own NumberFormat in a loop on the calling
				// thread and then commits once, instead of going through CommitNumberFormat.
				if (SetProperty(ref _showThousandsSeparators, value, () => ShowThousandsSeparators))
				{
					// Value assigned by loop
					foreach (CIMElement element in _cimElements)
					{
						CIMNumericFormat format = LayoutUtil.GetValue<CIMNumberFormat>(element, "NumberFormat") as CIMNumericFormat;
						format.UseSeparator = (bool)_showThousandsSeparators;
						LayoutUtil.SetValue<CIMNumberFormat>(element, "NumberFormat", format);
					}
					CommitProperty();
				}
			}
		}

		public bool? PadWithZeros
		{
			get { return _padWithZeros; }
			set
			{
				// Follows the same per-element loop as ShowThousandsSeparators, writing ZeroPad on
				// each element's format before one commit.
				if (SetProperty(ref _padWithZeros, value, () => PadWithZeros))
				{
					// Value assigned by loop
					foreach (CIMElement element in _cimElements)
					{
						CIMNumericFormat format = LayoutUtil.GetValue<CIMNumberFormat>(element, "NumberFormat") as CIMNumericFormat;
						format.ZeroPad = (bool)_padWithZeros;
						LayoutUtil.SetValue<CIMNumberFormat>(element, "NumberFormat", format);
					}
					CommitProperty();
				}
			}
		}

		public bool? ShowPlusSign
		{
			get { return _showPlusSign; }
			set
			{
				if (SetProperty(ref _showPlusSign, value, () => ShowPlusSign))
				{
					// Goes through CommitNumberFormat, so it edits the shared format when the
					// selection agreed and each element's own format when it did not.
					CommitNumberFormat(f => f.ShowPlusSign = (bool)_showPlusSign);
				}
			}
		}

		public bool? DisplayFirstOutside
		{
			get { return _displayFirstOutside; }
			set
			{
				// LabelPositionIndex can also set this property to false, and that change is
				// committed the same way.
				if (SetProperty(ref _displayFirstOutside, value, () => DisplayFirstOutside))
				{
					CommitValue((bool)_displayFirstOutside, "DisplayFirstOutside");
				}
			}
		}

		public bool? DisplayLastOutside
		{
			get { return _displayLastOutside; }
			set
			{
				if (SetProperty(ref _displayLastOutside, value, () => DisplayLastOutside))
				{
					CommitValue((bool)_displayLastOutside, "DisplayLastOutside");
				}
			}
		}

		public double? LabelGap
		{
			get { return _labelGap; }
			set
			{
				if (SetProperty(ref _labelGap, value, () => LabelGap))
				{
					// The label gap is written for every selected element, whatever the label
					// position.
					CommitValue((double)_labelGap, "LabelGap");
				}
			}
		}

		public CIMSymbolReference LabelSymbol
		{
			get { return _labelSymbol; }
			set
			{
				// The new symbol reference replaces LabelSymbol on every selected element through
				// CommitValue.
				if (SetProperty(ref _labelSymbol, value, () => LabelSymbol))
				{
					CommitValue(_labelSymbol, "LabelSymbol");
				}
			}
		}

		#endregion

		#region MarkOptions

		public int MarkFrequencyIndex
		{
			get { return _markFrequencyIndex; }
			set
			{
				// After the frequency is committed, the midpoint, division and subdivision enabled
				// states are refreshed because each one is derived from MarkFrequency.
				if (SetProperty(ref _markFrequencyIndex, value, () => MarkFrequencyIndex))
				{
					CommitValue(MarkFrequency, "MarkFrequency");
					NotifyPropertyChanged(() => MidpointEnabled);
					NotifyPropertyChanged(() => DivisionPropsEnabled);
					NotifyPropertyChanged(() => SubdivisionPropsEnabled);
				}
			}
		}

		private ScaleBarFrequency MarkFrequency
		{
			// Resolved through whichever mark frequency list IsDualScaleBar selects when it is
			// read.
			get { return MarkFrequencyEnums.Value(_markFrequencyIndex); }
		}

		public int MarkPositionIndex
		{
			get { return _markPositionIndex; }
			set
			{
				if (SetProperty(ref _markPositionIndex, value, () => MarkPositionIndex))
				{
					// MarkPosition is not nullable, so this commit always proceeds, including for
					// a -1 index.
					CommitValue(MarkPosition, "MarkPosition");
				}
			}
		}

		private ScaleBarVerticalPosition MarkPosition
		{
			get { return MarkPositionEnums.Value(_markPositionIndex); }
		}

		public double? DivisionMarkHeight
		{
			get { return _divisionMarkHeight; }
			set
			{
				if (SetProperty(ref _divisionMarkHeight, value, () => DivisionMarkHeight))
				{
					// Each mark height property commits its own element property when changed.
					CommitValue((double)_divisionMarkHeight, "DivisionMarkHeight");
				}
			}
		}
		public CIMSymbolReference DivisionMarkSymbol
		{
			get { return _divisionMarkSymbol; }
			set
			{
				if (SetProperty(ref _divisionMarkSymbol, value, () => DivisionMarkSymbol))
				{
					CommitValue(_divisionMarkSymbol, "DivisionMarkSymbol");
				}
			}
		}

		public double? SubdivisionMarkHeight
		{
			get { return _subdivisionMarkHeight; }
			set
			{
				if (SetProperty(ref _subdivisionMarkHeight, value, () => SubdivisionMarkHeight))
				{
					CommitValue((double)_subdivisionMarkHeight, "SubdivisionMarkHeight");
				}
			}
		}

		public CIMSymbolReference SubdivisionMarkSymbol
		{
			get { return _subdivisionMarkSymbol; }
			set
			{
				if (SetProperty(ref _subdivisionMarkSymbol, value, () => SubdivisionMarkSymbol))
				{
					CommitValue(_subdivisionMarkSymbol, "SubdivisionMarkSymbol");
				}
			}
		}

		public double? MidpointMarkHeight
		{
			get { return _midpointMarkHeight; }
			set
			{
				if (SetProperty(ref _midpointMarkHeight, value, () => MidpointMarkHeight))
				{
					CommitValue((double)_midpointMarkHeight, "MidpointMarkHeight");
				}
			}
		}

		public CIMSymbolReference MidpointMarkSymbol
		{
			get { return _midpointMarkSymbol; }
			set
			{
				if (SetProperty(ref _midpointMarkSymbol, value, () => MidpointMarkSymbol))
				{
					CommitValue(_midpointMarkSymbol, "MidpointMarkSymbol");
				}
			}
		}

		#endregion

		#region Options


		/// <summary>
		/// Stepped sets this to 0 when it is turned off, and that change is committed through this
		/// setter as well.
		/// </summary>
		public double? BarHeight
		{
			get { return _barHeight; }
			set
			{
				if (SetProperty(ref _barHeight, value, () => BarHeight))
				{
					CommitValue((double)_barHeight, "BarHeight");
				}
			}
		}
		public double? BarWidth
		{
			get { return _barWidth; }
			set
			{
				if (SetProperty(ref _barWidth, value, () => BarWidth))
				{
					CommitValue((double)_barWidth, "BarWidth");
				}
			}
		}

		/// <summary>
		/// Outside placement of the first label needs the position to be Hide or Start, and a label
		/// frequency that is neither EndsOnly nor Hide.
		/// </summary>
		public bool DisplayFirstOutsideEnabled
		{
			get
			{
				return (LabelPosition == ScaleBarVerticalPosition.Hide || LabelPosition == ScaleBarVerticalPosition.Start) && LabelFrequency != ScaleBarFrequency.EndsOnly && LabelFrequency != ScaleBarFrequency.Hide;
			}
		}

		/// <summary>
		/// Mirrors DisplayFirstOutsideEnabled, with End in place of Start.
		/// </summary>
		public bool DisplayLastOutsideEnabled
		{
			get
			{
				return (LabelPosition == ScaleBarVerticalPosition.Hide || LabelPosition == ScaleBarVerticalPosition.End) && LabelFrequency != ScaleBarFrequency.EndsOnly && LabelFrequency != ScaleBarFrequency.Hide;
			}
		}

		/// <summary>
		/// Midpoint settings apply only to the two frequencies that include midpoints.
		/// </summary>
		public bool MidpointEnabled
		{
			get { return MarkFrequency == ScaleBarFrequency.DivisionsMidpoints || MarkFrequency == ScaleBarFrequency.DivisionsSubdivisionsMidpoints; }
		}

		/// <summary>
		/// Division mark settings stay enabled for every frequency except Hide.
		/// </summary>
		public bool DivisionPropsEnabled
		{
			get { return MarkFrequency != ScaleBarFrequency.Hide; }
		}

		/// <summary>
		/// Subdivision settings are enabled for the three frequencies that include subdivisions.
		/// </summary>
		public bool SubdivisionPropsEnabled
		{
			get
			{
				return MarkFrequency == ScaleBarFrequency.SubdivisionsOnly || MarkFrequency == ScaleBarFrequency.DivisionsSubdivisions ||
					   MarkFrequency == ScaleBarFrequency.DivisionsSubdivisionsMidpoints;
			}
		}

		/// <summary>
		/// For dual scale bars the symbol is written to both the upper and the lower bar, so both
		/// halves match. Query only reads the upper bar's value.
		/// </summary>
		public CIMSymbolReference DoubleFillSymbol1
		{
			get { return _doubleFillSymbol1; }
			set
			{
				if (SetProperty(ref _doubleFillSymbol1, value, () => DoubleFillSymbol1))
				{
					if (IsDualScaleBar)
						CommitValue(_doubleFillSymbol1, new[] { "UpperScaleBar.FillSymbol1", "LowerScaleBar.FillSymbol1", });
					else
						CommitValue(_doubleFillSymbol1, "FillSymbol1");
				}
			}
		}

		public CIMSymbolReference DoubleFillSymbol2
		{
			get { return _doubleFillSymbol2; }
			set
			{
				if (SetProperty(ref _doubleFillSymbol2, value, () => DoubleFillSymbol2))
				{
					if (IsDualScaleBar)
						CommitValue(_doubleFillSymbol2, new[] { "UpperScaleBar.FillSymbol2", "LowerScaleBar.FillSymbol2", });
					else
						CommitValue(_doubleFillSymbol2, "FillSymbol2");
				}
			}
		}

		/// <summary>
		/// The style is written to both halves of a dual scale bar, in the same way as the fill
		/// symbols.
		/// </summary>
		public int DoubleScalebarStyleIndex
		{
			get { return _doubleScalebarStyleIndex; }
			set
			{
				if (SetProperty(ref _doubleScalebarStyleIndex, value, () => DoubleScalebarStyleIndex))
				{
					if (IsDualScaleBar)
						CommitValue(DoubleScalebarStyle, new[] { "UpperScaleBar.Style", "LowerScaleBar.Style", });
					else
						CommitValue(DoubleScalebarStyle, "Style");
				}
			}
		}

		private DoubleFillScaleBarStyle DoubleScalebarStyle
		{
			get { return DoubleFillStyleEnums.Value(_doubleScalebarStyleIndex); }
		}


		public CIMSymbolReference SingleFillSymbol
		{
			get { return _singleFillSymbol; }
			set
			{
				if (SetProperty(ref _singleFillSymbol, value, () => SingleFillSymbol))
				{
					CommitValue(_singleFillSymbol, "FillSymbol");
				}
			}
		}

		public CIMSymbolReference LineSymbol
		{
			get { return _lineSymbol; }
			set
			{
				if (SetProperty(ref _lineSymbol, value, () => LineSymbol))
				{
					if (IsDualScaleBar)
						CommitValue(_lineSymbol, new[] { "UpperScaleBar.LineSymbol", "LowerScaleBar.LineSymbol", });
					else
						CommitValue(_lineSymbol, "LineSymbol");
				}
			}
		}

		/// <summary>
		/// Turning stepping off also sets BarHeight to 0, which goes through its setter and commits
		/// a second change; turning it on leaves the height as it was.
		/// </summary>
		public bool? Stepped
		{
			get { return _stepped; }
			set
			{
				if (SetProperty(ref _stepped, value, () => Stepped))
				{
					CommitValue((bool)_stepped, "Stepped");

					if (_stepped != null)
					{
						if (_stepped == false)
						{
							BarHeight = 0;
						}
					}
				}
			}
		}

		/// <summary>
		/// Set only by Query, which raises their change notifications explicitly.
		/// </summary>
		public System.Windows.Visibility AlternatingScaleBarVisibility { get; set; }

		public System.Windows.Visibility DoubleAlternatingScaleBarVisibility { get; set; }

		public System.Windows.Visibility ScaleLineVisibility { get; set; }
		#endregion

		#region Commit to Active Element

		/// <summary>
		/// Fire-and-forget: the caller returns before the write is done. The null check stops only
		/// reference or nullable values; for a non-nullable value type, such as an enum, value ==
		/// null is always false. WriteValue and CommitAsync both run inside QueuedTask.Run, in that
		/// order.
		/// </summary>
		internal async void CommitValue<T>(T value, string propName)
		{
			if (value == null)
				return;

			await QueuedTask.Run(async () =>
			{
				WriteValue(propName, value);
				await CommitAsync(Resources.OperationUpdateScaleBars, false);
			});
		}
		/// <summary>
		/// Writes the same value to every listed path before a single CommitAsync, so the upper and
		/// lower bars of a dual scale bar change in one commit.
		/// </summary>
		internal async void CommitValue<T>(T value, string[] propName)
		{
			if (value == null)
				return;

			await QueuedTask.Run(async () =>
			{
				for (int i = 0; i < propName.Length; ++i)
					WriteValue(propName[i], value);
				await CommitAsync(Resources.OperationUpdateScaleBars, false);
			});
		}
		/// <summary>
		/// Commits edits already made to the CIM elements, without writing any value first.
		/// </summary>
		private async void CommitProperty()
		{
			await CommitAsync(Resources.OperationUpdateScaleBars, false);
		}

		/// <summary>
		/// When Query found one common numeric format, the change is applied to that shared object
		/// and written to every element as a whole. Otherwise each element's own format is edited,
		/// elements without a numeric format are skipped, and one commit follows. Example: elements
		/// rounding to 2 and 3 keep those values when only ShowPlusSign is toggled.
		/// </summary>
		private void CommitNumberFormat(Action<CIMNumericFormat> apply)
		{
			if (_numberFormat != null)
			{
				apply(_numberFormat);
				CommitValue(_numberFormat, "NumberFormat");
				return;
			}
			foreach (CIMElement element in _cimElements)
			{
				CIMNumericFormat format = LayoutUtil.GetValue<CIMNumberFormat>(element, "NumberFormat") as CIMNumericFormat;
				if (format == null)
					continue;
				apply(format);
				LayoutUtil.SetValue<CIMNumberFormat>(element, "NumberFormat", format);
			}
			CommitProperty();
		}

		#endregion

		#region Private Data

		/// <summary>
		/// Nullable fields hold null when the selected elements disagree on a value, which the view
		/// shows as mixed or indeterminate.
		/// </summary>
		private double? _divisionValue;
		private int? _divisions;
		private int? _subdivisions;
		private bool? _showDivisionBeforeZero;
		private int _labelFrequencyIndex;
		private int _labelPositionIndex;
		private int _roundingOptionIndex;
		private CIMSymbolReference _labelSymbol;
		private int _markFrequencyIndex;
		private int _markPositionIndex;
		private double? _divisionMarkHeight;
		private CIMSymbolReference _divisionMarkSymbol;
		private double? _subdivisionMarkHeight;
		private CIMSymbolReference _subdivisionMarkSymbol;
		private double? _midpointMarkHeight;
		private CIMSymbolReference _midpointMarkSymbol;
		private double? _barHeight;
		private double? _barWidth;
		private CIMSymbolReference _doubleFillSymbol1;
		private CIMSymbolReference _doubleFillSymbol2;
		private int _doubleScalebarStyleIndex;
		private CIMSymbolReference _singleFillSymbol;
		private CIMSymbolReference _lineSymbol;

		private string _divisionValueText = "";
		/// <summary>
		/// Starts at -1, the same value the other index fields use when there is no common value.
		/// </summary>
		private int _fittingStrategyIndex = -1;

		/// <summary>
		/// Debouncers for the two count fields; while one is active, Query leaves its field as the
		/// user set it.
		/// </summary>
		private DelayedExecute _deDivisions = new DelayedExecute();
		private DelayedExecute _deSubdivisions = new DelayedExecute();

		/// <summary>
		/// Replaced on every Query, and becomes null when the selection has no common numeric
		/// format.
		/// </summary>
		private CIMNumericFormat _numberFormat = new CIMNumericFormat();
		private DelayedExecute _deRounding = new DelayedExecute();

		/// <summary>
		/// These defaults apply only until Query loads real values from the selection.
		/// </summary>
		private int? _roundingValue = 0;
		private bool? _useFractionCharacters = false;
		private bool? _showThousandsSeparators = false;
		private bool? _padWithZeros = false;
		private bool? _showPlusSign = false;
		private bool? _displayFirstOutside = false;
		private bool? _displayLastOutside = false;
		private double? _labelGap = 0.0;
		private bool? _stepped = false;

		#endregion
	}
}
