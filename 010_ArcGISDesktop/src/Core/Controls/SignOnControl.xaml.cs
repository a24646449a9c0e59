using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq;
using System;

namespace ArcGIS.Desktop.Core.Controls
{
	// Arguments for SignOn status change goes here
	public sealed class SignOnStatusChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Only code in this assembly can construct these arguments, so subscribers receive them
		/// but cannot create their own.
		/// </summary>
		internal SignOnStatusChangedEventArgs(bool isSignedIn, string signedOnUserName, string portalUri)
		{
			_isSignedIn = isSignedIn;
			_portalUri = portalUri;
			_signedOnUserName = signedOnUserName;
		}

		private bool _isSignedIn;
		private string _portalUri;
		private string _signedOnUserName;

        /// <summary>
        /// Checks whether the user is signed In or Out from Arc GIS.com
        /// </summary>
		public bool IsSignedIn
		{
			get 
			{
				return _isSignedIn;		
			}
		}

        /// <summary>
        /// Portal URI of the ArcGIS.com
        /// </summary>
        public string CurrentPortalUri
        {
            get
            { 
                return _portalUri; 
            }
        }

        /// <summary>
        /// Full username that is used to Signin to ArcGIS.com
        /// </summary>
        public string SignedOnUserName
        {
            get
            {
                return _signedOnUserName;
            }
        }
    }

/// <summary>
/// Represents an sign-on control that provides ability to sign-in/sign-out a portal or user
/// </summary>
	public partial class SignOnControl : UserControl
	{
		SignOnStatusViewModel _signOnStatusVM;
		/// <summary>
		/// This holds the last sign-in state the control accepted and reported through
		/// SignOnStatusChanged. It can differ from the view model's IsSignedIn while an attempt is
		/// incomplete.
		/// </summary>
		private bool signedInState = false;

        /// <summary>
        ///  Dependency property key whether user is signed in or not
        /// </summary>
        private static readonly DependencyPropertyKey IsSignedInPropertyKey = DependencyProperty.RegisterReadOnly("IsSignedIn", typeof(bool), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = false, BindsTwoWayByDefault = false });

        /// <summary>
        /// public Dependency property for IsSignedInPropertyKey
        /// </summary>
        public static readonly DependencyProperty IsSignedInProperty = IsSignedInPropertyKey.DependencyProperty;

        /// <summary>
        /// Dependency property key for providing signed in username
        /// </summary>
        private static readonly DependencyPropertyKey SignedOnUserNamePropertyKey = DependencyProperty.RegisterReadOnly("SignedOnUserName", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        /// public Dependency property for SignedOnUserNamePropertyKey whether user is signed in or not
        /// </summary>
        public static readonly DependencyProperty SignedOnUserNameProperty = SignedOnUserNamePropertyKey.DependencyProperty;

        /// <summary>
        ///  Dependency property key for providing Initials of signed in username
        /// </summary>
        private static readonly DependencyPropertyKey SignedOnInitialsPropertyKey = DependencyProperty.RegisterReadOnly("SignedOnInitials", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        /// public Dependency property for Initials of signed in username
        /// </summary>
        public static readonly DependencyProperty SignedOnInitialsProperty = SignedOnInitialsPropertyKey.DependencyProperty;

        /// <summary>
        /// Dependency Property for the display caption for a successfully signed in user
        /// </summary>
        
        private static readonly DependencyPropertyKey SignedOnDisplayNamePropertyKey = DependencyProperty.RegisterReadOnly("SignedOnDisplayName", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        /// Dependency Property for the display caption for a successfully signed in user
        /// </summary>
        public static readonly DependencyProperty SignedOnDisplayNameProperty = SignedOnDisplayNamePropertyKey.DependencyProperty;

        /// <summary>
        /// Dependency Property for the Full Name of a successfully signed in user
        /// </summary>
        private static readonly DependencyPropertyKey SignedOnFullNamePropertyKey = DependencyProperty.RegisterReadOnly("SignedOnFullName", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        /// Dependency Property for the Full Name of a successfully signed in user
        /// </summary>
        public static readonly DependencyProperty SignedOnFullNameProperty = SignedOnFullNamePropertyKey.DependencyProperty;

        /// <summary>
        ///  Dependency Property for the Organization Name of a successfully signed in user against Portal
        /// </summary>
        private static readonly DependencyPropertyKey SignedOnOrganizationNamePropertyKey = DependencyProperty.RegisterReadOnly("SignedOnOrganizationName", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        ///  Dependency Property for the Organization Name of a successfully signed in user against Portal
        /// </summary>
        public static readonly DependencyProperty SignedOnOrganizationNameProperty = SignedOnOrganizationNamePropertyKey.DependencyProperty;

        /// <summary>
        /// Dependency property for the Active Portal Uri
        /// </summary>
        private static readonly DependencyPropertyKey ActivePortalUriPropertyKey = DependencyProperty.RegisterReadOnly("ActivePortalUri", typeof(string), typeof(SignOnControl), new FrameworkPropertyMetadata() { DefaultValue = "", BindsTwoWayByDefault = false });

        /// <summary>
        /// Dependency property for the Active Portal Uri
        /// </summary>
        public static readonly DependencyProperty ActivePortalUriProperty = ActivePortalUriPropertyKey.DependencyProperty;

		/// <summary>
		/// Handlers receive the control as sender. The arguments carry the accepted signed-in
		/// state, the user name and the portal address.
		/// </summary>
		public delegate void SignOnStatusChangedEventHandler(object sender, SignOnStatusChangedEventArgs args);

        /// <summary>
        /// The empty delegate means the event is never null, so it can be raised without a null
        /// check even when no handler is subscribed.
        /// </summary>
        public event SignOnStatusChangedEventHandler SignOnStatusChanged = delegate { };

		public SignOnControl()
		{
			this.InitializeComponent();
			// Setting the data context on LayoutRoot lets bindings inside the grid resolve to this
			// control's properties. The inner status view gets the view model as its own data
			// context further down.
			this.LayoutRoot.DataContext = this;

			// In the designer, no view model is created and the event handler is never attached.
			// The read-only properties then keep their registered defaults: false and empty
			// strings.
			if (IsDesignMode)
			{
				//  DesignTimeBorder is used to show the indication at design time.
                this.signOn.Visibility = Visibility.Collapsed;
			}
			else
			{
                //  DesignTimeBorder is used to show the indication at design time.
                //hide it at run time
				DesignTimeBorder.Visibility = System.Windows.Visibility.Collapsed; 
                // Init must run before the data context is assigned. The view model field is null
                // until Init creates it.
                Init();
                this.signOn.DataContext = _signOnStatusVM;
			}
		}

        /// <summary>
        /// Gets whether the current user is signed in or not
        /// </summary>
        public bool IsSignedIn
        {
            get
            {
                return (bool)GetValue(IsSignedInProperty);
            }
            internal set
            {
                // The read-only key keeps the setter internal to this assembly. The dependency
                // property still raises change notifications for bindings.
                SetValue(IsSignedInPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the Username of a successfully signed in user
        /// </summary>
        public string SignedOnUserName
        {
            get
            {
                return (string)GetValue(SignedOnUserNameProperty);
            }
            internal set
            {
                SetValue(SignedOnUserNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the Initials of a successfully signed in user
        /// </summary>
        public string SignedOnInitials
        {
            get
            {
                return (string)GetValue(SignedOnInitialsProperty);
            }
            internal set
            {
                SetValue(SignedOnInitialsPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the display caption for a successfully signed in user
        /// </summary>
        public string SignedOnDisplayName
        {
            get
            {
                return (string)GetValue(SignedOnDisplayNameProperty);
            }
            internal set
            {
                SetValue(SignedOnDisplayNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the Full Name of a successfully signed in user
        /// </summary>
        public string SignedOnFullName
        {
            get
            {
                return (string)GetValue(SignedOnFullNameProperty);
            }
            internal set
            {
                SetValue(SignedOnFullNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the Organization Name of a successfully signed in user against Portal
        /// </summary>
        public string SignedOnOrganizationName
        {
            get
            {
                return (string)GetValue(SignedOnOrganizationNameProperty);
            }
            internal set
            {
                SetValue(SignedOnOrganizationNamePropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the Portal Uri of Arc GIS.com
        /// </summary>
        public string ActivePortalUri
        {
            get
            {
                return (string)GetValue(ActivePortalUriProperty);
            }
            internal set
            {
                SetValue(ActivePortalUriPropertyKey, value);
            }
        }


		// monitor sign-on changed event
		void signOnStatusVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// once typed in username/password and signed in successfully, fire SignOnStatusChanged event
			if (e.PropertyName == "IsSignedIn")
			{

				// IsSignedIn can change on the view model before the account fields are filled or
				// cleared, for example during an aborted attempt. Comparing against signedInState
				// rather than the dependency property means only a transition the control has
				// already accepted counts. A repeated notification with the same value raises
				// nothing.
				if (_signOnStatusVM.IsSignedIn != signedInState)
				{
					//  Sign on status changed for Desktop.  Monitor the IsSignedIn property. It may fire on aborted authentications.
					//  Verify the username/password are set, and then we allow the event
					bool allowStaus = false;
					// A sign-in is accepted only when user name, initials, full name and display
					// caption are all non-empty. If any one is still null or empty, the change is
					// ignored and signedInState keeps its old value.
					if(_signOnStatusVM.IsSignedIn)
					{
						if (!string.IsNullOrEmpty(_signOnStatusVM.UserName) && !string.IsNullOrEmpty(_signOnStatusVM.Initials) && 
							!string.IsNullOrEmpty(_signOnStatusVM.FullName)  && !string.IsNullOrEmpty(_signOnStatusVM.DisplayCaption))
						{
							allowStaus = true;
						}
					}
					else
					{
						// A sign-out is accepted only when all four fields are null or empty. A
						// partly cleared state is ignored until a later IsSignedIn notification
						// arrives with everything cleared.
						if (string.IsNullOrEmpty(_signOnStatusVM.UserName) && string.IsNullOrEmpty(_signOnStatusVM.Initials) &&
							string.IsNullOrEmpty(_signOnStatusVM.FullName) && string.IsNullOrEmpty(_signOnStatusVM.DisplayCaption))
						{
							allowStaus = true;
						}
					}

					if (allowStaus)
					{
						// The public property is set before the event is raised, so handlers that
						// read IsSignedIn see the new value. signedInState is updated last, so a
						// rejected change can still be accepted on a later notification.
						IsSignedIn = _signOnStatusVM.IsSignedIn;
						// On sign-out the user name is passed as an empty string instead of null.
						// The portal address is passed in both directions.
						SignOnStatusChanged(this, new SignOnStatusChangedEventArgs(IsSignedIn, IsSignedIn ? _signOnStatusVM.UserName: "", _signOnStatusVM.ActivePortalURI));
						signedInState = _signOnStatusVM.IsSignedIn;
					}
				}
			}
			else if (e.PropertyName == "SignedOnOrganizationName")
			{
				// Field notifications are copied to the dependency properties as soon as they
				// arrive, whether or not a sign-in has been accepted. During an aborted attempt
				// these properties can therefore hold values while IsSignedIn is still false.
				SignedOnOrganizationName = _signOnStatusVM.SignedOnOrganizationName;
			}
			else if (e.PropertyName == "Initials")
			{
				SignedOnInitials = _signOnStatusVM.Initials;
			}
			else if (e.PropertyName == "UserName")
			{
				SignedOnUserName = _signOnStatusVM.UserName;
			}
			else if (e.PropertyName == "DisplayCaption")
			{
				SignedOnDisplayName = _signOnStatusVM.DisplayCaption;
			}
			else if (e.PropertyName == "FullName")
			{
				SignedOnFullName = _signOnStatusVM.FullName;
			}
			else if (e.PropertyName == "ActivePortalURI")
			{
				ActivePortalUri = _signOnStatusVM.ActivePortalURI;
			}
		}

        /// <summary>
        /// Initializes the the SignOnStatusViewModel with this SignOn Control instance
        /// </summary>
		private void Init()
		{
			// signedInState is seeded from the new view model so that a session already signed in
			// at construction does not raise SignOnStatusChanged. Only later transitions raise it.
			_signOnStatusVM = new SignOnStatusViewModel(false);
			signedInState = _signOnStatusVM.IsSignedIn;
			
			// listen to IsSignedIn to raise an event
			_signOnStatusVM.PropertyChanged += new PropertyChangedEventHandler(signOnStatusVM_PropertyChanged);
			// The initial values are copied only after the handler is attached. This order means a
			// notification raised during the copy still reaches the handler, and the copy itself
			// does not depend on any notification.
			IsSignedIn = _signOnStatusVM.IsSignedIn;
			SignedOnUserName = _signOnStatusVM.UserName;
			SignedOnInitials = _signOnStatusVM.Initials;
			SignedOnDisplayName = _signOnStatusVM.DisplayCaption;
			SignedOnFullName = _signOnStatusVM.FullName;
			SignedOnOrganizationName = _signOnStatusVM.SignedOnOrganizationName;
			ActivePortalUri = _signOnStatusVM.ActivePortalURI;
		}

        /// <summary>
        /// Checks if flow is in a design mode
        /// </summary>
		private bool IsDesignMode
		{
			get
			{
				return DesignerProperties.GetIsInDesignMode(this);
			}
		}
	}
}
