using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// The content of a table cell or a floating object of a section.
    /// </summary>
    public abstract class Content : ReportElement
    {
        public abstract ContentType ContentType { get; }
    }

    /// <summary>
    /// Content placed at a position of its own, in twips from the section's top left corner, or
    /// sized inside a cell.
    /// </summary>
    public abstract class FloatingElement : Content
    {
        public static readonly ReportProperty LeftProperty;
        public static readonly ReportProperty TopProperty;
        public static readonly ReportProperty WidthProperty;
        public static readonly ReportProperty HeightProperty;

        static FloatingElement()
        {
            Type owner = typeof(FloatingElement);
            LeftProperty = ReportProperty.Register("Left", typeof(int), owner, 0);
            TopProperty = ReportProperty.Register("Top", typeof(int), owner, 0);
            WidthProperty = ReportProperty.Register("Width", typeof(int), owner, 0);
            HeightProperty = ReportProperty.Register("Height", typeof(int), owner, 0);
        }

        public int Left
        {
            get { return (int)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public int Top
        {
            get { return (int)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        public int Width
        {
            get { return (int)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public int Height
        {
            get { return (int)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
    }

    /// <summary>
    /// An image, from a file or from an image field.
    /// </summary>
    public class ImageObject : ExternalObject
    {
        public static readonly ReportProperty NameProperty = ReportProperty.Register(
            "Name", typeof(string), typeof(ImageObject), "Image");

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// An image in a cell; one in a section's objects floats.
        /// </summary>
        public override ContentType ContentType => Parent is Section ? ContentType.FloatingImage : ContentType.Image;
    }

    /// <summary>
    /// A map image taken from the ImageData or ImagePath field of a data table.
    /// </summary>
    public class MapImageObject : ExternalObject
    {
        public static readonly ReportProperty DataTableProperty = ReportProperty.Register(
            "DataTable", typeof(string), typeof(MapImageObject), null);

        public override ContentType ContentType => ContentType.MapImage;

        public string DataTable
        {
            get { return (string)GetValue(DataTableProperty); }
            set { SetValue(DataTableProperty, value); }
        }
    }

    /// <summary>
    /// The value of a data field, or of a script over the fields, with its format.
    /// </summary>
    public class FieldObject : FloatingElement, IReferenceFields
    {
        /// <summary>
        /// The table of a field; inherited, so fields read the template's main table by default.
        /// </summary>
        public static readonly ReportProperty DataTableProperty;
        public static readonly ReportProperty FieldNameProperty;
        public static readonly ReportProperty FormatProperty;
        public static readonly ReportProperty ScriptProperty;
        public static readonly ReportProperty SummaryTypeProperty;

        static FieldObject()
        {
            Type owner = typeof(FieldObject);
            DataTableProperty = ReportProperty.Register("DataTable", typeof(string), owner, null, PropertyOptions.Inherits);
            FieldNameProperty = ReportProperty.Register("FieldName", typeof(string), owner, null);
            FormatProperty = ReportProperty.Register("Format", typeof(string), owner, null);
            ScriptProperty = ReportProperty.Register("Script", typeof(string), owner, null);
            SummaryTypeProperty = ReportProperty.Register("SummaryType", typeof(SummaryType), owner, SummaryType.Last);
        }

        public override ContentType ContentType => ContentType.Field;

        public FieldReference Field
        {
            get { return FieldReference.Get(this); }
            set { FieldReference.Set(this, value); }
        }

        FieldReference[] IReferenceFields.Fields
        {
            get { return new FieldReference[] { Field }; }
            set { Field = value[0]; }
        }

        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public string Script
        {
            get { return (string)GetValue(ScriptProperty); }
            set { SetValue(ScriptProperty, value); }
        }

        public SummaryType SummaryType
        {
            get { return (SummaryType)GetValue(SummaryTypeProperty); }
            set { SetValue(SummaryTypeProperty, value); }
        }

        /// <summary>
        /// A fixed value shown instead of the field's.
        /// </summary>
        public object Value { get; set; }

        public string LessThanZeroString { get; set; }

        public string EqualToZeroString { get; set; }

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        public int ScaleX { get; set; }

        public int ScaleY { get; set; }
    }

    /// <summary>
    /// A table repeated for each row of a data table.
    /// </summary>
    public class SubtableObject : Content
    {
        public static readonly ReportProperty SubtableProperty = ReportProperty.Register(
            "Subtable", typeof(Table), typeof(SubtableObject), null, PropertyOptions.Child);

        public override ContentType ContentType => ContentType.Subtable;

        /// <summary>
        /// The data table whose rows fill the subtable.
        /// </summary>
        public string DataTable { get; set; }

        public Table Subtable
        {
            get { return (Table)GetValue(SubtableProperty); }
            set { SetValue(SubtableProperty, value); }
        }
    }

    /// <summary>
    /// Fields that an element reads.
    /// </summary>
    public interface IReferenceFields
    {
        FieldReference[] Fields { get; set; }
    }

    /// <summary>
    /// Report variables that an element reads.
    /// </summary>
    public interface IReferenceVariables
    {
        string[] Variables { get; set; }
    }

    /// <summary>
    /// The cases of a trigger, by key.
    /// </summary>
    public interface ITriggerCaseCollection : System.Collections.Generic.IEnumerable<TriggerCase>
    {
        TriggerCase this[string key] { get; }

        int Count { get; }

        TriggerCase Default { get; }
    }
}
