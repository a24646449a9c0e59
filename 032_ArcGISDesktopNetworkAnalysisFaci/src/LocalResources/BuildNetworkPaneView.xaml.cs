namespace ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class SaveBeforeBuildViewRes
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// Not constructed from outside; all lookups go through static members.
		/// </summary>
		internal SaveBeforeBuildViewRes()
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
				// Created on first use. The base name must match the embedded resource name, or
				// every lookup returns null.
				if (resourceMan == null)
				{
					resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.SaveBeforeBuildViewRes", typeof(SaveBeforeBuildViewRes).Assembly);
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
			// When null, lookups use the current thread's UI culture.
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		public static string No
		{
			// Returns null if the key is missing from the resources.
			get { return ResourceManager.GetString("No", resourceCulture); }
		}

		public static string NoTooltip
		{
			get { return ResourceManager.GetString("NoTooltip", resourceCulture); }
		}

		public static string Question
		{
			get { return ResourceManager.GetString("Question", resourceCulture); }
		}

		public static string Title
		{
			get { return ResourceManager.GetString("Title", resourceCulture); }
		}

		public static string Yes
		{
			get { return ResourceManager.GetString("Yes", resourceCulture); }
		}

		public static string YesTooltip
		{
			get { return ResourceManager.GetString("YesTooltip", resourceCulture); }
		}
	}
}
