/*
 * Provides ribbon tools that insert report elements into the active layout view: dynamic text
 * showing a field value or a statistic, an attachment element, and a dynamic picture whose source
 * is a report field or an Arcade expression. ShowDialog (or, for attachments, activation) asks the
 * user for a choice and returns false to refuse insertion. The choice is kept in static properties
 * or in LayoutsModule.InsertDefaults.DefaultText, where the rectangle sketch finishing later can
 * read it. The field text tools also attach template tokens in FinishSketch and, when asked, add a
 * label in the page or group header in OnInserted; both clear DefaultText afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;
using Res = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;
using View = ArcGIS.Desktop.Internal.Mapping.View;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Base for the field and statistic text tools; the ReportTextProperties passed by each subclass
  /// decides which value the dialog starts with, and the element is sketched as a rectangle
  /// paragraph.
  /// </summary>
  internal class ReportNewFieldElementToolBase : NewTextToolBase
  {  
    /// <summary>
    /// These statics are shared by every instance and subclass, so they hold only the latest dialog
    /// choice and must be set by ShowDialog before FinishSketch and OnInserted read them.
    /// </summary>
    internal static string DynamicTextFieldName { get; set; }

    /// <summary>
    /// Holds the template dialog's FieldIndex as text; the non-template path leaves it empty.
    /// </summary>
    internal static string CustomTokenFieldIndex { get; set; }

    internal static bool TemplateAddLabel { get; set; }

    internal static FieldOption FieldOption { get; set; }

    ReportTextProperties _property;

    public ReportNewFieldElementToolBase(ReportTextProperties property) : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.RectangleParagraph,
      "/ArcGIS.Desktop.Resources;component/Cursors/InsertRectangleText.cur")
    {
      _property = property;
    }

    /// <summary>
    /// Returns false with no report active section; otherwise shows the template or regular text
    /// dialog, and on OK stores the token as the default text and reactivates the report pane.
    /// </summary>
    internal override bool ShowDialog()
    {
      // check to see if in the reports view
      LayoutViewInternal layoutView = LayoutsModule.ActiveLayoutView;

      Report report = layoutView?.Layout?.FindReport();
      if (report?.ActiveSection == null)
        return false;

      ReportPaneViewModel vm = Framework.FrameworkApplication.Panes.ActivePane as ReportPaneViewModel;

      // view model is always reset so set them to these values before calling dialog to ensure none are set
      DynamicTextFieldName = string.Empty;
      // TemplateAddLabel and FieldOption are not reset here; they are assigned only from the
      // dialog branches below.
      CustomTokenFieldIndex = string.Empty;

      bool? res;
      string token;
      if (report.IsTemplate)
      {
        var dlg = new ReportTemplateTextDialogViewModel(true, false, false, false);
        Util.NonAwaitCall(() => dlg.Initialize(layoutView.Layout, new ReportDynamicText(_property)));

        DialogManager.ShowDialog(dlg);
        res = dlg.DialogResult;
        token = dlg.Token;
        DynamicTextFieldName = dlg.TemplateFieldName;
        CustomTokenFieldIndex = dlg.FieldIndex.ToString();
        TemplateAddLabel = dlg.AddLabel;
        FieldOption = dlg.FieldOption;
      }
      else
      {
        var dlg = new ReportTextDialogViewModel(true, false);
        Util.NonAwaitCall(() => dlg.Initialize(layoutView.Layout, new ReportDynamicText(_property)));

        DialogManager.ShowDialog(dlg);
        res = dlg.DialogResult;
        token = dlg.Token;
        DynamicTextFieldName = dlg.SelectedFieldName;
        TemplateAddLabel = dlg.AddLabel;
      }     

      // A null DialogResult counts as cancel; the current tool falls back to select-by-rectangle
      // unless the LastToolActive setting keeps this tool active.
      if (!res.GetValueOrDefault())
      {
        if (!Settings.Default.LastToolActive)
          ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";

        return false;
      }

      // The chosen token becomes the text the base tool gives the new paragraph element.
      LayoutsModule.InsertDefaults.DefaultText = token;

      vm?.Activate();

      return true;
    }

    /// <summary>
    /// For template reports, adds the stored token and field index to the element attributes; when
    /// attributes is null nothing is added and the base call still runs.
    /// </summary>
    internal override async Task<bool> FinishSketch(string geomStr, INativePropertySet attributes = null)
    {
      if (LayoutsModule.ActiveLayoutView?.Layout?.FindReport()?.IsTemplate == true && attributes != null)
      {
          attributes.AddKeyValue("ReportTemplateToken", DynamicTextFieldName);
          attributes.AddKeyValue("ReportTemplateTokenFieldIndex", CustomTokenFieldIndex);
      }

      bool result = await base.FinishSketch(geomStr, attributes);

      // reset the default text
      LayoutsModule.InsertDefaults.DefaultText = "";

      return result;
    }

    /// <summary>
    /// When the user asked for a label, creates a second text element in the header above the
    /// details section that received the new element. Because the method is async void and the
    /// creation is wrapped in an empty catch, a failure only means no label is added.
    /// </summary>
    internal override async void OnInserted(View view, Element element)
    {
      base.OnInserted(view, element);

      if (view is LayoutViewInternal && TemplateAddLabel)
      {
        var report = (view as LayoutViewInternal).Layout.FindReport();

        // get the page header or group header
        var headerSection = (report?.ActiveSection as ReportDetails)?.Parent?.GetElements()?.FirstOrDefault(e =>
          e is ReportPageHeader || e is ReportGroupHeader) as ReportSectionElement;
        if (headerSection == null)
        {
          LayoutsModule.InsertDefaults.DefaultText = "";
          return;
        }

        Element task = null;
        try
        {
          task = await QueuedTask.Run(() =>
          {
            // create a label in the header
            Envelope env = headerSection.GetBounds(false);
            var elemEnv = element.GetBounds(false);

            // The label keeps the element's horizontal extent, sits on the header's bottom edge
            // and is no taller than the header. Example: element X 1 to 3, height 0.5, header YMin
            // 9, height 0.3 gives a label rectangle X 1 to 3, Y 9 to 9.3.
            double height = Math.Min(elemEnv.Height, env.Height);

            Envelope newEnv = new EnvelopeBuilderEx(elemEnv.XMin, env.YMin, elemEnv.XMax,
                env.YMin + height).ToGeometry(); 

            string geomStr = PolygonBuilderEx.CreatePolygon(newEnv).ToXml();
            INativePropertySet attributes = null;
            if (report?.IsTemplate ?? false)
            {
              // Swapping "field-value" for "field-name" in the token turns it into one that shows
              // the field's name instead of its value.
              string template = DynamicTextFieldName.Replace("field-value", "field-name");
              ReportDynamicText reportDynTxt = new ReportDynamicText(ReportTextProperties.FieldName, template);

              IItemInfoService svc = ServiceManager.Find<IItemInfoService>();          
              // With FieldOption.FieldName no token attributes are attached and the raw
              // DynamicTextFieldName is used as the text.
              if (svc != null && FieldOption != FieldOption.FieldName)
              {
                attributes = svc.CreateNativePropertySet();
                attributes.AddKeyValue("ReportTemplateToken", template);
                attributes.AddKeyValue("ReportTemplateTokenFieldIndex",CustomTokenFieldIndex);              
              }
              LayoutsModule.InsertDefaults.DefaultText = FieldOption != FieldOption.FieldName? reportDynTxt.DynamicText: DynamicTextFieldName;
            }
            else
            {
              LayoutsModule.InsertDefaults.DefaultText = DynamicTextFieldName;
              // Expression-based fields have no single field name, so the generic label text is
              // used instead.
              if (DynamicTextFieldName.Contains("expression/"))
              {
                LayoutsModule.InsertDefaults.DefaultText = ReportRes.TemplateFieldLabelText;
              }
            }

            // The label is named after the inserted element followed by the label text resource.
            Element text = ElementFactoryInternal.CreateElement(headerSection, ServiceContracts.LayoutElementType.RectangleParagraph,
              $"{element.Name} {ReportRes.TemplateFieldLabelText}", geomStr, attributes);


            return text;
          });
        }
        catch
        {
        }
        // Publishing ElementAdded lets listeners see the label, which was created on the queued
        // task; it is skipped when creation threw or returned null.
        if (task != null)
          ElementEvent.Publish(new ElementEventArgs(ElementEventHint.ElementAdded, (view as LayoutViewInternal).Layout, new Element[] { task }));
      }

      // reset the default text
      LayoutsModule.InsertDefaults.DefaultText = "";
    }
  }

  internal class ReportNewFieldElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewFieldElementTool() : base(ReportTextProperties.Value)
    {
    }
  }

  internal class ReportNewAvgElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewAvgElementTool() : base(ReportTextProperties.Mean)
    {
    }
  }

  internal class ReportNewCountElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewCountElementTool() : base(ReportTextProperties.Count)
    {
    }
  }

  internal class ReportNewMaxElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewMaxElementTool() : base(ReportTextProperties.Max)
    {
    }
  }

  internal class ReportNewMinElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewMinElementTool() : base(ReportTextProperties.Min)
    {
    }
  }

  internal class ReportNewStdDevElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewStdDevElementTool() : base(ReportTextProperties.StdDev)
    {
    }
  }

  internal class ReportNewSumElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewSumElementTool() : base(ReportTextProperties.Sum)
    {
    }
  }

  internal class ReportNewMedianElementTool : ReportNewFieldElementToolBase
  {
    public ReportNewMedianElementTool() : base(ReportTextProperties.Median)
    {
    }
  }

  /// <summary>
  /// The attachment check runs when the tool is activated and its result is cached, because
  /// ShowDialog is synchronous while the attachment query is awaited.
  /// </summary>
  internal class NewAttachmentTool : NewElementToolBase
  {
    private bool _showDialogResult;

    public NewAttachmentTool() : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.Attachment, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
    {
    }

    protected override async Task OnActivateAsync(bool active)
    {
        if (active)
        {
            _showDialogResult = await ShowDialogAsync();
        }
        await base.OnActivateAsync(active);
    }
    internal async Task<bool> ShowDialogAsync()
    {
      // check to see if in the reports view
      LayoutViewInternal layoutView = LayoutsModule.ActiveLayoutView;

      Report report = layoutView?.Layout?.FindReport();
      // Template reports skip the check and always allow insertion.
      if (report?.IsTemplate == true)
        return true;
      // Without an active section or a data source the element is refused silently, with no
      // message.
      if (report?.ActiveSection == null || report.ActiveSectionDataSource == null)
        return false;

      string sectionName = report.ActiveDataSourceSection.Name;

      var result = await report.HasAttachmentsAsync(sectionName);
      if (!result)
      {
        // When the data source section is the report section itself, the message names the report
        // instead of the section.
        if (report.ActiveDataSourceSection is ReportSection)
          sectionName = report.Name;

        DialogManager.ShowMessageBox(ReportRes.NoAttachmentsMsg, sectionName,
          button: MessageBoxButton.OK, image: MessageBoxImage.Question);
        return false;
      }

      return true;
    }

    internal override bool ShowDialog()
    {
      return _showDialogResult;
    }
  }

  /// <summary>
  /// SourceUrl holds a dyn tag built from the dialog choice and is handed out through
  /// CustomProperty for the new picture element.
  /// </summary>
  internal class NewDynamicPictureTool : NewElementToolBase
  {
    internal static string SourceUrl { get; set; }

    internal override object CustomProperty
    {
      get {
        return SourceUrl;
      }
    }

    public NewDynamicPictureTool() : base(SketchGeometryType.Rectangle,
      ServiceContracts.LayoutElementType.Picture,
      "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur")
    {
    }

    internal override bool ShowDialog()
    {
      // check to see if in the reports view
      LayoutViewInternal layoutView = LayoutsModule.ActiveLayoutView;

      Report report = layoutView?.Layout?.FindReport();
      if (report?.ActiveSection == null)
        return false;

      ReportPaneViewModel vm = Framework.FrameworkApplication.Panes.ActivePane as ReportPaneViewModel;
      bool? res;
      string fieldName;
      string expression = string.Empty;
      // The template dialog only yields a field name, so expression stays empty on this path.
      if (report?.IsTemplate == true)
      {
        var dlg = new ReportTemplateTextDialogViewModel(true, true, false, false);
        Util.NonAwaitCall(() =>
          dlg.Initialize(layoutView.Layout, new ReportDynamicText(ReportTextProperties.Value)));

        DialogManager.ShowDialog(dlg);
        res = dlg.DialogResult;
        fieldName = dlg.TemplateFieldName;
      }
      else
      {
        var dlg = new ReportTextDialogViewModel(true, true);
        Util.NonAwaitCall(() => dlg.Initialize(layoutView.Layout, new ReportDynamicText(ReportTextProperties.Value)));
        DialogManager.ShowDialog(dlg);
        res = dlg.DialogResult;
        fieldName = dlg.FieldProperties.SelectedFieldName;
        expression = dlg.ExpressionVM.Expression;
      }
      
      if (!res.GetValueOrDefault())
      {
        if (!Settings.Default.LastToolActive)
          ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";

        return false;
      }

      // if field name is expression, need custom syntax
      if (fieldName == Res.ExpressionOption)
        SourceUrl = $"<dyn type=\"report\" property=" +
          $"\"{ReportTextProperties.Value.ToText()}\" arcade=" +
          $"\"{expression.EncodeXml()}\"/>";
      else
        SourceUrl = $"<dyn type=\"report\" property=" +
          $"\"{ReportTextProperties.Value.ToText()}\" field=\"{fieldName}\"/>";

      // Reactivates the report pane once the dialog has closed and the source is stored.
      vm?.Activate();

      return true;
    }
  }
}
