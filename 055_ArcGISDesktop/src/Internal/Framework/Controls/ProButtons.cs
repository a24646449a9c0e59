using System;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using QuaneniaSoftware.Windows.Controls.Bars;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using Button = System.Windows.Controls.Button;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Base for buttons that carry screen-tip text. Subclasses build a ProScreenTip from these
	/// properties when no ToolTip is set.
	/// </summary>
	public class ProButtonBase : Button
	{
		#region Dependency Properties

		public static readonly DependencyProperty HelpUriProperty =
		DependencyProperty.Register("HelpUri", typeof(Uri), typeof(ProButtonBase), new FrameworkPropertyMetadata());

		public static readonly DependencyProperty HeaderProperty =
			DependencyProperty.Register("Header", typeof(string), typeof(ProButtonBase), new FrameworkPropertyMetadata());

		public static readonly DependencyProperty DescriptionProperty =
			DependencyProperty.Register("Description", typeof(string), typeof(ProButtonBase), new FrameworkPropertyMetadata());

		public static readonly DependencyProperty DisabledTextProperty =
			DependencyProperty.Register("DisabledText", typeof(string), typeof(ProButtonBase), new FrameworkPropertyMetadata());

		#endregion

		#region

		public Uri HelpUri
		{
			get { return (Uri)GetValue(HelpUriProperty); }
			set { SetValue(HelpUriProperty, value); }
		}

		public string Header
		{
			get { return (string)GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		public string Description
		{
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}

		public string DisabledText
		{
			get { return (string)GetValue(DisabledTextProperty); }
			set { SetValue(DisabledTextProperty, value); }
		}

		internal ProScreenTip _screenTip = null;

		#endregion
	}

	#region InfoButton
	public class InfoButton : ProButtonBase
	{
		private System.Windows.Threading.DispatcherTimer _timer; // timer to close ProScreenTip
		/// <summary>
		/// Static, so only one InfoButton tip is tracked across all windows. Opening a tip on
		/// another button closes this one first.
		/// </summary>
		internal static InfoButton Current; // The current InfoButton on with the tooltip open
		public static readonly DependencyProperty HideDisabledTextProperty =
		DependencyProperty.Register("HideDisabledText", typeof(bool), typeof(InfoButton), new FrameworkPropertyMetadata(true));
		private bool isMouseInside = false; //indicates if mouse is still inside the button

		static InfoButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(InfoButton), new FrameworkPropertyMetadata(typeof(InfoButton)));

			// Registered once per type on every Window's PreviewMouseDown, so a click in any
			// window can close the open tip.
			EventManager.RegisterClassHandler(typeof(Window), Window.PreviewMouseDownEvent, new MouseButtonEventHandler(OnGlobalMouseDown));
		}

		public bool HideDisabledText
		{
			get { return (bool)GetValue(HideDisabledTextProperty); }
			set { SetValue(HideDisabledTextProperty, value); }
		}

		private static void OnGlobalMouseDown(object sender, MouseButtonEventArgs e)
		{
			//currently assuming the main ui shell is running in STA only, global found thread issues with it .. only execute code below if in STA state.
			if (Thread.CurrentThread.ManagedThreadId != 1)
				return;

			// Does nothing unless a tip is open. The check above limits this to managed thread 1.
			if (InfoButton.Current != null && InfoButton.Current._screenTip != null && InfoButton.Current._screenTip.IsOpen)
			{
				var element = sender as FrameworkElement;
				if (element == null)
					return;
				// The position is relative to the window that raised the event, because the hit
				// test below starts from that window.
				var p = e.GetPosition((IInputElement)sender);
				//is this InfoButton clicked on 
				if (element != null && IsInfoButton(element, p))
					// Keep the current tooltip open if user hits another info button
					return;
				InfoButton.Current.Close();
			}
		}

		private static bool IsInfoButton(FrameworkElement control, Point p)
		{
			// True when the hit visual or one of its ancestors below the root is an InfoButton,
			// such as a click on the button's inner image or text.
			var hitTestResult = VisualTreeHelper.HitTest(control, p);
			if (hitTestResult == null)
				return false;
			DependencyObject dependencyObject = hitTestResult.VisualHit;
			while (VisualTreeHelper.GetParent(dependencyObject) != null)
			{
				var infoButton = dependencyObject as InfoButton;
				if (infoButton != null)
					return true;
				dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
			}
			return false;
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			isMouseInside = true;
			if (_timer != null)
				_timer.Stop();
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			// Starts the 2000 ms close timer only when the mouse was inside and the tip is open.
			// The timer is created on first use and reused until Close discards it.
			if (isMouseInside && _screenTip != null && _screenTip.IsOpen)
			{
				if (_timer == null)
				{
					_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
					_timer.Interval = TimeSpan.FromMilliseconds(2000);
					_timer.Tick += CloseTip;
				}
				_timer.Start();
			}
			isMouseInside = false;
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			ShowTip();	// Treat a MouseDown event as clicking the control - general behavior of these controls is a click-type action, not a simple mouse-over thing
		}

		/// <summary>
		/// Closes the ProScreenTip regardless of timer
		/// </summary>
		private void Close()
		{
			if (_screenTip == null)
				return;
			// The timer is stopped before being dropped so its Tick no longer fires. The next
			// mouse leave creates a new one.
			if (_timer != null)
			{
				_timer.Stop();
				_timer = null;
			}
			_screenTip.IsOpen = false;
		}

		/// <summary>
		/// Close tip after 2 seconds
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseTip(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Shows the ProScreenTip for this button
		/// </summary>
		private void ShowTip(System.Windows.Controls.Primitives.PlacementMode placementMode = System.Windows.Controls.Primitives.PlacementMode.Mouse)
		{
			// Closes the previous button's tip first. Current is set to this button even when no
			// tip could be built.
			if (Current != null && Current != this && Current._screenTip.IsOpen)
			{
				// Close the previous controls tip if it is still open
				Current.Close();
			}
			if (_screenTip == null)
			{
				// No tip is built when both Description and Header are empty. Once built, the tip
				// is reused and its text is not refreshed here.
				if (string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Header))
					return;
				_screenTip = new ProScreenTip();
				_screenTip.Content = Description;
				_screenTip.Header = Header;
				_screenTip.HelpUri = HelpUri;
				_screenTip.DisabledText = DisabledText;
				_screenTip.ShowDisabledText = !HideDisabledText;
				this.ToolTip = _screenTip;
			}
			if (_screenTip != null)
			{
				// Ensure we have the latest HelpUri info that was bound to the button
				_screenTip.HelpUri = this.HelpUri;

				// Mouse placement by default, so the tip opens at the click position.
				_screenTip.Placement = placementMode;
				_screenTip.PlacementTarget = this;
				_screenTip.IsOpen = true;
			}
			Current = this;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			//r18061: if the screentip got generated out of the xml it will have an automation property
			// if this is the case don't replace or it can get lost and not be found by the UI test
			try
			{
				// An AutomationProperties.Name that is already set takes priority, and this also
				// skips creating the tip below.
				object existingScreenTip = GetValue(AutomationProperties.NameProperty);
				if (!string.IsNullOrEmpty((string)existingScreenTip))
				{
					// this screentip already has an automation ID (loaded out of custom XML?) so don't touch it
					return;
				}
				//it might come from the Description/Header properties as attached properties, punch run those down to automation so the UI Test can find it (it uses the automation element)
				string theName = Header; //grab the header part of custom control's ScreenTip property providing the Description is already set
				// The name is taken from Header first, then the ScreenTipService header, then a
				// string ToolTip.
				if (String.IsNullOrEmpty(theName))
				{
					//might come from the attached property (CustomElementPane case ie: imagery wizards attribute tables for example)
					theName = ScreenTipService.GetScreenTipHeader(this) as string;
				}
				if (String.IsNullOrEmpty(theName))
				{
					//handles the framework controls screentip from a string?
					theName = ToolTip as string;
				}

				if (!String.IsNullOrEmpty(theName))
					SetValue(AutomationProperties.NameProperty, theName);

				//if a tooltip is NOT assigned, and we have our special properties, add a screentip based on the help url and description properties
				if (ToolTip == null)
				{
					//r18075 a lot of Catalog (and other content) explicitly set IsEnabled to false initially
					// so this Loaded event doesn't get fired and the screen tip is never added
					// need to create the screen tip earlier
					if (string.IsNullOrEmpty(Description) && string.IsNullOrEmpty(Header))
						return;

					// Description and DisabledText are bound, so later changes show in the tip.
					// Header and HelpUri are copied once.
					_screenTip = new ProScreenTip();
					_screenTip.ShowDisabledText = !HideDisabledText;
					_screenTip.HelpUri = HelpUri;
					UIHelper.CreateBinding(_screenTip, this,
										  ContentControl.ContentProperty, "Description");
					UIHelper.CreateBinding(_screenTip, this,
										   ProScreenTip.DisabledTextProperty, "DisabledText");
					_screenTip.Header = theName;
					this.ToolTip = _screenTip;
				}
			}
			catch { }
		}
	}
	#endregion

	#region PanelHeader
	// Classes to represent the header object used in panels (Catalog windows & Project Pane)
	public class PanelHeader : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		public virtual string Text { get; set; }
		public virtual string Tooltip { get; set; }
		public virtual string ID { get; set; }
		/// <summary>
		/// Only IsVisible raises PropertyChanged. Text, Tooltip and ID do not notify bindings when
		/// they change.
		/// </summary>
		public virtual bool IsVisible
		{
			get { return _isVisible; }
			set { SetProperty(ref _isVisible, value, () => IsVisible); }
		}

		protected bool _isVisible = true;
	}
	public class PanelHeaderStyleSelector : StyleSelector
	{
		public Style PanelHeaderStyle { get; set; }
		public Style DefaultStyle { get; set; }

		/// <summary>
		/// Every item that is not a PanelHeader gets DefaultStyle, which is null if never set.
		/// </summary>
		public override System.Windows.Style SelectStyle(object item, DependencyObject container)
		{
			if (item is PanelHeader)
				return this.PanelHeaderStyle;
			return this.DefaultStyle;
		}
	}
	#endregion

	#region DropShadowChrome designs
	/// <summary>
	/// The constructor sets all shadow values. The derived types then override one offset each, so
	/// their base call must run first.
	/// </summary>
	public class EsriDropShadowChrome_Top : QuaneniaSoftware.Windows.Controls.DropShadowChrome
	{
		public EsriDropShadowChrome_Top()
		{
			XOffset = 0;
			YOffset = 2;
			ZOffset = 8;
			Color = System.Windows.Media.Color.FromRgb(149, 149, 149);
			BorderThickness = new Thickness(13);
			CornerRadius = new CornerRadius(3);
		}
	}
	public class EsriDropShadowChrome_TopLeft : EsriDropShadowChrome_Top
	{
		public EsriDropShadowChrome_TopLeft() : base()
		{
			// Shadow offset 2 right and 2 down.
			XOffset = 2;
			//YOffset inherided
		}
	}
	public class EsriDropShadowChrome_Center : EsriDropShadowChrome_Top
	{
		public EsriDropShadowChrome_Center() : base()
		{
			// Shadow offset 0,0, so it falls evenly around the element.
			YOffset = 0;
			//XOffset inherided
		}
	}
	#endregion

	public class Button_16 : ProButtonBase
	{

		public static readonly DependencyProperty ImageUriProperty =
			DependencyProperty.Register("ImageUri", typeof(Uri), typeof(Button_16), new FrameworkPropertyMetadata(OnImageUriPropertyChanged));
		public static readonly DependencyProperty BitmapSourceProperty =
		DependencyProperty.Register("BitmapSource", typeof(ImageSource), typeof(Button_16), new FrameworkPropertyMetadata(OnBitmapSourcePropertyChanged));

		static Button_16()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Button_16), new FrameworkPropertyMetadata(typeof(Button_16)));
		}

		public Uri ImageUri
		{
			get { return (Uri)GetValue(ImageUriProperty); }
			set { SetValue(ImageUriProperty, value); }
		}

		public ImageSource BitmapSource
		{
			get { return (ImageSource)GetValue(BitmapSourceProperty); }
			set { SetValue(BitmapSourceProperty, value); }
		}

		private static void OnBitmapSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// Before the template is applied there is no image part. OnApplyTemplate then copies
			// BitmapSource in.
			Image img = ((Button_16)sender).GetTemplateChild("image") as Image;
			if (img != null)
				img.Source = e.NewValue as ImageSource;
		}

		private static void OnImageUriPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			// nothing to change on startup
			if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Light)
				return;

			if (sender is Button_16)
			{
				try
				{
					Button_16 btn = (Button_16)sender;
					// Setting ImageUri below fires this handler again, and IsReset makes that
					// second call return. IsReset stays true, so later ImageUri changes are not
					// remapped.
					if (btn.IsReset) return;

					var sUri = btn.ImageUri.OriginalString;
					if (sUri.Contains("ArcGIS.Desktop.Resources"))
					{
						// Replaces every "/Images/" segment. For example, ".../Images/Add16.png"
						// becomes ".../DarkImages/Add16.png".
						sUri = sUri.Replace("/Images/", "/DarkImages/");
						btn.IsReset = true;
						// Keeps the original UriKind so that relative URIs stay relative.
						btn.ImageUri = new Uri(sUri, btn.ImageUri.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative);
					}
				}
				catch { }
			}
		}

		internal bool IsReset { get; set; } = false;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			//if a tooltip is NOT assigned, and we have our special properties, add a screentip based on the help url and description properties
			if (_screenTip == null && ToolTip == null)
			{
				if (!string.IsNullOrEmpty(Description) || !string.IsNullOrEmpty(Header))
				{
					_screenTip = new ProScreenTip();
					_screenTip.Content = Description;
					_screenTip.Header = Header;
					ToolTip = _screenTip;
				}
			}

			// The image is made visible only for BitmapSource. ImageUri is not applied here.
			if (BitmapSource != null)
			{
				Image img = GetTemplateChild("image") as Image;
				if (img != null)
				{
					img.Source = BitmapSource;
					img.Visibility = System.Windows.Visibility.Visible;
				}
			}

			//r18061: if the screentip got generated out of the xml it will have an automation property
			// if this is the case don't replace or it can get lost and not be found by the UI Test
			try
			{
				// Unlike InfoButton, Header is not used as a fallback automation name here.
				object existingScreenTip = GetValue(AutomationProperties.NameProperty);
				if (!String.IsNullOrEmpty((string)existingScreenTip))
				{
					// this screentip already has an automation ID (loaded out of custom XML?) so don't touch it
					return;
				}
				//might come from the attached property (CustomElementPane case ie: imagery wizards attribute tables for example)
				string theName = ScreenTipService.GetScreenTipHeader(this) as string;
				if (String.IsNullOrEmpty(theName))
				{
					//handles the framework controls screentip from a string?
					theName = ToolTip as string;
				}

				if (!String.IsNullOrEmpty(theName))
				{
					SetValue(AutomationProperties.NameProperty, theName);
				}
			}
			catch { }
		}
	}

	public class Button_80 : Button_16
	{
		static Button_80()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Button_80), new FrameworkPropertyMetadata(typeof(Button_80)));
		}

		/// <summary>
		/// Null metadata gives a null default and no change callback.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(Button_80), null);

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
	}
}
