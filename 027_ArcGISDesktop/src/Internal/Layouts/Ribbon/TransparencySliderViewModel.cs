/*
 * Drives a ribbon slider that shows and sets the transparency of the selected picture graphics on
 * the active layout. The constructor subscribes to element selection and element property events,
 * and Dispose removes those subscriptions. Initialize runs on the first OnUpdate and again on each
 * of those events, reading the shared value back from the selection. When the user moves the
 * slider, the LayerTransparency setter schedules ApplyInteractive through _deInteractive, which in
 * turn schedules Apply through _deFinal. ApplyAsync then writes the value into each picture's CIM
 * graphic and submits an UpdateElementsOperation to the container's operation manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class TransparencySliderViewModel : CustomControl, IDisposable
  {
    /// <summary>
    /// _deInteractive handles slider changes. _deFinal handles the later write that commits them to
    /// the layout.
    /// </summary>
    private DelayedExecute _deInteractive = new DelayedExecute();
    private DelayedExecute _deFinal = new DelayedExecute();
    private bool _disposed = false;


    public TransparencySliderViewModel()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
      ElementEvent.Subscribe(OnElementEvent, false);
    }

    private void Initialize()
    {
      if(LayoutsModule.ActiveElementView == null)
        return;

      if(!IsPicture)
        return;

      RefreshTransparency();
    }

    /// <summary>
    /// Removes the event subscriptions if Dispose was never called. The _disposed flag stops them
    /// from being removed twice.
    /// </summary>
    ~TransparencySliderViewModel()
    {
      if(!_disposed)
        Dispose();
    }

    public void Dispose()
    {
      _disposed = true;
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
    }

    private double[] _originalValues = null;
    private bool initialized = false;

    /// <summary>
    /// Initialization waits for the first framework update rather than running in the constructor,
    /// and the flag keeps it to one run from this path.
    /// </summary>
    protected override void OnUpdate()
    {
      if(!initialized)
      {
        initialized = true;
        Initialize();
      }
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Initialize();
    }

    protected void OnElementEvent(ElementEventArgs args)
    {
      if(args?.Hint == ElementEventHint.PropertyChanged)
        Initialize();
    }
    /// <summary>
    /// Held as a fraction from 0 to 1, while the CIM picture stores 0 to 100. A value of null means
    /// no pictures are selected or the pictures differ.
    /// </summary>
    private double? _transparency = null;
    public double? LayerTransparency
    {
      get { return _transparency; }
      set
      {
        // SetProperty returns true only when the value really changed, so setting the same value
        // again schedules no write.
        if(SetProperty(ref _transparency, value, () => LayerTransparency))
        {
          _deInteractive.Execute(10, ApplyInteractive, null);
        }
      }
    }

    private bool IsPicture
    {
      get
      {
        var elems = ElementUtil.SelectedElements;
        if(elems == null)
          return false;
        // All is true for an empty selection, so Initialize still refreshes in that case, and
        // QueryTransparency then gives null.
        return elems.All(e => e is GraphicElement && (e as GraphicElement).Graphic is CIMPictureGraphic);
      }
    }

    private Element[] SelectedPictures
    {
      get
      {
        var elems = ElementUtil.SelectedElements;
        if(elems == null)
          return null;
        var picList2 = elems.Where(e => e is GraphicElement && (e as GraphicElement).Graphic is CIMPictureGraphic);
        if(picList2 == null)
          return null;
        return picList2.ToArray();
      }
    }

    private double GetTransparency(Element e)
    {
      var graphic = (e as GraphicElement)?.Graphic as CIMPictureGraphic;
      if(graphic == null)
        return 0.0;

      // Converts the CIM percentage to the slider's fraction; for example, 40 becomes 0.4.
      return graphic.Transparency / 100;
    }

    private void SetTransparency(Element e, double transparency)
    {
      var graphic = (e as GraphicElement)?.Graphic as CIMPictureGraphic;
      if(graphic != null)
        graphic.Transparency = transparency * 100;
    }

    public void RefreshTransparency()
    {
      if(Interacting)
        return;
      // Writes the backing field through SetProperty instead of the setter, so the UI is notified
      // but reading values from the selection schedules no write back to it.
      SetProperty(ref _transparency, QueryTransparency(), () => LayerTransparency);
      _originalValues = GetSelectedValues();
    }
    private void UpdateState()
    {
      Enabled = IsPicture;
    }

    public double[] GetSelectedValues()
    {
      var picList = SelectedPictures;
      if(picList == null || !picList.Any())
        return null;

      double[] valueList = new double[picList.Length];
      for(int i = 0; i < picList.Length; i++)
      {
        Element graphic = picList[i];
        valueList[i] = GetTransparency(graphic);
      }

      return valueList;
    }

    public double? QueryTransparency()
    {
      try
      {
        var picList = SelectedPictures;
        if(picList == null || !picList.Any())
          return null;
        // The value is the first picture's. The loop returns null as soon as another picture
        // differs: [0.2, 0.2] gives 0.2, while [0.2, 0.5] gives null.
        double? value = GetTransparency(picList[0]);
        for(int i = 1; i < picList.Length; i++)
        {
          var temp = value;
          var current = GetTransparency(picList[i]);
          if(temp != current)
            return null;
        }
        return value;
      }
      catch(Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Set only while ApplyInteractive schedules the final write; RefreshTransparency skips its
    /// refresh while it is set.
    /// </summary>
    private bool Interacting { get; set; }

    internal void ApplyInteractive(object obj)
    {
      if(!_transparency.HasValue)
        return;

      if(!IsPicture)
        return;

      if(Interacting)
        return;
      Interacting = true;

      try
      {
        // The final write is scheduled with a longer delay (800) than the interactive step (10).
        _deFinal.Execute(800, Apply, null);
      }
      catch(Exception) { }

      Interacting = false;
    }

    public void Apply(object obj)
    {
      // Wraps ApplyAsync to fit the object-parameter callback that _deFinal.Execute takes.
      Util.NonAwaitCall(() => ApplyAsync());
    }

    public async Task ApplyAsync()
    {
      try
      {
        var elementContainer = LayoutsModule.ActiveElementView?.ElementContainer;
        if(elementContainer == null)
          return;

        if(!_transparency.HasValue)
          return;

        var picList = SelectedPictures;
        if(picList == null || !picList.Any())
          return;

        foreach(var graphic in picList)
        {
          // Converts the fraction back to the CIM percentage; for example, 0.25 becomes 25.
          SetTransparency(graphic, _transparency.Value);
        }

        // Both arrays are built from picList, so names and CIM definitions come in the same order.
        var names = picList.Select(e => e.Name).ToArray();
        var cimValues = picList.Select(e => e.CIMElement).ToArray();

        await (elementContainer as IElementContainerInternal).OperationManager.DoAsync(
            new UpdateElementsOperation(elementContainer, names, cimValues, Resources.OperationUpdatePictures));
      }
      catch(Exception) { }
    }
  }
}
