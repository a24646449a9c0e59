using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;
using static ArcGIS.Desktop.Internal.Core.SignOn;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The exception that is thrown when an operation is attempted on an ArcGIS portal connection that does not exist.
	/// This can occur when:
	/// <ul>
	/// <li>A portal connection is accessed after it has been removed from the system.</li>
	/// <li>An <see cref="ArcGISPortal"/> object is accessed after the underlying portal connection has been deleted.</li>
	/// </ul>
	/// </summary>
	/// <remarks>
	/// This typically occurs when attempting methods such as <see cref="ArcGISPortal.IsActivePortal"/> or <see cref="ArcGISPortal.SignOut"/> on 
	/// an <see cref="ArcGISPortal"/> object that references a portal connection no longer available.
	/// </remarks>
	public class PortalConnectionDoesNotExistsException : Exception
	{
		/// <summary>
		/// Internal constructor: only this assembly raises this exception.
		/// </summary>
		internal PortalConnectionDoesNotExistsException()
		{
		}

		/// <summary>
		/// Gets a message that describes the current exception.
		/// </summary>
		public override string Message
		{
			get
			{
				// The message is fixed and ignores any message passed at construction.
				return @"This method or property must be called on a valid ArcGISPortal object. This object may have been edited or removed.";
			}
		}

	}

	/// <summary>
	/// Container object to return the result of a Sign In request from the
	/// <see cref="ArcGISPortal.SignIn"/> and <see cref="ArcGISPortal.SignInWithCredentials"/> family of methods.
	/// </summary>
	public class SignInResult
	{
		/// <summary>
		/// The false default is set explicitly by every sign-in path before the attempt.
		/// </summary>
		private bool _success;
		private string _token;

		/// <summary>
		/// Internal so that only the sign-in methods can build results.
		/// </summary>
		internal SignInResult()
		{

		}

		/// <summary>
		/// Returns True if sign-in was successful otherwise returns False.
		/// </summary>
		public bool success
		{
			get { return _success; }
			internal set { _success = value; }
		}

		/// <summary>
		/// Returns the token received from the sign-in request.
		/// This will be an empty string if sign-in failed or was cancelled.
		/// </summary>
		/// <remarks>
		/// The <see cref="ArcGISPortal.SignInWithCredentials"/> method does not hide the security token 
		/// returned by ArcGIS Online. The token is returned in clear text and is not encrypted. Your
		/// add-in should call the appropriate methods on the account and/or client to ensure that its 
		/// users are well educated as to the proper care and feeding of their tokens.
		/// </remarks>
		public string token
		{
			get { return _token; }
			internal set { _token = value; }
		}
	}

	/// <summary>
	/// The ArcGIS Portal object provides methods to manage the sign-in state for an ArcGIS Portal connection with 
	/// ArcGIS Pro. ArcGIS Portal is the infrastructure that powers the ArcGIS Online.
	/// </summary>
	/// <remarks>
	/// An instance of the <see cref="ArcGISPortal"/> type is returned by the 
	/// <see cref="ArcGISPortalManager.GetActivePortal"/>, <see cref="ArcGISPortalManager.GetPortal"/>, 
	/// <see cref="ArcGISPortalManager.AddPortal"/> and <see cref="ArcGISPortalManager.EditPortal"/> methods. 
	/// </remarks>
	public class ArcGISPortal
	{
		private Uri _portalUri;

		/// <summary>
		/// The URI is kept exactly as given; callers pass either a normalized or an engine-supplied
		/// form.
		/// </summary>
		internal ArcGISPortal(Uri uri_)
		{
			_portalUri = uri_;
		}

		/// <summary>
		/// URL of the portal object.
		/// </summary>
		public Uri PortalUri
		{
			get { return _portalUri; }
			// Internal setter so EditPortal can repoint the existing object to the edited URL.
			internal set { _portalUri = value; }
		}

		/// <summary>
		/// Ensures that this <see cref="ArcGISPortal"/> object refers to a valid, currently active portal connection.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		internal void EnsureValidPortalObject()
		{
			// A snapshot of the dictionary, taken under the manager's lock, is read here.
			var portalDici = ArcGISPortalManager.Current.GetOPortalObjectDictionary();
			foreach (var key in portalDici.Keys)
			{
				// Comparison covers host, path and query without regard to case; scheme and port
				// are ignored, so http and https forms of one host match.
				if (System.Uri.Compare(new Uri(key), PortalUri,
						UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped,
						StringComparison.OrdinalIgnoreCase) == 0)
					return;
			}
			// Reached only when no registered key matches this object's URI, meaning the
			// connection was removed or edited away.
			throw new PortalConnectionDoesNotExistsException();
		}

		/// <summary>
		/// Returns True if you are signed-in to this portal. Returns False if you are not signed-in.
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public bool IsSignedOn()
		{
			// Throws on the GUI thread once the application is initialized, because the sign-on
			// calls below can block.
			ArcGISPortalManager.EnsureValidThread();
			EnsureValidPortalObject();
			try
			{
				// Any failure in the native check is treated as signed out.
				return SignOnNativeService.IsSignedOn(this.PortalUri.ToString(), true);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the security token if you are signed in. Returns empty string if not.
		/// This method will never trigger a sign-in prompt.
		///
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		/// <remarks>
		/// The <see cref="ArcGISPortal.GetToken"/> method does not hide the security token 
		/// returned by ArcGIS Online. The token is returned in clear text and is not encrypted. Your
		/// add-in should call the appropriate methods on the account and/or client to ensure that its 
		/// users are well educated as to the proper care and feeding of their tokens.
		/// </remarks>
		public string GetToken()
		{
			ArcGISPortalManager.EnsureValidThread();
			EnsureValidPortalObject();
			if (!IsSignedOn())
				return "";
			// Only reached after IsSignedOn succeeds, so no sign-in prompt is triggered.
			return SignOnNativeService.GetToken(this.PortalUri.ToString());
		}

		/// <summary>
		/// Returns the user name of the signed-in user (if signed-in) or an empty string if not signed-in.
		/// This method will never trigger a sign-in prompt.
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public string GetSignOnUsername()
		{
			ArcGISPortalManager.EnsureValidThread();
			EnsureValidPortalObject();
			if (!IsSignedOn())
				return "";
			return SignOnNativeService.GetSignedOnUsername(this.PortalUri.ToString());
		}

		/// <summary>
		/// Initiates a sign-in request to this portal asynchronously.
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public Task<SignInResult> SignInAsync()
		{
			// Runs the synchronous SignIn on a background thread so the GUI-thread check in SignIn
			// passes when called from the GUI.
			return BackgroundTask.Run(TaskPriority.UserInteractive, () => { return SignIn(); });
		}

		/// <summary>
		/// Initiates a synchronous sign-in request to this portal.
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public SignInResult SignIn()
		{
			ArcGISPortalManager.EnsureValidThread();
			EnsureValidPortalObject();
			// Starts as failed with an empty token so a cancelled or failed sign-in still returns
			// a non-null token.
			SignInResult retVal = new SignInResult() { success = false, token = "" };

			((IInternalCoreModule)CoreModule.Current).GetSignOn().SignIn(System.IntPtr.Zero, this.PortalUri.ToString());

			// Success is judged only by whether a token can be read afterwards, not by the return
			// value of the sign-in call.
			retVal.token = SignOnNativeService.GetToken(this.PortalUri.ToString());
			retVal.success = retVal.token.Length > 0;

			return retVal;
		}

		/// <summary>
		/// Programmatically attempts to signin to the currently active portal using the provided username
		/// and password. Call <see cref="ArcGISPortalManager.GetActivePortal()"/> to get the currently active portal.
		/// </summary>
		/// <param name="username">The user name</param>
		/// <param name="password">The password of the user</param>
		/// <returns>A SignInResult object containing the success or failure of the call and the Token that is created from the sign in.</returns>
		/// <remarks>
		/// The <see cref="SignInWithCredentials"/> method does not hide the security token 
		/// returned by ArcGIS Online. The token is returned in clear text and is not encrypted. Your
		/// add-in should call the appropriate methods on the account and/or client to ensure that its 
		/// users are well educated as to the proper care and feeding of their tokens.
		/// <para>
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </para>
		/// </remarks>
		public SignInResult SignInWithCredentials(string username, string password)
		{
			// Checked before the username test, so a wrong thread is reported ahead of a bad
			// argument.
			ArcGISPortalManager.EnsureValidThread();
			// An empty username raises ArgumentNullException as well; the password is passed on
			// unchecked.
			if (string.IsNullOrEmpty(username))
				throw new ArgumentNullException(nameof(username));

			EnsureValidPortalObject();
			SignInResult retVal = new SignInResult() { success = false, token = "" };

			((IInternalCoreModule)CoreModule.Current).GetSignOn().SignInWithCredentials(PortalUri.ToString(), username, password);

			// As in SignIn, success means a non-empty token was obtained after the attempt.
			retVal.token = SignOnNativeService.GetToken(PortalUri.ToString());
			retVal.success = retVal.token.Length > 0;

			return retVal;
		}

		/// <summary>
		/// Programmatically attempts to log out of this portal.
		/// </summary>
		/// <returns>Returns True if signing out was successful. Otherwise returns False.</returns>
		/// <remarks>
		/// If you were not signed-in to this portal, then no action is taken and it still returns True.
		/// 
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </remarks>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public bool SignOut()
		{
			ArcGISPortalManager.EnsureValidThread();
			EnsureValidPortalObject();
			// Already signed out counts as success and no native call is made.
			if (!IsSignedOn())
				return true;

			SignOnNativeService.SignOut(this.PortalUri.ToString());
			// Success is confirmed by checking the state again rather than trusting the sign-out
			// call.
			return !IsSignedOn();
		}

		/// <summary>
		/// Returns True if this portal is currently active. Returns False otherwise.
		/// ArcGIS Pro may hold signed-in credentials for more than one portal, but there can only be
		/// one portal active at any given time. You can see which portal is currently active by looking
		/// at the sign-in tooltip at the top right corner of the program's main window.
		///
		/// Any method invoked on a stale ArcGISPortal object will return false.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public bool IsActivePortal()
		{
			// Unlike the other members, there is no thread check here.
			EnsureValidPortalObject();
			ArcGISPortal activePortal = ArcGISPortalManager.Current.GetActivePortal();
			// Reference equality works because the manager keeps one ArcGISPortal object per URL
			// and GetActivePortal returns that shared object.
			return this == activePortal;
		}

		/// <summary>
		/// Ensures that the object is a valid portal connection object.
		/// Otherwise it throws <see cref="PortalConnectionDoesNotExistsException"/> exception.
		/// </summary>
		/// <exception cref="PortalConnectionDoesNotExistsException">Thrown if the object is stale</exception>
		public void EnsureValid()
		{
			// Public wrapper so callers can test for staleness without calling another member.
			EnsureValidPortalObject();
		}

		/// <summary>
		/// Indicates whether the connection to the portal is available.
		/// </summary>
		/// <returns>True if the portal is available and can be connected, otherwise false
		/// </returns>
		public bool IsPortalAvailable()
		{
			EnsureValidPortalObject();
			try
			{
				// Any failure in the availability check is reported as unavailable.
				return SignOnNativeService.IsPortalAvailable(this.PortalUri.ToString());
			}
			catch
			{
				return false;
			}
		}
	}

	/// <summary>
	/// The ArcGIS Portal Manager object is an instance of application level object. This object is the entry point
	/// to manage ArcGIS Portal connections in the ArcGIS Pro application.
	/// </summary>
	public class ArcGISPortalManager
	{
		private PortalManager _portalManager;

		/// <summary>
		/// Lazily created on first access without a lock, so the first access is expected to happen
		/// from one thread.
		/// </summary>
		private static ArcGISPortalManager _singleton_instance;
		/// <summary>
		/// Gets the ArcGIS Portal object for the current app domain.
		/// </summary>
		public static ArcGISPortalManager Current
		{
			get
			{
				if (_singleton_instance == null)
				{
					_singleton_instance = new ArcGISPortalManager();
				}

				return _singleton_instance;
			}
		}

		/// <summary>
		/// Guards the dictionary; every read and change in this class takes it.
		/// </summary>
		object _portalsLock = new object();
		/// <summary>
		/// Maintains a per session state of our ArcGISPortal objects
		/// </summary>
		private Dictionary<string, ArcGISPortal> _portalObjDictionary = new Dictionary<string, ArcGISPortal>(new UriComparer());

		internal ArcGISPortalManager()
		{
			_portalManager = CoreModule.Current.GetPortalManager();
			// With no portal manager the list is null and the dictionary starts empty.
			var portalsList = _portalManager?.PortalManagerService.GetPortalList();
			if (portalsList != null)
			{
				lock (_portalsLock)
				{
					foreach (var portalUrl in portalsList)
					{
						// Skips URLs the comparer treats as duplicates, so Add cannot throw on two
						// equivalent entries.
						if (!_portalObjDictionary.TryGetValue(portalUrl, out ArcGISPortal portalObj))
							_portalObjDictionary.Add(portalUrl, new ArcGISPortal(new Uri(portalUrl)));
					}
				}
			}

			//Subscribe to Portal events asynchronously
			ActivePortalChangeEvent.Subscribe(OnInternalActivePortalChangeEvent, false);
			// Subscribed with false, the same as the active portal handler above, so these
			// handlers run off the publishing thread, as the handler comments note.
			PortalConnectionAddEvent.Subscribe(OnInternalPortalConnectionAdded, false);
			PortalConnectionRemoveEvent.Subscribe(OnInternalPortalConnectionRemoved, false);
			AGOLSignOnEvent.Subscribe(OnInternalPortalSignOnChangeEvent, false);
		}

		/// <summary>
		/// Returns a copy of the dictionary taken under the lock, so callers can read it without the lock.
		/// </summary>
		internal Dictionary<string, ArcGISPortal> GetOPortalObjectDictionary()
		{
			lock (_portalsLock)
			{
				return new Dictionary<string, ArcGISPortal>(_portalObjDictionary, _portalObjDictionary.Comparer);
			}
		}

		internal static void EnsureValidThread()
		{
			// Before framework initialization there is no GUI thread to protect, so any thread is
			// allowed.
			if (!ArcGIS.Desktop.Framework.FrameworkApplication.Initialized)
				return;
			if (QueuedTask.OnGUI)
				throw new ArcGIS.Core.CalledOnWrongThreadException();
		}

		#region Event Handlers

		private void OnInternalActivePortalChangeEvent(EventArgs eventArgs)
		{
			// Events for URLs not in the dictionary are dropped without a public event.
			var args = eventArgs as ActivePortalChangeEventArgs;
			//find correct portal object
			ArcGISPortal foundPortalObj;
			bool found;
			lock (_portalsLock)
			{
				found = _portalObjDictionary.TryGetValue(args.ActivePortalURL.ToString(), out foundPortalObj);
			}
			if (found)
			{
				ActivePortalChangedEvent.Publish(new ActivePortalChangedEventArgs(foundPortalObj));
			}
		}
		private void OnInternalPortalConnectionAdded(EventArgs eventArgs)
		{
			// The lock covers only the lookup and insert; the public event is published after the
			// lock is released.
			var args = eventArgs as PortalConnectionAddEventArgs;
			ArcGISPortal portalObjTemp;
			lock (_portalsLock)
			{
				// When the URL is already known the existing object is reused, so subscribers
				// always get the shared instance.
				if (!_portalObjDictionary.ContainsKey(args.PortalURL.ToString()))
				{
					var newPortal = new ArcGISPortal(args.PortalURL);
					_portalObjDictionary.Add(args.PortalURL.ToString(), newPortal);
					portalObjTemp = newPortal;
				}
				else
				{
					portalObjTemp = _portalObjDictionary.TryGetValue(args.PortalURL.ToString(), out ArcGISPortal foundPortalObj) ? foundPortalObj : null;
				}
			}
			ArcGISPortalAddedEvent.Publish(new ArcGISPortalAddedEventArgs(portalObjTemp));
		}
		private void OnInternalPortalConnectionRemoved(EventArgs eventArgs)
		{
			var args = eventArgs as PortalConnectionRemoveEventArgs;

			//Although ArcGISPortalManager verifies is the URL is in our Dictionary before allowing 
			//a removal, this code is run async and the URL may have been removed in a different
			//session. Here we safeguard against the exception and ignore it.
			lock (_portalsLock)
			{
				// Dictionary.Remove returns false for a missing key rather than throwing, which
				// makes the removal harmless when another path already removed it.
				_portalObjDictionary.Remove(args.PortalURL.ToString());
			}
			// Publishes the URI rather than an object, since the object is no longer registered.
			ArcGISPortalRemovedEvent.Publish(new ArcGISPortalRemovedEventArgs(args.PortalURL));
		}

		private void OnInternalPortalSignOnChangeEvent(EventArgs eventArgs)
		{
			var args = eventArgs as AGOLSignOnEventArgs;
			var portalUrl = args.PortalURL;

			// Sign-on changes for portals not in the dictionary are not forwarded.
			ArcGISPortal foundPortalObj;
			bool found;
			lock (_portalsLock)
			{
				found = _portalObjDictionary.TryGetValue(portalUrl, out foundPortalObj);
			}
			if (found)
			{
				bool isSignedOn = args.IsSignedOn;
				PortalSignOnChangedEvent.Publish(new PortalSignOnChangedEventArgs(foundPortalObj, isSignedOn));
			}
		}

		#endregion Event Handlers

		Uri NormalizeUri(Uri portalUri)
		{
			var portalString = portalUri.ToString();
			//Remove all trailing slashes if present
			portalString = portalString.TrimEnd('/');
			//Add a single trailing slash
			portalString += '/';
			try
			{
				portalUri = new Uri(portalString);
			}
			catch
			{
				// Any failure from the Uri constructor is reported as a plain ArgumentException.
				throw new ArgumentException(@"Invalid URL");
			}
			return portalUri;
		}

		/// <summary>
		/// Keeps the COM message and adds the COMException as the inner exception for callers of
		/// AddPortal and EditPortal.
		/// </summary>
		Exception TranslateException(System.Runtime.InteropServices.COMException ex)
		{
			return new ArgumentException(ex.Message, ex);
		}
		/// <summary>
		/// Retrieve the ArcGIS portal object that is the currently active portal.
		/// There may be multiple portals that the user has signed in to, but only one will be active
		/// at a time.
		/// </summary>
		/// <returns>An <see cref="ArcGISPortal">ArcGISPortal object</see></returns>
		/// <remarks>
		/// A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.
		/// </remarks>
		public ArcGISPortal GetActivePortal()
		{
			try
			{
				// Null or empty when there is no portal manager or no active portal, and both
				// cases return null.
				var url = this._portalManager?.PortalManagerService.GetActivePortal();
				if (string.IsNullOrEmpty(url))
					return null;
				// Goes through GetPortal so the shared instance is returned, which keeps the
				// reference comparison in IsActivePortal valid.
				return GetPortal(new Uri(url));
			}
			catch
			{
				// Any failure, including a URL the Uri constructor rejects, is returned as null.
				return null;
			}
		}
		/// <summary>
		/// Sets the currently active portal to a portal for which the sign-in has already been performed.
		/// The caller gives the ArcGISPortal object to identify the portal. If the portal is not already
		/// signed in then false is returned, as doing so would result in an unexpected modal dialog box.
		/// In this case you may perform a sign-in by calling <see cref="ArcGISPortal.SignInAsync" />.
		/// </summary>
		/// <param name="portalObj"></param>
		/// <returns>Returns true if the active portal was set. Otherwise, returns false.</returns>
		/// <remarks><para>Multiple ArcGIS portal accounts can be signed in at anyone time but only one will be
		/// active. This method lets you set the currently active portal. Normally, a user may do this by using the
		/// Sign button and portal menu.</para>
		/// <para>A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.</para>
		/// </remarks>
		public bool SetActivePortal(ArcGISPortal portalObj)
		{
			EnsureValidThread();
			// A stale object throws before the service is asked to activate it.
			portalObj.EnsureValidPortalObject();
			return _portalManager.PortalManagerService.SetActivePortal(portalObj.PortalUri.ToString());
		}

		/// <summary>
		/// Retrieves all available portal connections
		/// </summary>
		/// <remarks>
		/// A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.
		/// </remarks>
		/// <returns></returns>
		public IEnumerable<ArcGISPortal> GetPortals()
		{
			// Returns a snapshot copy, taken under the lock, so later adds and removes do not change
			// a list the caller is iterating.
			lock (_portalsLock)
			{
				return new List<ArcGISPortal>(_portalObjDictionary.Values);
			}
		}
		/// <summary>
		/// Get the <see cref="ArcGISPortal"/> object associated with a given URI.
		/// The portal must have been implicitly added by way of sign-in to the feature
		/// or style service, or explicitly added by using the <see cref="AddPortal"/> method.
		/// </summary>
		/// <param name="portalUri">The portal URI</param>
		/// <returns>An ArcGISPortal object or null if the portal is not registered in ArcGIS Pro</returns>
		/// <remarks>
		/// A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.
		/// </remarks>
		public ArcGISPortal GetPortal(Uri portalUri)
		{
			//Normalize to make sure equivalent versions of the URI identify the same portal
			portalUri = NormalizeUri(portalUri);

			lock (_portalsLock)
			{
				// First checks the existing objects, using the same loose host, path
				// and query match as EnsureValidPortalObject.
				foreach (var foundPortalObjKeyVal in _portalObjDictionary)
				{
					if (System.Uri.Compare(portalUri, foundPortalObjKeyVal.Value.PortalUri,
							UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped,
							StringComparison.OrdinalIgnoreCase) == 0)
						return foundPortalObjKeyVal.Value;
				}

				// Falls back to the engine's list so a portal added by sign-in but not yet seen
				// through an event still gets an object.
				foreach (var url in _portalManager.PortalManagerService.GetPortalList())
				{
					var fullKeyAsUri = new Uri(url);
					// The ContainsKey test stops a second object being added for a URL that is
					// already registered.
					if (System.Uri.Compare(portalUri, fullKeyAsUri,
							UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped,
							StringComparison.OrdinalIgnoreCase) == 0 && (!_portalObjDictionary.ContainsKey(fullKeyAsUri.ToString())))
					{
						var signOnPortalObj = new ArcGISPortal(fullKeyAsUri);
						//Found it! Add it now and return it
						_portalObjDictionary.Add(fullKeyAsUri.ToString(), signOnPortalObj);
						return signOnPortalObj;
					}
				}
			}
			// Null means the URL is unknown to both this manager and the engine.
			return null;
		}

		/// <summary>
		/// Add a portal to the list of sign-in configured portals.
		/// </summary>
		/// <param name="portalUri">URI of the portal to be added</param>
		/// <returns>True if the URI was added. False if the URI could not be added.</returns>
		/// <remarks>It is not necessary to explicitly add a portal in order to connect.
		/// The portal is added as a side effect of a call to <see cref="ArcGISPortal.SignIn"/>.
		/// Adding the portal by way of <see cref="AddPortal"/> makes the portal available to the
		/// <see cref="GetPortal"/> method, and makes it available to display in the Portal
		/// Manager, yet does not cause the Portal Manager to be visible and does not cause the
		/// org or user to be signed in. Portals can also be added through the UI.
		///	<para>The added portal is not made the active portal automatically.
		///	<para>Calling <see cref="AddPortal"/> on an existing portal is a no-operation.
		/// Uri(http://placename.com) is considered the same as the Uri(http://placename.com/)
		/// A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.
		///</remarks>
		/// <exception cref="ArgumentException">Thrown when the portal URL is invalid.</exception>
		public ArcGISPortal AddPortal(Uri portalUri)
		{
			EnsureValidThread();
			// The engine's URL formatting runs first; the result decides both validity and the
			// dictionary key used below.
			var validUrlTuple = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetFormattedUrl(portalUri.ToString());
			if (!validUrlTuple.Item1)
				throw new ArgumentException(@"Invalid URL");
			var formattedValidUrl = validUrlTuple.Item2;
			portalUri = new Uri(formattedValidUrl);
			try
			{
				// A false return from the engine gives null, not an exception, despite the bool
				// wording of the summary.
				if (!_portalManager.PortalManagerService.Add(formattedValidUrl))
					return null;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw TranslateException(ex);
			}
			//We relied on the engine to make our portal object, so now just look it up since it is guaranteed to
			//have been created.
			lock (_portalsLock)
			{
				// The added event may already have created the object, so it is looked up before a
				// new one is made, keeping one object per URL.
				if (_portalObjDictionary.TryGetValue(portalUri.ToString(), out ArcGISPortal foundPortalObj))
				{
					return foundPortalObj;
				}
				else
				{
					var portal = new ArcGISPortal(portalUri);
					_portalObjDictionary.Add(portalUri.ToString(), portal);
					return portal;
				}
			}
		}
		/// <summary>
		/// Remove an existing portal from the list of available portals in the PortalManager. This method
		/// can only remove portals that the user has added by way of <see cref="AddPortal"/>, by a previous
		/// sign-in, or by using the UI. Portals that are embedded in ArcGIS Pro are considered "non-deletable"
		/// and therefore cannot be deleted.
		/// </summary>
		/// <param name="portalUri"></param>
		/// <returns>True if the portal was deleted.</returns>
		/// <remarks>
		/// A method invoked on a stale ArcGISPortal object may throw a PortalConnectionDoesNotExistsException exception.
		/// </remarks>
		public bool RemovePortal(Uri portalUri)
		{
			// Normalized so the trailing slash matches the key that was stored.
			portalUri = NormalizeUri(portalUri);
			// The dictionary entry is dropped only when the engine confirms removal; the removed
			// event also drops it later.
			var retVal = _portalManager.PortalManagerService.Remove(portalUri.ToString());
			if (retVal)
			{
				lock (_portalsLock)
				{
					_portalObjDictionary.Remove(portalUri.ToString());
				}
			}
			return retVal;
		}
		/// <summary>
		/// Replaces an existing portal connection with a new portal connection. The new portal must not already
		/// be in our list of existing portal connections.
		/// </summary>
		/// <param name="existingPortalObj">An existing portal object</param>
		/// <param name="newPortalUri">The new portal uri</param>
		/// <returns>The new <see cref="ArcGISPortal"/> object.</returns>
		/// <exception cref="ArgumentException">Thrown when the portal URL is invalid</exception>
		public ArcGISPortal EditPortal(ArcGISPortal existingPortalObj, Uri newPortalUri)
		{
			// Same thread rule and URL formatting as AddPortal, so both store keys in one format.
			EnsureValidThread();
			var validUrlTuple = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetFormattedUrl(newPortalUri.ToString());
			if (!validUrlTuple.Item1)
				throw new ArgumentException(@"Invalid URL");
			var formattedValidUrl = validUrlTuple.Item2;
			newPortalUri = new Uri(formattedValidUrl);

			// Editing to an equivalent URL is a no-op and returns the same object with no engine
			// call.
			if (new UriComparer().Equals(existingPortalObj.PortalUri.ToString(), formattedValidUrl))
			{
				//Nothing to do, just return the existing portal
				return existingPortalObj;
			}

			try
			{
				if (!_portalManager.PortalManagerService.Edit(existingPortalObj.PortalUri.ToString(), formattedValidUrl))
					return null;
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw TranslateException(ex);
			}

			//Editing must invalidate existingPortalObj and create a new portal object with the data at newPortalUri.
			//The caller may have been relying on the existing portal object but because it now is pointing to a URL that does not exist,
			//the caller will catch an exception and properly respond by re-populating GUI, etc. We don't want to actually edit in this
			//case since the caller is relying on the concept that portal objects are immutable.
			//We relied on the engine to make our portal object, so now just look it up since it is guaranteed to
			//have been created.
			lock (_portalsLock)
			{
				//The engine should have added the new portal URI for us so we need to remove the old
				//URL and match to the new one
				if (_portalObjDictionary.TryGetValue(existingPortalObj.PortalUri.ToString(), out var existingPortal))
				{
					// The engine's list is searched for the entry that matches the edited URL, so
					// the object takes on the engine's exact spelling.
					var portalUrl = _portalManager.PortalManagerService.GetPortalList();
					foreach (var url in portalUrl)
					{
						var fullKeyAsUri = new Uri(url);
						if (System.Uri.Compare(fullKeyAsUri, newPortalUri,
								UriComponents.Host | UriComponents.Path | UriComponents.Query, UriFormat.SafeUnescaped,
								StringComparison.OrdinalIgnoreCase) == 0)
						{
							// The old key is removed before the add so the same object is not
							// stored under two URLs.
							_portalObjDictionary.Remove(existingPortalObj.PortalUri.ToString());
							// The existing object is repointed rather than replaced, so references
							// the caller holds now follow the new URL.
							existingPortal.PortalUri = fullKeyAsUri;
							_portalObjDictionary.Add(formattedValidUrl, existingPortal);
							return existingPortal;
						}
					}
				}
			}
			//This shouldn't occur since we asked Pro to edit the URL!
			return null;
		}
	}
}
