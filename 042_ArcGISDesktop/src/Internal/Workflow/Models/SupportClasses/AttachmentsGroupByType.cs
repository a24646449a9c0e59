/*
 * Groups job attachments under a name by wrapping each in an AttachmentRecord kept in the
 * observable Children collection. Each record added to Children gets a subscription to its
 * property changes, which the group re-raises through its own PropertyChanged.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal class AttachmentsGroupByType : INotifyPropertyChanged
  {
    public AttachmentsGroupByType(string name, List<JobAttachment> fileList)
    {
      Name = name;
      Children = new ObservableCollection<AttachmentRecord>();
      // The handler is attached before the loop so the records added below are subscribed too;
      // attaching it afterwards would leave them unwatched.
      Children.CollectionChanged += childrenitem_CollectionChanged;

      foreach (JobAttachment item in fileList)
      {
        Children.Add(new AttachmentRecord(item));
      }
    }
    #region properties
    public string Name { get; internal set; }

    public ObservableCollection<AttachmentRecord> Children { get; internal set; }

    #endregion

    #region Events
    void childrenitem_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only Add actions subscribe records; other collection changes do nothing here.
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (var item in e.NewItems)
        {
          var childRecord = item as AttachmentRecord;
          if (childRecord != null)
            childRecord.PropertyChanged += this.attachmentrec_PropertyChanged;
        }
      }
    }

    void attachmentrec_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      AttachmentRecord child = sender as AttachmentRecord;
      // The event is raised with the child as sender, not this group, and keeps the child's
      // property name.
      PropertyChanged?.Invoke(child, new PropertyChangedEventArgs(e.PropertyName));
    }

    #endregion

    #region INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion  
  }

}
