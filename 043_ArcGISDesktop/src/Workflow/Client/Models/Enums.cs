namespace ArcGIS.Desktop.Workflow.Client.Models
{
    // The kinds that the workflow client's models name, with the values that the program reads and sets.

    /// <summary>Who a step or job is assigned to.</summary>
    public enum AssignedType { Undefined, Unassigned, User, Group }

    /// <summary>How a job template sets a new job's start date.</summary>
    public enum JobStartDateType { CreationDate, SpecificDate }

    /// <summary>The state of a job template.</summary>
    public enum JobTemplateState { Draft, Active, Retired }

    /// <summary>The kind of a portal item a step opens.</summary>
    /// Unknown and SurveyForm are the names under which a feature service's hosting item is read (FeatureServiceProperties.ItemType).
    public enum PortalItemType { Invalid, Map, WebMap, FeatureService, Survey, Task, Unknown = Invalid, SurveyForm = Survey }

    /// <summary>The kind of a project item a step opens.</summary>
    public enum ProItemType { Map, Scene, Layout, Task }

    /// <summary>Where a project is kept.</summary>
    public enum ProjectType { Filepath, Portal }

    /// <summary>Which portal an item is on.</summary>
    public enum PortalType { Current, ArcGISOnline, Other }

    /// <summary>How an edit's geometry must relate to the job's location.</summary>
    public enum RestrictEditsOperator { Intersect, CompletelyWithin }

    /// <summary>The kind of a saved search.</summary>
    public enum SavedSearchItemType { Search }

    /// <summary>The direction of a search's sort field.</summary>
    public enum SortOrder { None, Asc, Desc }

    /// <summary>How a survey is opened.</summary>
    public enum SurveyMode { }

    /// <summary>The kind of a property's domain.</summary>
    public enum DomainType { CodedValue }

    /// <summary>How the rows of an extended property table relate to a job.</summary>
    public enum RelationshipType { OneToOne, OneToMany }

    /// <summary>The data type of a job property.</summary>
    public enum DataType { Unknown, String, Integer, Double, DateTime, Boolean }
}

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>The job fields that the client's search clauses name.</summary>
    internal static class FieldNames
    {
        public const string AssignedType = "assignedType";
        public const string AssignedTo = "assignedTo";
    }
}
