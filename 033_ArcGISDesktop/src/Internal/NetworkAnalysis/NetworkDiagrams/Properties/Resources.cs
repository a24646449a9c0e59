/*
 * Exposes localized strings for the network diagrams code through static read-only properties, and
 * each property passes its own name as the key to one shared lookup helper. The helper creates a
 * single ResourceManager over the executing assembly the first time it is needed. It reads the
 * string for the current thread's UI culture and applies any placeholder/value pairs. When the
 * running application's name is not "ArcGIS Pro", it then replaces that whole phrase with the
 * application's name. No string is cached, so every property read repeats the lookup and reflects
 * the culture and application name at that moment.
 */
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties
{

	/// <summary>
	/// Holds no instance state; every member is static, and the only shared state is the cached
	/// ResourceManager.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Stays null until ResourceManager is first read, then holds the one instance reused by
		/// every later lookup.
		/// </summary>
		private static ResourceManager resourceMan;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static ResourceManager ResourceManager
		{
			get
			{
				// The manager is built only on the first read; later reads return the same object,
				// so the base name and assembly are fixed once it exists.
				if (object.ReferenceEquals(resourceMan, null))
				{
					// The base name is the manifest resource name searched inside the executing
					// assembly, so it must match the embedded .resources name rather than this
					// class's namespace; if no such resources exist for any culture, GetString
					// throws MissingManifestResourceException.
					resourceMan = new ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Properties.Resources", Assembly.GetExecutingAssembly());
					
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Looks up key for the current UI culture, then rewrites the text using tokens read as
		/// pairs: each even index is the text to find and the next index is its replacement. For
		/// example, text "Deleting %1 of %2" with tokens "%1","3","%2","10" becomes "Deleting 3 of
		/// 10". Pairs are applied in order, so a later pair can match text inserted by an earlier
		/// one. An odd token count makes the last pair read past the array and throw
		/// IndexOutOfRangeException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens)
		{
			// The culture is read on every call, so a UI culture change on this thread affects the
			// next lookup; ResourceManager falls back to parent and neutral cultures when an entry
			// is absent for the exact culture.
			var culture = Thread.CurrentThread.CurrentUICulture;
			// GetString returns null for a key with no entry. With any tokens, the Replace loop
			// then throws NullReferenceException. With no tokens, null is returned, because any
			// regex failure on a null string is swallowed below.
			var s = ResourceManager.GetString(key, culture);
			// replace tokens of form 'value' with values provided
			for (int i = 0; i < tokens.Length; i += 2)
				s = s.Replace(tokens[i], tokens[i + 1]);
			// replace application name if needed
			if (FrameworkApplication.AppName != "ArcGIS Pro")
			{
				// This runs only when the host application name differs from "ArcGIS Pro". The \b
				// anchors need a non-word character or the text edge on both sides. So "ArcGIS
				// Pro" inside "ArcGIS Professional" is left alone, while "Open in ArcGIS Pro."
				// becomes "Open in Custom App." when AppName is "Custom App".
				try
				{
					// AppName is passed as a regex replacement pattern, so a '$' sequence in it is
					// read as a substitution rather than literal text.
					s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
				}
				catch
				{
					// ignore replacement failures
				}
			}
			// Returns the token-substituted text even when the name replacement failed, since the
			// empty catch leaves s unchanged.
			return s;
		}


	
		/// <summary>
		/// Every property from here to the end passes its own name, spelled exactly, as the key and
		/// passes no tokens, so only the culture lookup and the application-name step apply; a key
		/// with no matching resource entry yields null.
		/// </summary>
		public static string All_Maps
		{
			get
			{
				// The result is never stored, so a caller that keeps the returned string does not
				// see later culture or application-name changes.
				return GetResourceString("All_Maps");
			}
		}


		public static string ErrorTitle_AppendToDiagram
		{
			get
			{
				return GetResourceString("ErrorTitle_AppendToDiagram");
			}
		}


		public static string ApplyDiagramLayoutTitle
		{
			get
			{
				return GetResourceString("ApplyDiagramLayoutTitle");
			}
		}


		public static string ApplyLayoutTitle
		{
			get
			{
				return GetResourceString("ApplyLayoutTitle");
			}
		}


		public static string CancelApplyLayout
		{
			get
			{
				return GetResourceString("CancelApplyLayout");
			}
		}


		/// <summary>
		/// CancelDeleteDiagrams and Cancel_DeleteDiagrams below are separate keys, each read from
		/// its own resource entry.
		/// </summary>
		public static string CancelDeleteDiagrams
		{
			get
			{
				return GetResourceString("CancelDeleteDiagrams");
			}
		}


		public static string CancelingMessage
		{
			get
			{
				return GetResourceString("CancelingMessage");
			}
		}


		public static string CancelProcessOnDiagrams
		{
			get
			{
				return GetResourceString("CancelProcessOnDiagrams");
			}
		}


		public static string CancelSetEndJunction
		{
			get
			{
				return GetResourceString("CancelSetEndJunction");
			}
		}


		public static string CancelSetRootJunction
		{
			get
			{
				return GetResourceString("CancelSetRootJunction");
			}
		}


		public static string Cancel_DeleteDiagrams
		{
			get
			{
				return GetResourceString("Cancel_DeleteDiagrams");
			}
		}


		public static string Cancel_UpdateDiagrams
		{
			get
			{
				return GetResourceString("Cancel_UpdateDiagrams");
			}
		}


		public static string CopyDiagramSuffix
		{
			get
			{
				return GetResourceString("CopyDiagramSuffix");
			}
		}


		public static string DefaultDiagramName
		{
			get
			{
				return GetResourceString("DefaultDiagramName");
			}
		}


		public static string DescriptionTooltip
		{
			get
			{
				return GetResourceString("DescriptionTooltip");
			}
		}


		public static string DiagramLowercase
		{
			get
			{
				return GetResourceString("DiagramLowercase");
			}
		}


		public static string DiagramMapName
		{
			get
			{
				return GetResourceString("DiagramMapName");
			}
		}


		public static string ErrorSetEndJunction
		{
			get
			{
				return GetResourceString("ErrorSetEndJunction");
			}
		}


		public static string ErrorSetRootJunction
		{
			get
			{
				return GetResourceString("ErrorSetRootJunction");
			}
		}


		public static string ErrorTitle_DeleteDiagrams
		{
			get
			{
				return GetResourceString("ErrorTitle_DeleteDiagrams");
			}
		}


		public static string ErrorTitle_OpenDiagram
		{
			get
			{
				return GetResourceString("ErrorTitle_OpenDiagram");
			}
		}


		public static string ErrorTitle_UpdateDiagrams
		{
			get
			{
				return GetResourceString("ErrorTitle_UpdateDiagrams");
			}
		}


		public static string ErrorTitle_ExtendDiagram
		{
			get
			{
				return GetResourceString("ErrorTitle_ExtendDiagram");
			}
		}


		public static string MessageDiagramNotConsistent
		{
			get
			{
				return GetResourceString("MessageDiagramNotConsistent");
			}
		}


		public static string MessageNetworkNotValid
		{
			get
			{
				return GetResourceString("MessageNetworkNotValid");
			}
		}


		public static string MessageNoSpatialReference
		{
			get
			{
				return GetResourceString("MessageNoSpatialReference");
			}
		}


		public static string MessageUnrelatedSelection
		{
			get
			{
				return GetResourceString("MessageUnrelatedSelection");
			}
		}


		public static string NetworkDiagrams_Caption
		{
			get
			{
				return GetResourceString("NetworkDiagrams_Caption");
			}
		}


		public static string NewDiagramTitle
		{
			get
			{
				return GetResourceString("NewDiagramTitle");
			}
		}


		public static string NoValid_Maps
		{
			get
			{
				return GetResourceString("NoValid_Maps");
			}
		}


		public static string ErrorTitle_OverwriteDiagram
		{
			get
			{
				return GetResourceString("ErrorTitle_OverwriteDiagram");
			}
		}


		public static string OverwriteDynamicTitle
		{
			get
			{
				return GetResourceString("OverwriteDynamicTitle");
			}
		}


		/// <summary>
		/// The key keeps the property's spelling, so the resource entry must be named
		/// ProgessApplyLayout for the lookup to find it; the same holds for the other Progess
		/// properties.
		/// </summary>
		public static string ProgessApplyLayout
		{
			get
			{
				return GetResourceString("ProgessApplyLayout");
			}
		}


		public static string ProgessSettingEndJunction
		{
			get
			{
				return GetResourceString("ProgessSettingEndJunction");
			}
		}


		public static string ProgessSettingRootJunction
		{
			get
			{
				return GetResourceString("ProgessSettingRootJunction");
			}
		}


		public static string Progressor_DeleteDiagrams
		{
			get
			{
				return GetResourceString("Progressor_DeleteDiagrams");
			}
		}


		public static string Progressor_ExtendDiagram
		{
			get
			{
				return GetResourceString("Progressor_ExtendDiagram");
			}
		}


		public static string Progressor_FindDiagrams
		{
			get
			{
				return GetResourceString("Progressor_FindDiagrams");
			}
		}


		public static string Progressor_AppendToDiagram
		{
			get
			{
				return GetResourceString("Progressor_AppendToDiagram");
			}
		}


		public static string Progressor_GenerateNewDiagram
		{
			get
			{
				return GetResourceString("Progressor_GenerateNewDiagram");
			}
		}


		public static string Progressor_OverwriteDiagram
		{
			get
			{
				return GetResourceString("Progressor_OverwriteDiagram");
			}
		}


		public static string Progressor_GenerateOverwriteDynamic
		{
			get
			{
				return GetResourceString("Progressor_GenerateOverwriteDynamic");
			}
		}


		public static string Progressor_OpenDiagram
		{
			get
			{
				return GetResourceString("Progressor_OpenDiagram");
			}
		}


		public static string Progressor_PropagateDiagramToDiagram
		{
			get
			{
				return GetResourceString("Progressor_PropagateDiagramToDiagram");
			}
		}


		public static string Progressor_PropagateDiagramToNetwork
		{
			get
			{
				return GetResourceString("Progressor_PropagateDiagramToNetwork");
			}
		}


		public static string Progressor_PropagateNetworkToDiagram
		{
			get
			{
				return GetResourceString("Progressor_PropagateNetworkToDiagram");
			}
		}


		/// <summary>
		/// Progressor_UpdateDiagram and Progressor_UpdateDiagrams differ only by the final s and
		/// resolve to separate entries.
		/// </summary>
		public static string Progressor_UpdateDiagram
		{
			get
			{
				return GetResourceString("Progressor_UpdateDiagram");
			}
		}


		public static string Progressor_UpdateDiagrams
		{
			get
			{
				return GetResourceString("Progressor_UpdateDiagrams");
			}
		}


		public static string PropagateDiagramToDiagramTitle
		{
			get
			{
				return GetResourceString("PropagateDiagramToDiagramTitle");
			}
		}


		public static string PropagateDiagramToNetworkTitle
		{
			get
			{
				return GetResourceString("PropagateDiagramToNetworkTitle");
			}
		}


		public static string PropagateNetworkToDiagramTitle
		{
			get
			{
				return GetResourceString("PropagateNetworkToDiagramTitle");
			}
		}


		public static string SetEndJunctionTitle
		{
			get
			{
				return GetResourceString("SetEndJunctionTitle");
			}
		}


		public static string SetRootJunctionTitle
		{
			get
			{
				return GetResourceString("SetRootJunctionTitle");
			}
		}


		public static string TagsTooltip
		{
			get
			{
				return GetResourceString("TagsTooltip");
			}
		}


		/// <summary>
		/// ErrorTitle_UpdateDiagram is a separate key from ErrorTitle_UpdateDiagrams above, so each
		/// can carry different text.
		/// </summary>
		public static string ErrorTitle_UpdateDiagram
		{
			get
			{
				return GetResourceString("ErrorTitle_UpdateDiagram");
			}
		}


		public static string ErrorHeader_DeleteDiagrams
		{
			get
			{
				return GetResourceString("ErrorHeader_DeleteDiagrams");
			}
		}


		public static string ErrorHeader_UpdateDiagrams
		{
			get
			{
				return GetResourceString("ErrorHeader_UpdateDiagrams");
			}
		}


		public static string ErrorWarning_DeleteDiagrams
		{
			get
			{
				return GetResourceString("ErrorWarning_DeleteDiagrams");
			}
		}


		public static string ErrorWarning_UpdateDiagrams
		{
			get
			{
				return GetResourceString("ErrorWarning_UpdateDiagrams");
			}
		}


		public static string CancelBarriers
		{
			get
			{
				return GetResourceString("CancelBarriers");
			}
		}


		public static string CancelSetPivotJunction
		{
			get
			{
				return GetResourceString("CancelSetPivotJunction");
			}
		}


		public static string ErrorSetBarrier
		{
			get
			{
				return GetResourceString("ErrorSetBarrier");
			}
		}


		public static string ErrorSetPivotJunction
		{
			get
			{
				return GetResourceString("ErrorSetPivotJunction");
			}
		}


		public static string ProgessSettingBarriers
		{
			get
			{
				return GetResourceString("ProgessSettingBarriers");
			}
		}


		public static string ProgessSettingPivotJunction
		{
			get
			{
				return GetResourceString("ProgessSettingPivotJunction");
			}
		}


		public static string SetBarrierTitle
		{
			get
			{
				return GetResourceString("SetBarrierTitle");
			}
		}


		public static string SetPivotJunctionTitle
		{
			get
			{
				return GetResourceString("SetPivotJunctionTitle");
			}
		}


		public static string Cancel_AppendToDiagram
		{
			get
			{
				return GetResourceString("Cancel_AppendToDiagram");
			}
		}


		public static string Cancel_UpdateDiagram
		{
			get
			{
				return GetResourceString("Cancel_UpdateDiagram");
			}
		}


		/// <summary>
		/// ErrorHeader_AppendToDiagrams here and ErrorHeader_AppendToDiagram below are two keys
		/// that differ by a trailing s.
		/// </summary>
		public static string ErrorHeader_AppendToDiagrams
		{
			get
			{
				return GetResourceString("ErrorHeader_AppendToDiagrams");
			}
		}


		public static string ErrorHeader_UpdateDiagram
		{
			get
			{
				return GetResourceString("ErrorHeader_UpdateDiagram");
			}
		}


		public static string Cancel_OverwriteDiagram
		{
			get
			{
				return GetResourceString("Cancel_OverwriteDiagram");
			}
		}


		public static string ErrorHeader_AppendToDiagram
		{
			get
			{
				return GetResourceString("ErrorHeader_AppendToDiagram");
			}
		}


		public static string ErrorHeader_OverwriteDiagram
		{
			get
			{
				return GetResourceString("ErrorHeader_OverwriteDiagram");
			}
		}


		public static string WarningHeader_AppendToDiagram
		{
			get
			{
				return GetResourceString("WarningHeader_AppendToDiagram");
			}
		}


		public static string WarningHeader_OverwriteDiagram
		{
			get
			{
				return GetResourceString("WarningHeader_OverwriteDiagram");
			}
		}


		public static string Cancel_ExtendDiagram
		{
			get
			{
				return GetResourceString("Cancel_ExtendDiagram");
			}
		}


		public static string ErrorHeader_ExtendDiagram
		{
			get
			{
				return GetResourceString("ErrorHeader_ExtendDiagram");
			}
		}


		public static string WarningHeader_ExtendDiagram
		{
			get
			{
				return GetResourceString("WarningHeader_ExtendDiagram");
			}
		}


		public static string WarningHeader_UpdateDiagram
		{
			get
			{
				return GetResourceString("WarningHeader_UpdateDiagram");
			}
		}


		public static string ConsistencyCheck
		{
			get
			{
				return GetResourceString("ConsistencyCheck");
			}
		}


		public static string ConsistencyCheckCompleted
		{
			get
			{
				return GetResourceString("ConsistencyCheckCompleted");
			}
		}


		public static string ErrorTitle_ExportDiagramContent
		{
			get
			{
				return GetResourceString("ErrorTitle_ExportDiagramContent");
			}
		}


		public static string ErrorTitle_ChangeDiagramsOwner
		{
			get
			{
				return GetResourceString("ErrorTitle_ChangeDiagramsOwner");
			}
		}


		public static string CopyLayoutFromDiagramTitle
		{
			get
			{
				return GetResourceString("CopyLayoutFromDiagramTitle");
			}
		}


		public static string Progressor_CopyLayoutFromDiagram
		{
			get
			{
				return GetResourceString("Progressor_CopyLayoutFromDiagram");
			}
		}


		public static string RetrieveDiagramTemplates
		{
			get
			{
				return GetResourceString("RetrieveDiagramTemplates");
			}
		}


		public static string ErrorTitle_EditDiagramFlag
		{
			get
			{
				return GetResourceString("ErrorTitle_EditDiagramFlag");
			}
		}


		public static string ErrorTitle_FindRelatedDiagramLayer
		{
			get
			{
				return GetResourceString("ErrorTitle_FindRelatedDiagramLayer");
			}
		}


		public static string ErrorTitle_LocateDiagramFlag
		{
			get
			{
				return GetResourceString("ErrorTitle_LocateDiagramFlag");
			}
		}


		public static string ErrorTitle_QueryDiagramContext
		{
			get
			{
				return GetResourceString("ErrorTitle_QueryDiagramContext");
			}
		}


		public static string ErrorTitle_QueryDiagramInformation
		{
			get
			{
				return GetResourceString("ErrorTitle_QueryDiagramInformation");
			}
		}


		public static string ErrorTitle_QueryNetworkContext
		{
			get
			{
				return GetResourceString("ErrorTitle_QueryNetworkContext");
			}
		}


		public static string ErrorTitle_RemoveDiagramFlag
		{
			get
			{
				return GetResourceString("ErrorTitle_RemoveDiagramFlag");
			}
		}


		public static string ErrorTitle_RetrieveDiagramFlags
		{
			get
			{
				return GetResourceString("ErrorTitle_RetrieveDiagramFlags");
			}
		}


		public static string ErrorTitle_RetrieveSpatialReference
		{
			get
			{
				return GetResourceString("ErrorTitle_RetrieveSpatialReference");
			}
		}


		public static string Progressor_RecalculateDiagramExtent
		{
			get
			{
				return GetResourceString("Progressor_RecalculateDiagramExtent");
			}
		}


		public static string RecalculateDiagramExtentTitle
		{
			get
			{
				return GetResourceString("RecalculateDiagramExtentTitle");
			}
		}


		public static string Progressor_PropagateInitialToNetwork
		{
			get
			{
				return GetResourceString("Progressor_PropagateInitialToNetwork");
			}
		}


		public static string PropagateInitialToNetworkTitle
		{
			get
			{
				return GetResourceString("PropagateInitialToNetworkTitle");
			}
		}


		public static string Progressor_SelectContents
		{
			get
			{
				return GetResourceString("Progressor_SelectContents");
			}
		}


		public static string SelectContentsTitle
		{
			get
			{
				return GetResourceString("SelectContentsTitle");
			}
		}


		public static string Progressor_SelectConnected
		{
			get
			{
				return GetResourceString("Progressor_SelectConnected");
			}
		}


		public static string SelectConnectedTitle
		{
			get
			{
				return GetResourceString("SelectConnectedTitle");
			}
		}


		public static string Progressor_RecalculateContainersGeometries
		{
			get
			{
				return GetResourceString("Progressor_RecalculateContainersGeometries");
			}
		}


		public static string RecalculateContainersGeometriesTitle
		{
			get
			{
				return GetResourceString("RecalculateContainersGeometriesTitle");
			}
		}


		public static string Progressor_RecalculateEdgesGeometries
		{
			get
			{
				return GetResourceString("Progressor_RecalculateEdgesGeometries");
			}
		}


		public static string RecalculateEdgesGeometriesTitle
		{
			get
			{
				return GetResourceString("RecalculateEdgesGeometriesTitle");
			}
		}


		/// <summary>
		/// A string added after this one follows the same getter pattern; its key must exist in the
		/// resource file, or the getter yields null or throws as described for GetResourceString.
		/// </summary>
		public static string Progressor_PostProcessDiagram
		{
			get
			{
				return GetResourceString("Progressor_PostProcessDiagram");
			}
		}


}

}
