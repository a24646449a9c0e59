/*
 * Edits a projected coordinate system as linear-unit, projection and geographic-coordinate-system
 * sub-fields under the inherited name row. Initialize queries the spatial reference service for
 * the source system, or a fixed default when IsNew, and fills each sub-field's choices and
 * defaults from it. Changing the linear unit passes a unit ratio to the projection's false easting
 * and northing, projection parameter changes raise FieldListDirty, and GCS savability feeds
 * CanSaveCS. GetCoordinateSystem later writes the edited values into a fresh projected system on
 * the QueuedTask and returns its name and WKT, plus the GCS name and WKT when a custom GCS is
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;using System.Collections.ObjectModel;using ArcGIS.Desktop.Internal.Core.CoordinateSystem;using ArcGIS.Desktop.Framework.Threading.Tasks;using System.ComponentModel;using System.Diagnostics;using System.IO;using ArcGIS.Core.Data;using ArcGIS.Core.Geometry;using ArcGIS.Desktop.Framework;using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.DesktopService;using DTExtensions;
using CoordinateSystemUtil = ArcGIS.Desktop.Internal.DesktopService.CoordinateSystemUtil;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Defines all the elements needed to define a Predefined Projection data row with property values and methods
  /// </summary>
  internal class CSFieldPCS: CSFieldCoordinateSystem
  {
	#region Variable declarations
	private bool _isDisposed = false;
	/// <summary>
	/// Meters per unit of the current linear unit; starts at 1.0 and is replaced from the queried
	/// system, so each unit change is scaled relative to the unit in effect just before it.
	/// </summary>
	private double _refMetersPerUnit = 1.0;
	private CSFieldLinearUnit _linearUnit;
	private CSFieldProjection _projection;
	private CSFieldGCS _gcsFields;
	#endregion Variable declarations


	#region Main Code
  		// Destructor
		~CSFieldPCS()
		{
			// true marks the finalizer path, where handlers are not detached.
			Dispose( true );
		}		// IDisposable 
		public override void Dispose( Boolean garbageCollector )
		{
            // The base keeps its own disposed flag, so calling it before this class's check does
            // nothing extra on a repeated call.
            base.Dispose(garbageCollector);
            if (_isDisposed)
				return;

          if (!garbageCollector)
          {
            if (_linearUnit != null)
              _linearUnit.PropertyChanged -= LinearUnit_PropertyChanged;
            if (_gcsFields != null)
              _gcsFields.PropertyChanged -= GCS_PropertyChanged;
            if (_projection != null)
              _projection.PropertyChanged -= ProjectionField_PropertyChanged;
          }

          // The GCS sub-field is disposed on both paths and receives the same flag.
          _gcsFields?.Dispose( garbageCollector );
          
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
            // Both checks must pass; a null name or GCS field yields false.
            CanSaveCS = Name?.IsValid() == true && _gcsFields?.CanSaveCS == true;

        }

        public override void Initialize( String projectionName, int factoryCode, string srcWKT, CSFieldPreferences prefs) 
		{
			// Creates the name field first, which Validate, AddToDataGrid and GetCoordinateSystem
			// all read.
			base.Initialize( projectionName, factoryCode, srcWKT, prefs );

			_linearUnit = new CSFieldLinearUnit()
			{
				  Label = CoordinateSystemRes.CS_LinearUnit,
			};


			_projection = new CSFieldProjection()
			{
				  Label = CoordinateSystemRes.Projection,
			};
          _projection.PropertyChanged += ProjectionField_PropertyChanged;

          _gcsFields = new CSFieldGCS
          {
            Label = CoordinateSystemRes.GeographicCoordinateSystem, 
            IsNew = this.IsNew
          };
          _gcsFields.PropertyChanged += GCS_PropertyChanged;
          try
          {
              // A new system starts from the fixed default code instead of the supplied
              // factoryCode, and its projection parameters are cleared below.
              int tmp = (this.IsNew) ? 32611 : factoryCode; // UTM Zone 11N

              // Choices are filled before the defaults from the queried system are assigned.
              _linearUnit.PopulateChoices(prefs);
              _projection.PopulateChoices(prefs);

              IProjectedCoordinateSystemInterop speRef = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryProjectedCoordinateSystemInfo(tmp, srcWKT);
              if (speRef != null)
              {
                  if (this.IsNew)
                      speRef.SetProjectionParameters(null);

                  // linear unit
                  _linearUnit.AssignDefaultFromPCS(speRef);

                  // projection
                  _projection.AssignDefaultFromPCS(speRef);

                  IGeographicCoordinateSystemInterop speGeoRef = speRef.GetGeographicCoordinateSystem();
                  if (speGeoRef != null)
                  {
                      _gcsFields.FieldValue = speGeoRef.GetName();

                      int gfactoryCode = speGeoRef.GetWkid();
                      // The GCS WKT is passed only when it has no positive WKID; with a positive
                      // WKID the code identifies it and an empty string is passed.
                      string geoSrcWKT = (gfactoryCode <= 0) ? speGeoRef.GetWkt() : string.Empty;
                      _gcsFields.Initialize(speGeoRef.GetName(), gfactoryCode, geoSrcWKT, prefs);

                      // Favorites from the preferences are appended after the standard choices;
                      // null preferences or an empty favorites list add none.
                      _gcsFields.PopulateChoices(prefs);
                      if (prefs != null)
                      {
                          if (prefs.GcsFromFavorites?.Count > 0)
                              _gcsFields.AddCustomChoices(prefs.GcsFromFavorites);
                      }

                      _gcsFields.AssignDefaultValue(speRef);
                  }

                  // used for figuring out how to adjust values based on linear units
                  _refMetersPerUnit = speRef.GetLinearUnit();
              }

          }
          catch (Exception ex)
          {
              // A service failure is only logged: the fields keep whatever choices and defaults
              // were set before the exception, and _refMetersPerUnit may stay at 1.0.
              Debug.WriteLine(ex);
          }

          // Subscribed last, so assigning the default linear unit above does not rescale false
          // easting and northing.
          _linearUnit.PropertyChanged += LinearUnit_PropertyChanged;
        }

        private void LinearUnit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
          if (!String.Equals(e.PropertyName, "MetersPerUnit"))
            return;

          // A null MetersPerUnit counts as 1.0.
          double metersPerUnit = 1.0;
          if (_linearUnit?.MetersPerUnit != null)
            metersPerUnit = _linearUnit.MetersPerUnit.ToDouble(0d);

          if (_refMetersPerUnit != metersPerUnit)
          {
            // Ratio of previous to new meters per unit; for example 1.0 to 0.3048 gives about
            // 3.2808. A new value of 0 leaves the ratio at the previous value instead of dividing
            // by zero.
            double ratio = _refMetersPerUnit;
            if (metersPerUnit != 0.0)
              ratio = _refMetersPerUnit / metersPerUnit;
            _projection.UpdateProperty("False_Easting", ratio);
            _projection.UpdateProperty("False_Northing", ratio);
            // The new unit becomes the reference for the next change.
            _refMetersPerUnit = metersPerUnit;
          }
        }

        private void GCS_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
          if (!String.Equals(e.PropertyName, "CanSaveCS"))
            return;

          // validate here because if Name is empty but Gcs is valid,
          // there will be no event notification, but Save cannnot be allowed
          this.CanSaveCS = _gcsFields?.CanSaveCS ?? false; 
          // The name is checked only when the GCS is savable; a null GCS field gives false.
          if (this.CanSaveCS)
            this.CanSaveCS = (CanSaveCS && Name?.IsValid() == true);
        }

        // AddToDataGrid
        public override void AddToDataGrid( ObservableCollection<CSField> dataGrid ) 
		{
			base.AddToDataGrid( dataGrid );
			_linearUnit.AddToDataGrid( dataGrid );
			_projection.AddToDataGrid( dataGrid );
			// A blank read-only row separates the projection rows from the GCS rows.
			dataGrid.Add( new CSField() 
			{
				  IsReadOnly = true,
			});
			_gcsFields.AddToDataGrid( dataGrid );
		}

        void ProjectionField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
          if (!String.Equals(e.PropertyName, "PropertySetField"))
            return;
            // Clearing the backing field first makes the setter see a change, so FieldListDirty
            // raises a notification on every projection parameter change, even when it was already
            // true.
            _fieldListDirty = false;
            this.FieldListDirty = true;
        }

        public override Task<Dictionary<string, string>> GetCoordinateSystem() 
		{
			return QueuedTask.Run((Func<Dictionary<string, string>>)(() => {
				// Always starts from the fixed default code with no WKT rather than from the
				// source system; the calls below overwrite it with every edited value.
				IProjectedCoordinateSystemInterop speRef = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryProjectedCoordinateSystemInfo(32611, string.Empty);

				// Requires Initialize to have run, since Name and the sub-fields are null before
				// it.
				speRef.SetName( CoordinateSystemUtil.ParseString( Name.FieldValue));

				_linearUnit.UpdatePCS(speRef);
				_projection.UpdatePCS(speRef);
				_gcsFields.UpdatePCS(speRef);

                string wkt = speRef.GenerateWkt();

                // Track changes to Name and GCS
                Dictionary<string, string> csNames = new Dictionary<string, string>();
                csNames.Add("PCSNAME", speRef.GetName());
                csNames.Add("PCS", wkt);

                // GCSNAME and GCS are added only for a custom GCS choice; a predefined choice, or
                // a value that is not a CSPredefinedGCS, leaves only PCSNAME and PCS.
                CSPredefinedGCS tmpGCS = _gcsFields.FieldValue as CSPredefinedGCS;

                if (tmpGCS != null && tmpGCS.IsCustom)
                {
                    IGeographicCoordinateSystemInterop speGeoRef = speRef.GetGeographicCoordinateSystem();
                    string gcs = speGeoRef.GenerateWkt();
                    csNames["GCSNAME"] = speGeoRef.GetName();
                    csNames["GCS"] = gcs;
                }

                return csNames;
			}));
		}
		#endregion Methods
	}
}
