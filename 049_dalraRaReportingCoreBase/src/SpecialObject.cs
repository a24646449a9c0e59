namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents a special object.
    /// </summary>
    public abstract class SpecialObject : Content
    {
        protected SpecialObject()
        {
        }
    }

    /// <summary>
    /// Represents a value of a field from a database.
    /// </summary>
    public class SpecialFieldObject : SpecialObject, IReferenceFields
    {
        /// <summary>
        /// Gets or sets the field that will be used for storing
        /// a value.
        /// </summary>
        public FieldReference Field
        {
            get { return FieldReference.Get(this); }
            set { FieldReference.Set(this, value); }
        }

        /// <summary>
        /// The content type for the special field.
        /// </summary>
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.SpecialField; }
        }

        FieldReference[] IReferenceFields.Fields
        {
            // Exposes the single field as a one-element array. The setter uses only the first
            // element and throws on an empty array.
            get { return new FieldReference[] { Field }; }
            set { Field = value[0]; }
        }

        /// <summary>
        /// Initializes a SpecialFieldObject.
        /// </summary>
        public SpecialFieldObject()
        { }

        /// <summary>
        /// An array of standard names.
        /// </summary>
        public static readonly string[] StandardNames = new string[] { "AREA_ID",
            "AREA_DESC",
            "RING",
			"STORE_ID",
			"STORE_NAME",
			"STORE_ADDR",
            "AREA_DESC2",
            "STORE_LAT",
			"STORE_LONG",
            "SITE_NAME",
        };
    }

    /// <summary>
    /// The object to store the current date.
    /// </summary>
    public class CurrentDateObject : SpecialObject
    {
        public static readonly ReportProperty FormatProperty;

        static CurrentDateObject()
        {
            var t = typeof(CurrentDateObject);
            // A custom date format string. The default is month/day/year.
            FormatProperty = ReportProperty.Register("Format", typeof(string), t, "MM/dd/yyyy");
        }

        /// <summary>
        /// The current date content type.
        /// </summary>
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.CurrentDate; }
        }

        /// <summary>
        /// Gets or sets the current date format.
        /// <remarks>
        /// Default value - "MM/dd/yyyy"
        /// </remarks>
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }
    }

    /// <summary>
    /// The object to store a variable.
    /// </summary>
    public class ReportVariableReference : SpecialObject, IReferenceVariables
    {
        public static readonly ReportProperty VariableNameProperty;

        static ReportVariableReference()
        {
            var t = typeof(ReportVariableReference);
            VariableNameProperty = ReportProperty.Register("VariableName", typeof(string), t, null);
        }

        /// <summary>
        /// Initializes a ReportVariableReference
        /// </summary>
        public ReportVariableReference()
        { }

        /// <summary>
        /// Initializes a ReportVariableReference
        /// </summary>
        /// <param name="variableName">A name of a variable.</param>
        public ReportVariableReference(string variableName)
        {
            VariableName = variableName;
        }

        /// <summary>
        /// A report variable reference type.
        /// </summary>
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.Variable; }
        }

        /// <summary>
        /// Gets or sets a name of a variable.
        /// </summary>
        public string VariableName
        {
            get { return (string)GetValue(VariableNameProperty); }
            set { SetValue(VariableNameProperty, value); }
        }

        string[] IReferenceVariables.Variables
        {
            get { return new string[] { VariableName }; }
            // Uses only the first name. An empty array throws.
            set { VariableName = value[0]; }
        }
    }

    /// <summary>
    /// The object to keep the record count for the current grouping level.
    /// </summary>
    public class GroupCount : SpecialObject
    {
        /// <summary>
        /// A count for the current grouping level.
        /// </summary>
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.GroupCount; }
        }
    }

    public class PageNumber : SpecialObject
    {
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.PageNumber; }
        }
    }

    public class ReportTitle : SpecialObject
    {
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.Title; }
        }
    }

    public class ReportSubtitle : SpecialObject
    {
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.Subtitle; }
        }
    }

    public class ReportSubtitle2 : SpecialObject
    {
        public override ContentType ContentType
        {
            get { return dalraRa.ReportingCoreBase.ContentType.Subtitle2; }
        }
    }
}
