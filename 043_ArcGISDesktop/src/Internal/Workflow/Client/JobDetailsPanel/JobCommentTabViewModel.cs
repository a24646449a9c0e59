/*
 * Backs a job's comments tab. It loads the job's comments on a background task, groups them into
 * one section per local calendar day, and adds each author's display name, initials and thumbnail
 * URL. Search never removes comments; it sets visibility flags on comments and sections, then
 * replaces JobComments so bindings re-read them. New comments arrive through SubmitNewComment or
 * through JobCommentUpdatedMessageEvent messages for the selected job, and both paths pass through
 * AddNewCommentInternal, which skips an id already in its day section. The constructor subscribes
 * to that event, so Dispose must be called to release the subscription.
 */
using ArcGIS.Core.Events;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using UserDescription = ArcGIS.Desktop.Workflow.Client.Models.UserDescription;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
  internal class JobCommentsTabViewModel : ViewModelBase, IDisposable
  {
    /// <summary>
    /// Set by Subscribe from the constructor and nulled in Dispose, so a second Dispose does
    /// nothing.
    /// </summary>
    private SubscriptionToken jobCommentUpdatedToken;
    /// <summary>
    /// Supplies the username stamped on comments submitted from this tab.
    /// </summary>
    private User currentUser;

    public IProjectHelper projectHelper { get; set; }

    private string commentsSearchText = string.Empty;
    private JobCardViewModel selectedJob;
    public bool jobHasComments;
    public string newComment;
    public ObservableCollection<SortedComments> jobComments;

    public JobCommentsTabViewModel(JobCardViewModel job, IProjectHelper helper, User currUser)
    {
      SelectedJob = job;
      projectHelper = helper;
      currentUser = currUser;

      JobComments = new ObservableCollection<SortedComments>();
      // The command can always execute; SubmitNewComment itself ignores empty text.
      SubmitNewCommentCommand = new RelayCommand(SubmitNewComment, () => true, false, true);

      Subscribe();
    }

    public JobCardViewModel SelectedJob
    {
      get => selectedJob;
      set => SetProperty(ref selectedJob, value, () => SelectedJob);
    }

    public string CommentsSearchText
    {
      get => commentsSearchText;
      set
      {
        SetProperty(ref commentsSearchText, value, () => CommentsSearchText);
        // Every change reruns the search, including the reset to empty after comments are loaded.
        SearchComments();
      }
    }

    public bool JobHasComments
    {
      get => jobHasComments;
      set => SetProperty(ref jobHasComments, value, () => JobHasComments);
    }

    public string NewComment
    {
      get => newComment;
      set
      {
        SetProperty(ref newComment, value, () => NewComment);
        // The tab counts as dirty while unsent text exists; clearing NewComment after a successful
        // submit resets it.
        IsCommentTabDirty = !string.IsNullOrEmpty(newComment);
      }
    }

    public ObservableCollection<SortedComments> JobComments
    {
      get => jobComments;
      set
      {
        SetProperty(ref jobComments, value, () => JobComments);
        // JobHasComments is recomputed only when the collection is replaced, which is why the code
        // rebuilds the collection instead of adding to it.
        JobHasComments = JobComments.Count > 0;
      }
    }

    public RelayCommand SubmitNewCommentCommand { get; set; }
    public bool isCommentTabDirty;
    public bool IsCommentTabDirty
    {
      get => isCommentTabDirty;
      set => SetProperty(ref isCommentTabDirty, value, () => IsCommentTabDirty);
    }

    public bool userTypeCanComment;
    public bool UserTypeCanComment
    {
      get => userTypeCanComment;
      set => SetProperty(ref userTypeCanComment, value, () => UserTypeCanComment);
    }

    private void Subscribe()
    {
      jobCommentUpdatedToken = JobCommentUpdatedMessageEvent.Subscribe(OnJobCommentUpdatedMessageReceived, false);
    }

    /// <summary>
    /// Makes every comment and section visible, so each search starts from a clean state.
    /// </summary>
    internal void ResetJobCommentsSearchVisibility()
    {
      foreach (SortedComments sortedComments in JobComments)
      {
        sortedComments.HasCommentsInSearch = true;
        sortedComments.Comments.ForEach(c => c.IsCommentInSearch = true);
      }
    }

    internal void SearchComments()
    {
      string searchValue = CommentsSearchText?.Trim().ToLower();
      ResetJobCommentsSearchVisibility();

      // Null, empty or whitespace-only search text leaves everything visible; the collection is
      // still rebuilt so the view picks up the reset flags.
      if (null == searchValue || string.IsNullOrEmpty(searchValue.Trim()))
      {
        JobComments = new ObservableCollection<SortedComments>(JobComments.ToList());
        return;
      }

      foreach (SortedComments sortedComments in JobComments)
      {
        foreach (JobCommentDetails comment in sortedComments.Comments)
        {
          // A comment is hidden only when the text appears in none of four fields: the comment
          // text, the date part of LastModified formatted by the current culture (midnight time
          // included), LastModifiedBy and UserFullName. For example, "fix" keeps a comment reading
          // "Fixed layer" because matching ignores case. A null LastModified is searched as the
          // default date.
          if (comment.Comment.IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0 &&
              comment.LastModified.GetValueOrDefault().Date.ToString().IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0 &&
              comment.LastModifiedBy.IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0 &&
              comment.UserFullName.IndexOf(searchValue, StringComparison.CurrentCultureIgnoreCase) < 0)
          {
            comment.IsCommentInSearch = false;
          }
          else
          {
            comment.IsCommentInSearch = true;
          }
        }
        // A section stays visible if at least one of its comments matched.
        sortedComments.HasCommentsInSearch = sortedComments.Comments.Any(c => c.IsCommentInSearch);
      }
      // The section objects raise no change notifications, so the same sections are wrapped in a
      // new collection to make the view re-read their flags.
      JobComments = new ObservableCollection<SortedComments>(JobComments.ToList());
    }

    /// <summary>
    /// The async void method returns to the command before the server call finishes; failures are
    /// caught below.
    /// </summary>
    internal async void SubmitNewComment()
    {
      if (string.IsNullOrEmpty(newComment))
        return;
      try
      {
        await WorkflowBackgroundTask.Run(() =>
        {
          // The server returns the new id. If a JobCommentUpdated message later delivers the same
          // id, AddNewCommentInternal skips it.
          string newCommentId = WorkflowClientModule.JobsManagerInternal.AddJobComment(SelectedJob.Id, NewComment);

          JobComment jobComment = new JobComment
          {
            Comment = NewComment,
            CommentId = newCommentId,
            JobId = SelectedJob.Id,
            LastModified = DateTime.Now.ToLocalTime(),
            LastModifiedBy = currentUser.Username
          };
          // If the author is not in the user list, user stays null and the comment shows "?"
          // initials and an empty name.
          WorkflowClientModule.ConfigurationManager.GetUsers().TryGetValue(jobComment.LastModifiedBy, out UserDescription user);
          AddNewCommentInternal(jobComment, user);
          // The new comment is added visible, so the search is rerun to apply the current filter
          // to it.
          SearchComments();
        });

        // Cleared only after success, which also clears IsCommentTabDirty; on failure the typed
        // text stays for a retry.
        NewComment = string.Empty;
      }
      catch (Exception)
      {
        projectHelper.ShowNotification(Resources.Error, Resources.UnableToAddComment, "GenericErrorStop32");
      }
    }

    /// <summary>
    /// Converts a comment to display form and files it under the section for its local date. If no
    /// such section exists, a new one is appended.
    /// </summary>
    private void AddNewCommentInternal(JobComment comment, UserDescription user)
    {
      string fullName = string.Empty;
      string thumbnail = string.Empty;
      string acronym = "?";
      if (user != null)
      {
        // Initials are the first letters of first and last name, for example "maria" and "diaz"
        // give "md", upper-cased to "MD" below. Without both names the first character of FullName
        // is used, whereas RetrieveJobComments falls back to Username.
        acronym = (user.FirstName == null || user.LastName == null) ? $"{user.FullName[0]}" : $"{user.FirstName[0]}{user.LastName[0]}";
        fullName = user.FullName;
        thumbnail = GetUserThumbnail(user.Thumbnail);
      }

      JobCommentDetails jobComment = new JobCommentDetails
      {
        Comment = comment.Comment,
        CommentId = comment.CommentId,
        JobId = comment.JobId,
        LastModified = comment.LastModified.GetValueOrDefault().ToLocalTime(),
        LastModifiedBy = comment.LastModifiedBy,
        UserFullName = fullName,
        UserInitials = acronym.ToUpper(),
        UserThumbnail = thumbnail,
        IsCommentInSearch = true
      };

      // Sections are matched by calendar date, the same local-date key RetrieveJobComments groups
      // by.
      List<SortedComments> sortedComment = JobComments.Where(sc => sc.Date.Equals(jobComment.LastModified.GetValueOrDefault().Date)).ToList();
      if (sortedComment.Count > 0)
      {
        // The id check keeps the submit path and the event path from adding one comment twice.
        if (!sortedComment[0].Comments.Any(c => c.CommentId == jobComment.CommentId))
        {
          // Added in place to the existing list; the view refreshes when the caller's
          // SearchComments replaces the collection.
          sortedComment[0].Comments.Add(jobComment);
        }
      }
      else
      {
        var newCommentSection = new SortedComments
        {
          Date = jobComment.LastModified.GetValueOrDefault().Date,
          Comments = new List<JobCommentDetails> { jobComment },
          HasCommentsInSearch = jobComment.IsCommentInSearch
        };
        // The new section goes at the end, which keeps date order for comments newer than all
        // loaded ones; replacing the collection also updates JobHasComments.
        JobComments = new ObservableCollection<SortedComments>(JobComments) { newCommentSection };
      }
    }

    /// <summary>
    /// Rebuilds all sections from the server. Unlike the other async handlers, this method can be
    /// awaited.
    /// </summary>
    public async Task RetrieveJobComments()
    {
      try
      {
        await WorkflowBackgroundTask.Run(() =>
        {
          List<JobComment> jobComments = WorkflowClientModule.JobsManagerInternal.GetJobComments(SelectedJob.Id);
          var users = WorkflowClientModule.ConfigurationManager.GetUsers();

          //orderby to get comments section
          jobComments = jobComments.OrderBy(x => x.LastModified).ToList();

          // Comments are sorted first, so equal local dates sit next to each other and each day
          // becomes one contiguous group. For example, days A, A, B yield a section of two
          // comments and then a section of one.
          ObservableCollection<SortedComments> tempCommentsWithDate = new ObservableCollection<SortedComments>();
          // Starts at the default date, so the first comment opens a group; nothing is flushed
          // then because the list is empty.
          DateTime currentDate = default;
          List<JobCommentDetails> sortedCommentByDate = new List<JobCommentDetails>();

          // Caches display data per username so each distinct author is looked up once; the raw
          // thumbnail is cached and still converted per comment.
          Dictionary<string, UserDisplayInformation> lookupForUserFullNameThumbnail = new Dictionary<string, UserDisplayInformation>();

          foreach (JobComment comment in jobComments)
          {
            if (comment.LastModified.GetValueOrDefault().ToLocalTime().Date != currentDate)
            {
              // Flushes the finished day's group before starting the next day.
              if (sortedCommentByDate.Count > 0)
              {
                tempCommentsWithDate.Add(
                  new SortedComments
                  {
                    Date = currentDate,
                    Comments = sortedCommentByDate,
                    HasCommentsInSearch = sortedCommentByDate.Any(c => c.IsCommentInSearch)
                  });
              }
              currentDate = comment.LastModified.GetValueOrDefault().ToLocalTime().Date;
              sortedCommentByDate = new List<JobCommentDetails>();
            }

            var userFullName = string.Empty;
            var acronym = "?";
            var userthumbnail = string.Empty;

            if (lookupForUserFullNameThumbnail.TryGetValue(comment.LastModifiedBy, out UserDisplayInformation user))
            {
              userFullName = user.FullName;
              acronym = user.Initials;
              userthumbnail = user.Thumbnail;
            }
            else
            {
              users.TryGetValue(comment.LastModifiedBy, out UserDescription userDescription);
              if (userDescription != null)
              {
                userFullName = userDescription.FullName;
                // Falls back to the first character of Username when either name part is missing.
                acronym = (userDescription.FirstName == null || userDescription.LastName == null) ? $"{userDescription.Username[0]}" : $"{userDescription.FirstName[0]}{userDescription.LastName[0]}";
                userthumbnail = userDescription.Thumbnail;
              }
              // Unknown authors are cached too, with "?" and empty values, so their lookup is not
              // repeated.
              lookupForUserFullNameThumbnail.Add(comment.LastModifiedBy, new UserDisplayInformation
              {
                FullName = userFullName,
                Initials = acronym,
                Thumbnail = userthumbnail
              });
            }

            sortedCommentByDate.Add(new JobCommentDetails
            {
              Comment = comment.Comment?.Trim(),
              CommentId = comment.CommentId,
              JobId = comment.JobId,
              LastModified = comment.LastModified.GetValueOrDefault().ToLocalTime(),
              LastModifiedBy = comment.LastModifiedBy,
              UserFullName = userFullName,
              UserInitials = acronym.ToUpper(),
              UserThumbnail = GetUserThumbnail(userthumbnail),
              IsCommentInSearch = true
            });
          }

          // The last group is flushed after the loop; the guard avoids an empty section when the
          // job has no comments.
          if (jobComments.Count > 0)
          {
            tempCommentsWithDate.Add(
                new SortedComments
                {
                  Date = currentDate,
                  Comments = sortedCommentByDate,
                  HasCommentsInSearch = sortedCommentByDate.Any(c => c.IsCommentInSearch)
                });
          }
          // The setter recomputes JobHasComments for the new sections.
          JobComments = tempCommentsWithDate;
          // The setter also runs SearchComments, so after a reload every comment is shown and any
          // previous filter is gone.
          CommentsSearchText = string.Empty;
        });
      }
      catch (WorkflowManagerConnectionException wex)
      {
        // Connection failures are logged at level 3 with the exception's localized message; other
        // errors are logged at level 5.
        Logger.Log(() => $"Failed to make connection to Workflow Server: {wex.ToString()}", 3, nameof(RetrieveJobComments));
        projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobComments + ": " + wex.LocalizedMessage, "GenericErrorStop32");
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error initializing pane: {ex.ToString()}", 5, nameof(RetrieveJobComments));
        projectHelper.ShowNotification(Resources.Error, Resources.UnableToRetrieveJobComments + ": " + ex.Message, "GenericErrorStop32");
      }
    }

    /// <summary>
    /// Resolves the thumbnail path plus a token query against the portal URL, returning null for an
    /// empty thumbnail or when the URL cannot be built. The trailing slash is needed so a relative
    /// path is appended after the portal's last path segment instead of replacing it; an absolute
    /// thumbnail URL ignores the base.
    /// </summary>
    private static string GetUserThumbnail(string thumbnail)
    {
      var fullTumbnailUrl = $"{thumbnail}?token={WorkflowClientModule.GetToken()}";

      if (!string.IsNullOrEmpty(thumbnail))
      {
        try
        {
          string portalUrl = WorkflowClientModule.GetPortalUrl();
          if (!portalUrl.EndsWith("/"))
            portalUrl += "/";
          return new Uri(new Uri(portalUrl), fullTumbnailUrl).ToString();
        }
        catch (Exception ex)
        {
          Logger.Log(() => $"Unable to construct thumbnail url : {ex.Message}", 5, nameof(GetUserThumbnail));
        }
      }
      return null;
    }

    /// <summary>
    /// Handles server-pushed comment changes; only the Adds list is processed.
    /// </summary>
    internal async void OnJobCommentUpdatedMessageReceived(JobMessageEventArgs<JobCommentUpdatedMessage> msg)
    {
      try
      {
        await WorkflowBackgroundTask.Run(() =>
        {
          // This return only leaves the background lambda, so SearchComments below still runs for
          // ignored messages.
          if (null == msg || null == msg.Message || SelectedJob.Id != msg.Message.JobId)
            return;

          var jobCommentInfo = msg.Message;
          Logger.Log(() => $"Got job comment message: {jobCommentInfo?.ToString()}", 5, nameof(OnJobCommentUpdatedMessageReceived));

          var users = WorkflowClientModule.ConfigurationManager.GetUsers();

          foreach (JobComment jobComment in jobCommentInfo.Adds)
          {
            users.TryGetValue(jobComment.LastModifiedBy, out UserDescription user);

            AddNewCommentInternal(jobComment, user);
          }
        });
        // Comments are added visible, so the search is reapplied to filter them.
        SearchComments();
      }
      catch (Exception ex)
      {
        Logger.Log(() => $"Error when receiving job comment updated message: {ex.ToString()}", 5, nameof(OnJobCommentUpdatedMessageReceived));
      }
    }

    /// <summary>
    /// Releases the event subscription taken in the constructor; calling it again is harmless.
    /// </summary>
    public void Dispose()
    {
      if (jobCommentUpdatedToken != null)
      {
        JobCommentUpdatedMessageEvent.Unsubscribe(jobCommentUpdatedToken);
        jobCommentUpdatedToken = null;
      }
    }
  }

  /// <summary>
  /// One day's section; Date is a local calendar date, and the view hides the section when
  /// HasCommentsInSearch is false.
  /// </summary>
  internal class SortedComments
  {
    public bool HasCommentsInSearch { get; set; }
    public DateTime Date { get; set; }
    public List<JobCommentDetails> Comments { get; set; }
  }

  /// <summary>
  /// A JobComment plus display fields; search sets IsCommentInSearch to false to hide it.
  /// </summary>
  internal class JobCommentDetails : JobComment
  {
    public bool IsCommentInSearch { get; set; }
    public string UserFullName { get; set; }
    public string UserInitials { get; set; }
    public string UserThumbnail { get; set; }
  }

  /// <summary>
  /// Per-author values cached during one retrieval; Thumbnail holds the raw path before it is
  /// turned into a URL.
  /// </summary>
  internal class UserDisplayInformation
  {
    public string FullName { get; set; }
    public string Initials { get; set; }
    public string Thumbnail { get; set; }
  }
}
