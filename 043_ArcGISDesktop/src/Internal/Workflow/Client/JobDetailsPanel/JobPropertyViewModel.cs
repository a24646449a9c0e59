/*
 * Defines two display models: an assignee record (user name, full name, assignment type) and a job
 * property view model. ToViewModel copies every constructor argument from a JobProperty, and
 * IsVisible is derived from the search and template flags.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
  internal class AssigneeDescription
  {
    public AssigneeDescription(string username, string fullname, AssignedType assignedType)
    {
       UserName = username;
       FullName = fullname;
       AssignedType = assignedType;
    }
    public string UserName { get; set; }
    public string FullName { get; set; }

    public AssignedType AssignedType { get; set; }

    /// <summary>
    /// Not set by the constructor, so it starts false.
    /// </summary>
    public bool IsTitle { get; set; }
  }

  internal class JobPropertyViewModel : ViewModelBase
  {   
    public JobPropertyViewModel(string propertyName, string propertyAlias, string value, bool isInSearch = true, bool isVisibleFromTemplate = true,
                                bool canAssignToSelf = false, bool isDomainValue = false, string codedValue = "")
      {
        PropertyName = propertyName;
        PropertyAlias = propertyAlias;
        Value = value;
        // Must be assigned before IsInSearch, because that setter reads it to compute IsVisible.
        IsVisibleFromTemplate = isVisibleFromTemplate;
        IsInSearch = isInSearch;
        CanAssignToSelf = canAssignToSelf;
        IsDomainValue = isDomainValue;
        CodedValue = codedValue;
      }

      public string PropertyName { get; set; }

      public string PropertyAlias { get; set; }

      /// <summary>
      /// Neither the constructor nor ToViewModel sets this, so it stays 0 unless assigned later.
      /// </summary>
      public int PropertyOrder { get; set; }

      public string Value { get; set; }


      private bool isInSearch = false;
      public bool IsInSearch
      {
        get
        {
          return isInSearch;
        }
        set
        {
          SetProperty(ref isInSearch, value, () => IsInSearch);
          // IsVisible is recomputed only here; for example, IsInSearch true with
          // IsVisibleFromTemplate false gives false. Changing IsVisibleFromTemplate later leaves
          // IsVisible unchanged.
          IsVisible = IsInSearch && IsVisibleFromTemplate;
        }
      }

    public bool IsVisibleFromTemplate { get; set; }

    public bool IsVisible { get; set; }

    public bool CanAssignToSelf { get; set; }

    public bool IsDomainValue { get; set; }

    public string CodedValue { get; set; }
    
    public static JobPropertyViewModel ToViewModel(JobProperty prop)
    {
       return new JobPropertyViewModel(prop.PropertyName, prop.PropertyAlias, prop.Value, prop.IsInSearch, prop.IsVisibleFromTemplate,
                                       prop.CanAssignToSelf, prop.IsDomainValue, prop.CodedValue);
    }

  }
}
