using System.Configuration;
using System.Xml.Serialization;
namespace QuaneniaSoftware.Properties {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
		#region Instances

		private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));

		#endregion Instances
		
		#region Constructors
		
		public Settings() {
		}
		
		#endregion Constructors

		#region Properties

		public static Settings Default {
			get {
				return defaultInstance;
			}
		}
		
		#endregion Properties
	}
}
