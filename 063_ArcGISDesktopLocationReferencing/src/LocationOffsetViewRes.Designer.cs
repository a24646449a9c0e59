namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class LocationOffsetViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.EventEditing.LocationOffse" +
                            "tViewRes", typeof(LocationOffsetViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Retrieves the culture-specific string
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction not located on route..</summary>
        /// <remarks>
        /// Default Label: Direction not located on route.</remarks>
        public static string DirectionNotLocatedOnRoute {
            get {
                return GetResourceString("DirectionNotLocatedOnRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negative offsets can only be specified in undirected locations..</summary>
        /// <remarks>
        /// Default Label: Negative offsets can only be specified in undirected locations.</remarks>
        public static string NegativeOffsetNotAllowedWithChosenDirection {
            get {
                return GetResourceString("NegativeOffsetNotAllowedWithChosenDirection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot edit LocationName for event because it is short..</summary>
        /// <remarks>
        /// Default Label: Cannot edit LocationName for event because it is short.</remarks>
        public static string InvalidLocationName {
            get {
                return GetResourceString("InvalidLocationName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot edit offset when both measure and direction are selected.</summary>
        /// <remarks>
        /// Default Label: Cannot edit offset when both measure and direction are selected.</remarks>
        public static string InvalidLocationOffset
        {
            get
            {
                return GetResourceString("InvalidLocationOffset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Navigating locations, please select a route first..</summary>
        /// <remarks>
        /// Default Label: Navigating locations, please select a route first.</remarks>
        public static string RouteNotSpecified {
            get {
                return GetResourceString("RouteNotSpecified");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Layer.</summary>
        /// <remarks>
        /// Default Label: Point Layer.</remarks>
        public static string PointLayer {
            get {
                return GetResourceString("PointLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Point Layer.</summary>
        /// <remarks>
        /// Default Label: From Point Layer.</remarks>
        public static string FromPointLayer {
            get {
                return GetResourceString("FromPointLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Point Layer.</summary>
        /// <remarks>
        /// Default Label: To Point Layer.</remarks>
        public static string ToPointLayer {
            get {
                return GetResourceString("ToPointLayer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.</summary>
        /// <remarks>
        /// Default Label: Name.</remarks>
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Offset.</summary>
        /// <remarks>
        /// Default Label: Offset.</remarks>
        public static string Offset
        {
            get
            {
                return GetResourceString("Offset");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Offset.</summary>
        /// <remarks>
        /// Default Label: From Offset.</remarks>
        public static string FromOffset {
            get {
                return GetResourceString("FromOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Offset.</summary>
        /// <remarks>
        /// Default Label: To Offset.</remarks>
        public static string ToOffset {
            get {
                return GetResourceString("ToOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.</summary>
        /// <remarks>
        /// Default Label: Direction.</remarks>
        public static string Direction {
            get {
                return GetResourceString("Direction");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Direction.</summary>
        /// <remarks>
        /// Default Label: From Direction.</remarks>
        public static string FromDirection {
            get {
                return GetResourceString("FromDirection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Direction.</summary>
        /// <remarks>
        /// Default Label: To Direction.</remarks>
        public static string ToDirection {
            get {
                return GetResourceString("ToDirection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Units.</summary>
        /// <remarks>
        /// Default Label: Offset Units.</remarks>
        public static string OffsetUnits {
            get {
                return GetResourceString("OffsetUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Offset Units.</summary>
        /// <remarks>
        /// Default Label: From Offset Units.</remarks>
        public static string FromOffsetUnits {
            get {
                return GetResourceString("FromOffsetUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Offset Units.</summary>
        /// <remarks>
        /// Default Label: To Offset Units.</remarks>
        public static string ToOffsetUnits {
            get {
                return GetResourceString("ToOffsetUnits");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location Name.</summary>
        /// <remarks>
        /// Default Label: Location Name.</remarks>
        public static string LocationName {
            get {
                return GetResourceString("LocationName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Location Name.</summary>
        /// <remarks>
        /// Default Label: From Location Name.</remarks>
        public static string FromLocationName {
            get {
                return GetResourceString("FromLocationName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To Location Name.</summary>
        /// <remarks>
        /// Default Label: To Location Name.</remarks>
        public static string ToLocationName {
            get {
                return GetResourceString("ToLocationName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.</summary>
        /// <remarks>
        /// Default Label: Unknown.</remarks>
        public static string UnknownDirection {
            get {
                return GetResourceString("UnknownDirection");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to N.</summary>
        /// <remarks>
        /// Default Label: N.</remarks>
        public static string N
        {
            get
            {
                return GetResourceString("N");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NE.</summary>
        /// <remarks>
        /// Default Label: NE.</remarks>
        public static string NE
        {
            get
            {
                return GetResourceString("NE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E.</summary>
        /// <remarks>
        /// Default Label: E.</remarks>
        public static string E
        {
            get
            {
                return GetResourceString("E");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SE.</summary>
        /// <remarks>
        /// Default Label: SE.</remarks>
        public static string SE
        {
            get
            {
                return GetResourceString("SE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to S.</summary>
        /// <remarks>
        /// Default Label: S.</remarks>
        public static string S
        {
            get
            {
                return GetResourceString("S");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SW.</summary>
        /// <remarks>
        /// Default Label: SW.</remarks>
        public static string SW
        {
            get
            {
                return GetResourceString("SW");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to W.</summary>
        /// <remarks>
        /// Default Label: W.</remarks>
        public static string W
        {
            get
            {
                return GetResourceString("W");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NW.</summary>
        /// <remarks>
        /// Default Label: NW.</remarks>
        public static string NW
        {
            get
            {
                return GetResourceString("NW");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Location.</summary>
        /// <remarks>
        /// Default Label: Choose Location.</remarks>
        public static string ChooseLocation {
            get {
                return GetResourceString("ChooseLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose Offset (Placeholder).</summary>
        /// <remarks>
        /// Default Label: Choose Offset (Placeholder).</remarks>
        public static string ChooseOffset {
            get {
                return GetResourceString("ChooseOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intersections.</summary>
        /// <remarks>
        /// Default Label: Intersections.</remarks>
        public static string Intersections {
            get {
                return GetResourceString("Intersections");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Events.</summary>
        /// <remarks>
        /// Default Label: Point Events.</remarks>
        public static string PointEvents {
            get {
                return GetResourceString("PointEvents");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Features.</summary>
        /// <remarks>
        /// Default Label: Point Features.</remarks>
        public static string PointFeatures {
            get {
                return GetResourceString("PointFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the named Location to link to this feature..</summary>
        /// <remarks>
        /// Default Label: Enter the named Location to link to this feature.</remarks>
        public static string LocationNameToolTip {
            get {
                return GetResourceString("LocationNameToolTip");
            }
        }
    }
}
