/*
 * Reads, writes, imports, exports and converts an item's metadata by handing its item information
 * record to ItemInfoHelper. Every operation except CanEdit and GetXml first checks
 * QueuedTask.OnWorker and throws CalledOnWrongThreadException when it is called off the worker
 * thread. Most operations pass _itemInfoValue by ref, so the helper can change the cached record
 * in place. They also swallow any exception from the helper, so the caller learns of no failure;
 * Synchronize returns an empty string in that case. SetXml is the exception: it refuses
 * non-editable items and lets helper errors propagate.
 */
using System;
using ArcGIS.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// An item's metadata, read and written through its item info as the project does its own
  /// (the drone catalog dataset keeps its settings in its feature class's metadata).
  /// </summary>
  public partial class Item : IMetadata
  {
    public bool CanEdit()
    {
      return ItemInfoHelper.GetCanEditMetadata(_itemInfoValue);
    }

    public string GetXml()
    {
      // As the project's: the thread check throws, every other failure returns an empty string.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      try
      {
        var itemInfoValue = _itemInfoValue;
        // The helper takes the record by ref, so a local copy is passed here. Any change the
        // helper makes goes to that local, and _itemInfoValue is left as it was.
        return ItemInfoHelper.GetMetadata(ref itemInfoValue).xml;
      }
      catch (Exception)
      {
      }
      return String.Empty;
    }

    public void SetXml(string xml)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      // Checking editability before the write makes a read-only item fail loudly with
      // InvalidOperationException, unlike the other writes, which fail silently.
      if (!CanEdit())
        throw new InvalidOperationException(@"The metadata for this item cannot be edited");
      // The metadata is stored first and the in-memory record is refreshed by ref from the same
      // xml afterwards. Without the second step, the record would disagree with what was just
      // written.
      ItemInfoHelper.PutMetadata(_itemInfoValue, xml);
      ItemInfoHelper.ItemInfoService.UpdateItemInfoByMetadata(ref _itemInfoValue, xml, false);
    }

    public string Synchronize()
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        // Passing the field by ref lets the helper update the cached record as part of
        // synchronizing. Any failure becomes an empty string at the end of the method.
        return ItemInfoHelper.Synchronize(ref _itemInfoValue);
      }
      catch (Exception)
      {
      }
      return String.Empty;
    }

    public void CopyMetadataFromItem(Item sourceItem)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        // A property cannot be passed by ref, so the source item's record goes through a local. No
        // style is applied and the style sheet path is empty.
        var itemInfoValueSource = sourceItem.ItemInfoValue;
        ItemInfoHelper.ImportMetadata(ref _itemInfoValue, ref itemInfoValueSource, MDImportExportOption.esriMetadataStyleNone, string.Empty);
      }
      catch (Exception)
      {
      }
    }

    public void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType)
    {
      // Delegating to the full overload keeps the thread check and the error swallowing in one
      // place.
      ImportMetadata(catalogPathOrMDUri, importType, string.Empty);
    }

    public void ImportMetadata(string catalogPathOrMDUri, MDImportExportOption importType, string styleSheetPath)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.ImportMetadata(ref _itemInfoValue, catalogPathOrMDUri, importType, styleSheetPath);
      }
      catch (Exception)
      {
      }
    }

    public void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption)
    {
      // This overload likewise routes through the full one with an empty style sheet path, so both
      // share the same thread check.
      ExportMetadata(outputFilePath, exportType, removalOption, string.Empty);
    }

    public void ExportMetadata(string outputFilePath, MDImportExportOption exportType, MDExportRemovalOption removalOption, string styleSheetPath)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.ExportMetadata(ref _itemInfoValue, outputFilePath, exportType, removalOption, styleSheetPath);
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsXML(string outputFilePath, MDSaveAsXMLOption outputType)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.SaveMetadataAsXML(ref _itemInfoValue, outputFilePath, outputType);
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsHTML(string outputFilePath, MDSaveAsHTMLOption outputType)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.SaveMetadataAsHTML(ref _itemInfoValue, outputFilePath, outputType);
      }
      catch (Exception)
      {
      }
    }

    public void SaveMetadataAsUsingCustomXSLT(string customXSLTFilePath, string outputFilePath)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.SaveMetadataAsUsingCustomXSLT(ref _itemInfoValue, customXSLTFilePath, outputFilePath);
      }
      catch (Exception)
      {
      }
    }

    public void UpgradeMetadata(MDUpgradeOption upgradeOption)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.UpgradeMetadata(ref _itemInfoValue, upgradeOption);
      }
      catch (Exception)
      {
      }
    }

    public void DeleteMetadataContent(MDDeleteContentOption deleteOption)
    {
      if (!QueuedTask.OnWorker)
        throw new CalledOnWrongThreadException();
      try
      {
        ItemInfoHelper.DeleteMetadataContent(ref _itemInfoValue, deleteOption);
      }
      catch (Exception)
      {
      }
    }
  }
}
