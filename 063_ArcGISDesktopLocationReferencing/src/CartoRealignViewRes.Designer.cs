namespace ArcGIS.Desktop.LocationReferencing
{
    using System;


	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal class CartoRealignViewRes {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.CartoRealignViewRes", typeof(CartoRealignViewRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Globalization.CultureInfo Culture {
			get {
				return global::System.Threading.Thread.CurrentThread.CurrentUICulture;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static string GetResourceString(string key, params string[] tokens) {
			string value = ResourceManager.GetString(key, Culture);
			for (int i = 0; i < tokens.Length; i += 2) {
				value = value.Replace(tokens[i], tokens[i + 1]);
			}
			return value;
		}
		
		public static string AbortOrContinue {
			get {
				return ResourceManager.GetString("AbortOrContinue", Culture);
			}
		}
		
		public static string CartoError {
			get {
				return ResourceManager.GetString("CartoError", Culture);
			}
		}
		
		public static string CartoRealignLessThanXYTolerance {
			get {
				return ResourceManager.GetString("CartoRealignLessThanXYTolerance", Culture);
			}
		}
		
		public static string ConfigUpdateError {
			get {
				return ResourceManager.GetString("ConfigUpdateError", Culture);
			}
		}
		
		public static string CurvesNotSupportedInCenterlinesMessage {
			get {
				return ResourceManager.GetString("CurvesNotSupportedInCenterlinesMessage", Culture);
			}
		}
		
		public static string Delete {
			get {
				return ResourceManager.GetString("Delete", Culture);
			}
		}
		
		public static string DontAsk {
			get {
				return ResourceManager.GetString("DontAsk", Culture);
			}
		}
		
		public static string GenericError {
			get {
				return ResourceManager.GetString("GenericError", Culture);
			}
		}
		
		public static string Heading {
			get {
				return ResourceManager.GetString("Heading", Culture);
			}
		}

		public static string ProportionallySnap {
			get {
				return ResourceManager.GetString("ProportionallySnap", Culture);
			}
		}
		
		public static string UpdatingConfiguration {
			get {
				return ResourceManager.GetString("UpdatingConfiguration", Culture);
			}
		}
		
		public static string WindowTitle {
			get {
				return ResourceManager.GetString("WindowTitle", Culture);
			}
		}
	}
}
