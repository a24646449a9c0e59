/*
 * Publishes layout element style changes through the application event aggregator. The args carry
 * the affected view, element names, sub-element part and sub-style. The parameterless args
 * constructor captures the current state from LayoutsModule when it runs. The four-argument
 * constructor stores each value as given. Every value is read through a getter-only property, so
 * it cannot be replaced after construction.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  internal class ElementStyleChangedEvent : CompositePresentationEvent<ElementStyleChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Action<ElementStyleChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ElementStyleChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<ElementStyleChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementStyleChangedEvent>().Unregister(action);
    }
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementStyleChangedEvent>().Unregister(token);
    }

    internal static void Publish(ElementStyleChangedEventArgs elementStyleChangedEventArgs)
    {
      FrameworkApplication.EventAggregator.GetEvent<ElementStyleChangedEvent>().Broadcast(elementStyleChangedEventArgs);
    }
  }

  internal class ElementStyleChangedEventArgs : EventArgs
  {
    private LayoutViewInternal _layoutViewInternal;
    private string[] _elementNames;
    /// <summary>
    /// Starts as an empty string, so the parameterless path never leaves it null; the four-argument
    /// constructor can still set null.
    /// </summary>
    private string _subElement = "";
    /// <summary>
    /// Only the four-argument constructor sets this; otherwise it keeps the type's default.
    /// </summary>
    private ServiceContracts.SubStyle _subStyle;

    //constructor for ElementSelection tracking
    public ElementStyleChangedEventArgs()
    {
      // Stored even when null; in that case the selection lookup below is skipped and ElementNames
      // stays null.
      _layoutViewInternal = LayoutsModule.ActiveLayoutView;
      
      if (LayoutsModule.ActiveLayoutView != null)
        _elementNames = LayoutsModule.ActiveLayoutView.Layout.GetSelectedElementNames(true);
      
      // Without a current sub-element, SubElement keeps its initial empty string.
      if (LayoutsModule.SubElement != null)
        _subElement = LayoutsModule.SubElement.Part;
    }

    //constructor for ElementStyleChangedEvent
    public ElementStyleChangedEventArgs(LayoutViewInternal layoutView, string[] elementNames, string subElement, ServiceContracts.SubStyle subStyle)
    {
      _layoutViewInternal = layoutView;
      _elementNames = elementNames;
      _subElement = subElement;
      _subStyle = subStyle;
    }

    public LayoutViewInternal LayoutViewInternal
    {
      get { return _layoutViewInternal; }
    }

    public string[] ElementNames
    {
      get { return _elementNames; }
    }

    public string SubElement
    {
      get { return _subElement; }
    }

    public ServiceContracts.SubStyle SubStyle
    {
      get { return _subStyle; }
    }
  }
}
