using ArcGIS.Core.CIM;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Presentations
{
  public sealed class VideoPresentationPage : PresentationPage
  {
    /// <summary>
    /// The path to the video for this video presentation page.
    /// </summary>
    public string VideoURL
    {
      get
      {
        return (this.Definition as CIMVideoPresentationPage)?.VideoSource?.URI;
      }
    }

    private double _fullLength = 0.0;
    /// <summary>
    /// Full length of the Video in seconds.
    /// </summary>
    public double FullLength
    {
      get
      {
        return _fullLength;
      }
      internal set
      {
        SetProperty(ref _fullLength, value, nameof(FullLength));
      }
    }

    /// <summary>
    /// Set the video source for this video presentation page.
    /// </summary>
    /// <param name="videoURL">The URL of the video.</param>
    public void SetVideoSource(string videoURL)
    {
      if (!(this.Definition is CIMVideoPresentationPage))
      {
        return;
      }

      // A new connection replaces the whole VideoSource, so other settings on the previous
      // connection are not carried over.
      var videoDataConnection = new CIMVideoDataConnection()
      {
        URI = videoURL
      };

      this.SetDefinitionProperty(nameof(CIMVideoPresentationPage.VideoSource), videoDataConnection);
    }

    /// <summary>
    /// The start time for the video.
    /// </summary>
    public double StartTime
    {
      get
      {
        double startTime = Math.Max((this.Definition as CIMVideoPresentationPage)?.StartTime ?? 0, 0);
        // A FullLength of zero or less means the length is unknown, so the upper bound becomes
        // TimeSpan.MaxValue in seconds and only the floor of 0 applies. With a length of 120, a
        // stored -3 reads as 0 and a stored 500 reads as 120.
        double fullLength = FullLength > 0 ? FullLength : TimeSpan.MaxValue.TotalSeconds;
      
        return Math.Min(startTime, fullLength);
      }
      // Writes straight to the definition, with no clamping and without going through
      // SetDefinitionProperty as SetStartTime does.
      internal set
      {
        var page = this.Definition as CIMVideoPresentationPage;
        if (page == null)
        {
          return;
        }

        page.StartTime = value;
      }
    }

    /// <summary>
    /// Set the start time for this video presentation page.
    /// </summary>
    /// <param name="startTime">The start time in seconds for the video.</param>
    public void SetStartTime(double startTime)
    {
      if (!(this.Definition is CIMVideoPresentationPage))
      {
        return;
      }

      // The value is stored as given; clamping to 0..FullLength happens only when StartTime is
      // read.
      this.SetDefinitionProperty(nameof(CIMVideoPresentationPage.StartTime), startTime);
    }

    /// <summary>
    /// The end time for the video.
    /// </summary>
    public double EndTime
    {
      get
      {
        // A missing definition reads as an unbounded end, which is then cut to the clip length;
        // with FullLength 120 it returns 120.
        double endTime = Math.Max((this.Definition as CIMVideoPresentationPage)?.EndTime ?? TimeSpan.MaxValue.TotalSeconds, 0);
        double fullLength = FullLength > 0 ? FullLength : TimeSpan.MaxValue.TotalSeconds;

        return Math.Min(endTime, fullLength);
      }
      internal set
      {
        var page = this.Definition as CIMVideoPresentationPage;
        if (page == null)
        {
          return;
        }

        page.EndTime = value;
      }
    }

    /// <summary>
    /// Set the end time for this video presentation page.
    /// </summary>
    /// <param name="endTime">The end time in seconds for the video.</param>
    public void SetEndTime(double endTime)
    {
      if (!(this.Definition is CIMVideoPresentationPage))
      {
        return;
      }

      // Stored unclamped, and nothing here keeps it at or after StartTime.
      this.SetDefinitionProperty(nameof(CIMVideoPresentationPage.EndTime), endTime);
    }

    internal string VideoURI => (this.Definition as CIMVideoPresentationPage)?.VideoSource?.URI;

    internal override bool CanRepairDataSource => this.IsBrokenDataSource;

    internal override bool IsBrokenDataSource
    {
      get
      {
        return base.IsBrokenDataSource;
      }
      set
      {
        base.IsBrokenDataSource = value;
        // CanRepairDataSource is derived from this flag, so its change is raised here for bindings
        // to refresh.
        NotifyPropertyChanged(nameof(CanRepairDataSource));
      }
    }

    internal bool AutoPlay
    {
      get
      {
        return (this.Definition as CIMVideoPresentationPage)?.AutoPlay ?? false;
      }
    }

    internal VideoPresentationPage(Presentation presentation, string uri, CIMPresentationPage definition)
      : base(presentation, uri, definition)
    {
    }

    internal override bool OnDefinitionUpdated(CIMPresentationPage definition, ref List<PresentationPageUpdateHints> hints)
    {
      // When the base rejects the update, the broken-source flag keeps its previous value.
      if (!base.OnDefinitionUpdated(definition, ref hints))
      {
        return false;
      }

      // Update IsBrokenDataSource
      this.IsBrokenDataSource = !string.IsNullOrEmpty(this.VideoURI) && !File.Exists(this.VideoURI);

      return true;
    }

    /// <summary>
    /// Property names for SetDefinitionProperty resolve against the video definition type.
    /// </summary>
    protected override PropertyInfo GetDefinitionProperty(string propName)
    {
      return typeof(CIMVideoPresentationPage).GetProperty(propName);
    }

    internal override void CheckUpdateHints(CIMPresentationPage newDefinition, ref List<PresentationPageUpdateHints> hints)
    {
      var currentPage = this.Definition as CIMVideoPresentationPage;
      if (currentPage == null)
      {
        return;
      }

      var newPage = newDefinition as CIMVideoPresentationPage;
      if (newPage == null)
      {
        return;
      }

      // Null-conditional access makes a missing VideoSource compare as a null URI, so adding or
      // removing a source also adds the Source hint.
      if(currentPage.VideoSource?.URI != newPage.VideoSource?.URI)
      {
        hints.Add(PresentationPageUpdateHints.Source);
      }
    }
  }
}
