using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using static ArcGIS.Core.Internal.Interop;
using System;

namespace ArcGIS.Core.SystemCore
{
  /// <summary>
  /// A singleton for signing in to portals from standalone host programs; every public method
  /// except GetFormattedPortalUri refuses to run inside ArcGIS Pro.
  /// </summary>
  public class ArcGISSignOn : IArcGISSignOn
  {
    private static readonly ArcGISSignOn _instance;
    private static readonly string ElraVo;

    static ArcGISSignOn()
    {
      _instance = new ArcGISSignOn();

      ElraVo = "ElraVo";
    }

    private ArcGISSignOn()
    {
    }

    public static IArcGISSignOn Instance
    {
      get
      {
        return _instance;
      }
    }

    public void SignOut(Uri portalUri)
    {
      ThrowIfProIsRunning();

      var formattedUri = this.GetFormattedPortalUri(portalUri);
      if (!formattedUri.Item1)
      {
        throw new ArgumentException("Invalid portal uri");
      }

      try
      {
        // Sign-out is skipped when not signed on; IsSignedOn also registers the portal and repeats
        // the process check.
        if (IsSignedOn(portalUri))
        {
          AGOSignOnIOP.SignOut(formattedUri.Item2.ToString());        
        }

      }
      catch (COMException ex)
      {
        throw SystemCoreExceptionTranslator.TranslateException(ex);
      }
      
    }

    public bool IsSignedOn(Uri portalUri)
    {
      ThrowIfProIsRunning();

      var formattedUri = this.GetFormattedPortalUri(portalUri);
      if(!formattedUri.Item1)
      {
        throw new ArgumentException("Invalid portal uri");
      }

      bool result = false;
      try
      {
        // The portal is registered before the query, so asking about an unknown portal registers
        // it.
        AGOSignOnIOP.EnsurePortalAdded(formattedUri.Item2.ToString());

        result = AGOSignOnIOP.IsSignedOn(formattedUri.Item2.ToString());
       
      }
      catch (COMException ex)
      {
        throw SystemCoreExceptionTranslator.TranslateException(ex);
      }
      return result;
    }

    public bool SignInWithCredentials(Uri portalUri, string user, string password, out string referer, out string token)
    {
      ThrowIfProIsRunning();

      var formattedUri = this.GetFormattedPortalUri(portalUri);
      if (!formattedUri.Item1)
      {
        throw new ArgumentException("Invalid portal uri");
      }

      bool result = false;
      try
      {
        // The out values are set before any call that can throw, as C# requires.
        referer = string.Empty;
        token = string.Empty;

        AGOSignOnIOP.EnsurePortalAdded(formattedUri.Item2.ToString());

        // Null user or password is sent as an empty string.
        result = AGOSignOnIOP.SignInWithCredentials(formattedUri.Item2.ToString(), user ?? "", password ?? "", out referer, out token);

      }
      catch (COMException ex)
      {
        throw SystemCoreExceptionTranslator.TranslateException(ex);
      }
      return result;
    }

    public void SetSignonHandler(ISignOnHandler handler)
    {
      ThrowIfProIsRunning();

      try
      {
        AGOSignOnIOP.SetSignOnHandlerCallback(handler);
      }
      catch (COMException ex)
      {
        throw SystemCoreExceptionTranslator.TranslateException(ex);
      }

    }

    public Tuple<bool, Uri> GetFormattedPortalUri(Uri portalUri)
    {
      // A null Uri becomes an empty string, so it returns false with the original null.
      var uri = portalUri?.ToString() ?? "";

      if (string.IsNullOrEmpty(uri))
      {
        return Tuple.Create(false, portalUri);
      }

      uri = uri.ToLower();
      uri = uri.Trim();
			uri = ArcGISSignOn.TrimSlashes(uri);
			uri = ArcGISSignOn.RemoveHomeSuffix(uri);
			uri = ArcGISSignOn.FormatAGOUrl(uri);

			try
			{
				Uri parsedUri = new Uri(uri);
        return Tuple.Create(true, parsedUri);
			}
			catch
			{
 
			}

			// A parse failure returns false with the caller's Uri unchanged.
			return Tuple.Create(false, portalUri);
		}

    private void ThrowIfProIsRunning()
    {
      // The check compares the host file name without case, so "elravo.exe" also throws.
      if (string.Compare(System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName), ArcGISSignOn.ElraVo, true) == 0)
        throw new InvalidOperationException("This method is for use in CoreHost applications only");
    }

		private static string RemoveHomeSuffix(string url)
		{
			// remove any occurrence of ".com/home/" (or ".com/home") and take off the end as it should be:
			Uri uriResult;
			try
			{
				uriResult = new Uri(url);
			}
			catch
			{
				return url;
			}

			if (uriResult.Segments == null || uriResult.Segments.Length != 3)
				// if we've got two segments it cannot be "home" twiddledwith.
				return url;

			if (!uriResult.Segments[2].Equals("home", StringComparison.InvariantCultureIgnoreCase) &&
					!uriResult.Segments[2].Equals("home/", StringComparison.InvariantCultureIgnoreCase))
				return uriResult.ToString();

			// remove both trailing slashes and "home" second trailing segment.
			string result;
			try
			{
				result = uriResult.GetComponents(UriComponents.SchemeAndServer, UriFormat.SafeUnescaped);
			}
			catch
			{
				return url; // SafeUnescaped does a Len(of url)*3 memcpy which could AV
			}

			result += uriResult.Segments[0] + uriResult.Segments[1];
			return result;
		}

		private static string FormatAGOUrl(string url)
		{
			if (url.StartsWith(@"https://arcgis.com", StringComparison.OrdinalIgnoreCase) ||
					url.StartsWith(@"http://arcgis.com", StringComparison.OrdinalIgnoreCase))
				return @"https://www.arcgis.com/";

			return url;
		}

    // bit busy - trims extra slashes out of the path (e.g. from three to two) unless its the "http(s)://" then we make it have two always. Finally adds a trailing "/".
		private static string TrimSlashes(string url)
		{
			string protocol = "";

			if (url.StartsWith(@"http:/", StringComparison.OrdinalIgnoreCase))
				protocol = @"http:/";
			else if (url.StartsWith(@"https:/", StringComparison.OrdinalIgnoreCase))
				protocol = @"https:/";
			else
				return "";

			// shed the protocol...will always add it back at the end.
			url = url.Substring(protocol.Length);

			// coerce the url to have something in front of "http(s"
			if (!url.StartsWith(@"/"))
				url = @"/" + url;

			// search:
			char[] urlChars = url.ToArray();

			int leftOver = 0;	// points to where the last differing character is. If two consecutive chars are the same, this index will be the first char.
			for (int i = 1; i < urlChars.Length; i++)
			{
				if (i == (leftOver + 1))
				{
					// handle first char case.
					if (urlChars[leftOver] == '/' && urlChars[i] == '/')
					{
						// special case: we just do this so that http:/// becomes http:// instead of http:/
						continue;
					}
					else
					{
						leftOver++;
						continue;
					}
				}

				if (urlChars[leftOver] == '/' && urlChars[i] == '/')
				{
					continue;	// continue because leftOver will stand the same and i gets incremented.
				}
				else
				{
					leftOver++;		// dont strip it except the char at the end of the loop.
					urlChars[leftOver] = urlChars[i];
				}
			}

			// The string always ends in exactly one slash, which the later steps expect.
			string result = protocol + new string(urlChars).Substring(0, leftOver+1);
			result = result.TrimEnd('/') + '/';
			return result;
		}
	}
}
