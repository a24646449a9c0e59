/*
 * First step of a replace-events workflow. It holds the From and To input-method choices (only
 * route-and-measure is offered) and writes them into the shared EventModel. If either choice
 * differs from the model's previous one, ExecuteAsync resets the model and clears the map
 * graphics. It then shows a second view built on the same model. Init clears the extension's
 * route-selection state for the From or To side; InitAll clears both sides plus the network,
 * operation time and event. RewireExtension redraws measure and coordinate graphics from shapes
 * already stored in the model.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal partial class ReplaceEventViewModel : BaseRouteEditViewModel, IDisposable, IDataErrorInfo
  {
    /// <summary>
    /// Fetched once in the constructor. Init and InitAll clear the route selection held on this
    /// extension.
    /// </summary>
    private readonly LocationReferencingExtension _lrExtension;

    #region ViewPaneMethods

    public ReplaceEventViewModel()
    {
      this.InputMethods = new ObservableCollection<string>();
      this.InputMethods.Add(EventEditingMethodsRes.RouteAndMeasure);

      // Both sides default to the first entry, which is currently the only one.
      this.SelectedFromMethod = this.InputMethods[0];
      this.SelectedToMethod = this.InputMethods[0];

      this.ClearValidationMessage();
      this._lrExtension = Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;
    }

    #region IDataErrorInfo
    /// <summary>
    /// Raises or clears the column's error depending on whether Validate returned text. Validate
    /// returns an empty string for every property here.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        string error = Validate(columnName);
        if (!error.IsEmpty())
          RaiseError(columnName, error);
        else
          ClearError(columnName);

        return error;
      }
    }

    private string Validate(string propertyName)
    {
      return string.Empty;
    }

    public string Error
    {
      get
      {
        return null;
      }
    }

    #endregion //IDataErrorInfo

    public void Dispose()
    {
      this.ClearAllMeasureGraphics();
      this.ClearAllCoordinateGraphics();
    }

    #endregion //ViewPaneMethods
    #region ICommands

    /// <summary>
    /// Gets the event model.
    /// </summary>
    /// <value>
    /// The event model.
    /// </value>
    public EventModel EventModel { get; set; }
    #endregion ICommands

    #region WAVMethods

    public override async Task<bool> ExecuteAsync()
    {
      // The previous methods are read before they are overwritten. A stored empty method counts as
      // route-and-measure, so a new model with the default selections does not trigger a reset.
      string prevFromMethod = this.EventModel.SelectedFromMethod.IsEmpty() ? EventEditingMethodsRes.RouteAndMeasure : this.EventModel.SelectedFromMethod;
      string prevToMethod = this.EventModel.SelectedToMethod.IsEmpty() ? EventEditingMethodsRes.RouteAndMeasure : this.EventModel.SelectedToMethod;

      this.EventModel.SelectedFromMethod = this.SelectedFromMethod;
      this.EventModel.SelectedToMethod = this.SelectedToMethod;

      // A reset clears the graphics and returns every From/To field to blank.
      if (prevFromMethod != this.EventModel.SelectedFromMethod || prevToMethod != this.EventModel.SelectedToMethod)
        await this.ResetEventModel();

      // Written again after the possible reset, so the second view receives the chosen methods.
      this.EventModel.SelectedFromMethod = this.SelectedFromMethod;
      this.EventModel.SelectedToMethod = this.SelectedToMethod;
      var newView = new ReplaceEventView2(this.ReplaceEventView, this.Parent, this.EventModel);
      this.Parent.ShowToolView(this.Parent.DisplayName, newView);
      return false;
    }

    public override bool ValidateRunnable()
    {
      return true;
    }

    /// <summary>
    /// Rewired extension on loading of replace event commands.
    /// </summary>
    public async void RewireExtension()
    {
      // From graphics are drawn only when both the shape and FromMeasure exist. The coordinate
      // graphic also needs the Coordinates method and a stored coordinate shape.
      if (this.EventModel.EventShape != null)
      {
        if (this.EventModel.FromMeasure.HasValue)
        {
          //add graphics
          await AddMeasureGraphic(MapUtilities.ActiveMapViewInternal,
                                          this.EventModel.EventShape as ArcGIS.Core.Geometry.MapPoint,
                                          this.EventModel.FromMeasure.Value,
                                          true);

          // SelectedFromMethod must be non-null here, since Equals is called on it.
          if (this.EventModel.SelectedFromMethod.Equals(EventEditingMethodsRes.Coordinates))
          {
            if (this.EventModel.CoordinateShape != null)
            {
              await AddCoordinateGraphic(MapUtilities.ActiveMapViewInternal,
                                              this.EventModel.CoordinateShape as ArcGIS.Core.Geometry.MapPoint,
                                              this.EventModel.FromMeasure.Value,
                                              true);
            }
          }
        }
      }

      // The To side mirrors the From side, passing false, and needs both ToMeasure and
      // ToEventShape.
      if ((this.EventModel.ToMeasure.HasValue) && this.EventModel.ToEventShape != null)
      {
        await AddMeasureGraphic(MapUtilities.ActiveMapViewInternal,
                                        this.EventModel.ToEventShape as ArcGIS.Core.Geometry.MapPoint,
                                        this.EventModel.ToMeasure.Value,
                                        false);

        // SelectedToMethod must be non-null here for the same reason.
        if (this.EventModel.SelectedToMethod.Equals(EventEditingMethodsRes.Coordinates))
        {
          if (this.EventModel.ToCoordinateShape != null)
          {
            await AddCoordinateGraphic(MapUtilities.ActiveMapViewInternal,
                                       this.EventModel.ToCoordinateShape as ArcGIS.Core.Geometry.MapPoint,
                                       this.EventModel.ToMeasure.Value,
                                       false);
          }
        }
      }
    }

    /// <summary>
    /// Inits all.
    /// </summary>
    public void InitAll()
    {
      // Clears the network and operation-time selection first. It then clears the From and To
      // route state through Init, and finally resets the extension's event.
      this.Parent.RunButtonName = EditRouteViewRes.Next;//set the run button name
      this.EventModel.NetworkLayerId = -1;
      this._lrExtension.SelectedNetwork = null;
      this._lrExtension.OperationTime = null;
      this.Init(true);
      this.Init(false);
      this._lrExtension.ResetEvent();
    }

    /// <summary>
    /// Inits the specified is from method.
    /// </summary>
    /// <param name="isFromMethod">if set to <c>true</c> [is from method].</param>
    public void Init(bool isFromMethod)
    {
      // Always marks the model as a replace-events edit and sets NetworkLayerId to -1. The route
      // selections shared by both sides are cleared before the side-specific ones.
      Parent.RunButtonName = EditRouteViewRes.Next;//set the run button name
      this.EventModel.NetworkLayerId = -1;
      this.EventModel.AddEventType = AddEventType.replaceEvents;
      _lrExtension.SelectedRoute = null;
      _lrExtension.SelectedRouteViaSelectRouteTool = null;

      if (isFromMethod)
      {
        _lrExtension.SelectedRouteId = string.Empty;
        _lrExtension.SelectedRouteStartDate = null;
        _lrExtension.SelectedRouteEndDate = null;
        _lrExtension.SelectedRouteName = string.Empty;
        _lrExtension.SelectedRouteClickPoint = null;
        // Click-point measures are set to NaN, not zero.
        _lrExtension.SelectedRouteClickPointMeasure = Double.NaN;
      }
      else
      {
        // The To side clears its ID, end date, name and click point. It has no start-date field to
        // clear here.
        _lrExtension.SelectedToRouteId = string.Empty;
        _lrExtension.SelectedToRouteEndDate = null;
        _lrExtension.SelectedToRouteName = string.Empty;
        _lrExtension.SelectedTargetRouteClickPoint = null;
        _lrExtension.SelectedTargetRouteClickPointMeasure = Double.NaN;
      }
    }

    /// <summary>
    /// The route state on both sides is cleared, and the graphics removal is awaited, before the
    /// model fields are blanked. The selected From and To methods are left as ExecuteAsync set
    /// them.
    /// </summary>
    private async Task ResetEventModel()
    {
      this.Init(true);
      this.Init(false);//default False=To. 
      await this.ClearAllMeasureGraphics();
      await this.ClearAllCoordinateGraphics();

      // Graphics display is switched back on, and the spatial reference returns to the LRS
      // default.
      this.EventModel.DisplayGraphics = true;
      this.EventModel.GCFactor = null;
      this.EventModel.SelectedSpatialReference = EventEditingMethodsRes.LRSSpatialReference;

      //To Model
      this.EventModel.UseRouteStartDate = false;
      this.EventModel.UseRouteEndDate = false;

      this.EventModel.DisplayGraphics = true;
      this.EventModel.RouteId = string.Empty;
      this.EventModel.RouteName = string.Empty;

      // Measures become null and measure units become -1. Start and end shortcuts are turned off,
      // so the next view starts with no measures entered.
      this.EventModel.FromMeasure = null;
      this.EventModel.ToMeasure = null;
      this.EventModel.MeasureUnit = -1;
      this.EventModel.ToMeasureUnit = -1;
      this.EventModel.UseRouteStartMeasure = false;
      this.EventModel.UseRouteEndMeasure = false;

      // Dropping the stored shapes means a later RewireExtension has nothing to redraw.
      this.EventModel.EventShape = null;
      this.EventModel.ToEventShape = null;
      this.EventModel.CoordinateShape = null;
      this.EventModel.ToCoordinateShape = null;
      this.EventModel.GCFactor = null;
      this.EventModel.SelectedSpatialReference = EventEditingMethodsRes.LRSSpatialReference;
      this.EventModel.XCoordinate = string.Empty;

      this.EventModel.YCoordinate = string.Empty;
      this.EventModel.ZCoordinate = string.Empty;
      this.EventModel.ToXCoordinate = string.Empty;
      this.EventModel.ToYCoordinate = string.Empty;
      this.EventModel.ToZCoordinate = string.Empty;

      // Location-based inputs on both sides are cleared, with offset units set to -1 and negative
      // offsets turned off.
      this.EventModel.LocationLayerInfo = null;
      this.EventModel.LocationName = string.Empty;
      this.EventModel.LocationOffsetDirection = String.Empty;
      this.EventModel.LocationOffsetStr = null;
      this.EventModel.LocationOffsetUnit = -1;
      this.EventModel.IsNegativeLocationOffset = false;

      this.EventModel.ToLocationLayerInfo = null;
      this.EventModel.ToLocationName = String.Empty;
      this.EventModel.ToLocationOffsetDirection = String.Empty;
      this.EventModel.ToLocationOffsetStr = null;
      this.EventModel.ToLocationOffsetUnit = -1;
      this.EventModel.IsNegativeToLocationOffset = false;
    }

    /// <summary>
    /// Set from outside the class, and passed to the second view when ExecuteAsync runs.
    /// </summary>
    internal ReplaceEventView ReplaceEventView { get; set; }
    #endregion WAVMethods
  }
}
