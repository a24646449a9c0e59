/*
 * Edits a vertical coordinate system as linear-unit, direction, vertical-shift and datum-type
 * sub-fields under the inherited name row. Initialize queries the spatial reference service for
 * the source system, or a default when neither a code nor WKT is given, and assigns each
 * sub-field's defaults from it. A datum-type change either raises FieldListDirty or recomputes
 * CanSaveCS. GetCoordinateSystem writes the edited values into a fresh default vertical system on
 * the QueuedTask and returns its name and WKT.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;using System.Collections.ObjectModel;using ArcGIS.Desktop.Internal.Core.CoordinateSystem;using ArcGIS.Desktop.Framework.Threading.Tasks;using System.ComponentModel;using System.Diagnostics;using System.IO;using ArcGIS.Core.Data;using ArcGIS.Core.Geometry;using ArcGIS.Desktop.Framework;using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.DesktopService;using DTExtensions;using CoordinateSystemUtil = ArcGIS.Desktop.Internal.DesktopService.CoordinateSystemUtil;
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{

    /// <summary>
    /// Defines all the elements needed to define a Predefined Projection data row with property values and methods
    /// </summary>
    internal class CSFieldVCS : CSFieldCoordinateSystem
    {

        #region Variable declarations
        private bool _isDisposed = false;
		private CSFieldLinearUnit _linearUnit;
		private CSFieldDirection _direction;
		private CSFieldDouble _verticalShift;
		private CSFieldDatumType _datumType;
		#endregion Variable declarations

		#region Main Code
		// Destructor
		~CSFieldVCS()
		{
			// true marks the finalizer path.
			Dispose( true );
		}		// IDisposable 
		public override void Dispose( Boolean garbageCollector )
		{
			if (_isDisposed)
				return;

			// Only the datum-type field is disposed here, and it receives the same flag.
			_datumType?.Dispose( garbageCollector );

			_isDisposed = true;
		}

		#endregion Main Code

		#region Properties
        // Property - LinearUnit
        public CSFieldLinearUnit LinearUnit
        {
            get { return _linearUnit; }
            set
            {
                SetProperty(ref _linearUnit, value, () => LinearUnit);
            }
        }

        #endregion Properties

        #region Methods

        protected override void Validate()
        {
            // Savable only when the name is valid and the datum type reports valid; a null datum
            // field gives false.
            CanSaveCS = Name?.IsValid() == true && _datumType?.IsValid == true;

        }

        public override void Initialize(String projectionName, int factoryCode, string srcWKT, CSFieldPreferences prefs)
		{
			// The base creates the name row, which Validate and GetCoordinateSystem read.
			base.Initialize(projectionName, factoryCode, srcWKT, prefs);

			_linearUnit = new CSFieldLinearUnit()
			{
				  Label = CoordinateSystemRes.CS_LinearUnit,
			};

          _direction = new CSFieldDirection()
			{
				  Label = CoordinateSystemRes.CS_Direction,
			};

          // Holds a plain number, so unlike the other sub-fields it gets no choices populated.
          _verticalShift = new CSFieldDouble()
			{
				  Label = CoordinateSystemRes.CS_VerticalShift,
			};

          _datumType = new CSFieldDatumType()
			{
				  Label = CoordinateSystemRes.DatumType,
          };
          _datumType.PropertyChanged += DatumType_PropertyChanged;

          try
          {

              _linearUnit.PopulateChoices(prefs);
              _direction.PopulateChoices(prefs);
              _datumType.PopulateChoices(prefs);

              // For example, factoryCode -1 with empty WKT uses the default code, while -1 with
              // non-empty WKT keeps -1 so the WKT defines the system; any other code is passed
              // unchanged.
              int tmpFactoryCode = factoryCode == -1 && String.IsNullOrEmpty(srcWKT) ? 105700 : factoryCode; // NAVD 1988 or Unknown

		      IVerticalCoordinateSystemInterop speRef = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryVerticalCoordinateSystemInfo(tmpFactoryCode, srcWKT);
              if (speRef != null)
              {
                  // linear unit
                  _linearUnit.AssignDefaultsFromVCS(speRef);

                  // direction
                  _direction.AssignDefaultsFromVCS(speRef);

                  // datum type
                  _datumType.AssignDefaultsFromVCS(speRef);

                  // vertical shift
                  _verticalShift.FieldValue = speRef.GetVerticalShift();
              }
          }
          catch (Exception ex)
          {
              // Failures are only logged: fields keep the choices populated before the error, and
              // the vertical shift stays unset if the query failed.
              Debug.WriteLine(ex);
          }
		}

        private void DatumType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Equals(e.PropertyName, "FieldValue"))
            {
                // Resetting the backing field first forces a FieldListDirty notification even when
                // it was already true.
                _fieldListDirty = false;
                this.FieldListDirty = true;
            }
            else if (String.Equals(e.PropertyName, "IsValid"))
            {
                // A validity change recomputes CanSaveCS.
                Validate();
            }
        }

		// AddToDataGrid
		public override void AddToDataGrid( ObservableCollection<CSField> dataGrid ) 
		{
			// Row order is name, linear unit, direction, vertical shift, datum type.
			base.AddToDataGrid( dataGrid );
			_linearUnit.AddToDataGrid( dataGrid );
			_direction.AddToDataGrid( dataGrid );
			_verticalShift.AddToDataGrid( dataGrid );
			_datumType.AddToDataGrid( dataGrid );
		}

		// QueryVerticalCoordinateSystemInfo
		public override Task<Dictionary<string, string>> GetCoordinateSystem() 
		{
			return QueuedTask.Run((Func<Dictionary<string, string>>)(() => {
				// Starts from the fixed default code with no WKT regardless of the source; name,
				// unit, datum, shift and direction are then written over it.
				IVerticalCoordinateSystemInterop speRef1 = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryVerticalCoordinateSystemInfo( 105700, string.Empty);

				speRef1.SetName( CoordinateSystemUtil.ParseString( Name.FieldValue));

				_linearUnit.UpdateVCS(speRef1);

				_datumType.UpdateVCS(speRef1);

				// The vertical shift value is parsed to a double before it is set.
				speRef1.SetVerticalShift(CoordinateSystemUtil.ParseDouble( _verticalShift.FieldValue));

                // Requires the direction value to be a CSPredefinedDirection; any other value
                // makes the cast throw, which faults the returned task.
                speRef1.SetPositiveDirection(((CSPredefinedDirection)_direction.FieldValue).Direction);

                string wkt = speRef1.GenerateWkt();

                // Track changes to Name
                Dictionary<string, string> csNames = new Dictionary<string, string>();
                // Only the VCSNAME and VCS keys are returned.
                csNames.Add("VCSNAME", speRef1.GetName());
                csNames.Add("VCS", wkt);

                return csNames;
			}));
		}

        #endregion Methods

    }
}
