/*
 * Supports the effect rows of a layer's symbology view. Each row's view model wraps one or more
 * CIM display effects, and a template selector picks the row's template from the view-model type.
 * Drag and drop handlers let a row be dropped on another row of the same item type, and the result
 * is handed to the parent. Each view model edits its CIM effects in place once Initialized is set
 * at the end of its constructor, then reports changes to the IDisplayEffectUpdated parent it was
 * given. A slider behavior turns the parent's drag and drop off while a slider is pressed and back
 * on when it is released.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Microsoft.Xaml.Behaviors;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using System;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    #region Pro Behavior, DragHandler and DropHandler

    /// <summary>
    /// Attached to a slider inside an effect row. It acts only when the slider's DataContext is a
    /// DisplayEffectDetailsViewModel with a parent callback; in every other case both handlers
    /// return without doing anything.
    /// </summary>
    internal class SliderDragDropBehavior : Behavior<Slider>
    {
        /// <summary>
        /// Subscribe to events
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            
            if (AssociatedObject == null)
                return;

            // Preview events are used because they are raised before the slider's thumb handles
            // the plain mouse-button events, so this pair of handlers sees both the press and the
            // release.
            AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;

            AssociatedObject.PreviewMouseLeftButtonUp += AssociatedObject_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Unsubscribe from events
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            
            if (AssociatedObject == null)
                return;

            // The same handler instances added in OnAttached are removed, so a detached behavior
            // is no longer referenced by the slider's events.
            AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_PreviewMouseLeftButtonDown;

            AssociatedObject.PreviewMouseLeftButtonUp -= AssociatedObject_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Release half of the pair: turns the parent's drag and drop back on after a slider drag.
        /// </summary>
        private void AssociatedObject_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is not Slider senderBtn)
                return;

            if (senderBtn.DataContext is not DisplayEffectDetailsViewModel effectVM)
                return;

            if (effectVM.DisplayEffectUpdatedCallback == null)
                return;

            effectVM.DisplayEffectUpdatedCallback.EnableDragDrop();
        }

        /// <summary>
        /// Press half of the pair: turns drag and drop off before the thumb moves. It uses the same
        /// three guards as the release handler, so a slider bound to anything else is ignored.
        /// </summary>
        private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not Slider senderBtn)
                return;

            if (senderBtn.DataContext is not DisplayEffectDetailsViewModel effectVM)
                return;

            if (effectVM.DisplayEffectUpdatedCallback == null)
                return;

            effectVM.DisplayEffectUpdatedCallback.DisableDragDrop();
        }
    }

    /// <summary>
    /// Allows dragging only a single effect row whose view model has finished construction. Any
    /// other selection leaves the drag with no allowed effects.
    /// </summary>
    public class DisplayEffectDetailsDragHandler : IDragSource
    {
        public void StartDrag(DragInfo dragInfo)
        {
            // Set first so that each early return below leaves the drag refused.
            dragInfo.Effects = DragDropEffects.None;

            if (dragInfo.SourceItems == null)
                return;

            var effectVMs = dragInfo.SourceItems.OfType<DisplayEffectDetailsViewModel>();
            var effectVM = effectVMs.FirstOrDefault();

            if (effectVM == null)
                return;

            if (!effectVM.Initialized)
                return;

            // A multi-selection is refused even when its first item is valid. With exactly one
            // item, Data becomes that item, which is the view model found above.
            if (dragInfo.SourceItems.Cast<object>().Count() != 1)
                return;

            dragInfo.Data = dragInfo.SourceItems.Cast<object>().First();

            // Both Copy and Move are offered here; the drop handler settles on Copy in OnDragOver.
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }
    }

    /// <summary>
    /// Accepts a dragged effect row over another row of the same DisplayEffectItemType. It passes
    /// the dragged and target view models to the parent's DragDrop.
    /// </summary>
    public class DisplayEffectDetailsDropHandler : DropHandlerBase
    {
        #region IDropTarget Members
        public override void OnDragOver(DropInfo dropInfo)
        {
            if (CanAcceptData(dropInfo))
            {
                dropInfo.Effects = DragDropEffects.Copy;
                // The Insert adorner marks a position between rows rather than highlighting the
                // target row.
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        private bool CanAcceptData(DropInfo dropInfo)
        {
            if (dropInfo.DragInfo == null || dropInfo.VisualTargetItem == null)
                return false;

            // Hovering a row over itself is rejected by reference equality.
            if (dropInfo.Data == dropInfo.TargetItem)
                return false;

            if (dropInfo.Data is not DisplayEffectDetailsViewModel draggedVm)
                return false;

            if (dropInfo.TargetItem is not DisplayEffectDetailsViewModel targetVm)
                return false;

            // A row of one item type hovered over a row of another type is refused, so a drop
            // never mixes item types.
            if (draggedVm.DisplayEffectItemType != targetVm.DisplayEffectItemType)
                return false;
            
            return true;
        }

        /// <summary>
        /// Repeats the type checks of CanAcceptData because the dragged object is read from Items
        /// here rather than from Data. The first item is used, which matches the single-item rule
        /// of the drag handler.
        /// </summary>
        public override void OnDrop(DropInfo dropData)
        {
            if (dropData == null)
                return;

            if (dropData.Items[0].Data is not DisplayEffectDetailsViewModel draggedItemVM)
                return;

            if (dropData.TargetItem is not DisplayEffectDetailsViewModel targetItemVm)
                return;

            if (draggedItemVM.DisplayEffectItemType != targetItemVm.DisplayEffectItemType)
                return;

            // Starts the parent's asynchronous DragDrop without awaiting it, so the drop event
            // returns at once. A null callback on the dragged row makes this call do nothing.
            Util.NonAwaitCall(() => draggedItemVM.DisplayEffectUpdatedCallback?.DragDrop(draggedItemVM, targetItemVm), nameof(OnDrop));
        }
        #endregion
    }

    #endregion

    #region Templating

    /// <summary>
    /// Enables Type based DataTemplate switching
    /// </summary>
    public class CurrentEffectDetailsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the Invert <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate InvertEffectDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Hue Rotate <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate HueRotateDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Brightness And Contrast <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate BrightnessAndContrastEffectDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Grayscale <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate GrayScaleDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Saturate <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate SaturateDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Sepia <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate SepiaEffectDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Transparency <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate TransparencyDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Blur <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate BlurEffectDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Bloom <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate BloomEffectDataTemplate { get; set; }

        /// <summary>
        /// Gets or sets the DropShadow <see cref="DataTemplate"/> to apply.
        /// </summary>
        public DataTemplate DropShadowDataTemplate { get; set; }

        /// <summary>
        /// Checks run in sequence and the first matching view-model type wins. An item of any other
        /// type, including null, gets null, so this selector supplies no template for it.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is InvertEffectDetailsViewModel)
                return InvertEffectDataTemplate;

            if (item is HueRotateEffectDetailsViewModel)
                return HueRotateDataTemplate;

            if (item is BrightnessAndContrastEffectDetailsViewModel)
                return BrightnessAndContrastEffectDataTemplate;

            if (item is GrayScaleEffectDetailsViewModel)
                return GrayScaleDataTemplate;

            if (item is SaturateEffectDetailsViewModel)
                return SaturateDataTemplate;

            if (item is SepiaEffectDetailsViewModel)
                return SepiaEffectDataTemplate;

            if (item is TransparencyEffectDetailsViewModel)
                return TransparencyDataTemplate;

            if (item is BlurEffectDetailsViewModel)
                return BlurEffectDataTemplate;

            if (item is BloomEffectDetailsViewModel)
                return BloomEffectDataTemplate;

            if (item is DropShadowEffectDetailsViewModel)
                return DropShadowDataTemplate;
            
            return null;
        }
    }

    #endregion

    #region Display Effect DataTemplate VM's

    /// <summary>
    /// Base for one effect row. It holds the CIM effects the row edits (one, or two for brightness
    /// and contrast), the parent callback, and the enabled, name, expansion and icon state that
    /// every row shares. Derived classes add the effect's own parameters and build fresh copies in
    /// CopyAndScale.
    /// </summary>
    public abstract class DisplayEffectDetailsViewModel : ViewModelBase
	{
		#region ctor
		/// <summary>
		/// Adds the single effect to CIMDisplayEffects and copies its Enabled flag. Initialized
		/// stays false, so derived constructors can fill their properties without writing back to
		/// the effect or notifying the parent.
		/// </summary>
		public DisplayEffectDetailsViewModel(CIMDisplayEffect displayEffect,
            DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel)
		{
            CIMDisplayEffects.Add(displayEffect);
            DisplayEffectUpdatedCallback = parentViewModel;
            DisplayEffectItemType = displayEffectItemType;

            EffectEnabled = displayEffect.Enabled;

            //Enable/Disable command.
            _effectEnabledDisabledCmd = new RelayCommand(
                async () => { await EffectEnabledDisabled(); }, () => DisplayEffectUpdatedCallback != null);

            // Each command can execute only while a parent callback is set.
            _effectNameChangedCmd = new RelayCommand(
                async () => { await EffectNameChanged(); }, () => DisplayEffectUpdatedCallback != null);

            _removeEffectCmd = new RelayCommand(
                async () => { await EffectRemoved(); }, () => DisplayEffectUpdatedCallback != null);
        }

        /// <summary>
        /// List form, used for rows backed by several CIM effects. Unlike the single-effect
        /// constructor it does not read Enabled, so the derived constructor sets EffectEnabled
        /// itself. An empty list makes the enable and rename methods return early.
        /// </summary>
        public DisplayEffectDetailsViewModel(List<CIMDisplayEffect> displayEffects, DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel)
        {
            CIMDisplayEffects.AddRange(displayEffects);
            DisplayEffectUpdatedCallback = parentViewModel;
            DisplayEffectItemType = displayEffectItemType;

            //Enable/Disable command.
            _effectEnabledDisabledCmd = new RelayCommand(
                async () => { await EffectEnabledDisabled(); }, () => DisplayEffectUpdatedCallback != null);

            _effectNameChangedCmd = new RelayCommand(
                async () => { await EffectNameChanged(); }, () => DisplayEffectUpdatedCallback != null);

            _removeEffectCmd = new RelayCommand(
                async () => { await EffectRemoved(); }, () => DisplayEffectUpdatedCallback != null);
        }
        #endregion

        /// <summary>
        /// The CIM effects this row edits in place. Setters of derived classes write into them only
        /// once Initialized is true.
        /// </summary>
        public List<CIMDisplayEffect> CIMDisplayEffects { get; set; } = new();
		/// <summary>
		/// Parent to notify. When it is null, every command is disabled and each notifying method
		/// returns early.
		/// </summary>
		public IDisplayEffectUpdated DisplayEffectUpdatedCallback;

        /// <summary>
        /// Compared by the drag and drop handlers so that drops stay within one item type.
        /// </summary>
        public DisplayEffectItemType DisplayEffectItemType { get; set; }
		/// <summary>
		/// False while constructors run; each derived constructor shown sets it to true as its last
		/// step. The drag handler, every notifying method and the property write-backs check it.
		/// </summary>
		public bool Initialized { get; set; } = false;

		#region Expansion


		/// <summary>
		/// Rows start expanded. The value is view state only and is never written to a CIM effect.
		/// </summary>
		private bool _effectExpanded = true;
		public bool EffectExpanded
		{
			get => _effectExpanded;
			set => SetProperty(ref _effectExpanded, value, () => EffectExpanded);
		}


		#endregion

		#region Enable/disable effect
		/// <summary>
		/// Defaults to true, and the single-effect constructor replaces it with the effect's
		/// Enabled flag. Setting it alone changes no CIM effect until EffectEnabledDisabled runs.
		/// </summary>
		private bool _effectEnabled = true;
		public bool EffectEnabled {
			get{ return _effectEnabled; }
			set{ SetProperty(ref _effectEnabled, value, () => EffectEnabled); }
		}

		private RelayCommand _effectEnabledDisabledCmd;
		public ICommand EffectEnabledDisabledCmd => _effectEnabledDisabledCmd;
		/// <summary>
		/// Copies EffectEnabled onto every held CIM effect, so both halves of a paired row switch
		/// together, then awaits the parent. Nothing happens when there are no effects or no
		/// parent, or before construction finishes.
		/// </summary>
		public async Task EffectEnabledDisabled()
		{
			if (DisplayEffectUpdatedCallback == null || CIMDisplayEffects.Count <= 0)
				return;

            if (!Initialized)
                return;

			foreach(var e in CIMDisplayEffects)
				e.Enabled = EffectEnabled;

            await DisplayEffectUpdatedCallback.EffectEnabledDisabled();
        }

		#endregion

		#region Name

		private string _name = string.Empty;
		public string Name {
			get { return _name; }
			set { SetProperty(ref _name, value, () => Name); }
		}

		private RelayCommand _effectNameChangedCmd;
		public ICommand EffectNameChangedCmd => _effectNameChangedCmd;
		/// <summary>
		/// Writes Name to every held effect, then awaits the parent's rename handling. The guards
		/// are the same as in EffectEnabledDisabled.
		/// </summary>
		public async Task EffectNameChanged()
		{
			if (DisplayEffectUpdatedCallback == null || CIMDisplayEffects.Count <= 0)
				return;

			if (!Initialized)
				return;

			foreach(var e in CIMDisplayEffects)
				e.Name = Name;

            await DisplayEffectUpdatedCallback.EffectRenamed();
        }

		#endregion

		#region Icon ImageSource

		/// <summary>
		/// Each derived constructor sets this from an application resource. It stays null if the
		/// resource is missing, because the cast uses "as".
		/// </summary>
		private ImageSource _effectPreviewImage= null;
		public ImageSource EffectPreviewImage {
			get { return _effectPreviewImage; }
			set { SetProperty(ref _effectPreviewImage, value, () => EffectPreviewImage); }
		}

        #endregion

        #region Ellipses

        /// <summary>
        /// A fixed three-item collection, exposed through a getter only; this class never replaces
        /// it.
        /// </summary>
        private ObservableCollection<string> _ellipsesSource = new() { "one", "two", "three" };
        public ObservableCollection<string> EllipsesSource
        {
            get => _ellipsesSource;
        }

        #endregion

        #region Remove Item

        private RelayCommand _removeEffectCmd;
        public ICommand RemoveEffectCmd => _removeEffectCmd;

        /// <summary>
        /// Asks the parent to remove this row, passing the row itself. Unlike the other notifying
        /// methods, it does not require any held effects.
        /// </summary>
        public async Task EffectRemoved()
        {
            if (DisplayEffectUpdatedCallback == null)
                return;

            if (!Initialized)
                return;

            await DisplayEffectUpdatedCallback.EffectRemoved(this);
        }

        #endregion

        /// <summary>
        /// Builds new CIM effects from the row's current properties rather than returning the held
        /// ones, so callers get objects separate from those the row edits.
        /// </summary>
        public abstract List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling);

		/// <summary>
		/// Called by derived property setters after every change, including during construction,
		/// where the Initialized check makes it do nothing. The parent update is started without
		/// awaiting because property setters cannot await.
		/// </summary>
		public void EffectPropertiesUpdated()
		{
			if (!Initialized)
				return;

			if (DisplayEffectUpdatedCallback == null)
				return;

            Util.NonAwaitCall(() => DisplayEffectUpdatedCallback.EffectPropertiesUpdated(), nameof(EffectPropertiesUpdated));
        }
	}

    /// <summary>
    /// Row for an invert effect. Its Strength is the CIM Strength divided by 100.
    /// </summary>
    public class InvertEffectDetailsViewModel : DisplayEffectDetailsViewModel
	{
		#region ctor
		
		public InvertEffectDetailsViewModel(CIMInvertEffect invertEffect,
            DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel) : base(invertEffect, displayEffectItemType, parentViewModel)
		{
            // Example: a CIM Strength of 50 gives a Strength of 0.5. Initialized is still false at
            // this point, so the setter does not write the value back.
            Strength = invertEffect.Strength / 100;
            Name = invertEffect.Name;

            EffectPreviewImage = Application.Current.Resources["EffectInvert24"] as ImageSource;

            // Set last so that the assignments above only fill the row.
            Initialized = true;
        }

        #endregion ctor

        #region Strength

        private double _strength;
        public double Strength
        {
            get => _strength;
            set
            {
                // SetProperty returns false when the value is unchanged, so a repeated value
                // causes no write-back and no parent update.
                if (SetProperty(ref _strength, value, () => Strength))
                {
                    if (Initialized)
                    {
                        // The invert effect is the only held effect; the pattern check skips the
                        // write if it is some other type. Example: a Strength of 0.75 writes 75.
                        if (CIMDisplayEffects.FirstOrDefault() is CIMInvertEffect cimInvertEffect)
							cimInvertEffect.Strength = _strength * 100;
                    }

                    EffectPropertiesUpdated();
                }
            }
        }

        #endregion

        /// <summary>
        /// Multiplies Strength by 100, the inverse of the constructor, so a row built from a CIM
        /// Strength of 50 copies out as 50.
        /// </summary>
        public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
		{
			var cimDisplayEffectList = new List<CIMDisplayEffect>
			{
				new CIMInvertEffect()
				{
					Enabled = EffectEnabled,
					Strength = Strength * 100,
					Name = Name
				}
			};

			return cimDisplayEffectList;
		}
	}

	/// <summary>
	/// Row for a hue-rotate effect. Angle passes through unscaled in both directions, unlike the
	/// strength rows.
	/// </summary>
	public class HueRotateEffectDetailsViewModel : DisplayEffectDetailsViewModel
	{
		#region ctor

		public HueRotateEffectDetailsViewModel(CIMHueRotateEffect hueRotateEffect,
            DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel) : base(hueRotateEffect, displayEffectItemType, parentViewModel)
		{
            // Initialized is false here, so the angle is only stored on the row.
            Angle = hueRotateEffect.Angle;
            Name = hueRotateEffect.Name;

            EffectPreviewImage = Application.Current.Resources["EffectHueRotate24"] as ImageSource;

            Initialized = true;
        }
        #endregion

        #region Properties

        private double _angle;

        public double Angle
        {
            get => _angle;
            set
            {
                if (SetProperty(ref _angle, value, () => Angle))
                {
                    if (Initialized)
                    {
                        // Writes the new angle into the held effect only after construction has
                        // finished.
                        if (CIMDisplayEffects.FirstOrDefault() is CIMHueRotateEffect hueRotateEffect)
                            hueRotateEffect.Angle = _angle;
                    }

                    EffectPropertiesUpdated();
                }
            }
        }
        #endregion
        public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
        {
            var cimDisplayEffectList = new List<CIMDisplayEffect>
            {
                new CIMHueRotateEffect()
                {
                    Enabled = EffectEnabled,
                    Angle = Angle,
                    Name = Name
                }
            };

            return cimDisplayEffectList;
        }
    }

    /// <summary>
    /// Presents a brightness effect and a contrast effect as one row. Either may be null, and only
    /// the non-null ones are held.
    /// </summary>
    public class BrightnessAndContrastEffectDetailsViewModel : DisplayEffectDetailsViewModel
	{
		// One row for the pair; the strengths are kept unscaled, as CopyAndScale writes them.
		public BrightnessAndContrastEffectDetailsViewModel(CIMBrightnessEffect brightnessEffect, CIMContrastEffect contrastEffect,
			DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel)
			: base(new List<CIMDisplayEffect> { brightnessEffect, contrastEffect }.Where(x => x != null).ToList(), displayEffectItemType, parentViewModel)
		{
			// A missing effect reads as 0. The name and enabled state come from the brightness
			// effect when it is present, otherwise from the contrast effect.
			Brightness = brightnessEffect?.Strength ?? 0;
			Contrast = contrastEffect?.Strength ?? 0;
			Name = brightnessEffect?.Name ?? contrastEffect?.Name;
			// Set here because the list constructor does not read Enabled.
			EffectEnabled = brightnessEffect?.Enabled ?? contrastEffect.Enabled;

			EffectPreviewImage = Application.Current.Resources["EffectBrightnessContrast24"] as ImageSource;

			Initialized = true;
		}

		#region Properties

		private double _brightness;
		public double Brightness 
		{ 
			get => _brightness;
			set
			{
				if(SetProperty(ref _brightness, value, () => Brightness))
				{
					if(Initialized)
					{
						// Looked up by type because the held list may contain either effect alone
						// or both. When the brightness effect is absent, the value stays on the
						// row only.
						if (CIMDisplayEffects.FirstOrDefault(x => x is CIMBrightnessEffect) is CIMBrightnessEffect brightnessEffect)
							brightnessEffect.Strength = _brightness;
					}

					EffectPropertiesUpdated();
				}
			}
		}

		private double _contrast;
        public double Contrast 
		{ 
			get => _contrast;
            set
            {
                if(SetProperty(ref _contrast, value, () => Contrast))
				{
					if (Initialized)
					{
						// Same lookup by type as Brightness. The value is written unscaled,
						// matching how the constructor read it.
						if (CIMDisplayEffects.FirstOrDefault(x => x is CIMContrastEffect) is CIMContrastEffect contrastEffect)
							contrastEffect.Strength = _contrast;
					}

					EffectPropertiesUpdated();
				}
            }
        }

		public bool IsReadWrite => true;
        public IValueWithUnits StrengthWithUnits { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Always returns both effects with one shared Enabled flag and Name. A row built from only
        /// one effect therefore copies out as two, and the missing one has strength 0 unless it was
        /// edited.
        /// </summary>
        public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
        {
            var cimDisplayEffectList = new List<CIMDisplayEffect>
            {
                new CIMBrightnessEffect()
                {
                    Enabled = EffectEnabled,
                    Strength = Brightness,
                    Name = Name
                },
                new CIMContrastEffect()
                {
                    Enabled = EffectEnabled,
                    Strength = Contrast,
                    Name = Name
                },
            };

            return cimDisplayEffectList;
        }
        #endregion
    }

    /// <summary>
    /// Row for a grayscale effect, scaled the same way as the invert row: a CIM Strength of 30
    /// gives 0.3, and CopyAndScale writes Strength × 100.
    /// </summary>
    public class GrayScaleEffectDetailsViewModel : DisplayEffectDetailsViewModel
    {
        #region ctor
        public GrayScaleEffectDetailsViewModel(CIMGrayScaleEffect grayScaleEffect,
            DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel) : base(grayScaleEffect, displayEffectItemType, parentViewModel)
        {
            Strength = grayScaleEffect.Strength / 100;
            Name = grayScaleEffect.Name;

            EffectPreviewImage = Application.Current.Resources["EffectGrayscale24"] as ImageSource;

            Initialized = true;
        }

        #endregion

        #region Strength

        private double _strength;
        public double Strength
        {
            get => _strength;
            set
            {
                if (SetProperty(ref _strength, value, () => Strength))
                {
                    if (Initialized)
                    {
                        // Example: a Strength of 0.4 writes 40 into the held grayscale effect.
                        if (CIMDisplayEffects.FirstOrDefault() is CIMGrayScaleEffect cimGreyEffect)
                            cimGreyEffect.Strength = _strength * 100;
                    }

                    EffectPropertiesUpdated();
                }
            }
        }
        #endregion

        public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
        {
            var cimDisplayEffectList = new List<CIMDisplayEffect>
            {
                new CIMGrayScaleEffect()
                {
                    Enabled = EffectEnabled,
                    Strength = Strength * 100,
                    Name = Name
                }
            };

            return cimDisplayEffectList;
        }
    }

    /// <summary>
    /// Row for a saturation effect, using the same divide-by-100 scaling as the invert and
    /// grayscale rows.
    /// </summary>
    public class SaturateEffectDetailsViewModel : DisplayEffectDetailsViewModel
    {
        #region ctor
        public SaturateEffectDetailsViewModel(CIMSaturateEffect saturateEffect,
            DisplayEffectItemType displayEffectItemType, IDisplayEffectUpdated parentViewModel) : base(saturateEffect, displayEffectItemType, parentViewModel)
        {
            Strength = saturateEffect.Strength / 100;
            Name = saturateEffect.Name;

            EffectPreviewImage = Application.Current.Resources["EffectSaturation24"] as ImageSource;

            Initialized = true;
        }

        #endregion

        #region Strength

        /// <summary>
        /// The field starts at 100, but the constructor replaces it with the CIM Strength divided
        /// by 100. If that result is exactly 100, SetProperty reports no change, which has no
        /// effect because Initialized is still false then.
        /// </summary>
        private double _strength = 100;
        public double Strength
        {
            get => _strength;
            set
            {
                if (SetProperty(ref _strength, value, () => Strength))
                {
                    if (Initialized)
                    {
                        if (CIMDisplayEffects.FirstOrDefault() is CIMSaturateEffect cimSaturateEffect)
                            cimSaturateEffect.Strength = _strength * 100;
                    }

                    EffectPropertiesUpdated();
                }
            }
        }
        #endregion

        /// <summary>
        /// Example: a Strength of 1.2 copies out as a CIM Strength of 120.
        /// </summary>
        public override List<CIMDisplayEffect> CopyAndScale(EffectParameterScaling parameterScaling)
        {
            var cimDisplayEffectList = new List<CIMDisplayEffect>
            {
                new CIMSaturateEffect()
                {
                    Enabled = EffectEnabled,
                    Strength = Strength * 100,
                    Name = Name
                }
            };

            return cimDisplayEffectList;
        }
    }

    #endregion
}
