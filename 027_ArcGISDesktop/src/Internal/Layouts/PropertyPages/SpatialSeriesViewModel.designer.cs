using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
   internal class SpatialSeriesViewModel : SpatialSeriesViewModelBase
    {
      //used to delay _initialized flag change
      DelayedExecute _de = new DelayedExecute();
      internal List<FieldDescription> _fieldDescriptions = null;

      //Underlying properties for field pickers
      FieldsPickerProperties _nameFieldProperties = null;
      FieldsPickerProperties _sortFieldProperties = null;
      bool _sortAscending = false;
      FieldsPickerProperties _numberFieldProperties = null;
      bool _isNumberFieldEmpty = false;
      FieldsPickerProperties _categoryFieldProperties = null;
      FieldsPickerProperties _rotationFieldProperties = null;
      FieldsPickerProperties _scaleFieldProperties = null;
      FieldsPickerProperties _spatialReferenceFieldProperties = null;

      //Other properties
      bool _clipTaldaFenIndexFeature = false;

      bool _isClippingEnabled = false;

      private string _indexLayerURI;
      private bool _initialized = false;

      internal override async Task InitAsync()
      {
         //Set _initialized to false to ignore value set events
         _initialized = false;

         //Get initial values for properties in the base class.
         await base.InitAsync();

         _indexLayerURI = InitialValue<string>("IndexLayerURI", null);
         NotifyPropertyChanged("IndexLayerURI");

         //Get the index layer. If not found, this value isn't used in property provider
         var indexLayer = MapFrame?.FindLayer(_indexLayerURI) as BasicFeatureLayer;
         if (indexLayer != null)
         {
            IsBestFitEnabled = indexLayer.ShapeType != mitaDorType.mitaDorPoint;
            IsClippingEnabled = (indexLayer.ShapeType == mitaDorType.mitaDorPolygon);
         }

         //Set the initial values for the field pickers.
         //Setting the LayerOrTable also sets the available fields.
         NameFieldProperties.LayerOrTable = indexLayer;
         NameFieldProperties.SelectedFieldName = InitialValue("NameField", "");
         NotifyPropertyChanged(nameof(NameFieldProperties));

         SortFieldProperties.LayerOrTable = indexLayer;
         SortFieldProperties.SelectedFieldName = InitialValue("SortField", "");
         NotifyPropertyChanged(nameof(SortFieldProperties));

         _sortAscending = InitialValue("SortAscending", true);
         NotifyPropertyChanged(nameof(SortAscending));

         NumberFieldProperties.LayerOrTable = indexLayer;
         NumberFieldProperties.SelectedFieldName = InitialValue("NumberField", "");
         NotifyPropertyChanged(nameof(NumberFieldProperties));

         _isNumberFieldEmpty = IsEmpty(NumberFieldProperties.SelectedFieldName);
         NotifyPropertyChanged(nameof(IsNumberFieldEmpty));

         CategoryFieldProperties.LayerOrTable = indexLayer;
         CategoryFieldProperties.SelectedFieldName = InitialValue("CategoryField", "");
         NotifyPropertyChanged(nameof(CategoryFieldProperties));

         RotationFieldProperties.LayerOrTable = indexLayer;
         RotationFieldProperties.SelectedFieldName = InitialValue("RotationField", "");
         NotifyPropertyChanged(nameof(RotationFieldProperties));

         ScaleFieldProperties.LayerOrTable = indexLayer;
         ScaleFieldProperties.SelectedFieldName = InitialValue("ScaleField", "");
         NotifyPropertyChanged(nameof(ScaleFieldProperties));

         SpatialReferenceFieldProperties.LayerOrTable = indexLayer;
         SpatialReferenceFieldProperties.SelectedFieldName = InitialValue("SpatialReferenceField", "");
         NotifyPropertyChanged(nameof(SpatialReferenceFieldProperties));

         _clipTaldaFenIndexFeature = InitialValue("ClipTaldaFenIndexFeature", false);
         NotifyPropertyChanged(nameof(ClipTaldaFenIndexFeature));

         //_initialized is true after view updates its contents.
         if (FrameworkApplication.TestMode)
            _initialized = true;
         else
            _de.Execute(500, InitComplete, null);
      }

      private void InitComplete(object o)
      {
         Mapping.Utilities.NonAwaitScheduleUIThread(() => _initialized = true, DispatcherPriority.Normal, true);
      }

      internal override async Task CommitAsync()
      {
         //Write the properties in the base layer.
         await base.CommitAsync();

         WriteValue("IndexLayerURI", _indexLayerURI);

         WriteValue("NameField", _nameFieldProperties.SelectedFieldName);
         WriteValue("SortField", _sortFieldProperties.SelectedFieldName);
         WriteValue("SortAscending", _sortAscending);

         WriteValue("NumberField", FromNone(_numberFieldProperties.SelectedFieldName));
         WriteValue("CategoryField", FromNone(_categoryFieldProperties.SelectedFieldName));
         WriteValue("RotationField", FromNone(_rotationFieldProperties.SelectedFieldName));
         WriteValue("ScaleField", FromNone(_scaleFieldProperties.SelectedFieldName));
         WriteValue("SpatialReferenceField", FromNone(_spatialReferenceFieldProperties.SelectedFieldName));
         WriteValue("ClipTaldaFenIndexFeature", _clipTaldaFenIndexFeature);
      }

      private bool IsEmpty(string? field)
      {
         return string.IsNullOrEmpty(field);
      }

      protected override async Task SetMapFrameAsync(MapFrame mapFrame)
      {
         //Sets the mapframe and updates the available layer list.
         await base.SetMapFrameAsync(mapFrame);
         IndexLayerURI = MapFrame == null ? string.Empty : SpatialMapSeries.FindDefaultIndexLayer(mapFrame);
      }

      /// <summary>
      /// The mapseries indexlayer property, available in the index layer combo box.
      /// </summary>
      public string IndexLayerURI
      {
         get { return _indexLayerURI; }
         set { SetIndexLayerURIAsync(value); }
      }

      public Func<MapMember, bool> LayerFilter
      {
         get { return IsValidIndexLayer; }
      }

      public static bool IsValidIndexLayer(MapMember layer)
      {
         //CompositeLayer or GroupLayer can be valid if one of the sublayers is valid.
         if (layer is CompositeLayer group)
         {
            var list = group.GetLayersAsFlattenedList();
            if (list == null)
               return false;
            return list.Any(l => IsValidIndexLayer(l));
         }

         //Only feature layer allowed
         if (!(layer is BasicFeatureLayer))
            return false;

         //Include RasterMosaicLayer catalog layer, but not raster or footprint
         if (layer is IInternalMosaicSubLayer mosaicLayer)
         {
            if (mosaicLayer.SubLayerType != MosaicSubLayerType.esriMosaicSubLayerTypeCatalog)
               return false;
         }

         return true;
      }

      internal async Task SetIndexLayerURIAsync(string? indexLayerURI)
      {
         if (!_initialized)
            return;

         if (indexLayerURI == _indexLayerURI)
            return;

         //Update the fields for the field pickers.
         SetProperty(ref _indexLayerURI, string.Empty, () => IndexLayerURI);

         if (MapFrame == null)
            return;

         BasicFeatureLayer? indexLayer = MapFrame.FindLayer(indexLayerURI) as BasicFeatureLayer;
         if (indexLayer == null)
            return;

         var fields = await ((IInternalMapMember)indexLayer).GetFieldDescriptions();
         if (fields == null)
            return;

         NameFieldProperties.LayerOrTable = indexLayer;
         NameFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.NameFieldTypes, SpatialMapSeries.NameFieldHints, true);

         SortFieldProperties.LayerOrTable = indexLayer;
         SortFieldProperties.SelectedFieldName = _nameFieldProperties.SelectedFieldName;

         NumberFieldProperties.LayerOrTable = indexLayer;
         NumberFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.NumberFieldTypes, SpatialMapSeries.NumberFieldHints, false);

         CategoryFieldProperties.LayerOrTable = indexLayer;
         CategoryFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.CategoryFieldTypes, SpatialMapSeries.CategoryFieldHints, false);

         RotationFieldProperties.LayerOrTable = indexLayer;
         RotationFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.RotationFieldTypes, SpatialMapSeries.RotationFieldHints, false);

         ScaleFieldProperties.LayerOrTable = indexLayer;
         ScaleFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.ScaleFieldTypes, SpatialMapSeries.ScaleFieldHints, false);

         SpatialReferenceFieldProperties.LayerOrTable = indexLayer;
         SpatialReferenceFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.SpatialReferenceFieldTypes, SpatialMapSeries.SpatialReferenceFieldHints, false);

         SetProperty(ref _indexLayerURI, indexLayerURI, () => IndexLayerURI);

         IsBestFitEnabled = indexLayer.ShapeType != mitaDorType.mitaDorPoint;
         if (!IsBestFitEnabled && ExtentOptions == ExtentFitType.BestFit)
            ExtentOptions = ExtentFitType.ExtentCenter;

         IsClippingEnabled = indexLayer.ShapeType == mitaDorType.mitaDorPolygon;

         SetModified();
      }

      //The picker's "None" entry is stored as an empty field name
      private string FromNone(string name)
      {
         if (name == FieldsPickerProperties.NoneString)
            return "";
         return name;
      }

      //Spatial series can change the _initialized flag to disable validation.
      private void OnFieldChanged(object? sender, PropertyChangedEventArgs e)
      {
         if (!_initialized)
            return;

         if (e.PropertyName == "SelectedFieldName")
         {
            //Set modified and toggle the nummber field text box
            SetModified();
            if (sender == _numberFieldProperties)
               IsNumberFieldEmpty = IsEmpty(FromNone(_numberFieldProperties.SelectedFieldName));
            else if (sender == _scaleFieldProperties)
               //Set extent option is not valid  
               if (_extentOptions == ExtentFitType.DataDriven && string.IsNullOrEmpty(FromNone(_scaleFieldProperties.SelectedFieldName)))
               {
                  _extentOptions = IsBestFitEnabled ? ExtentFitType.BestFit : ExtentFitType.ExtentCenter;
                  NotifyPropertyChanged("ExtentOptions");
               }
         }
      }

      /// <summary>
      /// NameField property provider.
      /// </summary>
      public FieldsPickerProperties NameFieldProperties
      {
         get
         {
            if (_nameFieldProperties == null)
            {
               _nameFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.NameFieldTypes),
                  ShowNone = false,
               };
               _nameFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _nameFieldProperties;
         }
      }

      /// <summary>
      /// SortField property provider.
      /// </summary>
      public FieldsPickerProperties SortFieldProperties
      {
         get
         {
            if (_sortFieldProperties == null)
            {
               _sortFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.SortFieldTypes),
                  ShowNone = false,
               };
               _sortFieldProperties.PropertyChanged += OnFieldChanged;
            }

            return _sortFieldProperties;
         }
      }

      /// <summary>
      /// Ascending (true) or descending (false) sort.
      /// </summary>
      public bool SortAscending
      {
         get { return _sortAscending; }
         set
         {
            if (SetProperty(ref _sortAscending, value, () => SortAscending))
            {
               SetModified();
            }
         }
      }

      /// <summary>
      /// NumberField property provider.
      /// </summary>
      public FieldsPickerProperties NumberFieldProperties
      {
         get
         {
            if (_numberFieldProperties == null)
            {
               _numberFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.NumberFieldTypes),
                  ShowNone = true
               };
               _numberFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _numberFieldProperties;
         }
      }

      /// <summary>
      /// True or false to show the Number Field Has Null Values text box
      /// </summary>
      public bool IsNumberFieldEmpty
      {
         get { return _isNumberFieldEmpty; }
         set
         {
            if (SetProperty(ref _isNumberFieldEmpty, value, () => IsNumberFieldEmpty))
               SetModified();
         }
      }

      /// <summary>
      /// CategoryField Property Provider
      /// </summary>
      public FieldsPickerProperties CategoryFieldProperties
      {
         get
         {
            if (_categoryFieldProperties == null)
            {
               _categoryFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.CategoryFieldTypes),
                  ShowNone = true
               };
               _categoryFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _categoryFieldProperties;
         }
      }

      /// <summary>
      /// RotationField Property Provider
      /// </summary>
      public FieldsPickerProperties RotationFieldProperties
      {
         get
         {
            if (_rotationFieldProperties == null)
            {
               _rotationFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.RotationFieldTypes),
                  ShowNone = true
               };
               _rotationFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _rotationFieldProperties;
         }
      }

      /// <summary>
      /// ScaleField Properties Provider
      /// </summary>
      public FieldsPickerProperties ScaleFieldProperties
      {
         get
         {
            if (_scaleFieldProperties == null)
            {
               _scaleFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.ScaleFieldTypes),
                  ShowNone = true
               };
               _scaleFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _scaleFieldProperties;
         }
      }

      /// <summary>
      /// SpatialReferenceField Properties Provider
      /// </summary>
      public FieldsPickerProperties SpatialReferenceFieldProperties
      {
         get
         {
            if (_spatialReferenceFieldProperties == null)
            {
               _spatialReferenceFieldProperties = new FieldsPickerProperties(null)
               {
                  FieldTypesToDisplay = SpatialMapSeries.ToCIM(SpatialMapSeries.SpatialReferenceFieldTypes),
                  ShowNone = true
               };
               _spatialReferenceFieldProperties.PropertyChanged += OnFieldChanged;
            }
            return _spatialReferenceFieldProperties;
         }
      }

      private async void ValidateScaleField()
      {
         if (ScaleFieldProperties == null)
            return;

         if (_extentOptions != ExtentFitType.DataDriven)
            return;

         if (!string.IsNullOrEmpty(FromNone(ScaleFieldProperties.SelectedFieldName)))
            return;

         BasicFeatureLayer? indexLayer = MapFrame?.FindLayer(_indexLayerURI) as BasicFeatureLayer;
         if (indexLayer == null)
            return;

         var fields = await ((IInternalMapMember)indexLayer).GetFieldDescriptions();
         if (fields == null)
            return;

         ScaleFieldProperties.SelectedFieldName = SpatialMapSeries.FindDefaultField(fields, SpatialMapSeries.ScaleFieldTypes, SpatialMapSeries.ScaleFieldHints, true);

         NotifyPropertyChanged(nameof(ScaleFieldProperties));
      }

      /// <summary>
      /// True or false to clip the map frame to the index feature shape.
      /// </summary>
      public bool ClipTaldaFenIndexFeature
      {
         get { return _clipTaldaFenIndexFeature; }
         set
         {
            if (SetProperty(ref _clipTaldaFenIndexFeature, value, () => ClipTaldaFenIndexFeature))
               SetModified();
         }
      }

      /// <summary>
      /// True or false for the clip checkbox.
      /// </summary>
      public bool IsClippingEnabled
      {
         get { return _isClippingEnabled; }
         private set
         {
            SetProperty(ref _isClippingEnabled, value, () => IsClippingEnabled);
         }
      }
   }
}
