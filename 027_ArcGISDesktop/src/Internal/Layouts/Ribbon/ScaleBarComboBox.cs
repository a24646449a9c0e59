/*
 * A base class for ribbon combo boxes that edit one property of the scale bars selected in the
 * active layout view. A subclass supplies three members: Fill loads the items, QueryAsync sets the
 * box to match the current selection, and the two-argument ApplyAsync writes a chosen string into
 * one CIMScaleBar definition. Selection changes, element property changes and undo/redo all call
 * Initialize, which runs QueryAsync while the _initializing flag is raised so that OnTextChange
 * ignores that text. A change made by the user goes through the one-argument ApplyAsync, which
 * edits the definition of every selected scale bar and then commits them together as one
 * UpdateElementsOperation. The remaining helpers convert between scale bar enums or units and
 * their resource display strings, and fall back to a fixed value when no match is found.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// The class is abstract, so each concrete box edits one scale bar property. The instance is
  /// disposable so that its two event subscriptions can be removed.
  /// </summary>
  internal abstract class ScaleBarComboBox : ArcGIS.Desktop.Framework.Contracts.ComboBox, IDisposable
  {
    /// <summary>
    /// Becomes true after the first Initialize call that passes its guards. Until then OnTextChange
    /// applies nothing, and OnUpdate keeps retrying Initialize.
    /// </summary>
    private bool _initialized = false;
    /// <summary>
    /// True only while Initialize is calling QueryAsync. This stops text set during the query from
    /// being written back to the scale bars.
    /// </summary>
    private bool _initializing = false;
    /// <summary>
    /// This class never sets the flag. A subclass can raise it to make OnTextChange skip text
    /// changes it makes itself.
    /// </summary>
    protected bool _ignoreChange = false;

    #region Constructor
    /// <summary>
    /// Fill runs before the subscriptions, so the items already exist when an event first triggers
    /// QueryAsync.
    /// </summary>
    internal ScaleBarComboBox()
    {
      //fill the combobox first
      Fill();

      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
      ElementEvent.Subscribe(OnElementEvent, false);       
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Removes both handlers added in the constructor. The flags and items are left as they are.
    /// </summary>
    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// The box is re-queried only when the active view has a selection and at least one selected
    /// element is a ScaleBar. In every other case the box keeps its current text.
    /// </summary>
    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.ElementSelectionCount == 0)
        return;

      //only scalebars are of interest
      var elements = ElementUtil.SelectedElements?.OfType<ScaleBar>();
      // A null SelectedElements becomes a null sequence through the null-conditional operator, and
      // this check treats it like an empty selection.
      if ((elements == null) || !elements.Any())
      {
        return;
      }

      //initialize the combobox
      Initialize();
    }

    /// <summary>
    /// Property changes, multi-property changes and undo/redo all trigger a re-query, and every
    /// other hint is ignored. Neither this handler nor Initialize checks that the changed element
    /// is a scale bar; Initialize only needs some selection to exist.
    /// </summary>
    protected void OnElementEvent(ElementEventArgs args)
    {
      // A null args gives a null hint, which matches no case, so nothing happens.
      switch (args?.Hint)
      {
        case ElementEventHint.PropertyChanged:
        case ElementEventHint.PropertiesChanged:
        case ElementEventHint.UndoRedone:
          //re-initialize the combobox
          Initialize();
          break;
      }
    }
    #endregion

    #region Protected Members
    /// <summary>
    /// Fills the item list. It is called once, from the constructor.
    /// </summary>
    protected abstract void Fill();
    /// <summary>
    /// Sets the box text or selection from the selected scale bars. It is called only from
    /// Initialize, while _initializing is true.
    /// </summary>
    protected abstract void QueryAsync();
    /// <summary>
    /// Writes the display string selText into one scale bar definition in place. The caller passes
    /// the same definition object to UpdateElementsOperation afterwards.
    /// </summary>
    protected abstract Task ApplyAsync(CIMScaleBar cimScaleBar, string selText);
    #endregion

    #region Internal Members
    /// <summary>
    /// Does nothing without an active layout view or with an empty element selection, so
    /// _initialized stays false in those cases.
    /// </summary>
    internal void Initialize()
    {
      if (LayoutsModule.ActiveLayoutView == null)
        return;

      if (LayoutsModule.ActiveLayoutView.ElementSelectionCount == 0)
        return;

      // The flag is raised only around the QueryAsync call. Any text change reported to
      // OnTextChange during that call is therefore dropped.
      _initializing = true;

      //select the appropriate item in the combobox
      QueryAsync();

      _initializing = false;
      // This is set even if QueryAsync found nothing to show, so OnUpdate stops retrying after the
      // first call that passes the guards.
      _initialized = true;
    }

    /// <summary>
    /// An async void override: the framework does not await it, and an exception from ApplyAsync
    /// cannot reach the caller.
    /// </summary>
    protected override async void OnTextChange(string text)
    {
      // Text is ignored before the first successful Initialize, during a query, and while a
      // subclass has raised _ignoreChange.
      if (!_initialized || _initializing || _ignoreChange)
        return;

      // Empty text is not applied, so clearing the box leaves the scale bars unchanged.
      if (string.IsNullOrEmpty(text))
        return;

      await ApplyAsync(text);
    }

    /// <summary>
    /// Applies text to every selected scale bar. It returns without change when there is no view,
    /// no layout, no selection, or no ScaleBar in the selection.
    /// </summary>
    internal async Task ApplyAsync(string text)
    {
      if (LayoutsModule.ActiveLayoutView == null ||
          LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      if (LayoutsModule.ActiveLayoutView.ElementSelectionCount == 0)
        return;

      // Both the view and its layout are read once here and reused below.
      var view = LayoutsModule.ActiveLayoutView;
      var layout = LayoutsModule.ActiveLayoutView.Layout;

      // Other element types in a mixed selection are skipped, and only the scale bars are edited.
      var elements = ElementUtil.SelectedElements?.OfType<ScaleBar>();
      if ((elements == null) || !elements.Any())
      {
        return;
      }

      // The names are captured before any edit. Index i in oldNames matches index i in
      // cimElements, which is how the operation pairs each new definition with its element.
      string[] oldNames = elements.Select(sb => sb.Name).ToArray();
      // These definition objects are the ones the subclass edits in place and the ones handed to
      // the operation, so the edits must finish before the operation is created.
      CIMElement[] cimElements = elements.Select(sb => sb.CIMElement).ToArray();

      //set the scalebar object(s)
      foreach (CIMElement cimElement in cimElements)
      {
        // The awaits run one after another, so each definition is complete before the next begins.
        // A definition that is not a CIMScaleBar arrives as null.
        await ApplyAsync(cimElement as CIMScaleBar, text);
      }

      //update the element(s)
      await view.Layout.OperationManager.DoAsync(new UpdateElementsOperation(
        layout, oldNames, cimElements, Properties.Resources.OperationUpdateScaleBars, false, true));
    }

    /// <summary>
    /// Called by the framework to refresh the control. It retries Initialize until one call passes
    /// its guards, for example when nothing was selected at load time.
    /// </summary>
    protected override void OnUpdate()
    {
      if (!_initialized)
        this.Initialize();
    }
    #endregion

    #region Utility methods

    /// <summary>
    /// Maps each enum value to its resource string, with Resizable shown as FixedBarWidth. An
    /// unlisted value shows the AdjustDivision text.
    /// </summary>
    protected string ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy fittingStrategy)
    {
      switch (fittingStrategy)
      {
        case ScaleBarFittingStrategy.AdjustDivision:
          return Properties.Resources.AdjustDivision;
        case ScaleBarFittingStrategy.AdjustDivisionDivision:
          return Properties.Resources.AdjustDivisionsAndDivision;
        case ScaleBarFittingStrategy.AdjustNumDivisions:
          return Properties.Resources.AdjustNumberOfDivisions;
        case ScaleBarFittingStrategy.AdjustWidth:
          return Properties.Resources.AdjustWidth;
        case ScaleBarFittingStrategy.Resizable:
          return Properties.Resources.FixedBarWidth;
      }
      return Properties.Resources.AdjustDivision;
    }

    /// <summary>
    /// The inverse of the method above, using exact string equality. displayStr must not be null,
    /// because Equals is called on it. Unmatched text gives AdjustDivision, so for example
    /// FixedBarWidth text round-trips to Resizable.
    /// </summary>
    protected internal ScaleBarFittingStrategy DisplayStringToScaleBarFittingStrategy(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.AdjustDivision))
        return ScaleBarFittingStrategy.AdjustDivision;
      else if (displayStr.Equals(Properties.Resources.AdjustDivisionsAndDivision))
        return ScaleBarFittingStrategy.AdjustDivisionDivision;
      else if (displayStr.Equals(Properties.Resources.AdjustNumberOfDivisions))
        return ScaleBarFittingStrategy.AdjustNumDivisions;
      else if (displayStr.Equals(Properties.Resources.AdjustWidth))
        return ScaleBarFittingStrategy.AdjustWidth;
      else if (displayStr.Equals(Properties.Resources.FixedBarWidth))
        return ScaleBarFittingStrategy.Resizable;

      else return ScaleBarFittingStrategy.AdjustDivision;
    }

    /// <summary>
    /// Matches on FactoryCode rather than the object, so any unit instance with a matching code is
    /// recognised. A null unit gives an empty string, and an unlisted code gives the Inches text.
    /// Degrees is the only angular unit listed.
    /// </summary>
    protected string UnitsToDisplayString(Unit unit)
    {
      if (unit == null)
        return string.Empty;

      var factoryCode = unit.FactoryCode;

      if (factoryCode == LinearUnit.Centimeters.FactoryCode)
        return Properties.Resources.Centimeters;
      else if (factoryCode == AngularUnit.Degrees.FactoryCode)
        return Properties.Resources.DecimalDegrees;
      else if (factoryCode == LinearUnit.Decimeters.FactoryCode)
        return Properties.Resources.Decimeters;
      else if (factoryCode == LinearUnit.Feet.FactoryCode)
        return Properties.Resources.Feet;
      else if (factoryCode == LinearUnit.Inches.FactoryCode)
        return Properties.Resources.Inches;
      else if (factoryCode == LinearUnit.Kilometers.FactoryCode)
        return Properties.Resources.Kilometers;
      else if (factoryCode == LinearUnit.Meters.FactoryCode)
        return Properties.Resources.Meters;
      else if (factoryCode == LinearUnit.Miles.FactoryCode)
        return Properties.Resources.Miles;
      else if (factoryCode == LinearUnit.Millimeters.FactoryCode)
        return Properties.Resources.Millimeters;
      else if (factoryCode == LinearUnit.NauticalMiles.FactoryCode)
        return Properties.Resources.NauticalMiles;
      else if (factoryCode == LinearUnit.Points.FactoryCode)
        return Properties.Resources.Points;
      else if (factoryCode == LinearUnit.Yards.FactoryCode)
        return Properties.Resources.Yards;

      return Properties.Resources.Inches;
    }

    /// <summary>
    /// The inverse of UnitsToDisplayString. It returns the Unit base type so that
    /// AngularUnit.Degrees fits alongside the linear units. Unmatched text gives LinearUnit.Inches,
    /// and displayStr must not be null.
    /// </summary>
    protected internal Unit DisplayStringToUnits(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.Centimeters))
        return (LinearUnit.Centimeters);
      else if (displayStr.Equals(Properties.Resources.DecimalDegrees))
        return (AngularUnit.Degrees);
      else if (displayStr.Equals(Properties.Resources.Decimeters))
        return (LinearUnit.Decimeters);
      else if (displayStr.Equals(Properties.Resources.Feet))
        return (LinearUnit.Feet);
      else if (displayStr.Equals(Properties.Resources.Inches))
        return (LinearUnit.Inches);
      else if (displayStr.Equals(Properties.Resources.Kilometers))
        return (LinearUnit.Kilometers);
      else if (displayStr.Equals(Properties.Resources.Meters))
        return (LinearUnit.Meters);
      else if (displayStr.Equals(Properties.Resources.Miles))
        return (LinearUnit.Miles);
      else if (displayStr.Equals(Properties.Resources.Millimeters))
        return (LinearUnit.Millimeters);
      else if (displayStr.Equals(Properties.Resources.NauticalMiles))
        return (LinearUnit.NauticalMiles);
      else if (displayStr.Equals(Properties.Resources.Points))
        return (LinearUnit.Points);
      else if (displayStr.Equals(Properties.Resources.Yards))
        return (LinearUnit.Yards);

      else return LinearUnit.Inches;
    }

    /// <summary>
    /// Several display strings differ from the enum names. For example, AboveDivisions shows
    /// AboveBothEnds and DivisionsBeforeAfterBar shows BeforeAndAfterBar. An unlisted position
    /// shows the AboveRight text.
    /// </summary>
    protected string ScaleBarLabelPositionToDisplayString(ScaleBarLabelPosition position)
    {
      switch (position)
      {
        case ScaleBarLabelPosition.AboveCenter:
          return Properties.Resources.AboveCenter;
        case ScaleBarLabelPosition.AboveDivisions:
          return Properties.Resources.AboveBothEnds;
        case ScaleBarLabelPosition.AboveLeftDivision:
          return Properties.Resources.AboveLeft;
        case ScaleBarLabelPosition.AboveRightDivision:
          return Properties.Resources.AboveRight;
        case ScaleBarLabelPosition.AfterBar:
          return Properties.Resources.AfterBar;
        case ScaleBarLabelPosition.AfterLabels:
          return Properties.Resources.AfterLabels;
        case ScaleBarLabelPosition.DivisionsBeforeAfterBar:
          return Properties.Resources.BeforeAndAfterBar;
        case ScaleBarLabelPosition.DivisionsBeforeAfterLabels:
          return Properties.Resources.BeforeAndAfterLabels;
        case ScaleBarLabelPosition.BeforeBar:
          return Properties.Resources.BeforeBar;
        case ScaleBarLabelPosition.BeforeLabels:
          return Properties.Resources.BeforeLabels;
        case ScaleBarLabelPosition.BelowCenter:
          return Properties.Resources.BelowCenter;
        case ScaleBarLabelPosition.BelowDivisions:
          return Properties.Resources.BelowBothEnds;
        case ScaleBarLabelPosition.BelowLeftDivision:
          return Properties.Resources.BelowLeft;
        case ScaleBarLabelPosition.BelowRightDivision:
          return Properties.Resources.BelowRight;
        case ScaleBarLabelPosition.OnBarAfterFirstDivision:
          return Properties.Resources.OnBarAfterFirstDivision;
      }
      return Properties.Resources.AboveRight;
    }

    /// <summary>
    /// The inverse of the method above, covering the same fifteen pairs. Unmatched text gives
    /// AboveRightDivision, which matches the forward fallback. displayStr must not be null.
    /// </summary>
    protected internal ScaleBarLabelPosition DisplayStringToScaleBarLabelPosition(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.AboveCenter))
        return ScaleBarLabelPosition.AboveCenter;
      else if (displayStr.Equals(Properties.Resources.AboveBothEnds))
        return ScaleBarLabelPosition.AboveDivisions;
      else if (displayStr.Equals(Properties.Resources.AboveLeft))
        return ScaleBarLabelPosition.AboveLeftDivision;
      else if (displayStr.Equals(Properties.Resources.AboveRight))
        return ScaleBarLabelPosition.AboveRightDivision;
      else if (displayStr.Equals(Properties.Resources.AfterBar))
        return ScaleBarLabelPosition.AfterBar;
      else if (displayStr.Equals(Properties.Resources.AfterLabels))
        return ScaleBarLabelPosition.AfterLabels;
      else if (displayStr.Equals(Properties.Resources.BeforeAndAfterLabels))
        return ScaleBarLabelPosition.DivisionsBeforeAfterLabels;
      else if (displayStr.Equals(Properties.Resources.BeforeAndAfterBar))
        return ScaleBarLabelPosition.DivisionsBeforeAfterBar;
      else if (displayStr.Equals(Properties.Resources.BeforeBar))
        return ScaleBarLabelPosition.BeforeBar;
      else if (displayStr.Equals(Properties.Resources.BeforeLabels))
        return ScaleBarLabelPosition.BeforeLabels;
      else if (displayStr.Equals(Properties.Resources.BelowCenter))
        return ScaleBarLabelPosition.BelowCenter;
      else if (displayStr.Equals(Properties.Resources.BelowBothEnds))
        return ScaleBarLabelPosition.BelowDivisions;
      else if (displayStr.Equals(Properties.Resources.BelowLeft))
        return ScaleBarLabelPosition.BelowLeftDivision;
      else if (displayStr.Equals(Properties.Resources.BelowRight))
        return ScaleBarLabelPosition.BelowRightDivision;
      else if (displayStr.Equals(Properties.Resources.OnBarAfterFirstDivision))
        return ScaleBarLabelPosition.OnBarAfterFirstDivision;

      return ScaleBarLabelPosition.AboveRightDivision;
    }

    /// <summary>
    /// The labels variant of the frequency mapping. NoLabels shows NoLabels text, Single shows
    /// SingleLabel, and Division2 shows MajorDivisions. An unlisted value shows the Divisions text.
    /// </summary>
    protected string ScaleBarFrequencyToDisplayString(ScaleBarFrequency frequency)
    {
      switch (frequency)
      {
        case ScaleBarFrequency.Division:
          return Properties.Resources.Divisions;
        case ScaleBarFrequency.DivisionAndFirstMidpoint:
          return Properties.Resources.DivisionsAndFirstMidPoint;
        case ScaleBarFrequency.DivisionAndFirstSubdivision:
          return Properties.Resources.DivisionsAndFirstSubdivisions;
        case ScaleBarFrequency.DivisionAndSubdivisions:
          return Properties.Resources.DivisionsAndSubdivisions;
        case ScaleBarFrequency.Division2:
          return Properties.Resources.MajorDivisions;
        case ScaleBarFrequency.NoLabels:
          return Properties.Resources.NoLabels;
        case ScaleBarFrequency.Single:
          return Properties.Resources.SingleLabel;
        case ScaleBarFrequency.DivisionAndFirstSubdivisionAndMidpoint:
          return Properties.Resources.DivisionsFirstSubAndFirstMidpoint;
      }
      return Properties.Resources.Divisions;
    }

    /// <summary>
    /// The inverse of ScaleBarFrequencyToDisplayString. Unmatched text, including the marks-only
    /// strings NoMarks and Single, gives Division.
    /// </summary>
    protected internal ScaleBarFrequency DisplayStringToScaleBarFrequency(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.Divisions))
        return ScaleBarFrequency.Division;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndFirstMidPoint))
        return ScaleBarFrequency.DivisionAndFirstMidpoint;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndFirstSubdivisions))
        return ScaleBarFrequency.DivisionAndFirstSubdivision;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndSubdivisions))
        return ScaleBarFrequency.DivisionAndSubdivisions;
      else if (displayStr.Equals(Properties.Resources.MajorDivisions))
        return ScaleBarFrequency.Division2;
      else if (displayStr.Equals(Properties.Resources.NoLabels))
        return ScaleBarFrequency.NoLabels;
      else if (displayStr.Equals(Properties.Resources.SingleLabel))
        return ScaleBarFrequency.Single;
      else if (displayStr.Equals(Properties.Resources.DivisionsFirstSubAndFirstMidpoint))
        return ScaleBarFrequency.DivisionAndFirstSubdivisionAndMidpoint;

      return ScaleBarFrequency.Division;
    }

    /// <summary>
    /// The same table as ScaleBarFrequencyToDisplayString except for two entries: NoLabels shows
    /// NoMarks text and Single shows the Single resource instead of SingleLabel.
    /// </summary>
    protected string ScaleBarFrequencyToMarksDisplayString(ScaleBarFrequency frequency)
    {
      switch (frequency)
      {
        case ScaleBarFrequency.Division:
          return Properties.Resources.Divisions;
        case ScaleBarFrequency.DivisionAndFirstMidpoint:
          return Properties.Resources.DivisionsAndFirstMidPoint;
        case ScaleBarFrequency.DivisionAndFirstSubdivision:
          return Properties.Resources.DivisionsAndFirstSubdivisions;
        case ScaleBarFrequency.DivisionAndSubdivisions:
          return Properties.Resources.DivisionsAndSubdivisions;
        case ScaleBarFrequency.Division2:
          return Properties.Resources.MajorDivisions;
        case ScaleBarFrequency.NoLabels:
          return Properties.Resources.NoMarks;
        case ScaleBarFrequency.Single:
          return Properties.Resources.Single;
        case ScaleBarFrequency.DivisionAndFirstSubdivisionAndMidpoint:
          return Properties.Resources.DivisionsFirstSubAndFirstMidpoint;
      }
      return Properties.Resources.Divisions;
    }

    /// <summary>
    /// The inverse of the marks mapping, so NoMarks text maps back to ScaleBarFrequency.NoLabels.
    /// The labels-only strings NoLabels and SingleLabel fall through to Division.
    /// </summary>
    protected internal ScaleBarFrequency MarksDisplayStringToScaleBarFrequency(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.Divisions))
        return ScaleBarFrequency.Division;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndFirstMidPoint))
        return ScaleBarFrequency.DivisionAndFirstMidpoint;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndFirstSubdivisions))
        return ScaleBarFrequency.DivisionAndFirstSubdivision;
      else if (displayStr.Equals(Properties.Resources.DivisionsAndSubdivisions))
        return ScaleBarFrequency.DivisionAndSubdivisions;
      else if (displayStr.Equals(Properties.Resources.MajorDivisions))
        return ScaleBarFrequency.Division2;
      else if (displayStr.Equals(Properties.Resources.NoMarks))
        return ScaleBarFrequency.NoLabels;
      else if (displayStr.Equals(Properties.Resources.Single))
        return ScaleBarFrequency.Single;
      else if (displayStr.Equals(Properties.Resources.DivisionsFirstSubAndFirstMidpoint))
        return ScaleBarFrequency.DivisionAndFirstSubdivisionAndMidpoint;

      return ScaleBarFrequency.Division;
    }

    /// <summary>
    /// AlignWithCenterOfBar shows CenterBar text. The CenterBar text is also the fallback for any
    /// unlisted position.
    /// </summary>
    protected string ScaleBarVerticalPositionToDisplayString(ScaleBarVerticalPosition position)
    {
      switch (position)
      {
        case ScaleBarVerticalPosition.AboveBar:
          return Properties.Resources.AboveBar;
        case ScaleBarVerticalPosition.BelowBar:
          return Properties.Resources.BelowBar;
        case ScaleBarVerticalPosition.AlignWithBottomOfBar:
          return Properties.Resources.AlignToBottomBar;
        case ScaleBarVerticalPosition.AlignWithCenterOfBar:
          return Properties.Resources.CenterBar;
        case ScaleBarVerticalPosition.AlignWithTopOfBar:
          return Properties.Resources.AlignToTopBar;
        case ScaleBarVerticalPosition.LeftOnBar:
          return Properties.Resources.LeftOnBar;
        case ScaleBarVerticalPosition.RightOnBar:
          return Properties.Resources.RightOnBar;
      }
      return Properties.Resources.CenterBar;
    }

    /// <summary>
    /// The inverse of the method above. Unmatched text gives AlignWithCenterOfBar, which mirrors
    /// the forward fallback. displayStr must not be null.
    /// </summary>
    protected internal ScaleBarVerticalPosition DisplayStringToScaleBarVerticalPosition(string displayStr)
    {
      if (displayStr.Equals(Properties.Resources.AboveBar))
        return ScaleBarVerticalPosition.AboveBar;
      else if (displayStr.Equals(Properties.Resources.BelowBar))
        return ScaleBarVerticalPosition.BelowBar;
      else if (displayStr.Equals(Properties.Resources.AlignToBottomBar))
        return ScaleBarVerticalPosition.AlignWithBottomOfBar;
      else if (displayStr.Equals(Properties.Resources.CenterBar))
        return ScaleBarVerticalPosition.AlignWithCenterOfBar;
      else if (displayStr.Equals(Properties.Resources.AlignToTopBar))
        return ScaleBarVerticalPosition.AlignWithTopOfBar;
      else if (displayStr.Equals(Properties.Resources.LeftOnBar))
        return ScaleBarVerticalPosition.LeftOnBar;
      else if (displayStr.Equals(Properties.Resources.RightOnBar))
        return ScaleBarVerticalPosition.RightOnBar;
      else return ScaleBarVerticalPosition.AlignWithCenterOfBar;
    }
    #endregion
  }
}
