/*
 * Declares shared enums and small interfaces for the extract-locations dialog, plus one P/Invoke
 * entry point. The interfaces name callbacks a view model can expose, covering loading, drops,
 * selection, text and item editing, visibility and window closing. They carry no implementation.
 * The enums use implicit values that start at 0.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Search.ExtractLocations;
using ArcGIS.Desktop.Search.ExtractLocations.PropertyPages;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  public enum ExtractionRetentionEnum
  {
    keep_first,
    keep_all
  }

  public enum ScanFileTypesEnum
  {
    ScanAllFilesExceptTheseTypes,
    ScanOnlyTheseTypes
  }

  public enum KeywordCaptureControlEnum
  {
    keyword_itself,
    number_chars,
    number_words,
    number_lines,
    blank_line,
    stop_string,
    none
  }

  public enum SearchTargetEnum  
  {
    entire_document,
    near_locations
  }

  public enum MainContentEnum
  {
    ExtractLocationsMain,
    SymbolPicker,
    CustomLocationsEditor,
    CustomAttributesEditor,
    FieldMatcher
  }

  /// <summary>
  /// Extends IItemSelectionVM, so any implementer must also provide SetItemSelection.
  /// </summary>
  internal interface IExtractLocationsVM : IItemSelectionVM
  {
    void UI_Loaded();
    void ItemsDroppedOnTextDisplay(int charIndex, string text, String[] filePaths, System.Windows.Controls.TextBox textBox);
    void ItemsAddedToFilesFolders(String[] filePaths);
  }

  internal interface IItemSelectionVM
  {
    void SetItemSelection(object o, bool selected);
  }

  /// <summary>
  /// Declares start and finish calls around SetItemsSelection. The interface does not enforce
  /// calling them in that order.
  /// </summary>
  internal interface IItemSelectionBatch
  {
    void SelectionBatchStart();
    void SetItemsSelection(System.Collections.IList list, bool selected);
    void SelectionBatchFinish();
  }

  internal interface ITextBoxEditing
  {
    void txtBoxLostFocus(string text);
    void txtBoxEscapeKey(string text);
    void txtBoxEnterKey(string text);
    void renameClick();
  }

  internal interface IItemEditing
  {
    void setItemEditing(object o);
    void itemEditingEnding(bool editIsCanceled);
  }

  internal interface IItemDoubleClickedVM
  {
    void ItemDoubleClicked(object o);
  }

  internal interface IIsVisibleChangedVM
  {
    void IsVisibleChanged(bool oldValue, bool newValue);
  }

  internal interface IFilesDroppedVM
  {
    void filesDropped(string[] paths);
  }

  internal interface IWindowVM
  {
    /// <summary>
    /// Asynchronous, so an implementation can await work, such as a prompt, before it returns the
    /// bool.
    /// </summary>
    Task<bool> CancelWindowClosingAsync();
    void WindowClosed();
  }

  internal enum FileInTemplate
  {
    includeCopy,
    includeReference,
    includeNothing
  }

  /// <summary>
  /// Marshaled as U1, so the native bool is one byte. SetLastError=true lets
  /// Marshal.GetLastWin32Error read the error code after the call.
  /// </summary>
  internal static class NativeMethods
  {
    [DllImport("UIFrameworkUtil.dll", EntryPoint = "IsExtensionLicenseCheckedOut", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool IsExtensionLicenseCheckedOut(int extensionCode);
  }
}

namespace ArcGIS.Desktop.Search.ViewModels
{
  /// <summary>
  /// Implicit values run from IndexingFrequencyHourly at 0 to IndexingFrequencyNever at 5.
  /// </summary>
  enum IndexingFrequency
  {
    IndexingFrequencyHourly, IndexingFrequencyDaily, IndexingFrequencyWeekly,
    IndexingFrequencyMonthly, IndexingFrequencyOnce, IndexingFrequencyNever
  }
}
