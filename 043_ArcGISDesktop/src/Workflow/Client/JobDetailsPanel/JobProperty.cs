/*
 * Display rows for job details: AssigneeDescription describes a possible assignee, and JobProperty
 * is a title and value pair. A JobProperty's visibility combines a search flag with a template
 * flag, and IsVisible is recomputed only when IsInSearch is set.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Workflow.Client.JobDetailsPanel;

internal class AssigneeDescription
{
  public AssigneeDescription(string username, string fullname, Models.AssignedType assignedType)
  {
    UserName = username;
    FullName = fullname;
    AssignedType = assignedType;
  }

  public string UserName { get; set; }

  public string FullName { get; set; }

  public Models.AssignedType AssignedType { get; set; }

  /// <summary>
  /// The constructor does not set this, so it starts false.
  /// </summary>
  public bool IsTitle { get; set; }
}

internal class JobProperty : ViewModelBase
{
  private bool isInSearch;

  public JobProperty(string title, string value, bool isInSearch = true, bool isVisibleFromTemplate = true, bool canAssignToSelf = false)
  {
    Title = title;
    Value = value;
    // Must be assigned before IsInSearch, because the IsInSearch setter reads it to compute
    // IsVisible.
    IsVisibleFromTemplate = isVisibleFromTemplate;
    IsInSearch = isInSearch;
    CanAssignToSelf = canAssignToSelf;
  }

  public string Title { get; set; }

  public string Value { get; set; }

  public bool IsInSearch
  {
    get
    {
      return isInSearch;
    }
    set
    {
      SetProperty(ref isInSearch, value, () => IsInSearch);
      // Runs on every set, whether or not the value changed. Example: IsInSearch true with
      // IsVisibleFromTemplate false gives IsVisible false.
      IsVisible = IsInSearch && IsVisibleFromTemplate;
    }
  }

  public bool IsVisibleFromTemplate { get; set; }

  public bool IsVisible { get; set; }

  public bool CanAssignToSelf { get; set; }
}
