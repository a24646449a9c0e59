/*
 * Serves localized strings for a connectivity information pane as static properties. Each property
 * reads its key from one ResourceManager that is created lazily and shared by all of them. The
 * ResourceManager property builds that manager on first use from the embedded resource named after
 * this class. Every string getter passes the shared Culture, so setting Culture once changes all
 * later lookups.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class ConnectivityInfoPaneViewRes
	{
		/// <summary>
		/// Created on the first read of ResourceManager and reused for every later lookup.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Null until set; while null, GetString falls back to the current thread's
		/// CurrentUICulture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// All members are static, so no instance is needed to read a string.
		/// </summary>
		internal ConnectivityInfoPaneViewRes()
		{
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Only the first access builds the manager, and the base name must match the
				// embedded resource's full name for lookups to find anything.
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ConnectivityInfoPaneViewRes", typeof(ConnectivityInfoPaneViewRes).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			// A value set here applies to every property of this class; setting null restores the
			// thread's UI culture for lookups.
			set { resourceCulture = value; }
		}

		/// <summary>
		/// Each string property looks up the key equal to its own name, and a key missing from the
		/// resources yields null.
		/// </summary>
		public static string AdjacentEdges
		{
			get { return ResourceManager.GetString("AdjacentEdges", resourceCulture); }
		}

		public static string AdjacentJunctions
		{
			get { return ResourceManager.GetString("AdjacentJunctions", resourceCulture); }
		}

		public static string AttachedEdges
		{
			get { return ResourceManager.GetString("AttachedEdges", resourceCulture); }
		}

		public static string AttachedJunctions
		{
			get { return ResourceManager.GetString("AttachedJunctions", resourceCulture); }
		}

		public static string Attribute
		{
			get { return ResourceManager.GetString("Attribute", resourceCulture); }
		}

		public static string ContainerEdges
		{
			get { return ResourceManager.GetString("ContainerEdges", resourceCulture); }
		}

		public static string ContainerJunctions
		{
			get { return ResourceManager.GetString("ContainerJunctions", resourceCulture); }
		}

		public static string ContentEdges
		{
			get { return ResourceManager.GetString("ContentEdges", resourceCulture); }
		}

		public static string ContentJunctions
		{
			get { return ResourceManager.GetString("ContentJunctions", resourceCulture); }
		}

		public static string EdgesRoot
		{
			get { return ResourceManager.GetString("EdgesRoot", resourceCulture); }
		}

		public static string From
		{
			get { return ResourceManager.GetString("From", resourceCulture); }
		}

		public static string JunctionsRoot
		{
			get { return ResourceManager.GetString("JunctionsRoot", resourceCulture); }
		}

		public static string NetworkAttributes
		{
			get { return ResourceManager.GetString("NetworkAttributes", resourceCulture); }
		}

		public static string StructureJunctions
		{
			get { return ResourceManager.GetString("StructureJunctions", resourceCulture); }
		}

		public static string StructureLines
		{
			get { return ResourceManager.GetString("StructureLines", resourceCulture); }
		}

		public static string To
		{
			get { return ResourceManager.GetString("To", resourceCulture); }
		}

		public static string Value
		{
			// Like every property here, Value is looked up on each read and not cached, so a
			// Culture change takes effect on the next access.
			get { return ResourceManager.GetString("Value", resourceCulture); }
		}
	}
}
