/*
 * Code-behind for a combo box whose drop-down hosts a ColorPalette. Dependency properties for the
 * selected color, the no-color options, the lock and mixed states and the eyedropper hiding are
 * copied onto the palette once its Loaded handler has stored it. The palette's selection flows
 * back into SelectedColor and closes the drop-down. A preview image of the selected color is
 * rebuilt on changes to color, lock, mixed state, size and visibility, with notifications so
 * bindings reread ColorImage, the tooltip and the opacity. While loaded, the control subscribes to
 * color-management changes and passes real changes on to the palette.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;


namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class DropDownColorPicker : INotifyPropertyChanged
  {
    /// <summary>
    /// This is non-null only between Loaded and Unloaded. Loaded checks it, so a second Loaded does
    /// not subscribe twice.
    /// </summary>
    private SubscriptionToken _colorManagmentSubscriptionToken;
    /// <summary>
    /// This stays null until the palette loads, which is why every property callback checks it
    /// before copying a value.
    /// </summary>
    protected ColorPalette _ColorPalette;
    /// <summary>
    /// True from DropDownOpened until DropDownClosed. Control_PreviewLostKeyboardFocus reads it.
    /// </summary>
    private bool _open;
    private bool _setPaletteFocus;
    private ImageSource _colorImage;

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnNotifyPropertyChanged(string propName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }

    public CIMColor SelectedColor
    {
      get => (CIMColor)GetValue(SelectedColorProperty);
      set => SetValue(SelectedColorProperty, value);
    }
    public static readonly DependencyProperty SelectedColorProperty =
        DependencyProperty.Register(nameof(SelectedColor),
            typeof(CIMColor), typeof(DropDownColorPicker),
            new PropertyMetadata(OnSelectedColorChanged));
    /// <summary>
    /// Pushes the color to the palette if one exists, then rebuilds the preview before notifying,
    /// so bindings that reread ColorImage and ColorTooltip get current values.
    /// </summary>
    private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      decorator.OnNotifyPropertyChanged("SelectedColor");
      if (decorator.ColorPalette != null)
        decorator.ColorPalette.SelectedColor = decorator.SelectedColor;
      decorator.BuildImage();
      decorator.OnNotifyPropertyChanged("ColorImage");
      decorator.OnNotifyPropertyChanged("ColorTooltip");
    }

    public bool IsNoColorAllowed
    {
      get => (bool)GetValue(IsNoColorAllowedProperty);
      set => SetValue(IsNoColorAllowedProperty, value);
    }
    public static readonly DependencyProperty IsNoColorAllowedProperty =
        DependencyProperty.Register(nameof(IsNoColorAllowed),
            typeof(bool), typeof(DropDownColorPicker), new PropertyMetadata(true, OnIsNoColorAllowedChanged));

    private static void OnIsNoColorAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      if (decorator.ColorPalette != null)
        decorator.ColorPalette.IsNoColorAllowed = decorator.IsNoColorAllowed;
    }

    public bool IsNoColorVisible
    {
      get => (bool)GetValue(IsNoColorVisibleProperty);
      set => SetValue(IsNoColorVisibleProperty, value);
    }
    public static readonly DependencyProperty IsNoColorVisibleProperty =
        DependencyProperty.Register(nameof(IsNoColorVisible),
            typeof(bool), typeof(DropDownColorPicker), new PropertyMetadata(true, OnIsNoColorVisibleChanged));

    private static void OnIsNoColorVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      if (decorator.ColorPalette != null)
        decorator.ColorPalette.IsNoColorVisible = decorator.IsNoColorVisible;
    }

    public bool IsLocked
    {
      get => (bool)GetValue(IsLockedProperty);
      set => SetValue(IsLockedProperty, value);
    }

    public static readonly DependencyProperty IsLockedProperty =
        DependencyProperty.Register(nameof(IsLocked),
                                    typeof(bool), typeof(DropDownColorPicker),
                                    new PropertyMetadata(false, IsLockedChanged));

    /// <summary>
    /// Lock and mixed states both hide the preview through IsSingle and ImageOpacity. Each change
    /// therefore rebuilds the image and raises all three notifications.
    /// </summary>
    private static void IsLockedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      decorator.BuildImage();
      decorator.OnNotifyPropertyChanged("ColorImage");
      decorator.OnNotifyPropertyChanged("IsSingle");
      decorator.OnNotifyPropertyChanged("ImageOpacity");
    }

    public bool IsMixed
    {
      get => (bool)GetValue(IsMixedProperty);
      set => SetValue(IsMixedProperty, value);
    }

    public static readonly DependencyProperty IsMixedProperty =
        DependencyProperty.Register(nameof(IsMixed),
                                    typeof(bool), typeof(DropDownColorPicker),
                                    new PropertyMetadata(false, IsMixedChanged));

    private static void IsMixedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      decorator.BuildImage();
      decorator.OnNotifyPropertyChanged("ColorImage");
      decorator.OnNotifyPropertyChanged("IsSingle");
      decorator.OnNotifyPropertyChanged("ImageOpacity");
    }

    public bool ForceEyeDropperToolToHide
    {
      get => (bool)GetValue(ForceEyeDropperToolToHideProperty);
      set => SetValue(ForceEyeDropperToolToHideProperty, value);
    }

    public static readonly DependencyProperty ForceEyeDropperToolToHideProperty =
        DependencyProperty.Register(nameof(ForceEyeDropperToolToHide),
                                    typeof(bool), typeof(DropDownColorPicker), new PropertyMetadata(false, OnForceEyeDropperToolToHideChanged));

    private static void OnForceEyeDropperToolToHideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is not DropDownColorPicker decorator)
        return;

      if (decorator.ColorPalette != null)
        decorator.ColorPalette.ForceEyeDropperToHide = decorator.ForceEyeDropperToolToHide;

    }

    public string AutomationPropertiesNameOverride
    {
      get => (string)GetValue(AutomationPropertiesNameOverrideProperty);
      set => SetValue(AutomationPropertiesNameOverrideProperty, value);
    }
    public static readonly DependencyProperty AutomationPropertiesNameOverrideProperty =
     DependencyProperty.Register(nameof(AutomationPropertiesNameOverride), typeof(string), typeof(DropDownColorPicker),
      new PropertyMetadata(SymbolizerRes.SelectedColor));


    #region CustomEvents

    /// <summary>
    /// PopupOpened starts with an empty delegate, so raising it needs no null check.
    /// </summary>
    protected internal virtual void OnPopupOpened(EventArgs e)
    {
      PopupOpened(this, e);
    }

    protected internal virtual void OnPopupClosed(EventArgs e)
    {
      PopupClosed(this, e);
    }

    public event EventHandler PopupOpened = delegate { };
    public event EventHandler PopupClosed = delegate { };

    #endregion

    public DropDownColorPicker()
    {
      InitializeComponent();
      SizeChanged += new SizeChangedEventHandler(DropDownColorPicker_SizeChanged);
      IsVisibleChanged += new DependencyPropertyChangedEventHandler(DropDownColorPicker_OnIsVisibleChanged);
    }

    private void DropDownColorPicker_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Ignores events that come from any sender other than this control.
      if ((e == null) || (sender == null) || (sender != this))
        return;

      //if the sizes are 0 - don't bother rebuilding the color preview
      Size sizePrevious = e.PreviousSize;
      Size sizeNew = e.NewSize;

      // The first layout from 0x0 is skipped while no image exists yet. ColorImage builds itself
      // lazily, and becoming visible triggers a rebuild.
      if ((sizePrevious.Width == 0) && (sizePrevious.Height == 0) && (_colorImage == null))
        return;

      // A zero width or height keeps the current image instead of rebuilding.
      if ((sizeNew.Width == 0) || (sizeNew.Height == 0))
        return;

      //need to rebuild the color preview.
      BuildImage();
      OnNotifyPropertyChanged("ColorImage");
    }

    private void OnColorManagementPropertiesUpdated(ColorManagementPropertiesChangedEventArgs obj)
    {
      if (obj == null)
        return;

      if (_ColorPalette == null)
        return;

      // Only a change in settings reaches the palette, with OldSettings and NewSettings compared
      // by ==.
      if (obj.OldSettings == obj.NewSettings)
        return;

      _ColorPalette.ResetNeedtoReloadColors(true);
    }

    /// <summary>
    /// Runs when the palette in the drop-down loads. It stores the palette and copies the current
    /// property values onto it, since the property callbacks skip the palette while it is null.
    /// Color settings are taken from the active view.
    /// </summary>
    protected virtual void ColorPaletteLoaded(object sender, RoutedEventArgs e)
    {
      _ColorPalette = sender as ColorPalette;
      _ColorPalette.IsNoColorAllowed = this.IsNoColorAllowed;
      _ColorPalette.IsNoColorVisible = this.IsNoColorVisible;
      _ColorPalette.ForceEyeDropperToHide = this.ForceEyeDropperToolToHide;
      _ColorPalette.ColorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
    }

    public ColorPalette ColorPalette
    {
      get
      {
        return _ColorPalette;
      }
    }

    /// <summary>
    /// Only events from the stored palette count. Marking the event handled stops it from bubbling
    /// further, and the drop-down closes once the color has been taken.
    /// </summary>
    protected void ColorPaletteSelectedColorChanged(object sender, RoutedEventArgs e)
    {
      if (sender != _ColorPalette)
        return;
      ColorPalette palette = sender as ColorPalette;
      if (palette == null)
        return;

      e.Handled = true;
      this.SelectedColor = palette.SelectedColor;
      colorComboBox.IsDropDownOpen = false;
    }

    /// <summary>
    /// Closes the drop-down when the palette starts its eyedropper.
    /// </summary>
    protected void ColorPaletteEyedropperToolActivated(object sender, RoutedEventArgs e)
    {
      e.Handled = true;
      //close the drop down
      colorComboBox.IsDropDownOpen = false;
    }

    /// <summary>
    /// Clears the tooltip while the drop-down is open. The color load is started without being
    /// awaited, and the palette's SelectedColor is set right after it starts.
    /// </summary>
    private void DropDownOpened(object sender, EventArgs e)
    {
      _open = _setPaletteFocus = true;

      //clear the tooltip when the combo box is open
      ToolTipService.SetToolTip(this, null);

      //Load the content
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => _ColorPalette.LoadColors());
      _ColorPalette.SelectedColor = SelectedColor;
      OnPopupOpened(e);
    }

    private void DropDownClosed(object sender, EventArgs e)
    {
      _open = _setPaletteFocus = false;
      OnPopupClosed(e);
    }

    public ImageSource ColorImage
    {
      get
      {
        // Built lazily on first read when no image exists yet.
        if (_colorImage == null)
          BuildImage();
        return _colorImage;
      }
      set
      {
        _colorImage = value;
      }
    }

    public string ColorTooltip
    {
      get
      {
        CIMColor aColor = SelectedColor;
        if (aColor == null) {
          return SymbolRes.ColorTooTipForNull;
        }

        // The second argument is true whenever Alpha is not 100, so only fully opaque colors omit
        // transparency from the description.
        return ColorHelper.ColorDescription(aColor, (aColor.Alpha == 100) ? false : true);

      }
    }

    public string ColorTooltipForComplexLockedDisabled 
    {
      get
      {
        return SymbolRes.ColorToolTipForComplex;
      }
    }
    public double ImageOpacity
    {
      // The preview is fully shown only for a single color that is not locked, and hidden with
      // opacity 0 otherwise.
      get { return IsSingle ? 1 : 0; }
    }

    public bool IsSingle
    {
      get
      {
        return !(IsLocked | IsMixed);
      }
    }

    /// <summary>
    /// Uses the explicit Width and Height, falling back to the actual size when they are unset
    /// (NaN), then subtracts 20 horizontally and 8 vertically, clamped at 0. Example: a 120 by 24
    /// control gives a 100 by 16 image. A null SelectedColor is passed straight to ColorPreview.
    /// </summary>
    internal void BuildImage()
    {
      //do we have everything we need?
      CIMColor aColor = SelectedColor;
      double width = this.Width;
      if (Double.IsNaN(width))
        width = this.ActualWidth;
      double height = this.Height;
      if (Double.IsNaN(height))
        height = this.ActualHeight;

      int imageWidth = (int)width - 20;
      int imageHeight = (int)height - 8;
      if (imageWidth < 0)
        imageWidth = 0;
      if (imageHeight < 0)
        imageHeight = 0;

      _colorImage = ColorHelper.ColorPreview(aColor, imageWidth, imageHeight);
    }

    private void Control_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // Cancels a focus loss while the combo box reports an open drop-down that _open does not
      // mark as open, meaning before DropDownOpened runs or after DropDownClosed has cleared it.
      if (colorComboBox.IsDropDownOpen && (!_open))
      {
        e.Handled = true;
      }
    }

    private void Control_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Space and Enter toggle the drop-down. The key is consumed only when this opens it, so a
      // closing key press still reaches other handlers.
      if ((e.Key == System.Windows.Input.Key.Space) || (e.Key == System.Windows.Input.Key.Enter))
      {
        //'invert' - swap the current state!
        colorComboBox.IsDropDownOpen = !colorComboBox.IsDropDownOpen;
        if (colorComboBox.IsDropDownOpen)
          e.Handled = true;
      }
    }

    private void DropDownColorPicker_Loaded(object sender, RoutedEventArgs e)
    {
      // Copies this control's tooltip onto the combo box, then subscribes once to color-management
      // changes.
      colorComboBox.ToolTip = this.ToolTip;

      if (_colorManagmentSubscriptionToken == null)
        _colorManagmentSubscriptionToken = ColorManagementPropertiesChangedEvent.Subscribe(OnColorManagementPropertiesUpdated);
    }

    private void DropDownColorPicker_Unloaded(object sender, RoutedEventArgs e)
    {
      if (_colorManagmentSubscriptionToken != null)
      {
        // Unsubscribing and clearing the token lets a later Loaded subscribe again.
        ColorManagementPropertiesChangedEvent.Unsubscribe(OnColorManagementPropertiesUpdated);
        _colorManagmentSubscriptionToken = null;
      }

    }
    private void DropDownColorPicker_PART_Popup_Opened(object sender, EventArgs e)
    {
      // Moves keyboard focus into the palette when the popup opens.
      Keyboard.Focus(_ColorPalette);
    }

    private void DropDownColorPicker_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Rebuilds when the control becomes visible, which covers the first sizing from 0x0 that the
      // size handler skips.
      if (IsVisible == false)
        return;

      BuildImage();
      OnNotifyPropertyChanged("ColorImage");
    }

  }
}
