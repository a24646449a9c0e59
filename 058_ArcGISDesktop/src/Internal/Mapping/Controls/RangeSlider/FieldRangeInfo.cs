/*
 * Holds the state behind one range-slider entry tied to a layer field. It wraps a CIMLayerRange:
 * name, layer URI, exclusion flag and current min/max are read and written straight through to it.
 * Field names, data extent, step settings and an alias expression live in local fields. Setters
 * raise property-changed notifications for bound views. The pass-through properties act on
 * whatever LayerRange holds at call time, yet replacing LayerRange announces only LayerRange
 * itself.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
	public class FieldRangeInfo : PropertyChangedBase
	{
		/// <summary>
		/// Pass-through properties dereference this without a null check, so it must stay non-null.
		/// </summary>
		private CIMLayerRange _layerRange = new CIMLayerRange();
		private string _fieldName = string.Empty;
		private string _endFieldName = string.Empty;
		private double _extentMin = double.NaN;
		private double _extentMax = double.NaN;
		private bool _extentMinMaxSet;
		private bool _isActiveRange;
		private CIMExpressionInfo _aliasExpression = new CIMExpressionInfo { Title = RangeViewRes.RangeNameNone, Expression = string.Empty };
		private bool _irregularStep;
		/// <summary>
		/// Null by default; the setter stores the caller's array reference as given.
		/// </summary>
		private double[] _stepUniqueValues;

		public FieldRangeInfo() { }

		public CIMLayerRange LayerRange {
			get { return this._layerRange; }
			set {
				SetProperty(ref this._layerRange, value, () => LayerRange);
			}
		}

		public string RangeName {
			get { return this.LayerRange.RangeName; }
			set {
				this.LayerRange.RangeName = value;
				NotifyPropertyChanged(() => RangeName);
			}
		}

		public string LayerURI {
			get { return this.LayerRange.LayerURI; }
			set {
				this.LayerRange.LayerURI = value;
				NotifyPropertyChanged(() => LayerURI);
			}
		}

		public bool IsExclusion {
			get { return this.LayerRange.IsExclusion; }
			set {
				this.LayerRange.IsExclusion = value;
				NotifyPropertyChanged(() => IsExclusion);
			}
		}


		/// <summary>
		/// A missing CurrentRange reads as NaN. Setting NaN while it is missing does nothing, so
		/// clearing never creates an empty range. Otherwise a new CIMRange starts with both ends
		/// NaN. For example, setting 5 on a layer with no range gives Min 5 and Max NaN.
		/// </summary>
		public double RangeMin {
			get { return this.LayerRange.CurrentRange == null ? double.NaN : this.LayerRange.CurrentRange.Min; }
			set {
				if (this.LayerRange.CurrentRange == null)
				{
					if (double.IsNaN(value))
						return;

					this.LayerRange.CurrentRange = new CIMRange();
					this.LayerRange.CurrentRange.Min = double.NaN;
					this.LayerRange.CurrentRange.Max = double.NaN;
				}

				this.LayerRange.CurrentRange.Min = value;
				NotifyPropertyChanged(() => RangeMin);
			}
		}

		/// <summary>
		/// Mirrors RangeMin: NaN on a missing range is ignored, and a created range keeps Min as
		/// NaN until it is assigned.
		/// </summary>
		public double RangeMax {
			get { return this.LayerRange.CurrentRange == null ? double.NaN : this.LayerRange.CurrentRange.Max; }
			set {
				if (this.LayerRange.CurrentRange == null)
				{
					if (double.IsNaN(value))
						return;

					this.LayerRange.CurrentRange = new CIMRange();
					this.LayerRange.CurrentRange.Min = double.NaN;
					this.LayerRange.CurrentRange.Max = double.NaN;
				}

				this.LayerRange.CurrentRange.Max = value;
				NotifyPropertyChanged(() => RangeMax);
			}
		}

		public string FieldName {
			get { return this._fieldName; }
			set {
				SetProperty(ref this._fieldName, value, () => FieldName);
			}
		}
		
		public string EndFieldName
		{
			get { return this._endFieldName; }
			set
			{
				SetProperty(ref this._endFieldName, value, () => EndFieldName);
			}
		}
		public double ExtentMin 
		{ 
			get { return this._extentMin; } 
			set 
			{ 
				SetProperty(ref this._extentMin, value, () => ExtentMin);

				// The flag latches true the first time both extents are numbers with min strictly
				// below max, and nothing here clears it. Setting Min 0 then Max 10 latches on the
				// second call. Setting Max 10 then Min 10 never latches.
				if (!this.ExtentMinMaxSet && !double.IsNaN(this._extentMin) && !double.IsNaN(this._extentMax) && this._extentMin < this._extentMax)
					this.ExtentMinMaxSet = true;
			} 
		}

		public double ExtentMax { 
			get { return this._extentMax; }
			set { 
				SetProperty(ref this._extentMax, value, () => ExtentMax);

				if (!this.ExtentMinMaxSet && !double.IsNaN(this._extentMin) && !double.IsNaN(this._extentMax) && this._extentMin < this._extentMax)
					this.ExtentMinMaxSet = true;
			} 
		}

		public bool ExtentMinMaxSet {
			get { return this._extentMinMaxSet; }
			set {
				SetProperty(ref this._extentMinMaxSet, value, () => ExtentMinMaxSet);
			} 
		}

		public bool IsActiveRange {
			get { return this._isActiveRange; }
			set {
				SetProperty(ref this._isActiveRange, value, () => IsActiveRange);
			}
		}

		public CIMExpressionInfo AliasExpression {
			// A non-blank EndFieldName hides the stored alias behind a fresh "none" expression.
			// The stored value survives and reappears once EndFieldName is blank.
			get { return string.IsNullOrWhiteSpace(this.EndFieldName) ? this._aliasExpression : new CIMExpressionInfo{ Title = RangeViewRes.RangeNameNone, Expression = string.Empty }; }
			set { 
				// Null is ignored, so the stored alias is never null.
				if (value != null) 
					SetProperty(ref this._aliasExpression, value, () => AliasExpression); 
			}
		}

		public bool IrregularStep {
			get { return this._irregularStep; }
			set {
				SetProperty(ref this._irregularStep, value, () => IrregularStep);
			}
		}

		public double[] StepUniqueValues
        {
			get { return this._stepUniqueValues; }
			set
			{
				SetProperty(ref this._stepUniqueValues, value, () => StepUniqueValues);
			}
		}
	}
}
