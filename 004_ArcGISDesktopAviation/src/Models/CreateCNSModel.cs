/*
 * Bindable form model for CNS parameters that mirrors each edited value into the CNSInfo held in
 * CNSMeasurement. Every setter calls SetProperty, and only when that reports a real change does it
 * copy the value to the matching CNSInfo member; numeric setters also skip null. As a result,
 * setting a property to its current value changes nothing in CNSMeasurement. Clearing a numeric
 * field to null also leaves the last non-null value there, so the bound field and CNSMeasurement
 * can disagree.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;

namespace ArcGIS.Desktop.Aviation.Models
{
    public class CreateCNSModel : PropertyChangedBase
    {
        private string _specification; private string _classification;
        private CNSInfo _cnsMeasurement;

        /// <summary>
        /// Nullable so a bound input can be empty; none of these is written to CNSMeasurement while
        /// null.
        /// </summary>
        private double? _firstCylinderRadius, _coneRadius, _coneAngle, _secondCylinderRadius, _secondCylinderHeight
                        , _AValue, _bValue, _hDirectionalValue, _RValue, _DValue, _HDirectionalValue, _LValue, _PhiValue;

        /// <summary>
        /// Starting at 0 makes the constructors' DegreeInput = 0 assignment a non-change, so
        /// SetProperty returns false and CNSMeasurement is not touched for it.
        /// </summary>
        private double? _degreeInput= 0;

        /// <summary>
        /// Whatever CNSInfo is assigned here becomes the target of all later write-throughs;
        /// assigning a new one does not copy the current property values into it.
        /// </summary>
        internal CNSInfo CNSMeasurement { get => _cnsMeasurement; set => _cnsMeasurement = value; }

        public CreateCNSModel() { DegreeInput = 0; }

        /// <summary>
        /// Only specification, classification and degreeInput are applied, in that order; the
        /// default empty specification still differs from the initial null field, so it counts as a
        /// change and is written to CNSMeasurement.
        /// </summary>
        public CreateCNSModel(string specification = "",
                              string classification = "",
                              string outPath = "",
                              string threholdPath = "", string degreeInputSource = "", double? degreeInput= 0)
        {
            this.Specification = specification;
            this.Classification = classification;
            this.DegreeInput = degreeInput;
        }


        public string Specification
        {
            get
            {
                return _specification;
            }
            set
            {
                // The write-through runs only when SetProperty reports the value changed, so
                // reassigning the same string leaves CNSMeasurement.Specification as it is.
                if (SetProperty(ref _specification, value, () => Specification))
                {
                    _cnsMeasurement.Specification = _specification;
                }

            }
        }

        public string Classification
        {
            get
            {
                return _classification;
            }
            set
            {
                if (SetProperty(ref _classification, value, () => Classification))
                {
                    _cnsMeasurement.Classification = _classification;
                }

            }
        }

        /// <summary>
        /// Same change-then-copy rule as the string properties, plus the null check described
        /// inside the setter.
        /// </summary>
        public double? FirstCylinderRadius
        {
            get
            {
                return _firstCylinderRadius;
            }
            set
            {
                if (SetProperty(ref _firstCylinderRadius, value, () => FirstCylinderRadius) && _firstCylinderRadius.HasValue)
                {
                    // CNSMeasurement takes a plain double, so a changed non-null value is copied
                    // with .Value. The same pattern repeats in every numeric setter below.
                    _cnsMeasurement.FirstCylinderRadius = _firstCylinderRadius.Value;
                }

            }
        }

        public double? ConeRadius
        {
            get
            {
                return _coneRadius;
            }
            set
            {
                if (SetProperty(ref _coneRadius, value, () => ConeRadius) && _coneRadius.HasValue)
                {
                    _cnsMeasurement.ConeRadius = _coneRadius.Value;
                }

            }
        }

        public double? ConeAngle
        {
            get
            {
                return _coneAngle;
            }
            set
            {
                if (SetProperty(ref _coneAngle, value, () => ConeAngle) && _coneAngle.HasValue)
                {
                    _cnsMeasurement.ConeAngle = _coneAngle.Value;
                }

            }
        }



        public double? SecondCylinderRadius
        {
            get
            {
                return _secondCylinderRadius;
            }
            set
            {
                if (SetProperty(ref _secondCylinderRadius, value, () => SecondCylinderRadius) && _secondCylinderRadius.HasValue)
                {
                    _cnsMeasurement.SecondCylinderRadius = _secondCylinderRadius.Value;
                }

            }
        }


        public double? SecondCylinderHeight
        {
            get
            {
                return _secondCylinderHeight;
            }
            set
            {
                if (SetProperty(ref _secondCylinderHeight, value, () => SecondCylinderHeight) && _secondCylinderHeight.HasValue)
                {
                    _cnsMeasurement.SecondCylinderHeight = _secondCylinderHeight.Value;
                }

            }
        }
        #region Collimation

        public double? AValue
        {
            get
            {
                return _AValue;
            }
            set
            {
                if (SetProperty(ref _AValue, value, () => AValue) && _AValue.HasValue)
                {
                    _cnsMeasurement.A = _AValue.Value;
                }

            }
        }
        /// <summary>
        /// Writes to the lowercase member b of CNSInfo.
        /// </summary>
        public double? bValue
        {
            get
            {
                return _bValue;
            }
            set
            {
                if (SetProperty(ref _bValue, value, () => bValue) && _bValue.HasValue)
                {
                    _cnsMeasurement.b = _bValue.Value;
                }

            }
        }

        /// <summary>
        /// Lowercase h: this maps to CNSInfo.hDirectional and is distinct from HDirectionalValue
        /// further down, which maps to HDirectional.
        /// </summary>
        public double? hDirectionalValue
        {
            get
            {
                return _hDirectionalValue;
            }
            set
            {
                if (SetProperty(ref _hDirectionalValue, value, () => hDirectionalValue) && _hDirectionalValue.HasValue)
                {
                    _cnsMeasurement.hDirectional = _hDirectionalValue.Value;
                }

            }
        }
        #endregion
        #region Transitional

        /// <summary>
        /// Writes to the lowercase member r of CNSInfo, unlike DValue and LValue, which write
        /// uppercase members.
        /// </summary>
        public double? RValue
        {
            get
            {
                return _RValue;
            }
            set
            {
                if (SetProperty(ref _RValue, value, () => RValue) && _RValue.HasValue)
                {
                    _cnsMeasurement.r = _RValue.Value;
                }

            }
        }
      
        public double? DValue
        {
            get
            {
                return _DValue;
            }
            set
            {
                if (SetProperty(ref _DValue, value, () => DValue) && _DValue.HasValue)
                {
                    _cnsMeasurement.D = _DValue.Value;
                }

            }
        }
     
        /// <summary>
        /// Uppercase H: maps to CNSInfo.HDirectional, not to the hDirectional used by
        /// hDirectionalValue.
        /// </summary>
        public double? HDirectionalValue
        {
            get
            {
                return _HDirectionalValue;
            }
            set
            {
                if (SetProperty(ref _HDirectionalValue, value, () => HDirectionalValue) && _HDirectionalValue.HasValue)
                {
                    _cnsMeasurement.HDirectional = _HDirectionalValue.Value;
                }

            }
        }
      
        public double? LValue
        {
            get
            {
                return _LValue;
            }
            set
            {
                if (SetProperty(ref _LValue, value, () => LValue) && _LValue.HasValue)
                {
                    _cnsMeasurement.L = _LValue.Value;
                }

            }
        }
      
        public double? PhiValue
        {
            get
            {
                return _PhiValue;
            }
            set
            {
                if (SetProperty(ref _PhiValue, value, () => PhiValue) && _PhiValue.HasValue)
                {
                    _cnsMeasurement.Phi = _PhiValue.Value;
                }

            }
        }
        /// <summary>
        /// Defaults to 0; setting it to null leaves CNSMeasurement.DegreeInput at its last value.
        /// </summary>
        public double? DegreeInput
        {
            get
            {
                return _degreeInput;
            }
            set
            {
                if (SetProperty(ref _degreeInput, value, () => DegreeInput) && _degreeInput.HasValue)
                {
                    _cnsMeasurement.DegreeInput = _degreeInput.Value;
                }

            }
        }
        #endregion 
    }
}
