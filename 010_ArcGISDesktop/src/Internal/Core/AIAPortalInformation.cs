/*
 * Holds a fixed snapshot of one portal: its URL and whether the user is signed in, whether it is
 * available and whether it is active. All four values are set once through the constructor, and
 * ToString turns them into a localized line of text.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Core
{
	[Description("Provides information about an ArcGIS portal.")]
	public class AIAPortalInformation
	{
		[Description("The URL of the portal.")]
		public string URL { get; }

		[Description("Indicates whether the current user is signed in to the portal.")]
		public bool IsSignedIn { get; }

		[Description("Indicates whether the portal is available/connected to its end point.")]
		public bool IsAvailable { get; }

		[Description("Indicates whether the portal is the active portal.")]
		public bool IsActive { get; }

		public AIAPortalInformation(string url, bool isSignedIn, bool isAvailable, bool isActive)
		{
			URL = url;
			IsSignedIn = isSignedIn;
			IsAvailable = isAvailable;
			IsActive = isActive;
		}

        public override string ToString()
        {
            string yes = PortalManagementAssistantRes.Yes;
            string no = PortalManagementAssistantRes.No;

			// Each flag becomes the localized yes or no text, and the values fill the format's
			// placeholders in the order URL, signed in, available, active. The resource format
			// alone decides the layout.
			return string.Format(PortalManagementAssistantRes.PortalInformationFormat, URL, IsSignedIn ? yes : no, IsAvailable ? yes : no, IsActive ? yes : no);
		}
	}

}
