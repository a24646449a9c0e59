/*
 * Base for coordinate-system editors that show a read-only name row and further rows in a data
 * grid, and track whether the result can be saved. Initialize must run first: it creates the name
 * field and subscribes to its changes, and Dispose detaches that subscription. A change to the
 * name's "Error" property calls the overridable Validate, which derived classes use to recompute
 * CanSaveCS.
 */
using System;
using System.Collections.Generic;using System.Threading.Tasks;using System.Collections.ObjectModel;using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.ComponentModel;
using System.Linq.Expressions;using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Geometry;
using System.Runtime.CompilerServices;
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  internal abstract class CSFieldCoordinateSystem : CSSelectableField
  {
    private CSFieldCoordinateSystemName _name;
		// Property - Name
		public CSFieldCoordinateSystemName Name
		{
			get { return _name; }
			set
			{
				 SetProperty(ref _name, value, () => Name);
			}
		}
		/// <summary>
		/// Starts true, so an editor counts as savable until a Validate override sets it otherwise.
		/// </summary>
		private bool _canSaveCS = true;
		// Property - CanSave
		public bool CanSaveCS
		{
			get { return _canSaveCS; }
			set
			{
				 SetProperty(ref _canSaveCS, value, () => CanSaveCS);
			}
		}
    protected virtual void Validate()
		{
			
		}
    private bool _isDisposed = false;

		// IDisposable 
		public virtual void Dispose( Boolean garbageCollector )
		{
			if (_isDisposed)
				return;

			// When called from a finalizer (true), event handlers stay attached; only an explicit
			// dispose (false) unsubscribes from the name field.
			if (!garbageCollector)
			{
        if (_name != null)
          _name.PropertyChanged -= Name_PropertyChanged;
        
			}

			_isDisposed = true;
		}



    public virtual void Initialize( String projectionName, int factoryCode, string srcWKT, CSFieldPreferences prefs) 
		{
			// Default row - Projection name (readonly)

      _name = new CSFieldCoordinateSystemName()
			{
  				Label = CoordinateSystemRes.CS_Name,
          FieldValue = projectionName,
			};
      _name.PropertyChanged += Name_PropertyChanged;
    }
    private void Name_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only changes to the name's error state trigger revalidation; every other property change
      // is ignored.
      if (!String.Equals(e.PropertyName, "Error"))
        return;

      Validate();
    }

    public virtual Task<Dictionary<string, string>> GetCoordinateSystem() 
		{
			return null;
		}

		public override void AddToDataGrid(ObservableCollection<CSField> dataGrid) 
		{
      // This field's own choice rows are added only when it has choices, and the name row is
      // always appended after them; _name is null until Initialize runs.
      if (this.ChoiceCount > 0)
  			base.AddToDataGrid(dataGrid);
			this._name.AddToDataGrid(dataGrid);
		}

		public Boolean IsNew { get; set; }

		/// <summary>
		/// Protected so derived classes can reset the backing field without a notification before
		/// they assign FieldListDirty.
		/// </summary>
		protected bool _fieldListDirty;
		public bool FieldListDirty
		{
			get { return _fieldListDirty; }
			set
			{
				 SetProperty(ref _fieldListDirty, value, () => FieldListDirty);
			}
		}

  }
}
