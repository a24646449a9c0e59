/*
 * Builds the confirmation shown before map frames are deleted, using the frames' names and the
 * lists of elements that go with them. The constructor fills up to three message slots in a fixed
 * order and marks which slots are visible. When optional elements exist, the dialog asks Yes or No
 * instead of showing a plain OK. OnYes, OnNo and OnCancel each set DialogResult to true and record
 * the choice in UserResult. Any assignment to DoNotAsk writes its inverse to the
 * WarnAboutAssociatedSurrounds setting and saves it at once.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Framework.Utilities;
using System.Collections.Generic;
using ArcGIS.Desktop.Layouts;
using System.Globalization;
using Settings = ArcGIS.Desktop.Internal.Layouts.Properties.Settings;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class DeleteMapFrameDialogViewModel : ViewModelBase
  {
    public DeleteMapFrameDialogViewModel(IEnumerable<MapFrame> mapFrames, string extraMessages, List<Element> optionalElements, List<Element> deleteElements)
    {
      OkText = Resources.Ok;

      // idx counts the filled slots in order: extra messages, then elements to delete, then
      // optional elements. With all three present, idx ends at 3 and both Message1 and Message2
      // are shown; with only one present, only Message0 is used.
      int idx = 0;
      if (!String.IsNullOrEmpty(extraMessages)) _messages[idx++] = extraMessages;

      if (deleteElements != null && deleteElements.Any())
      {
        string elements = deleteElements.Any() ? string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", deleteElements) : null;
        _messages[idx++] = string.Format(Resources.DeleteChartOrTable, elements);
      }

      if (optionalElements != null && optionalElements.Any())
      {
        string elements = optionalElements.Any() ? string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", optionalElements) : null;
        _messages[idx++] = string.Format(Resources.DeleteSurroundsMsg, elements);
        // Optional elements turn the dialog into a question: a No button appears and the OK button
        // reads Yes.
        ShowNo = true;
        OkText = Resources.Yes;
      }

      // A null mapFrames leaves Title unset. A null frame inside the list yields a null name,
      // which string.Join treats as empty.
      var mfNames = mapFrames?.Select(mf => mf?.Name);
      if (mfNames != null)
        Title = string.Format(Resources.DeleteSurroundsTitle, (string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", mfNames)));

      IsMessage1Visible = 1 < idx;
      IsMessage2Visible = 2 < idx;
      // This goes through the setter, so building the dialog also stores
      // WarnAboutAssociatedSurrounds as true and saves the settings.
      DoNotAsk = false;
      // These properties use plain setters or read from _messages, so the view has to be told
      // about them explicitly.
      NotifyPropertyChanged("Title");
      NotifyPropertyChanged("ShowNo");
      NotifyPropertyChanged("Message0");
      NotifyPropertyChanged("Message1");
      NotifyPropertyChanged("Message2");
      NotifyPropertyChanged("IsMessage1Visible");
      NotifyPropertyChanged("IsMessage2Visible");
      NotifyPropertyChanged("DoNotAsk");
    }

    public bool HasExtraMessages {get; set;}

    public bool ShowNo { get; set; }

    private string[] _messages = new string[3]; // 3 messages

    public string Message0 { get { return _messages[0]; } }

    public bool IsMessage1Visible { get; private set; }
    public string Message1 { get { return _messages[1]; } }

    public bool IsMessage2Visible { get; private set; }
    public string Message2 { get { return _messages[2]; } }

    public string OkText { get; private set; }

    private bool _doNotAsk;
    public bool DoNotAsk
    {
      get { return _doNotAsk; }
      set
      {
        _doNotAsk = value;
        // A failed save is only logged; the in-memory value still changes.
        try
        {
          Settings.Default.WarnAboutAssociatedSurrounds = !_doNotAsk;
          Settings.Default.Save();
        }
        catch (Exception ex)
        {
          EventLog.Write(EventLog.EventType.Error, "Save ApplicationSetttings.WarnAboutAssociatedSurrounds: " + ex.Message);
        }
      }
    }

    private bool? _dialogResult;
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    /// <summary>
    /// Dialog Title
    /// </summary>
    public string Title { get; private set; }

    private MessageBoxResult _result;
    public MessageBoxResult UserResult
    {
      get { return _result; }
      set
      {
        SetProperty(ref _result, value, () => UserResult);
      }
    }

    public void OnYes()
    {
      DialogResult = true;
      UserResult = MessageBoxResult.Yes;
    }

    public void OnNo()
    {
      DialogResult = true;
      UserResult = MessageBoxResult.No;
    }

    /// <summary>
    /// Cancel still sets DialogResult to true, so callers tell the outcomes apart by UserResult,
    /// not by DialogResult.
    /// </summary>
    public void OnCancel()
    {
      DialogResult = true;
      UserResult = MessageBoxResult.Cancel;
    }
  }
}
