namespace ArcGIS.Desktop.LocationReferencing
{
    using System;


	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal class AddEventRes {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		private static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.AddEventRes", typeof(AddEventRes).Assembly);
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
		
		public static string AddToDominantRoute {
			get {
				return ResourceManager.GetString("AddToDominantRoute", Culture);
			}
		}
		
		public static string GoToNextMeasure {
			get {
				return ResourceManager.GetString("GoToNextMeasure", Culture);
			}
		}
		
		public static string ConcurrencyMessage {
			get {
				return ResourceManager.GetString("ConcurrencyMessage", Culture);
			}
		}
		
		public static string ChooseStartDateLabel {
			get {
				return ResourceManager.GetString("ChooseStartDateLabel", Culture);
			}
		}
		
		public static string ChooseEndDateLabel {
			get {
				return ResourceManager.GetString("ChooseEndDateLabel", Culture);
			}
		}
		
		public static string Dates {
			get {
				return ResourceManager.GetString("Dates", Culture);
			}
		}
		
		public static string DisabledAttributeToolTip {
			get {
				return ResourceManager.GetString("DisabledAttributeToolTip", Culture);
			}
		}
		
		public static string DisabledAttributeToolTipNonSpan {
			get {
				return ResourceManager.GetString("DisabledAttributeToolTipNonSpan", Culture);
			}
		}
		
		public static string EffectiveDate {
			get {
				return ResourceManager.GetString("EffectiveDate", Culture);
			}
		}
		
		public static string EndDate {
			get {
				return ResourceManager.GetString("EndDate", Culture);
			}
		}
		
		public static string EventLayer {
			get {
				return ResourceManager.GetString("EventLayer", Culture);
			}
		}
		
		public static string EventOID {
			get {
				return ResourceManager.GetString("EventOID", Culture);
			}
		}
		
		public static string Event1Attributes {
			get {
				return ResourceManager.GetString("Event1Attributes", Culture);
			}
		}
		
		public static string Event2Attributes {
			get {
				return ResourceManager.GetString("Event2Attributes", Culture);
			}
		}
		
		public static string FromUnitsOfMeasure {
			get {
				return ResourceManager.GetString("FromUnitsOfMeasure", Culture);
			}
		}
		
		public static string InvalidEventTime {
			get {
				return ResourceManager.GetString("InvalidEventTime", Culture);
			}
		}
		
		public static string InvalidNetworkRouteTime {
			get {
				return ResourceManager.GetString("InvalidNetworkRouteTime", Culture);
			}
		}
		
		public static string ManageAttributes {
			get {
				return ResourceManager.GetString("ManageAttributes", Culture);
			}
		}
		
		public static string Measure {
			get {
				return ResourceManager.GetString("Measure", Culture);
			}
		}
		
		public static string Network {
			get {
				return ResourceManager.GetString("Network", Culture);
			}
		}
		
		public static string NoAttributesAvailable {
			get {
				return ResourceManager.GetString("NoAttributesAvailable", Culture);
			}
		}
		
		public static string Null {
			get {
				return ResourceManager.GetString("Null", Culture);
			}
		}
		
		public static string OffsetDirectionDropdown {
			get {
				return ResourceManager.GetString("OffsetDirectionDropdown", Culture);
			}
		}
		
		public static string RouteEndDate {
			get {
				return ResourceManager.GetString("RouteEndDate", Culture);
			}
		}

        public static string RouteId {
			get {
				return ResourceManager.GetString("RouteId", Culture);
			}
		}
		
		public static string RouteLabelAndValue {
			get {
				return ResourceManager.GetString("RouteLabelAndValue", Culture);
			}
		}
		
		public static string RouteName {
			get {
				return ResourceManager.GetString("RouteName", Culture);
			}
		}
		
		public static string RouteNameComboToolTip {
			get {
				return ResourceManager.GetString("RouteNameComboToolTip", Culture);
			}
		}
		
		public static string RouteStartDate {
			get {
				return ResourceManager.GetString("RouteStartDate", Culture);
			}
		}
		
		public static string SelectedRouteLabel {
			get {
				return ResourceManager.GetString("SelectedRouteLabel", Culture);
			}
		}
		
		public static string SelectUnitsDropdown {
			get {
				return ResourceManager.GetString("SelectUnitsDropdown", Culture);
			}
		}
		
		public static string MergeCoincidentEvents {
			get {
				return ResourceManager.GetString("MergeCoincidentEvents", Culture);
			}
		}
		
		public static string RetireOverlaps {
			get {
				return ResourceManager.GetString("RetireOverlaps", Culture);
			}
		}
		
		public static string TimeInterval {
			get {
				return ResourceManager.GetString("TimeInterval", Culture);
			}
		}
		
		public static string FromMeasure {
			get {
				return ResourceManager.GetString("FromMeasure", Culture);
			}
		}
		
		public static string ToMeasure {
			get {
				return ResourceManager.GetString("ToMeasure", Culture);
			}
		}

    }
}
