using System.ComponentModel;
using System.Windows.Media;
using System;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Properties;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Represents an informational message to be presented to the user.
  /// </summary>
  public class Notification : INotifyPropertyChanged
  {
    /// <summary>
    /// A textual informational message to be presented to the user.
    /// </summary>
    public string Message
    {
      get
      {
        return message;
      }
      set
      {
        // Equal values return early, so PropertyChanged fires only on a real change. The setters
        // below follow the same pattern. String equality here is by value.
        if (message == value)
          return;

        message = value;
        OnPropertyChanged("Message");
      }
    }

    private int id;
    /// <summary>
    /// An id for the notification.
    /// </summary>
    public int Id
    {
      get
      {
        return id;
      }
      // Internal setter: code outside this assembly can read the id but never assign it.
      internal set
      {
        if(id == value)
          return;

        id = value;
        OnPropertyChanged("Id");
      }
    }


    private string message;
    private string imageUrl;

    /// <summary>
    /// A url to a image resource to be displayed next to the message.
    /// </summary>
    public string ImageUrl
    {
      get
      {
        return imageUrl;
      }
      set
      {
        if (imageUrl == value)
          return;

        imageUrl = value;
        OnPropertyChanged("ImageUrl");
      }
    }


    private ImageSource imageSource;

    /// <summary>
    /// The image source to be displayed.
    /// </summary>
    public ImageSource ImageSource
    {
      get
      {
        return this.imageSource;
      }
      set
      {
        // ImageSource is compared by reference, so a different instance with the same image still
        // raises PropertyChanged.
        if (this.imageSource == value)
          return;

        this.imageSource = value;
        OnPropertyChanged("ImageSource");
      }
    }

    private string title;

    /// <summary>
    /// A title for the message.
    /// </summary>
    public string Title
    {
      get
      {
        return title;
      }
      set
      {
        if (title == value)
          return;

        title = value;
        OnPropertyChanged("Title");
      }
    }


    private string helpTopic;

    /// <summary>
    /// The help topic to be opened (via F1 or Help button) when this message is selected.
    /// </summary>
    public string HelpTopic
    {
      get
      {
        return helpTopic;
      }
      set
      {
        if (helpTopic == value)
          return;

        helpTopic = value;
        OnPropertyChanged("HelpTopic");
        // HasHelpTopic is derived from HelpTopic and has no setter of its own, so its change is
        // raised here.
        OnPropertyChanged("HasHelpTopic");
      }
    }

    /// <summary>
    /// True if the HelpTopic property is not null or empty, or if the notification is an announcement
    /// </summary>
    public bool HasHelpTopic
    {
      get
      {
        // An announcement counts as having help even with no HelpTopic. OnClick still opens help
        // only when HelpTopic is non-empty.
        return !string.IsNullOrEmpty(this.HelpTopic) || this.IsAnnouncement;
      }
    }

    /// <summary>
    /// The default comes from resources, so it follows the UI language until a caller sets another
    /// value.
    /// </summary>
    private string helpText = Properties.Resources.LearnMore;
    /// <summary>
    /// The help text to be displayed to the user.
    /// </summary>
    public string HelpText
    {
      get
      {
        return helpText;
      }
      set
      {
        if (helpText == value)
          return;

        helpText = value;
        OnPropertyChanged("HelpText");
      }
    }

    internal bool OverrideLearnMore
    {
      get
      {
        // For example, OpenHTMLNotification gives true, while plain Notification and
        // UpdateNotification give false.
        return IsMethodOverridden(this, "OnHelpTextClicked");
      }
    }

    /// <summary>
    /// Called when the help text is clicked. This allows redirect of the learn more link.
    /// </summary>
    protected internal virtual void OnHelpTextClicked()
    {
    }

    /// <summary>
    /// An indication of whether the notification will be shown in the notification list
    /// </summary>
    internal bool ShowsInNotificationPane
    {
      get; set;
    }

    /// <summary>
    /// Severity levels
    /// </summary>
    public enum SeverityLevel
    {
      /// <summary>
      /// Low priority issue
      /// </summary>
      Low = 0,
      /// <summary>
      /// High priority issue
      /// </summary>
      High = 1,
      /// <summary>
      /// A warning (repeats of it are held back as those of a low priority issue are)
      /// </summary>
      Warning = 2,
      /// <summary>
      /// Information (the low priority level under the names the notifying parts use)
      /// </summary>
      Information = Low,
      Informational = Low
    }

    /// <summary>
    /// Types of notifications that can be added
    /// </summary>
    public enum NotificationLevel
    {
      /// <summary>
      /// Show the notification as application level
      /// </summary>
      Application = 0,
      /// <summary>
      /// Show the notification as project-level
      /// </summary>
      Project = 1
    }

    /// <summary>
    /// Defines whether the notification should be application or project level
    /// </summary>
    internal bool IsApplicationLevel
    {
      get; set;
    }

    internal bool IsAnnouncement
    {
      get;
      set;
    }

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public Notification()
    {
    }

    /// <summary>
    /// Arguments constructor
    /// </summary>
    public Notification(NotificationLevel level, NotificationType type)
    {
      // Only this constructor sets ShowsInNotificationPane. The default constructor leaves it
      // false, IsApplicationLevel false and Type at its default.
      ShowsInNotificationPane = true;
      IsApplicationLevel = level == NotificationLevel.Application;
      Type = type;
    }
    #endregion

    #region INpc

    internal NotificationType Type { get; set; }

    private void OnPropertyChanged(String propertyName)
    {
      // The handler is copied to a local first, so an unsubscribe between the null check and the
      // call cannot leave it null.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Called when the notification is clicked. Opens the help topic, if any.
    /// </summary>
    protected internal virtual void OnClick()
    {
      if (!string.IsNullOrEmpty(HelpTopic))
        FrameworkApplication.ShowHelpTopic(HelpTopic);
    }

    /// <summary>
    /// Called when a hyperlink command in the notification is invoked.
    /// </summary>
    /// <param name="commandName">The name of the command.</param>
    protected internal virtual void OnHyperlinkCommand(string commandName)
    {
    }

    /// <summary>
    /// INPC implementation
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region Severity, TimeStamp

    /// <summary>
    /// The severity of the notification: high or low. This is used for Geoprocessing tool message severity.
    /// However, it can be used for all informational messages
    /// </summary>
    public SeverityLevel Severity
    {
      // Plain auto-property: setting it raises no PropertyChanged.
      get;
      set;
    }

    private DateTime timeStamp;
    /// <summary>
    /// The time stamp of the notification: when was it created
    /// </summary>
    public DateTime TimeStamp
    {
      get
      {
        return timeStamp;
      }
      set
      {
        if (timeStamp == value)
          return;

        timeStamp = value;
        OnPropertyChanged("TimeStamp");
      }
    }

    internal static bool IsMethodOverridden(Object obj, string methodName)
    {
      if (obj == null)
        return false;

      var type = obj.GetType();
      var baseType = type.BaseType;
      if (baseType == null) 
        return false;

      // NonPublic is included because OnHelpTextClicked is protected internal, so Public alone
      // would not find it.
      var parentMethod = baseType.GetMethod(methodName,
          System.Reflection.BindingFlags.Instance |
          System.Reflection.BindingFlags.Public |
          System.Reflection.BindingFlags.NonPublic);

      var childMethod = type.GetMethod(methodName,
          System.Reflection.BindingFlags.Instance |
          System.Reflection.BindingFlags.Public |
          System.Reflection.BindingFlags.NonPublic);

      // This compares only against the direct base type. An override declared in an intermediate
      // class compares equal and reports false. A plain Notification has object as its base, which
      // has no such method, so the result is false.
      return parentMethod != null && childMethod != null &&
             childMethod.DeclaringType != parentMethod.DeclaringType;
    }
    #endregion
  }

  internal sealed class UpdateNotification : Notification
  {
    internal UpdateNotification()
      : base()
    {
      // A missing key, or a value that is not an ImageSource, leaves Source null.
      var image = new System.Windows.Controls.Image
      {
        Stretch = System.Windows.Media.Stretch.Uniform,
        Source = System.Windows.Application.Current.Resources["SoftwareUpdateDownload48"] as System.Windows.Media.ImageSource
      };

      ImageContent = image;
    }
    public FrameworkElement Content { get; set; }
    public FrameworkElement ImageContent { get; set; }

    protected internal override void OnClick()
    {
      // Removed first so the entry is gone before the about tab opens. OpenBackstage is queued
      // through QueueIdleAction instead of being called inline.
      FrameworkApplication.RemoveNotification(this);

      //open the about tab
      ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(() =>
      {
        FrameworkApplication.OpenBackstage("esri_core_aboutTab");
      });
    }
  }

  internal class OpenHTMLNotification : Notification
  {
    public OpenHTMLNotification()
      : base()
    {
    }

    public OpenHTMLNotification(NotificationLevel level, NotificationType type)
      : base(level, type)
    {
    }

    public string Html { get; set; }

    protected internal override void OnHelpTextClicked()
    {
      var announcement = new Announcements.AnnouncementBrowserWindow(Html, false);
      // ShowDialog blocks until the window closes.
      announcement.ShowDialog();
    }
  }
  internal class NotificationTemplateSelector : DataTemplateSelector
  {
    public DataTemplate StandardTemplate { get; set; }
    public DataTemplate CustomTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // These two types get the custom template. Every other notification, including
      // OpenHTMLNotification, gets the standard one.
      if (item is UpdateNotification || item is SystemWarningNotification)
      {
        return CustomTemplate;
      }
      return StandardTemplate;
    }
  }

}
