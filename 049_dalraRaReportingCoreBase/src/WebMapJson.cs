namespace dalraRa.ReportingCoreBase
{
    // This class defines an object that will help us export a
    // WebMap JSON object.  
    public class WebMapJson
    {
        // these options define the dpi you want to render the images out at
        public WebMapJsonExportOptions exportOptions { get; set; }

        // this basic class helps serialize a basic dpi json object
        public class WebMapJsonExportOptions
        {            
            /// <summary>
            /// Resolution, in dots per inch, at which map images are rendered on export.
            /// </summary>
            public double dpi;
        }
    }
}
