/*
 * Exposes portal-connection tasks to the assistant: adding, removing, editing, refreshing,
 * listing, activating and signing in to portals. Each function finds a connection by URL through
 * ArcGISPortalManager.Current and reports the outcome as AIFunctionResult or AIFunctionError text.
 * The list functions walk the URL array in order and build one report, numbering the entries only
 * when more than one URL is given. Add, edit and set-active run on QueuedTask.Run and are awaited,
 * so their exceptions reach the catch blocks here. GetAIAPortalInformationFromArcGISPortal builds
 * the portal description used by both the listing and the active-portal functions.
 */
using System;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core;

[Description("Provides functionalities for interacting with the portal manager.")]
internal class PortalManagementAssistantExtension : AIAssistantExtension
{
    /// <summary>
    /// Each URL is handled on its own. An existing connection is reported and left unchanged, and a
    /// failed add does not stop later URLs. The result is never an AIFunctionError; the outcome for
    /// each URL is only in the text.
    /// </summary>
    [AIAssistantFunction, Description("Adds a list of portals to the list of portal connections.")]
    public static async Task<AIFunctionResult> AddPortalConnections([Description("The list of the portal URLs to add.")] string[] portalURLs)
    {
        // Check multiple portals
        bool multiplePortals = portalURLs.Count() > 1;
        // With a single URL the report has no header and no numbering. With two URLs it reads "Add
        // portals:\n1. ...\n2. ...".
        string portalInfos = string.Empty;
        if (multiplePortals) { portalInfos = "Add portals:\n"; }

        int index = 1;
        foreach (string portalURL in portalURLs)
        {
            // The number is written before the URL is checked, so every URL gets an entry
            // whichever branch it takes.
            if (multiplePortals) { portalInfos += index.ToString() + ". "; }

            // The Uri is built outside the try block. A string that Uri rejects ends the whole
            // call with that exception instead of adding a line for that URL.
            Uri portalUri = new(portalURL);
            // A URL that already resolves to a connection is only reported. It is never added a
            // second time.
            ArcGISPortal? portal = ArcGISPortalManager.Current.GetPortal(portalUri);
            if (portal != null)
            {
                // Portal already exists
                portalInfos += string.Format(PortalManagementAssistantRes.PortalExistedInfoFormat, portalURL) + Environment.NewLine;
            }
            else
            {
                // The try wraps the await, so an exception thrown by AddPortal inside the queued
                // lambda is rethrown here. It is caught, and the loop goes on to the next URL.
                try
                {
                    // Add a new portal
                    await QueuedTask.Run(() =>
                    {
                        portal = ArcGISPortalManager.Current.AddPortal(portalUri);
                        // The success text is appended inside the lambda after AddPortal returns,
                        // so it appears only when AddPortal did not throw. The await finishes this
                        // append before the next iteration writes to portalInfos.
                        portalInfos += string.Format(PortalManagementAssistantRes.AddPortalSuccessInfoFormat, portalURL) + Environment.NewLine;
                    });
                }
                catch (Exception ex)
                {
                    // The exception message is put into the report, so the caller sees why this
                    // URL failed while earlier and later URLs are still processed.
                    portalInfos += string.Format(PortalManagementAssistantRes.AddPortalErrorInfoFormat, portalURL, ex.Message) + Environment.NewLine;
                }
            }
            // The index goes up once per URL, so each number matches the URL's position in the
            // input array.
            index++;
        }
        return new AIFunctionResult(portalInfos);
    }

    [AIAssistantFunction(AutoInvoke = false), Description("Removes a list of portals from the list of portal connections.")]
    public AIFunctionResult RemovePortalConnections([Description("The list of the portal URLs to remove.")] string[] portalURLs)
    {
        // Check multiple portals
        bool multiplePortals = portalURLs.Count() > 1;
        string portalInfos = string.Empty;
        if (multiplePortals) { portalInfos = "Remove portals:\n"; }

        int index = 1;
        // Removal follows the same per-URL pattern as adding: a missing connection, a success, a
        // refusal and an exception each give one line of text, and none of them stops the loop.
        foreach (string portalURL in portalURLs)
        {
            if (multiplePortals) { portalInfos += index.ToString() + ". "; }

            Uri portalUri = new(portalURL);
            ArcGISPortal? portal = ArcGISPortalManager.Current.GetPortal(portalUri);
            if (portal == null)
            {
                portalInfos += string.Format(PortalManagementAssistantRes.PortalNotExistedInfoFormat, portalURL) + Environment.NewLine;
            }
            else
            {
                try
                {
                    // Remove portal
                    bool portalRemoved = false;
                    // RemovePortal is called directly on the calling thread, not through
                    // QueuedTask. A false return gives the "unremovable" message, which is kept
                    // apart from the exception path below.
                    portalRemoved = ArcGISPortalManager.Current.RemovePortal(portalUri);
                    portalInfos += (portalRemoved == true ?
                        string.Format(PortalManagementAssistantRes.RemovePortalSuccessInfoFormat, portalURL) :
                        string.Format(PortalManagementAssistantRes.PortalUnRemovableFormat, portalURL)) + Environment.NewLine;
                }
                catch(Exception ex)
                {
                    // Handle exception
                    portalInfos += string.Format(PortalManagementAssistantRes.RemovePortalErrorInfoFormat, portalURL, ex.Message) + Environment.NewLine;
                }
            }
            index++;
        }
        return new AIFunctionResult(portalInfos);
    }

    [AIAssistantFunction(AutoInvoke = false), Description("Updates the URL of an existing portal connection.")]
    public static async Task<AIFunctionResult> EditPortalConnection([Description("The URL of the existing portal connection.")] string existingPortalURL,
        [Description("The updated URL of the portal.")] string updatedPortalURL)
    {
        // A missing connection returns an error before any edit is queued, so EditPortal is only
        // given a portal that GetPortal found.
        ArcGISPortal? existingPortal = ArcGISPortalManager.Current.GetPortal(new Uri(existingPortalURL));
        if (existingPortal == null) { return new AIFunctionError(string.Format(PortalManagementAssistantRes.EditPortalNotExistFormat, existingPortalURL)); }

        try
        {
            // Only ArgumentException and CalledOnWrongThreadException are turned into errors. Any
            // other exception from EditPortal leaves this method.
            await QueuedTask.Run(() =>
            {
                // Edit portal
                ArcGISPortalManager.Current.EditPortal(existingPortal, new Uri(updatedPortalURL));
            });
        }
        catch (ArgumentException)
        {
            // Handle exception
            return new AIFunctionError(PortalManagementAssistantRes.EditPortalFailedInfo);
        }
        catch (ArcGIS.Core.CalledOnWrongThreadException ex)
        {
            // The thread exception's own message is passed on, with an empty string used if
            // Message is null.
            return new AIFunctionError(ex.Message ?? "");
        }
        
        return new AIFunctionResult(string.Format(PortalManagementAssistantRes.EditPortalSuccessInfoFormat, existingPortalURL, updatedPortalURL));
    }

    [AIAssistantFunction, Description("Updates the status and availability of a portal connection.")]
    public AIFunctionResult RefreshPortalConnections([Description("The list of the portal URLs to refresh.")] string[] portalURLs)
    {
        // Check multiple portals
        bool multiplePortals = portalURLs.Count() > 1;
        string portalInfos = string.Empty;
        if (multiplePortals) { portalInfos = "Refresh portals:\n"; }

        // Refresh portal connections
        int index = 1;
        foreach (string portalURL in portalURLs)
        {
            if (multiplePortals) { portalInfos += index.ToString() + ". "; }
            // Existence is checked with a Uri, but the refresh below is given the raw URL string
            // through CoreModule's portal manager.
            if (ArcGISPortalManager.Current.GetPortal(new Uri(portalURL)) == null)
            {
                // Portal does not exist
                portalInfos += string.Format(PortalManagementAssistantRes.PortalNotExistedInfoFormat, portalURL) + Environment.NewLine;
            }
            else
            {
                // Refresh portal connection
                CoreModule.Current.GetPortalManager().RefreshPortalInfo(portalURL);
                // This success line is a fixed English string and does not come from the resource
                // table like the other messages.
                portalInfos += string.Format("The portal connection {0} has been refreshed.", portalURL) + Environment.NewLine;
            }
            index++;
        }
        return new AIFunctionResult(portalInfos);
    }

    [AIAssistantFunction(NoCacheResult = true), Description("Gets the currently active portal.")]
    public static async Task<AIFunctionResult> GetActivePortalConnection()
    {
        // A null active portal becomes an error, so GetAIAPortalInformationFromArcGISPortal is
        // only called with a real portal.
        ArcGISPortal? activePortal = ArcGISPortalManager.Current.GetActivePortal();
        if (activePortal == null) { return new AIFunctionError(PortalManagementAssistantRes.FailedToGetActivePortal); }

        return new AIFunctionResult((await GetAIAPortalInformationFromArcGISPortal(activePortal)).ToString());
    }

    [AIAssistantFunction, Description("Sets a portal as active for sharing or accessing content.")]
    public static async Task<AIFunctionResult> SetAsActivePortalConnection([Description("The URL of the portal to set as active,")] string portalURL)
    {
        // Check if the portal with the specified URL exists
        ArcGISPortal? portal = ArcGISPortalManager.Current.GetPortal(new Uri(portalURL));
        // SetActivePortal is reached only for a URL that resolves to a connection. The catch below
        // still handles a connection that is gone by the time the queued call runs.
        if (portal == null) { return new AIFunctionError(string.Format(PortalManagementAssistantRes.PortalNotExistedInfoFormat, portalURL)); }

        // Set portal as active
        try
        {
            await QueuedTask.Run(() =>
            {
                ArcGISPortalManager.Current.SetActivePortal(portal);
            });
        }
        catch(PortalConnectionDoesNotExistsException)
        {
            return new AIFunctionError(PortalManagementAssistantRes.PortalConnectionNotExist);
        }
        catch (ArcGIS.Core.CalledOnWrongThreadException ex)
        {
            return new AIFunctionError(ex.Message ?? "");
        }
        
        return new AIFunctionResult(string.Format(PortalManagementAssistantRes.SetActivePortalSuccessFormat, portalURL));
    }

    [AIAssistantFunction, Description("Provides a list of portal connections.")]
    public static async Task<AIFunctionResult> ListPortalConnections()
    {
        System.Collections.Generic.IEnumerable<ArcGISPortal> portalList = ArcGISPortalManager.Current.GetPortals();
        // A null list returns an error. An empty list gets past this check, builds only the
        // header, and is turned into an error by the Count test at the end.
        if (portalList == null) { return new AIFunctionError(PortalManagementAssistantRes.FailedGetPortalList); }

        // List portals
        string portalInfos = "Available portals:\n";

        int index = 1;
        // Each portal is described one after another, and every description awaits its own
        // QueuedTask call, so a long list means that many queued round trips.
        foreach (ArcGISPortal portal in portalList)
        {
            // Get portal information
            AIAPortalInformation portalInformation = await GetAIAPortalInformationFromArcGISPortal(portal);

            // Add portal information to portal information list
            portalInfos += index.ToString() + ". " + portalInformation.ToString() + Environment.NewLine;
            index++;
        }

        // Return success or failed
        return portalList.Count() > 0 ? new AIFunctionResult(portalInfos) : new AIFunctionError(PortalManagementAssistantRes.FailedGetPortalList);
    }

    [AIAssistantFunction, Description("Launches the sign in dialog for a portal connection.")]
    public static async Task<AIFunctionResult> SignInToPortalConnection([Description("The URL of the portal to sign in to.")] string portalURL)
    {
        // Unlike the other functions, sign-in adds the connection first when it is missing. It
        // only returns an error if that add throws.
        Uri portalUri = new(portalURL);
        ArcGISPortal? portal = ArcGISPortalManager.Current.GetPortal(portalUri);

        // Portal must exist
        if (portal == null)
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    portal = ArcGISPortalManager.Current.AddPortal(portalUri);
                });
            }
            catch (Exception ex)
            {
                return new AIFunctionError(string.Format(PortalManagementAssistantRes.AutoAddPortalErrorInfoFormat, portalURL, ex.Message));

            }
        }

        // Get the application handle, otherwise the sign-in dialog will not be modal
        IntPtr appHandle = IntPtr.Zero;
        // The handle is read through the WPF dispatcher because ProApp.GetApplicationHandle is
        // called from the UI thread here. The await makes sure appHandle is set before SignIn uses
        // it.
        await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
        {
            appHandle = ArcGIS.Desktop.Core.ProApp.GetApplicationHandle();
        });

        // Launch sign dialog
        string lastExceptionMessage = string.Empty;
        // GetSignOn is reached through the IInternalCoreModule cast of CoreModule.Current. A null
        // result ends the call before any sign-in state is checked.
        SignOn? signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
        if (signOn == null) { return new AIFunctionError(PortalManagementAssistantRes.FailedToGetSignInDlg); }

        if (!signOn.GetIsSignedIn(portalURL, true))
        {
            // When SignIn returns an empty string, the state is read again below: signed in maps
            // to the success text, and anything else is reported as cancelled.
            lastExceptionMessage = signOn.SignIn(appHandle, portalURL);
        }
        else
        {
            // The already-signed-in message is not empty, so it skips the re-check below and is
            // returned as it is.
            lastExceptionMessage = String.Format(PortalManagementAssistantRes.PortalAlreadySignedInFormat, portalURL);
        }

        // Return sign-in result
        if (lastExceptionMessage == "")
            lastExceptionMessage = signOn.GetIsSignedIn(portalURL, true) ?
                PortalManagementAssistantRes.PortalSignInSucceeded : PortalManagementAssistantRes.PortalSignInCancelled;
        return new AIFunctionResult(lastExceptionMessage);
    }

    /// <summary>
    /// The sign-in state is read through QueuedTask.Run. Availability, the active flag and the URI
    /// are read afterwards on whatever thread resumes the await.
    /// </summary>
    internal static async Task<AIAPortalInformation> GetAIAPortalInformationFromArcGISPortal(ArcGISPortal portal)
    {
        bool isSignInName = await QueuedTask.Run(() => portal.IsSignedOn());
        return new AIAPortalInformation(portal.PortalUri.ToString(), isSignInName, portal.IsPortalAvailable(), portal.IsActivePortal());
    }
}
