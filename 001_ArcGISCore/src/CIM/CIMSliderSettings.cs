/*
 * Holds the saved state of a time slider: its extent range, lock flags, window and step sizes,
 * playback options, full-extent source, snapping and live-mode settings. Each public property
 * reads or writes one private field, and every setter raises a property-changed notification named
 * by the matching XML element constant. The same fields move through three formats: XML via
 * ReadXmlElement and WriteXmlElements, JSON via the JObject Serialize and Deserialize pair, and a
 * positional binary stream via the BinaryReader and BinaryWriter overloads. Each format handles
 * the base class first, and the binary reader and writer must visit the fields in the same order.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  #region CIMSliderSettings
  /// <summary>
  /// Settings for a time slider object in Pro.
  /// </summary>
  public class CIMSliderSettings : CIMObject
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a CIMSliderSettings.
    /// </summary>
    public CIMSliderSettings()
    {
    }
    #endregion

    #region Constants
    /// <summary>
    /// XML element names, one per field. The setters also pass these strings to
    /// RaisePropertyChanged, and each equals its property's name (SliderExtent for SliderExtent),
    /// so renaming a constant changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_SliderExtent = "SliderExtent";
    private const string _xml_element_SliderExtentLocked = "SliderExtentLocked";
    private const string _xml_element_StartValueLocked = "StartValueLocked";
    private const string _xml_element_EndValueLocked = "EndValueLocked";
    private const string _xml_element_FlipVertically = "FlipVertically";
    private const string _xml_element_UseWindowValue = "UseWindowValue";
    private const string _xml_element_WindowValue = "WindowValue";
    private const string _xml_element_WindowUnit = "WindowUnit";
    private const string _xml_element_StepUsesWindow = "StepUsesWindow";
    private const string _xml_element_StepIntervalValue = "StepIntervalValue";
    private const string _xml_element_StepIntervalUnit = "StepIntervalUnit";
    private const string _xml_element_StepCount = "StepCount";
    private const string _xml_element_StepOption = "StepOption";
    private const string _xml_element_StepLayerURI = "StepLayerURI";
    private const string _xml_element_PlayWaitSeconds = "PlayWaitSeconds";
    private const string _xml_element_PlayForward = "PlayForward";
    private const string _xml_element_PlayRepeats = "PlayRepeats";
    private const string _xml_element_PlayReverses = "PlayReverses";
    private const string _xml_element_FullExtentOption = "FullExtentOption";
    private const string _xml_element_FullExtentLayerURI = "FullExtentLayerURI";
    private const string _xml_element_FullExtentCustomRange = "FullExtentCustomRange";
    private const string _xml_element_InteractionMode = "InteractionMode";
    private const string _xml_element_UseTimeSnapping = "UseTimeSnapping";
    private const string _xml_element_TimeSnapMode = "TimeSnapMode";
    private const string _xml_element_SingleTimeSnapUnit = "SingleTimeSnapUnit";
    private const string _xml_element_AliasExpressionLayerURI = "AliasExpressionLayerURI";
    private const string _xml_element_IsMinimized = "IsMinimized";
    private const string _xml_element_IgnoreInactiveValues = "IgnoreInactiveValues";
    private const string _xml_element_LiveMode = "LiveMode";
    private const string _xml_element_LiveModeOffsetDirection = "LiveModeOffsetDirection";
    /// <summary>
    /// JSON property names, the camel-case forms of the XML names. Only the JObject Serialize and
    /// Deserialize pair uses them, and both look members up by these exact strings, so a rename
    /// must be made once here to keep the two in step.
    /// </summary>
    private const string _json_property_sliderExtent = "sliderExtent";
    private const string _json_property_sliderExtentLocked = "sliderExtentLocked";
    private const string _json_property_startValueLocked = "startValueLocked";
    private const string _json_property_endValueLocked = "endValueLocked";
    private const string _json_property_flipVertically = "flipVertically";
    private const string _json_property_useWindowValue = "useWindowValue";
    private const string _json_property_windowValue = "windowValue";
    private const string _json_property_windowUnit = "windowUnit";
    private const string _json_property_stepUsesWindow = "stepUsesWindow";
    private const string _json_property_stepIntervalValue = "stepIntervalValue";
    private const string _json_property_stepIntervalUnit = "stepIntervalUnit";
    private const string _json_property_stepCount = "stepCount";
    private const string _json_property_stepOption = "stepOption";
    private const string _json_property_stepLayerURI = "stepLayerURI";
    private const string _json_property_playWaitSeconds = "playWaitSeconds";
    private const string _json_property_playForward = "playForward";
    private const string _json_property_playRepeats = "playRepeats";
    private const string _json_property_playReverses = "playReverses";
    private const string _json_property_fullExtentOption = "fullExtentOption";
    private const string _json_property_fullExtentLayerURI = "fullExtentLayerURI";
    private const string _json_property_fullExtentCustomRange = "fullExtentCustomRange";
    private const string _json_property_interactionMode = "interactionMode";
    private const string _json_property_useTimeSnapping = "useTimeSnapping";
    private const string _json_property_timeSnapMode = "timeSnapMode";
    private const string _json_property_singleTimeSnapUnit = "singleTimeSnapUnit";
    private const string _json_property_aliasExpressionLayerURI = "aliasExpressionLayerURI";
    private const string _json_property_isMinimized = "isMinimized";
    private const string _json_property_ignoreInactiveValues = "ignoreInactiveValues";
    private const string _json_property_liveMode = "liveMode";
    private const string _json_property_liveModeOffsetDirection = "liveModeOffsetDirection";
    #endregion

    #region Fields
    /// <summary>
    /// Fields without initializers start at the type default: null for the two CIMRange fields and
    /// the three URI strings, false for the flags, and the zero value for _stepOption,
    /// _fullExtentOption, _interactionMode and _liveModeOffsetDirection.
    /// </summary>
    private CIMRange _sliderExtent;
    private bool _sliderExtentLocked;
    private bool _startValueLocked;
    private bool _endValueLocked;
    private bool _flipVertically;
    private bool _useWindowValue;
    private SliderStepType _stepOption;
    private string _stepLayerURI;
    private bool _playRepeats;
    private bool _playReverses;
    private SliderExtentType _fullExtentOption;
    private string _fullExtentLayerURI;
    private CIMRange _fullExtentCustomRange;
    private SliderInteractionMode _interactionMode;
    private bool _useTimeSnapping;
    private string _aliasExpressionLayerURI;
    private bool _isMinimized;
    private bool _ignoreInactiveValues;
    private bool _liveMode;
    private TimeOffsetDirection _liveModeOffsetDirection;
    /// <summary>
    /// Initialized fields give a new instance a one-day window, a one-day step interval that
    /// follows the window, 30 steps and a 0.3-second play wait, playing forward with Single snap
    /// mode in days. The numeric and bool defaults here are repeated as the default argument in the
    /// JSON Serialize calls, so a change here must be made there too to keep them matched.
    /// </summary>
    private double _windowValue = 1;
    private esriTimeUnits _windowUnit = esriTimeUnits.esriTimeUnitsDays;
    private bool _stepUsesWindow = true;
    private double _stepIntervalValue = 1;
    private esriTimeUnits _stepIntervalUnit = esriTimeUnits.esriTimeUnitsDays;
    private double _stepCount = 30;
    private double _playWaitSeconds = 0.3;
    private bool _playForward = true;
    private TimeSnapMode _timeSnapMode = TimeSnapMode.Single;
    private esriTimeUnits _singleTimeSnapUnit = esriTimeUnits.esriTimeUnitsDays;
    #endregion

    #region Properties
    /// <summary>
    /// The range used to for the timeSlider extents.
    /// </summary>
    public CIMRange SliderExtent
    {
      // Returns the stored range object itself, not a copy, so changes made to its members through
      // this reference do not pass through this setter and raise no notification from it.
      get { return _sliderExtent; }
      set
      {
        _sliderExtent = value;
        // Notifies after the field is stored, so a listener that reads SliderExtent sees the new
        // range; every setter below uses the same store-then-notify order. No equality check is
        // made, so assigning the current value still raises the event.
        RaisePropertyChanged(_xml_element_SliderExtent);
      }
    }

    /// <summary>
    /// Used to determine if the timeSliders are locked to the slider extent when constraining slider changes.
    /// </summary>
    public bool SliderExtentLocked
    {
      get { return _sliderExtentLocked; }
      set
      {
        _sliderExtentLocked = value;
        RaisePropertyChanged(_xml_element_SliderExtentLocked);
      }
    }

    /// <summary>
    /// Used to determine if the startTime timeSlider is locked to the slider extent when constraining slider changes.
    /// </summary>
    public bool StartValueLocked
    {
      get { return _startValueLocked; }
      set
      {
        // Accepted whatever SliderExtentLocked holds; the lock flags are stored independently and
        // nothing in this class combines them.
        _startValueLocked = value;
        RaisePropertyChanged(_xml_element_StartValueLocked);
      }
    }

    /// <summary>
    /// Used to determine if the endTime is locked to the slider extent when constraining slider changes.
    /// </summary>
    public bool EndValueLocked
    {
      get { return _endValueLocked; }
      set
      {
        _endValueLocked = value;
        RaisePropertyChanged(_xml_element_EndValueLocked);
      }
    }

    /// <summary>
    /// Used to determine display direction of the timeSlider. If true, the startTime value will be shown vertically on the top position. If false, the startTime value will be shown vertically on the bottom position.
    /// </summary>
    public bool FlipVertically
    {
      get { return _flipVertically; }
      set
      {
        _flipVertically = value;
        RaisePropertyChanged(_xml_element_FlipVertically);
      }
    }

    /// <summary>
    /// No guard links this flag to WindowValue or WindowUnit; all three are stored and written out
    /// regardless of each other's state.
    /// </summary>
    public bool UseWindowValue
    {
      get { return _useWindowValue; }
      set
      {
        _useWindowValue = value;
        RaisePropertyChanged(_xml_element_UseWindowValue);
      }
    }

    /// <summary>
    /// Value of window to display as time
    /// </summary>
    public double WindowValue
    {
      get { return _windowValue; }
      set
      {
        // Any double is accepted, including zero, negative values or NaN; no range check is made
        // here, and the XML, JSON and binary readers assign the field directly without one either.
        _windowValue = value;
        RaisePropertyChanged(_xml_element_WindowValue);
      }
    }

    /// <summary>
    /// Unit of window for time
    /// </summary>
    public esriTimeUnits WindowUnit
    {
      get { return _windowUnit; }
      set
      {
        _windowUnit = value;
        RaisePropertyChanged(_xml_element_WindowUnit);
      }
    }

    /// <summary>
    /// Use the window value to determine the size of each step to progress through time.
    /// </summary>
    public bool StepUsesWindow
    {
      get { return _stepUsesWindow; }
      set
      {
        // Stored independently of StepIntervalValue and StepIntervalUnit; nothing in this class
        // chooses between the window and the interval.
        _stepUsesWindow = value;
        RaisePropertyChanged(_xml_element_StepUsesWindow);
      }
    }

    /// <summary>
    /// Value of each step to progress through time. Note that this value is ignored if the stepUsesWindow is set to true
    /// </summary>
    public double StepIntervalValue
    {
      get { return _stepIntervalValue; }
      set
      {
        // Kept even while StepUsesWindow is true, so a value set here survives a later switch of
        // that flag back to false.
        _stepIntervalValue = value;
        RaisePropertyChanged(_xml_element_StepIntervalValue);
      }
    }

    /// <summary>
    /// Unit of each step to progress through time
    /// </summary>
    public esriTimeUnits StepIntervalUnit
    {
      get { return _stepIntervalUnit; }
      set
      {
        _stepIntervalUnit = value;
        RaisePropertyChanged(_xml_element_StepIntervalUnit);
      }
    }

    /// <summary>
    /// Script time extent to the specified number of steps in timeSteps mode
    /// </summary>
    public double StepCount
    {
      get { return _stepCount; }
      set
      {
        // Stored as a double without rounding, so a fractional count such as 12.5 is kept as given
        // in every format; the binary form writes it as an 8-byte double.
        _stepCount = value;
        RaisePropertyChanged(_xml_element_StepCount);
      }
    }

    /// <summary>
    /// stepOptions
    /// </summary>
    public SliderStepType StepOption
    {
      get { return _stepOption; }
      set
      {
        _stepOption = value;
        RaisePropertyChanged(_xml_element_StepOption);
      }
    }

    /// <summary>
    /// layer to use for mode of time intervals
    /// </summary>
    public string StepLayerURI
    {
      get { return _stepLayerURI; }
      set
      {
        // Stored as given without checking that it names a layer; a new instance starts with null.
        _stepLayerURI = value;
        RaisePropertyChanged(_xml_element_StepLayerURI);
      }
    }

    /// <summary>
    /// playWaitSeconds
    /// </summary>
    public double PlayWaitSeconds
    {
      get { return _playWaitSeconds; }
      set
      {
        // Default 0.3 comes from the field initializer; no lower bound is applied, so zero or a
        // negative value is stored as given.
        _playWaitSeconds = value;
        RaisePropertyChanged(_xml_element_PlayWaitSeconds);
      }
    }

    /// <summary>
    /// true for playing forward, false for playing backwards.
    /// </summary>
    public bool PlayForward
    {
      get { return _playForward; }
      set
      {
        // Defaults to true through the initializer, unlike the other play flags, which start
        // false.
        _playForward = value;
        RaisePropertyChanged(_xml_element_PlayForward);
      }
    }

    /// <summary>
    /// true to use play repeats mode
    /// </summary>
    public bool PlayRepeats
    {
      get { return _playRepeats; }
      set
      {
        // PlayRepeats and PlayReverses are separate fields; setting one does not change the other.
        _playRepeats = value;
        RaisePropertyChanged(_xml_element_PlayRepeats);
      }
    }

    /// <summary>
    /// true to use a play reverse mode
    /// </summary>
    public bool PlayReverses
    {
      get { return _playReverses; }
      set
      {
        _playReverses = value;
        RaisePropertyChanged(_xml_element_PlayReverses);
      }
    }

    /// <summary>
    /// Option to determine what full extent should represent
    /// </summary>
    public SliderExtentType FullExtentOption
    {
      get { return _fullExtentOption; }
      set
      {
        // Changing the option leaves FullExtentLayerURI and FullExtentCustomRange untouched, so
        // values meant for the other options persist and are still written by WriteXmlElements and
        // the binary writer.
        _fullExtentOption = value;
        RaisePropertyChanged(_xml_element_FullExtentOption);
      }
    }

    /// <summary>
    /// Layer to use to determine fullextent if the fullExtentOption is set to fullExtentOptionLayer
    /// </summary>
    public string FullExtentLayerURI
    {
      get { return _fullExtentLayerURI; }
      set
      {
        _fullExtentLayerURI = value;
        RaisePropertyChanged(_xml_element_FullExtentLayerURI);
      }
    }

    /// <summary>
    /// Custom Range to use to determine fullextent if the fullExtentOption is set to fullExtentOptionCustom
    /// </summary>
    public CIMRange FullExtentCustomRange
    {
      get { return _fullExtentCustomRange; }
      set
      {
        // Holds a range object separate from _sliderExtent; assigning one never alters the other,
        // and the getter again hands out the stored reference.
        _fullExtentCustomRange = value;
        RaisePropertyChanged(_xml_element_FullExtentCustomRange);
      }
    }

    /// <summary>
    /// interactionMode
    /// </summary>
    public SliderInteractionMode InteractionMode
    {
      get { return _interactionMode; }
      set
      {
        _interactionMode = value;
        RaisePropertyChanged(_xml_element_InteractionMode);
      }
    }

    /// <summary>
    /// Determines if time snapping should be used for slider's time extent or time markers.
    /// true to use time snapping, false otherwise.
    /// </summary>
    public bool UseTimeSnapping
    {
      get { return _useTimeSnapping; }
      set
      {
        _useTimeSnapping = value;
        RaisePropertyChanged(_xml_element_UseTimeSnapping);
      }
    }

    /// <summary>
    /// Determines if time snapping should be used based on a layer's time extent or only a single value will be used.
    /// </summary>
    public TimeSnapMode TimeSnapMode
    {
      get { return _timeSnapMode; }
      set
      {
        // Defaults to Single; SingleTimeSnapUnit is stored alongside it whatever mode is chosen.
        _timeSnapMode = value;
        RaisePropertyChanged(_xml_element_TimeSnapMode);
      }
    }

    /// <summary>
    /// The time unit to use when snapping to a single value (when TimeSnapMode = tstmSingle).
    /// </summary>
    public esriTimeUnits SingleTimeSnapUnit
    {
      get { return _singleTimeSnapUnit; }
      set
      {
        // Defaults to days, the same unit as the window and step interval initializers.
        _singleTimeSnapUnit = value;
        RaisePropertyChanged(_xml_element_SingleTimeSnapUnit);
      }
    }

    /// <summary>
    /// layer to use to determine time snapping
    /// </summary>
    public string AliasExpressionLayerURI
    {
      get { return _aliasExpressionLayerURI; }
      set
      {
        _aliasExpressionLayerURI = value;
        RaisePropertyChanged(_xml_element_AliasExpressionLayerURI);
      }
    }

    /// <summary>
    /// TRUE if the slider is displayed in a minimized view.
    /// </summary>
    public bool IsMinimized
    {
      get { return _isMinimized; }
      set
      {
        // Plain stored flag, false for a new instance, read and written in all three formats.
        _isMinimized = value;
        RaisePropertyChanged(_xml_element_IsMinimized);
      }
    }

    public bool IgnoreInactiveValues
    {
      // Plain stored flag with no initializer, so new instances start false; it is read and
      // written in all three formats.
      get { return _ignoreInactiveValues; }
      set
      {
        _ignoreInactiveValues = value;
        RaisePropertyChanged(_xml_element_IgnoreInactiveValues);
      }
    }

    /// <summary>
    /// When true, sets the slider in live mode.
    /// </summary>
    public bool LiveMode
    {
      get { return _liveMode; }
      set
      {
        // LiveMode and LiveModeOffsetDirection are stored independently; the direction keeps its
        // value while live mode is off.
        _liveMode = value;
        RaisePropertyChanged(_xml_element_LiveMode);
      }
    }

    /// <summary>
    /// This defines if live data should track from the current time going forwards in the future or backwards in the past.
    /// </summary>
    public TimeOffsetDirection LiveModeOffsetDirection
    {
      get { return _liveModeOffsetDirection; }
      set
      {
        _liveModeOffsetDirection = value;
        RaisePropertyChanged(_xml_element_LiveModeOffsetDirection);
      }
    }

    #endregion

    #region ICIMSerializable Implementation

    /// <summary>
    /// Handles one child element of this object's XML, with reader.Name giving its tag; returns
    /// true when the element was consumed and false when the name is not one this class or its base
    /// knows. Branches assign fields directly rather than through the properties, so reading XML
    /// raises no change notifications, and an element absent from the input leaves its field at the
    /// initializer value.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first chance so that inherited elements are consumed before any name
      // here is matched; if it returns true this method stops at once.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Names are compared case-sensitively with ==. Nested CIM objects are read with
      // ReadCIMElement, while bools, numbers, strings and enums use ReadBasicElement with the
      // target type.
      if (reader.Name == _xml_element_SliderExtent)
      {
        _sliderExtent = reader.ReadCIMElement<CIMRange>();
        return true;
      }

      if (reader.Name == _xml_element_SliderExtentLocked)
      {
        _sliderExtentLocked = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_StartValueLocked)
      {
        _startValueLocked = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_EndValueLocked)
      {
        _endValueLocked = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FlipVertically)
      {
        _flipVertically = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_UseWindowValue)
      {
        _useWindowValue = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_WindowValue)
      {
        // Example: an element <WindowValue>2</WindowValue> sets _windowValue to 2; without the
        // element the field stays at its initial 1.
        _windowValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_WindowUnit)
      {
        _windowUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_StepUsesWindow)
      {
        _stepUsesWindow = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_StepIntervalValue)
      {
        _stepIntervalValue = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_StepIntervalUnit)
      {
        _stepIntervalUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_StepCount)
      {
        _stepCount = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_StepOption)
      {
        // Enums are read through ReadBasicElement with the enum type, the same helper family as
        // the simple values above.
        _stepOption = reader.ReadBasicElement<SliderStepType>();
        return true;
      }

      if (reader.Name == _xml_element_StepLayerURI)
      {
        _stepLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_PlayWaitSeconds)
      {
        _playWaitSeconds = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_PlayForward)
      {
        _playForward = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_PlayRepeats)
      {
        _playRepeats = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_PlayReverses)
      {
        _playReverses = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_FullExtentOption)
      {
        _fullExtentOption = reader.ReadBasicElement<SliderExtentType>();
        return true;
      }

      if (reader.Name == _xml_element_FullExtentLayerURI)
      {
        _fullExtentLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_FullExtentCustomRange)
      {
        // The custom range is read into its own field, so an XML document holding both ranges
        // fills both independently.
        _fullExtentCustomRange = reader.ReadCIMElement<CIMRange>();
        return true;
      }

      if (reader.Name == _xml_element_InteractionMode)
      {
        _interactionMode = reader.ReadBasicElement<SliderInteractionMode>();
        return true;
      }

      if (reader.Name == _xml_element_UseTimeSnapping)
      {
        _useTimeSnapping = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_TimeSnapMode)
      {
        _timeSnapMode = reader.ReadBasicElement<TimeSnapMode>();
        return true;
      }

      if (reader.Name == _xml_element_SingleTimeSnapUnit)
      {
        _singleTimeSnapUnit = reader.ReadBasicElement<esriTimeUnits>();
        return true;
      }

      if (reader.Name == _xml_element_AliasExpressionLayerURI)
      {
        _aliasExpressionLayerURI = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_IsMinimized)
      {
        _isMinimized = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_IgnoreInactiveValues)
      {
        _ignoreInactiveValues = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LiveMode)
      {
        _liveMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_LiveModeOffsetDirection)
      {
        _liveModeOffsetDirection = reader.ReadBasicElement<TimeOffsetDirection>();
        return true;
      }

      // False tells the caller that neither the base class nor this class recognized the element.
      return false;
    }

    /// <summary>
    /// Writes the base class elements first, then one element per field in the same order as the
    /// constants. ReadXmlElement matches by name, so this order is not required for reading back,
    /// but keeping it stable keeps output consistent.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_SliderExtent, _sliderExtent);
      writer.WriteElement(_xml_element_SliderExtentLocked, _sliderExtentLocked);
      writer.WriteElement(_xml_element_StartValueLocked, _startValueLocked);
      writer.WriteElement(_xml_element_EndValueLocked, _endValueLocked);
      writer.WriteElement(_xml_element_FlipVertically, _flipVertically);
      writer.WriteElement(_xml_element_UseWindowValue, _useWindowValue);
      // Numbers, bools, enums, strings and ranges all go through the same WriteElement helper,
      // chosen by the type of the value argument.
      writer.WriteElement(_xml_element_WindowValue, _windowValue);
      writer.WriteElement(_xml_element_WindowUnit, _windowUnit);
      writer.WriteElement(_xml_element_StepUsesWindow, _stepUsesWindow);
      writer.WriteElement(_xml_element_StepIntervalValue, _stepIntervalValue);
      writer.WriteElement(_xml_element_StepIntervalUnit, _stepIntervalUnit);
      writer.WriteElement(_xml_element_StepCount, _stepCount);
      writer.WriteElement(_xml_element_StepOption, _stepOption);
      writer.WriteElement(_xml_element_StepLayerURI, _stepLayerURI);
      writer.WriteElement(_xml_element_PlayWaitSeconds, _playWaitSeconds);
      writer.WriteElement(_xml_element_PlayForward, _playForward);
      writer.WriteElement(_xml_element_PlayRepeats, _playRepeats);
      writer.WriteElement(_xml_element_PlayReverses, _playReverses);
      writer.WriteElement(_xml_element_FullExtentOption, _fullExtentOption);
      writer.WriteElement(_xml_element_FullExtentLayerURI, _fullExtentLayerURI);
      writer.WriteElement(_xml_element_FullExtentCustomRange, _fullExtentCustomRange);
      writer.WriteElement(_xml_element_InteractionMode, _interactionMode);
      writer.WriteElement(_xml_element_UseTimeSnapping, _useTimeSnapping);
      writer.WriteElement(_xml_element_TimeSnapMode, _timeSnapMode);
      writer.WriteElement(_xml_element_SingleTimeSnapUnit, _singleTimeSnapUnit);
      writer.WriteElement(_xml_element_AliasExpressionLayerURI, _aliasExpressionLayerURI);
      writer.WriteElement(_xml_element_IsMinimized, _isMinimized);
      writer.WriteElement(_xml_element_IgnoreInactiveValues, _ignoreInactiveValues);
      writer.WriteElement(_xml_element_LiveMode, _liveMode);
      writer.WriteElement(_xml_element_LiveModeOffsetDirection, _liveModeOffsetDirection);
    }

    /// <summary>
    /// Builds the JSON form on the JObject passed in, after the base class adds its own members.
    /// Bools and numbers go through AddValueProperty with their default value and the settings;
    /// enums are written by name with the indexer; the URI strings use AddValueProperty with
    /// skipNullOrEmptyValue: false; ranges use AddCIMObjectProperty.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_sliderExtent, _sliderExtent, settings);
      jObject.AddValueProperty(_json_property_sliderExtentLocked, _sliderExtentLocked, false, settings);
      jObject.AddValueProperty(_json_property_startValueLocked, _startValueLocked, false, settings);
      jObject.AddValueProperty(_json_property_endValueLocked, _endValueLocked, false, settings);
      jObject.AddValueProperty(_json_property_flipVertically, _flipVertically, false, settings);
      jObject.AddValueProperty(_json_property_useWindowValue, _useWindowValue, false, settings);
      // The default argument 1 matches the _windowValue initializer, just as false in the bool
      // calls above matches the unset field value.
      jObject.AddValueProperty(_json_property_windowValue, _windowValue, 1, settings);
      // Indexer assignment writes the enum's name, for example "esriTimeUnitsDays" for the
      // default, so this key is set on every call and replaces any value already stored under it.
      jObject[_json_property_windowUnit] = _windowUnit.ToString();
      jObject.AddValueProperty(_json_property_stepUsesWindow, _stepUsesWindow, true, settings);
      jObject.AddValueProperty(_json_property_stepIntervalValue, _stepIntervalValue, 1, settings);
      jObject[_json_property_stepIntervalUnit] = _stepIntervalUnit.ToString();
      // 30 here mirrors the _stepCount initializer; change both together.
      jObject.AddValueProperty(_json_property_stepCount, _stepCount, 30, settings);
      jObject[_json_property_stepOption] = _stepOption.ToString();
      // The string calls pass only skipNullOrEmptyValue: false, with no default value and no
      // settings, unlike the value calls around them.
      jObject.AddValueProperty(_json_property_stepLayerURI, _stepLayerURI, skipNullOrEmptyValue: false);
      // 0.3 mirrors the _playWaitSeconds initializer, and true on the next line mirrors
      // _playForward.
      jObject.AddValueProperty(_json_property_playWaitSeconds, _playWaitSeconds, 0.3, settings);
      jObject.AddValueProperty(_json_property_playForward, _playForward, true, settings);
      jObject.AddValueProperty(_json_property_playRepeats, _playRepeats, false, settings);
      jObject.AddValueProperty(_json_property_playReverses, _playReverses, false, settings);
      jObject[_json_property_fullExtentOption] = _fullExtentOption.ToString();
      jObject.AddValueProperty(_json_property_fullExtentLayerURI, _fullExtentLayerURI, skipNullOrEmptyValue: false);
      // Written as a nested object like _sliderExtent, under its own key, so the two ranges never
      // share a member.
      jObject.AddCIMObjectProperty(_json_property_fullExtentCustomRange, _fullExtentCustomRange, settings);
      jObject[_json_property_interactionMode] = _interactionMode.ToString();
      jObject.AddValueProperty(_json_property_useTimeSnapping, _useTimeSnapping, false, settings);
      jObject[_json_property_timeSnapMode] = _timeSnapMode.ToString();
      jObject[_json_property_singleTimeSnapUnit] = _singleTimeSnapUnit.ToString();
      jObject.AddValueProperty(_json_property_aliasExpressionLayerURI, _aliasExpressionLayerURI, skipNullOrEmptyValue: false);
      jObject.AddValueProperty(_json_property_isMinimized, _isMinimized, false, settings);
      jObject.AddValueProperty(_json_property_ignoreInactiveValues, _ignoreInactiveValues, false, settings);
      jObject.AddValueProperty(_json_property_liveMode, _liveMode, false, settings);
      jObject[_json_property_liveModeOffsetDirection] = _liveModeOffsetDirection.ToString();
    }

    /// <summary>
    /// Fills fields from the JObject after the base class reads its members. Each helper receives
    /// the field by ref and writes into it directly, so no setter runs and no notification is
    /// raised; a field the helper does not assign keeps the value it had, which for a new instance
    /// is its initializer.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_sliderExtent, ref _sliderExtent, settings);
      jObject.TrySetSimpleMember(_json_property_sliderExtentLocked, ref _sliderExtentLocked);
      jObject.TrySetSimpleMember(_json_property_startValueLocked, ref _startValueLocked);
      jObject.TrySetSimpleMember(_json_property_endValueLocked, ref _endValueLocked);
      jObject.TrySetSimpleMember(_json_property_flipVertically, ref _flipVertically);
      jObject.TrySetSimpleMember(_json_property_useWindowValue, ref _useWindowValue);
      jObject.TrySetSimpleMember(_json_property_windowValue, ref _windowValue);
      // Enum members use TrySetEnumMember, the counterpart of the ToString names written by
      // Serialize; number, bool and string members use TrySetSimpleMember.
      jObject.TrySetEnumMember(_json_property_windowUnit, ref _windowUnit);
      jObject.TrySetSimpleMember(_json_property_stepUsesWindow, ref _stepUsesWindow);
      jObject.TrySetSimpleMember(_json_property_stepIntervalValue, ref _stepIntervalValue);
      jObject.TrySetEnumMember(_json_property_stepIntervalUnit, ref _stepIntervalUnit);
      jObject.TrySetSimpleMember(_json_property_stepCount, ref _stepCount);
      jObject.TrySetEnumMember(_json_property_stepOption, ref _stepOption);
      jObject.TrySetSimpleMember(_json_property_stepLayerURI, ref _stepLayerURI);
      jObject.TrySetSimpleMember(_json_property_playWaitSeconds, ref _playWaitSeconds);
      jObject.TrySetSimpleMember(_json_property_playForward, ref _playForward);
      jObject.TrySetSimpleMember(_json_property_playRepeats, ref _playRepeats);
      jObject.TrySetSimpleMember(_json_property_playReverses, ref _playReverses);
      jObject.TrySetEnumMember(_json_property_fullExtentOption, ref _fullExtentOption);
      jObject.TrySetSimpleMember(_json_property_fullExtentLayerURI, ref _fullExtentLayerURI);
      // Ranges use TrySetCIMObjectMember with the settings, mirroring AddCIMObjectProperty in
      // Serialize.
      jObject.TrySetCIMObjectMember(_json_property_fullExtentCustomRange, ref _fullExtentCustomRange, settings);
      jObject.TrySetEnumMember(_json_property_interactionMode, ref _interactionMode);
      jObject.TrySetSimpleMember(_json_property_useTimeSnapping, ref _useTimeSnapping);
      jObject.TrySetEnumMember(_json_property_timeSnapMode, ref _timeSnapMode);
      jObject.TrySetEnumMember(_json_property_singleTimeSnapUnit, ref _singleTimeSnapUnit);
      jObject.TrySetSimpleMember(_json_property_aliasExpressionLayerURI, ref _aliasExpressionLayerURI);
      jObject.TrySetSimpleMember(_json_property_isMinimized, ref _isMinimized);
      jObject.TrySetSimpleMember(_json_property_ignoreInactiveValues, ref _ignoreInactiveValues);
      jObject.TrySetSimpleMember(_json_property_liveMode, ref _liveMode);
      jObject.TrySetEnumMember(_json_property_liveModeOffsetDirection, ref _liveModeOffsetDirection);
    }

    /// <summary>
    /// Converts from a Json format string into an object.
    /// </summary>
    /// <param name="json">The Json format string representation of the object.</param>
    /// <param name="settings">The settings object they control the deserialization.</param>
    /// <returns>The deserialized object.</returns>
    public static CIMSliderSettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Delegates parsing to JsonUtils with the result type fixed to CIMSliderSettings; settings
      // may be left null, its default.
      return JsonUtils.FromJson<CIMSliderSettings>(json, settings);
    }

    /// <summary>
    /// Converts the object into a Json format string.
    /// </summary>
    /// <param name="settings">The optional settings object that controls the serialization.</param>
    /// <returns>The Json representation of the object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance and the optional settings, which may be null, to JsonUtils.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a copy of the object.
    /// </summary>
    /// <returns>The newly cloned object.</returns>
    public CIMSliderSettings Clone()
    {
      // Delegates to ProJsonUtils.Clone and returns its result typed as CIMSliderSettings; the
      // rules for what gets copied live in that helper.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Reads the binary form field by field with no names or markers, so each value is identified
    /// only by its position. The order here must equal the order in Serialize(BinaryWriter);
    /// inserting, removing or reordering a field on one side without the other shifts every later
    /// read. No CLSID is read here; reading starts at the base class content.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null when the object read is null or is not a CIMRange, rather than
      // throwing.
      _sliderExtent = BinaryUtil.ReadCIMObject(reader) as CIMRange;
      // Bools use the variant-bool helpers on both sides rather than BinaryReader.ReadBoolean, so
      // the reader and writer helpers must stay paired.
      _sliderExtentLocked = BinaryUtil.ReadVariantBool(reader);
      _startValueLocked = BinaryUtil.ReadVariantBool(reader);
      _endValueLocked = BinaryUtil.ReadVariantBool(reader);
      _flipVertically = BinaryUtil.ReadVariantBool(reader);
      _useWindowValue = BinaryUtil.ReadVariantBool(reader);
      // BinaryReader.ReadDouble reads 8 little-endian bytes and ReadInt32 reads 4;
      // writer.Write(double) and writer.Write(int) in Serialize produce the same sizes.
      _windowValue = reader.ReadDouble();
      // Enums are cast from Int32 with no range check, so an integer that matches no named member
      // is kept as an unnamed enum value.
      _windowUnit = (esriTimeUnits)reader.ReadInt32();
      _stepUsesWindow = BinaryUtil.ReadVariantBool(reader);
      _stepIntervalValue = reader.ReadDouble();
      _stepIntervalUnit = (esriTimeUnits)reader.ReadInt32();
      _stepCount = reader.ReadDouble();
      _stepOption = (SliderStepType)reader.ReadInt32();
      // Strings are read with a character-count size prefix, matching the CharacterCount size type
      // passed to WriteString.
      _stepLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _playWaitSeconds = reader.ReadDouble();
      _playForward = BinaryUtil.ReadVariantBool(reader);
      _playRepeats = BinaryUtil.ReadVariantBool(reader);
      _playReverses = BinaryUtil.ReadVariantBool(reader);
      _fullExtentOption = (SliderExtentType)reader.ReadInt32();
      _fullExtentLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _fullExtentCustomRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
      _interactionMode = (SliderInteractionMode)reader.ReadInt32();
      _useTimeSnapping = BinaryUtil.ReadVariantBool(reader);
      _timeSnapMode = (TimeSnapMode)reader.ReadInt32();
      _singleTimeSnapUnit = (esriTimeUnits)reader.ReadInt32();
      _aliasExpressionLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _isMinimized = BinaryUtil.ReadVariantBool(reader);
      _ignoreInactiveValues = BinaryUtil.ReadVariantBool(reader);
      _liveMode = BinaryUtil.ReadVariantBool(reader);
      // Last value for this class in the stream; anything appended to Serialize must also be read
      // after this line.
      _liveModeOffsetDirection = (TimeOffsetDirection)reader.ReadInt32();
    }

    /// <summary>
    /// When writeCLSID is true the GUID identifying this type is written first; the base is then
    /// called with false so that only one GUID leads the stream. Fields follow in the exact order
    /// Deserialize(BinaryReader) reads them.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      // Serialize base class.
      base.Serialize(writer, false);

      // Nested ranges are written through WriteCIMObject, the counterpart of ReadCIMObject in the
      // reader.
      BinaryUtil.WriteCIMObject(_sliderExtent, writer);
      BinaryUtil.WriteVariantBool(_sliderExtentLocked, writer);
      BinaryUtil.WriteVariantBool(_startValueLocked, writer);
      BinaryUtil.WriteVariantBool(_endValueLocked, writer);
      BinaryUtil.WriteVariantBool(_flipVertically, writer);
      BinaryUtil.WriteVariantBool(_useWindowValue, writer);
      writer.Write(_windowValue);
      // Convert.ToInt32 converts the boxed enum to its underlying value, so a unit stored as 3 is
      // written as the 4-byte integer 3 and read back by the (esriTimeUnits) cast.
      writer.Write(Convert.ToInt32(_windowUnit));
      BinaryUtil.WriteVariantBool(_stepUsesWindow, writer);
      writer.Write(_stepIntervalValue);
      writer.Write(Convert.ToInt32(_stepIntervalUnit));
      writer.Write(_stepCount);
      writer.Write(Convert.ToInt32(_stepOption));
      // Strings use the same CharacterCount size type as the reader; a different size type on
      // either side would misread every later field.
      BinaryUtil.WriteString(_stepLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_playWaitSeconds);
      BinaryUtil.WriteVariantBool(_playForward, writer);
      BinaryUtil.WriteVariantBool(_playRepeats, writer);
      BinaryUtil.WriteVariantBool(_playReverses, writer);
      writer.Write(Convert.ToInt32(_fullExtentOption));
      BinaryUtil.WriteString(_fullExtentLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_fullExtentCustomRange, writer);
      writer.Write(Convert.ToInt32(_interactionMode));
      BinaryUtil.WriteVariantBool(_useTimeSnapping, writer);
      writer.Write(Convert.ToInt32(_timeSnapMode));
      writer.Write(Convert.ToInt32(_singleTimeSnapUnit));
      BinaryUtil.WriteString(_aliasExpressionLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_isMinimized, writer);
      BinaryUtil.WriteVariantBool(_ignoreInactiveValues, writer);
      BinaryUtil.WriteVariantBool(_liveMode, writer);
      // Final write for this class, matching the last ReadInt32 in Deserialize(BinaryReader).
      writer.Write(Convert.ToInt32(_liveModeOffsetDirection));
    }
    /// <summary>
    /// The CLSID used for identifying the serialized byte stream.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x03266B2B, 0x9EB9, 0x40C2,
         0xB8, 0xFF, 0x7E, 0xA2, 0x63, 0x1D, 0xE8, 0x76);
    #endregion
  }
  #endregion
}
