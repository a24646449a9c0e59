/*
 * The pane's code-behind asks the view model in its DataContext to re-check whether the video
 * duration can be edited whenever focus moves or the application is activated again. The other
 * classes are option models for the pane's selectors: a map project item wrapper, a transition
 * type option whose icon and enabled state follow its swipe direction, fly mode and fly support,
 * and option lists for swipe direction, fly mode and media fit. Those three lists are built once
 * on first use and shared statically. Their GetOption methods turn a stored value into the
 * matching shared instance, and the swipe and fly versions substitute a default for Unknown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// Interaction logic for PagePropertyPane.xaml
  /// </summary>
  internal partial class PagePropertyPane : UserControl
  {
    /// <summary>
    /// Focus changes on the whole pane and on the video URL box all lead to the same re-check, so
    /// the check runs again after the URL is edited and the box loses focus.
    /// </summary>
    public PagePropertyPane()
    {
      InitializeComponent();
      GotFocus += OnFocusChanged;
      LostFocus += OnFocusChanged;

      VideoURLText.GotFocus += OnFocusChanged;
      VideoURLText.LostFocus += OnFocusChanged;

	  // Loaded can fire more than once for the same control, so the handler is removed before it
	  // is added. This keeps one subscription to the application-wide Activated event and avoids
	  // duplicate checks.
	  Loaded += (s, e) =>
	  {
	    Application.Current.Activated -= Current_Activated;
	    Application.Current.Activated += Current_Activated;
	  };
	  // Unsubscribing on Unloaded stops Application.Current, which lives as long as the
	  // application, from keeping a reference to a pane that is no longer shown.
	  Unloaded += (s, e) => Application.Current.Activated -= Current_Activated;
    }

	/// <summary>
	/// Runs the same check when the application becomes active again, for example after the user
	/// switches back from another program.
	/// </summary>
	private void Current_Activated(object sender, EventArgs e)
	{
      CheckVideoSource();
	}

	private void OnFocusChanged(object sender, RoutedEventArgs e)
    {
      CheckVideoSource();
    }

    /// <summary>
    /// When the DataContext is null or is another type, the cast yields null and nothing is called.
    /// </summary>
    private void CheckVideoSource()
    {
      (DataContext as PagePropertyPaneViewModel)?.CheckIsVideoDurationModifiable();
    }
  }

  /// <summary>
  /// Wraps a map project item for display. Name and Label return null when no item was given. Label
  /// defaults to Name, so a subclass that overrides only Name changes both. IsMap and IsScene are
  /// both false for a null item, because a lifted comparison of null with an enum value is false.
  /// </summary>
  internal class MapInstance
  {
    private ArcGIS.Desktop.Mapping.MapProjectItem _mapItem;

    public MapInstance(ArcGIS.Desktop.Mapping.MapProjectItem mapItem)
    {
      _mapItem = mapItem;
    }

    public ArcGIS.Desktop.Mapping.MapProjectItem MapItem
    {
      get { return _mapItem; }
    }

    public virtual string Name
    {
      get
      {
        return _mapItem?.Name;
      }
    }

    public virtual string Label
    {
      get
      {
        return this.Name;
      }
    }

    public bool IsMap
    {
      get
      {
        return MapItem?.MapType == ArcGIS.Core.CIM.MapType.Map;
      }
    }

    public bool IsScene
    {
      get
      {
        return MapItem?.MapType == ArcGIS.Core.CIM.MapType.Scene;
      }
    }
  }

  /// <summary>
  /// Icon is computed rather than stored. Every setter that changes an input to Icon therefore also
  /// raises a change notification for Icon, so a bound image refreshes.
  /// </summary>
  internal class TransitionTypeOption : ViewModelBase
  {
    /// <summary>
    /// The specific transition type of this transition type option.
    /// </summary>
    public PresentationTransitionType TransitionType { get; private set; }

    // flag used to indicate whether the current map view supports a fly transition
    private bool _supportsFlyTransition = true;

    /// <summary>
    /// Raises the change for SwipeDirection through SetProperty, then for Icon. The Icon
    /// notification is raised even when TransitionType is not Swipe and the image does not change.
    /// </summary>
    public SwipeDirection SwipeDirection {
      get
      {
        return _swipeDirection;
      }
      set
      {
        SetProperty(ref _swipeDirection, value);
        NotifyPropertyChanged(nameof(Icon));
      }
    }
    /// <summary>
    /// Right is the starting direction. SwipeDirectionOption.GetOption also substitutes Right for
    /// Unknown.
    /// </summary>
    protected SwipeDirection _swipeDirection = SwipeDirection.Right;

    public AnimationTransition FlyTransition
    {
      get
      {
        return _flyTransition;
      }
      set
      {
        SetProperty(ref _flyTransition, value);
        NotifyPropertyChanged(nameof(Icon));
      }
    }
    protected AnimationTransition _flyTransition = AnimationTransition.Hop;

    /// <summary>
    /// The icon representing this transition type option.
    /// </summary>
    public ImageSource Icon
    {
      get
      {
        // Only Swipe and Fly pass a variant to the image lookup. For example, a Fly option with
        // FlyTransition set to Linear asks for the linear fly image, while Fade and None are
        // looked up by type alone.
        return TransitionType switch
        {
          PresentationTransitionType.Swipe => PresentationUtils.GetTransitionImage(new TransitionParams(TransitionType, SwipeDirection)),
          PresentationTransitionType.Fly => PresentationUtils.GetTransitionImage(new TransitionParams(TransitionType, FlyTransition)),
          _ => PresentationUtils.GetTransitionImage(new TransitionParams(TransitionType))
        };
      }
    }

    public TransitionTypeOption(PresentationTransitionType transitionType)
    {
      TransitionType = transitionType;
    }

    /// <summary>
    /// Create a collection of transitions options
    /// </summary>
    /// <returns></returns>
    public static List<TransitionTypeOption> CreateOptions()
    {
      // Creates one new option per enum value, in declaration order, on each call. Per-option
      // state such as SupportsFlyTransition is therefore not shared between the lists returned by
      // different calls.
      List<TransitionTypeOption> _options = new List<TransitionTypeOption>();
      foreach (var item in Enum.GetValues(typeof(PresentationTransitionType)))
      {
        _options.Add(new TransitionTypeOption((PresentationTransitionType)item));
      }
      return _options;
    }

    /// <summary>
    /// The display name of this transition type option.
    /// </summary>
    public string Name
    {
      get
      {
        // Any enum value other than Swipe, Fade and Fly, including one that CreateOptions adds,
        // gets the None label. ToolTipDescription below falls back the same way.
        return TransitionType switch
        {
          PresentationTransitionType.Swipe => PresentationRes.Swipe,
          PresentationTransitionType.Fade => PresentationRes.Fade,
          PresentationTransitionType.Fly => PresentationRes.Fly,
          _ => PresentationRes.None
        };
      }
    }

    /// <summary>
    /// The AutomationID of this transition type option - use in the view.
    /// </summary>
    public string AutomationId
    {
      get { return TransitionType.ToString(); }
    }

    /// <summary>
    /// The tooltip of this transition type option.
    /// </summary>
    public string ToolTipDescription
    {
      get
      {
        return TransitionType switch
        {
          PresentationTransitionType.Swipe => PresentationRes.TransitionSwipeTooltip,
          PresentationTransitionType.Fade => PresentationRes.TransitionFadeTooltip,
          PresentationTransitionType.Fly => PresentationRes.TransitionFlyTooltip,
          _ => PresentationRes.TransitionNoneTooltip
        };
      }
    }

    /// <summary>
    /// Indicates whether this transition is currently enabled for selection
    /// </summary>
    public bool IsTransitionEnabled
    {
      get
      {
        // Only the Fly option can be disabled, and only when fly support has been set to false.
        // Every other type always reports true.
        if (TransitionType == PresentationTransitionType.Fly && !(_supportsFlyTransition))
          return false;

        return true;
      }
    }

    /// <summary>
    /// Flag used to indicate the state of fly support on the current view
    /// if fly transition is not supported - this will be reported as not enabled
    /// for selection in the UI
    /// </summary>
    public bool SupportsFlyTransition
    {
      get { return _supportsFlyTransition; }
      set
      {
        // IsTransitionEnabled is derived from this flag, so it is notified as well. This lets the
        // view grey the Fly choice out or enable it again.
        SetProperty(ref _supportsFlyTransition, value);
        NotifyPropertyChanged(nameof(IsTransitionEnabled));
      }
    }
  }

  internal class SwipeDirectionOption
  {
    /// <summary>
    /// Built lazily on the first read of Options, and then shared by every caller for the life of
    /// the process.
    /// </summary>
    private static List<SwipeDirectionOption> _options = null;
    public SwipeDirection SwipeDirection { get; private set; }

    public ImageSource Icon
    {
      get
      {
        return PresentationUtils.GetTransitionImage(new TransitionParams(PresentationTransitionType.Swipe, SwipeDirection));
      }
    }

    public string AutomationId
    {
      get { return SwipeDirection.ToString(); }
    }

    public SwipeDirectionOption(SwipeDirection swipeDirection)
    {
      SwipeDirection = swipeDirection;
    }

    public static List<SwipeDirectionOption> Options
    {
      get
      {
        if (_options == null)
        {
          _options = new List<SwipeDirectionOption>
          {
            new SwipeDirectionOption(SwipeDirection.Right),
            new SwipeDirectionOption(SwipeDirection.Left),
            new SwipeDirectionOption(SwipeDirection.Top),
            new SwipeDirectionOption(SwipeDirection.Bottom)
          };
        }
        return _options;
      }
    }

    /// <summary>
    /// Returns the shared instance from Options rather than a new object. Unknown resolves to
    /// Right, and a value not in the list yields null from FirstOrDefault.
    /// </summary>
    public static SwipeDirectionOption GetOption(SwipeDirection type)
    {
      // if unset - initialize to a default direction of a swipe from right
      if (type == SwipeDirection.Unknown)
        type = SwipeDirection.Right;

      return Options.Where(item => item.SwipeDirection == type).FirstOrDefault();
    }

    public string Name
    {
      get
      {
        // Right and any value not listed fall to the right-hand text.
        return SwipeDirection switch
        {
          SwipeDirection.Left => PresentationRes.FromLeft,
          SwipeDirection.Top => PresentationRes.FromTop,
          SwipeDirection.Bottom => PresentationRes.FromBottom,
          _ => PresentationRes.FromRight
        };
      }
    }

    public string ToolTipDescription
    {
      get
      {
        return SwipeDirection switch
        {
          SwipeDirection.Left => PresentationRes.TransitionSwipeLeftTooltip,
          SwipeDirection.Top => PresentationRes.TransitionSwipeTopTooltip,
          SwipeDirection.Bottom => PresentationRes.TransitionSwipeBottomTooltip,
          _ => PresentationRes.TransitionSwipeRightTooltip
        };
      }
    }
  }

  internal class FlyTransitionOption
  {
    /// <summary>
    /// Built lazily on the first read of Options and shared by every caller. Hop is first and
    /// Linear second.
    /// </summary>
    private static List<FlyTransitionOption> _options = null;
    public AnimationTransition FlyTransitionMode { get; private set; }

    public ImageSource Icon
    {
      get
      {
        return PresentationUtils.GetTransitionImage(new TransitionParams(PresentationTransitionType.Fly, FlyTransitionMode));
      }
    }

    public string AutomationId
    {
      get { return FlyTransitionMode.ToString(); }
    }

    public FlyTransitionOption(AnimationTransition flyTransitionMode)
    {
      FlyTransitionMode = flyTransitionMode;
    }

    public static List<FlyTransitionOption> Options
    {
      get
      {
        if (_options == null)
        {
          _options = new List<FlyTransitionOption>
          {
            new FlyTransitionOption(AnimationTransition.Hop),
            new FlyTransitionOption(AnimationTransition.Linear)
          };
        }
        return _options;
      }
    }

    /// <summary>
    /// Unknown becomes Hop, so an unset mode resolves to the first shared instance. Any mode other
    /// than Hop or Linear yields null.
    /// </summary>
    public static FlyTransitionOption GetOption(AnimationTransition mode)
    {
      // if unset - initialize to a default transition of hop
      if (mode == AnimationTransition.Unknown)
        mode = AnimationTransition.Hop;

      return Options.Where(item => item.FlyTransitionMode == mode).FirstOrDefault();
    }

    public string Name
    {
      get
      {
        return FlyTransitionMode switch
        {
          AnimationTransition.Linear => PresentationRes.Linear,
          _ => PresentationRes.Hop
        };
      }
    }

    public string ToolTipDescription
    {
      get
      {
        // The tooltip reuses the same resource strings as Name, with the same fallback to Hop.
        return FlyTransitionMode switch
        {
          AnimationTransition.Linear => PresentationRes.Linear,
          _ => PresentationRes.Hop
        };
      }
    }
  }

  /// <summary>
  /// Fit is at index 0 and Fill at index 1. Both GetOption overloads depend on this order.
  /// </summary>
  internal class MediaStretchOption
  {
    private static List<MediaStretchOption> _options = null;
    public PresentationMediaContentFitType MediaStretchType { get; private set; }

    public MediaStretchOption(PresentationMediaContentFitType mediaFitType)
    {
      MediaStretchType = mediaFitType;
    }

    public static List<MediaStretchOption> Options
    {
      get
      {
        if (_options == null)
        {
          _options = new List<MediaStretchOption>
          {
            new MediaStretchOption(PresentationMediaContentFitType.Fit),
            new MediaStretchOption(PresentationMediaContentFitType.Fill)
          };
        }
        return _options;
      }
    }

    /// <summary>
    /// Checks the bounds before indexing, so an index outside 0 to 1 returns null instead of
    /// throwing. For example, an index of 2 returns null.
    /// </summary>
    public static MediaStretchOption GetOption(int index)
    {
      if (index < 0 || index >= Options.Count)
        return null;

      return Options[index];
    }

    public static MediaStretchOption GetOption(PresentationMediaContentFitType type)
    {
      // Never returns null. Any type other than Fill maps to the Fit instance at index 0.
      return type switch
      {
        PresentationMediaContentFitType.Fill => Options[1],
        _ => Options[0],
      };
    }

    public string Name
    {
      get
      {
        // Fit and any other fit type share the Fit text.
        return MediaStretchType switch
        {
          PresentationMediaContentFitType.Fill => PresentationRes.ImageStretchFill,
          _ => PresentationRes.ImageStretchFit
        };
      }
    }

    public string AutomationId
    {
      get { return MediaStretchType.ToString(); }
    }

    public string ToolTipDescription
    {
      get
      {
        return MediaStretchType switch
        {
          PresentationMediaContentFitType.Fill => PresentationRes.ImageStretchFillTooltip,
          _ => PresentationRes.ImageStretchFitTooltip
        };
      }
    }
  }
}
