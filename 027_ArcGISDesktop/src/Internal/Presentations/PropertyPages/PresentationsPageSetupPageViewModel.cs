/*
 * Page setup page for a presentation. InitializeAsync copies the presentation's page settings by
 * serializing and deserializing them as a CIMPage on the QueuedTask, so edits in the embedded
 * PageSetupControlVM change only that copy. The page's IsModified mirrors the control's through
 * PropertyChanged. CommitAsync writes units, size and paper name into the copy, serializes the old
 * and new page settings and aspect ratios, and submits them as a ChangePageSettingsOperation to
 * the active operation manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Core.Geometry;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Serialization;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
  internal class PresentationPageSetupControlVM : PageSetupControlVM
  {
    public PresentationPageSetupControlVM(bool useMargins = false, bool useCustomMargins = false)
        : base(useMargins, useCustomMargins)
    { }

    /// <summary>
    /// Always reports false; the setter ignores its value and stores false.
    /// </summary>
    public override bool SupportsResizeElements
    {
      get { return false; }
      set { _supportsResizeElements = false; }
    }
  }

  internal class PresentationsPageSetupPageViewModel : BasePageViewModel
  {
    private Presentation _presentation;
    private CIMPage _page;
    private PageSetupControlVM _pageSetupControlVM = new PageSetupControlVM(false, false);

    public PageSetupControlVM PageSetupControlVM
    {
      get
      {
        return _pageSetupControlVM;
      }
    }

    protected override async Task InitializeAsync()
    {
      _presentation = Data[0] as Presentation;

      if (_presentation == null)
        throw new ArgumentException();

      _page = await QueuedTask.Run(() => XmlUtil.DeserializeXML<CIMPage>(XmlUtil.SerializeCartoXObject(_presentation.Definition.PageSettings), false));

      await _pageSetupControlVM.InitializeAsync(_page, false, false, PresentationUtils.CreateScreenPages);
      _pageSetupControlVM.SupportsResizeElements = false;
      NotifyPropertyChanged(() => PageSetupControlVM);
      // Subscribed only after the control has initialized, so changes made while it loads do not
      // set IsModified.
      _pageSetupControlVM.PropertyChanged += PageSetupControlVM_PropertyChanged;
      await base.InitializeAsync();
    }

    private void PageSetupControlVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      IsModified = _pageSetupControlVM.IsModified;
    }

    protected override async Task CommitAsync()
    {
      if (!IsModified)
        return;

      // Both this page and the control must report a change.
      if (!PageSetupControlVM.IsModified)
        return;

      OperationManager opManger = PresentationsModule.ActiveOperationManager;

      await QueuedTask.Run(() =>
      {
        // Units are replaced only when the control has a value; otherwise the copy keeps its
        // original units.
        if (PageSetupControlVM.LinearUnits != null)
          _page.Units = CIMGeomertyHelper.ToCoreUnit((ArcGIS.Core.Internal.CIM.Unit)PageSetupControlVM.LinearUnits) as LinearUnit;
        _page.Width = PageSetupControlVM.Width;
        _page.Height = PageSetupControlVM.Height;
        if (_page.PrinterPreferences == null)
          _page.PrinterPreferences = new CIMPrinterPreferences();

        // The aspect ratio comes straight from the new size; a 10 by 7.5 page gives width 10 and
        // height 7.5.
        var newAR = new CIMAspectRatio();
        newAR.Width = _page.Width;
        newAR.Height = _page.Height;

        _page.PrinterPreferences.PaperName = PageSetupControlVM.SelectedPageSize.Caption;
        // Old values are read from the presentation's current settings and new ones from the
        // edited copy, giving the operation both states.
        var oldPageCss = XmlUtil.SerializeCartoXObject(_presentation.PageSettings);
        var newPageCss = XmlUtil.SerializeCartoXObject(_page);
        var oldARCss = XmlUtil.SerializeCartoXObject(_presentation.AspectRatio.ToCIMAspectRatio());
        var newARCss = XmlUtil.SerializeCartoXObject(newAR);

        ChangePageSettingsOperation operation = new ChangePageSettingsOperation(
          PresentationRes.UpdatePageSettings,
          _presentation.URI,
          _presentation.PageGraphicsMap.URI,
          oldPageCss,
          newPageCss,
          oldARCss,
          newARCss,
          double.NaN);

        // Submitted inside the QueuedTask; the base commit runs after it completes.
        opManger.Do(operation);
      });
      await base.CommitAsync();
    }
  }
}
