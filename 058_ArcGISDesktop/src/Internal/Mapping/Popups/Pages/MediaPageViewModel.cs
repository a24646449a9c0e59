/*
 * A popup page item for a media entry, holding three child text view models for its title, caption
 * and alternative text. The constructor writes title, display text and icon straight into the base
 * fields. LoadTitleAndCaption builds the three children. The item properties and CommitInternal
 * dereference those children directly, so LoadTitleAndCaption has to run before either is used.
 * Setting TitleItem also recomputes DisplayText, while the caption and alt-text setters only
 * replace the child's text item.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  internal class MediaPageViewModel : PageItemViewModel
  {
    /// <summary>
    /// Null until LoadTitleAndCaption creates it, like the caption and alt-text models below.
    /// </summary>
    protected MediaTitleViewModel _titleViewModel;
    protected MediaCaptionViewModel _captionViewModel;
    protected MediaAltTextViewModel _altTextViewModel;

    public MediaPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor, string title, string displayText, ImageSource icon)
      : base(pageController, pageEditor)
    {
      // These are assigned to backing fields, so no change notifications fire during construction.
      _title = title;
      _displayText = displayText;
      _image = icon;
    }

    protected override void Dispose(bool disposing)
    {
      // since this implements IDisposable which implies that a class has
      // disposable objects - so override the dispose method and make sure
      // we dispose of our properties and set our internal variables null

      base.Dispose(disposing);
    }

    /// <summary>
    /// Wraps each string in a new CIMTextMediaInfo and initializes a fresh child model with it,
    /// passing isAttachment to all three. Calling it again replaces the earlier children. altText
    /// defaults to empty.
    /// </summary>
    protected virtual void LoadTitleAndCaption(string title, string caption, bool isAttachment = false, string altText = "")
    {
      CIMTextMediaInfo titleInfo = new CIMTextMediaInfo();
      titleInfo.Text = title;

      this._titleViewModel = new MediaTitleViewModel(_pageController, _pageEditor, isAttachment);
      this._titleViewModel.Initialize(titleInfo);

      CIMTextMediaInfo captionInfo = new CIMTextMediaInfo();
      captionInfo.Text = caption;

      this._captionViewModel = new MediaCaptionViewModel(_pageController, _pageEditor, isAttachment);
      this._captionViewModel.Initialize(captionInfo);

      CIMTextMediaInfo altTextInfo = new CIMTextMediaInfo();
      altTextInfo.Text = altText;

      this._altTextViewModel = new MediaAltTextViewModel(_pageController, _pageEditor, isAttachment);
      this._altTextViewModel.Initialize(altTextInfo);
    }

    #region IPageItemViewModel

    /// <summary>
    /// Calls Commit on the title, caption and alt-text models in that order. It ignores the message
    /// and returns an already completed task.
    /// </summary>
    protected override Task CommitInternal(string message)
    {
      this._titleViewModel.Commit();
      this._captionViewModel.Commit();
      this._altTextViewModel.Commit();

      return Task.CompletedTask;
    }

    /// <summary>
    /// Media pages remove nothing from the popup here.
    /// </summary>
    public override void RemoveFromPopup()
    {
    }

    public MediaTitleViewModel TitleViewModel
    {
      get
      {
        return _titleViewModel;
      }
    }

    public HtmlTextItem TitleItem
    {
      get
      {
        return _titleViewModel.TextItem;
      }
      set
      {
        // After the new item is stored, DisplayText is rebuilt from it through SetDisplayText, so
        // the page's display text follows its title.
        _titleViewModel.TextItem = value;
        SetDisplayText(_titleViewModel.TextItem);
      }
    }

    public MediaCaptionViewModel CaptionViewModel
    {
      get
      {
        return _captionViewModel;
      }
    }

    public HtmlTextItem CaptionItem
    {
      get
      {
        return _captionViewModel.TextItem;
      }
      set
      {
        _captionViewModel.TextItem = value;
      }
    }

    public MediaAltTextViewModel AltTextViewModel
    {
      get
      {
        return _altTextViewModel;
      }
    }

    public HtmlTextItem AltTextItem
    {
      get
      {
        return _altTextViewModel.TextItem;
      }
      set
      {
        _altTextViewModel.TextItem = value;
      }
    }

    #endregion IPageItemViewModel
  }
}
