/*
 * Helpers for the suitability modeling pane. They read and rewrite the saved model JSON file, turn
 * chart series and CIM objects into strings and back, read the active tab header from the evaluate
 * pane, and build the map's query layer list and its group and raster layers. The model file has
 * an "SAModels" root holding an "Info" object, whose "ModelNames" and "ModelTypes" arrays are kept
 * parallel by index, plus one property per model name. Every layer definition read and layer
 * creation runs inside QueuedTask.Run and is awaited. Changes to the suitability query collections
 * are pushed back through RunOnUIThread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    /// <summary>
    /// Returns true as soon as any model listed in the saved file has an "Evaluate" object whose
    /// DefaultEvaluateTemplate flag reads false. An absent flag defaults to true, so such a model
    /// counts as using the default template. Missing control parameters, an empty or missing name
    /// list, or any read or parse exception all give false.
    /// </summary>
    internal bool ContainerHasSavedEvaluate()
    {
      // The model file path comes from the control panel parameters; without them there is no file
      // to inspect.
      var cp = GetPanelParameters("Control") as ControlParameters;
      if (cp == null)
        return false;

      bool customSum = false;
      string strModelFile = cp.ModelPath;
      try
      {
        using (System.IO.StreamReader model_reader = new System.IO.StreamReader(strModelFile))
        {
          var jobj = JObject.Parse(model_reader.ReadToEnd());

          // If "SAModels" or "Info" is absent, the indexer chain throws on the null token, and the
          // catch below turns that into false.
          var info = (JArray)jobj["SAModels"]["Info"]["ModelNames"];
          if (info == null || (info != null && info.Count() == 0))
            return false;

          foreach (var model in info)
          {
            // A name in ModelNames with no matching model object is skipped, not treated as an
            // error.
            var modelobj = (JObject)jobj["SAModels"][(string)model];
            if (modelobj == null)
              continue;

            var evalObj = (JObject)modelobj["Evaluate"];
            if (evalObj != null)
            {
              // Only an explicit false marks a customized evaluate template; a missing key uses
              // the true default passed here.
              bool bDefaultEvalTemplate = GetJObjectBoolValue(evalObj, "DefaultEvaluateTemplate", true);
              if (!bDefaultEvalTemplate)
              {
                return true;
              }
            }
          }
        }
      }
      catch
      {
        return false;
      }

      // Reaching this point means no listed model had a customized evaluate template.
      return customSum;
    }

    /// <summary>
    /// Maps an evaluate type to the Text of the active header in the matching section viewmodel:
    /// overview, criteria, summarize, validate or locate. Each section exposes two active tabs, and
    /// each tab is cast to its own header type. The result is empty when the pane, any section or
    /// the chosen active tab is null, or when the type matches no branch.
    /// </summary>
    private string GetEvaluateTabText(eEvaluateType evalType)
    {
      EvaluatePanelViewModel evalPneVM = GetSuitabilityEvaluatePaneVM();
      if (evalPneVM == null)
        return string.Empty;

      // All five section viewmodels must exist, even though a given type reads only one of them.
      if (evalPneVM.EvaluateOverview == null || evalPneVM.EvaluateCriteria == null || evalPneVM.EvaluateSummarize == null || evalPneVM.EvaluateValidate == null || evalPneVM.EvaluateLocate == null)
        return string.Empty;

      string strTabText = string.Empty;
      if (evalType == eEvaluateType.OverviewExplore)
      {
        if (evalPneVM.EvaluateOverview.ActiveOverviewExploreTab != null)
        {
          strTabText = (evalPneVM.EvaluateOverview.ActiveOverviewExploreTab as EvaluateOverviewViewModel.header_overview).Text;
        }
      }
      else if (evalType == eEvaluateType.OverviewChange)
      {
        if (evalPneVM.EvaluateOverview.ActiveOverviewChangeTab != null)
        {
          strTabText = (evalPneVM.EvaluateOverview.ActiveOverviewChangeTab as EvaluateOverviewViewModel.header_overview).Text;
        }
      }
      else if (evalType == eEvaluateType.CriteriaExplore)
      {
        if (evalPneVM.EvaluateCriteria.ActiveCriteriaExploreTab != null)
        {
          strTabText = (evalPneVM.EvaluateCriteria.ActiveCriteriaExploreTab as EvaluateCriteriaViewModel.header_criteria_explore).Text;
        }
      }
      else if (evalType == eEvaluateType.CriteriaInfluence)
      {
        if (evalPneVM.EvaluateCriteria.ActiveCriteriaInfluenceTab != null)
        {
          strTabText = (evalPneVM.EvaluateCriteria.ActiveCriteriaInfluenceTab as EvaluateCriteriaViewModel.header_criteria_influence).Text;
        }
      }
      else if (evalType == eEvaluateType.SummarizeSuitability)
      {
        if (evalPneVM.EvaluateSummarize.ActiveSummarizeSuitabilityTab != null)
        {
          strTabText = (evalPneVM.EvaluateSummarize.ActiveSummarizeSuitabilityTab as EvaluateSummarizeViewModel.header_summarize_sa).Text;
        }
      }
      else if (evalType == eEvaluateType.SummarizeCriteria)
      {
        if (evalPneVM.EvaluateSummarize.ActiveSummarizeCriteriaTab != null)
        {
          strTabText = (evalPneVM.EvaluateSummarize.ActiveSummarizeCriteriaTab as EvaluateSummarizeViewModel.header_summarize_ca).Text;
        }
      }
      else if (evalType == eEvaluateType.ValidateSuitability)
      {
        if (evalPneVM.EvaluateValidate.ActiveValidateSuitabilityTab != null)
        {
          strTabText = (evalPneVM.EvaluateValidate.ActiveValidateSuitabilityTab as EvaluateValidateViewModel.header_validate_suit).Text;
        }
      }
      else if (evalType == eEvaluateType.ValidateCriteria)
      {
        if (evalPneVM.EvaluateValidate.ActiveValidateCriteriaTab != null)
        {
          strTabText = (evalPneVM.EvaluateValidate.ActiveValidateCriteriaTab as EvaluateValidateViewModel.header_validate_crit).Text;
        }
      }
      else if (evalType == eEvaluateType.LocateSuitability)
      {
        if (evalPneVM.EvaluateLocate.ActiveLocateSuitabilityTab != null)
        {
          strTabText = (evalPneVM.EvaluateLocate.ActiveLocateSuitabilityTab as EvaluateLocateViewModel.header_locate_suit).Text;
        }
      }
      else if (evalType == eEvaluateType.LocateCriteria)
      {
        if (evalPneVM.EvaluateLocate.ActiveLocateCriteriaTab != null)
        {
          strTabText = (evalPneVM.EvaluateLocate.ActiveLocateCriteriaTab as EvaluateLocateViewModel.header_locate_crit).Text;
        }
      }

      return strTabText;
    }

    /// <summary>
    /// Reads eight statistics from the series object by reflection, using the exact lowercase
    /// property names. It packs them into a one-element JArray with "Series_"-prefixed keys. The
    /// unboxing casts require min, max, max_count, mean and stddev to be double and bin_count,
    /// count and interval to be int. A missing property or another runtime type throws. Null input
    /// returns null.
    /// </summary>
    private JArray SerializeChartSeriesObject(object seriesObj)
    {
      if (seriesObj == null)
        return null;

      var sMin = (double)seriesObj.GetType().GetProperty("min").GetValue(seriesObj, null);
      var sMax = (double)seriesObj.GetType().GetProperty("max").GetValue(seriesObj, null);
      var sBinCount = (int)seriesObj.GetType().GetProperty("bin_count").GetValue(seriesObj, null);
      var sCount = (int)seriesObj.GetType().GetProperty("count").GetValue(seriesObj, null);
      var sMaxCount = (double)seriesObj.GetType().GetProperty("max_count").GetValue(seriesObj, null);
      var sMean = (double)seriesObj.GetType().GetProperty("mean").GetValue(seriesObj, null);
      var sInterval = (int)seriesObj.GetType().GetProperty("interval").GetValue(seriesObj, null);
      var sStdDev = (double)seriesObj.GetType().GetProperty("stddev").GetValue(seriesObj, null);

      JArray serObj = new JArray();
      JObject serJo = new JObject(
                              new JProperty("Series_min", sMin),
                              new JProperty("Series_max", sMax),
                              new JProperty("Series_bin_count", sBinCount),
                              new JProperty("Series_count", sCount),
                              new JProperty("Series_max_count", sMaxCount),
                              new JProperty("Series_mean", sMean),
                              new JProperty("Series_interval", sInterval),
                              new JProperty("Series_stddev", sStdDev));
      serObj.Add(serJo);
      return serObj;
    }

    /// <summary>
    /// For Continuous, each element of the first row of the jagged "series" array is serialized to
    /// CIM XML and appended to the returned array, one string per series. For any other type the
    /// returned array is empty. Null input returns null.
    /// </summary>
    private JArray SerializeChartSeriesDataObject(object seriesDataObj, eSeriesType sType)
    {
      if (seriesDataObj == null)
        return null;

      JArray serObj = new JArray();
      string strSerType = string.Empty;

      // The seriesType property must hold a string array for this cast to succeed.
      string[] astSerType = (string[])seriesDataObj.GetType().GetProperty("seriesType").GetValue(seriesDataObj, null);
      JObject jo = new JObject(new JProperty("SeriesData_series_type", astSerType));

      if (sType == eSeriesType.Discrete)
      {
        var ds = (DiscreteSeries[][])seriesDataObj.GetType().GetProperty("series").GetValue(seriesDataObj, null);
        var unproj = XmlUtil.SerializeCartoXObject(ds);
      }
      else if (sType == eSeriesType.Continuous)
      {
        var cs = ((ContinuousSeries[][])seriesDataObj.GetType().GetProperty("series").GetValue(seriesDataObj, null));

        // Only cs[0] is read, so the series array must have at least one row.
        foreach (var ser in cs[0])
        {
          string strKey = XmlUtil.SerializeCartoXObject(ser);
          serObj.Add(strKey);
        }
        jo.Add(new JProperty("SeriesData_dataseries", serObj));
      }

      return serObj;
    }

    /// <summary>
    /// Plain JSON through Newtonsoft; null gives an empty string rather than the JSON literal null.
    /// </summary>
    private string SerializeStringFromObject(object obj)
    {
      if (obj == null)
        return string.Empty;

      string strObj = JsonConvert.SerializeObject(obj);
      return strObj;
    }

    /// <summary>
    /// CIM objects go through the CIM XML serializer instead of JSON, and null again gives an empty
    /// string.
    /// </summary>
    private string SerializedStringFromCIMObject(object obj)
    {
      if (obj == null)
        return string.Empty;

      string strObj = XmlUtil.SerializeCartoXObject(obj);
      return strObj;
    }

    /// <summary>
    /// Reads property strToken of tok as a string that itself holds JSON, and parses it without a
    /// target type. Newtonsoft then returns a JToken tree, not the type that was serialized. A null
    /// token, an empty name, or missing or empty content returns null.
    /// </summary>
    internal object DeserializeObjectFromString(JToken tok, string strToken)
    {
      if (tok == null || string.IsNullOrEmpty(strToken))
        return null;

      object desObj = null;
      string strContents = (string)tok[strToken];
      if (!string.IsNullOrEmpty(strContents))
        desObj = JsonConvert.DeserializeObject(strContents);

      return desObj;
    }

    /// <summary>
    /// Same lookup as DeserializeObjectFromString, but the JSON is bound to DiscreteChartSeries.
    /// </summary>
    internal DiscreteChartSeries DeserializeDiscreteChartObjectFromString(JToken tok, string strToken)
    {
      if (tok == null || string.IsNullOrEmpty(strToken))
        return null;

      DiscreteChartSeries desSeriesObj = null;
      string strContents = (string)tok[strToken];
      if (!string.IsNullOrEmpty(strContents))
        desSeriesObj = JsonConvert.DeserializeObject<DiscreteChartSeries>(strContents);

      return desSeriesObj;
    }

    /// <summary>
    /// GetDefinition must run on the QueuedTask thread. defStr is captured by the lambda and read
    /// only after the awaited task finishes, so the assignment inside is visible here. A null layer
    /// or null definition gives an empty string.
    /// </summary>
    internal async Task<string> GetLayerDefinitionAsString(Layer lyr)
    {
      if (lyr == null)
        return string.Empty;

      string defStr = string.Empty;
      await QueuedTask.Run(() =>
      {
        //Get layer definition and serialize.
        var def = lyr.GetDefinition();
        if (def != null)
        {
          defStr = XmlUtil.SerializeCartoXObject(def);
        }
      });

      return defStr;
    }

    /// <summary>
    /// Deletes a model by rebuilding the whole SAModels object and overwriting the file with
    /// indented JSON. Info goes first, then each remaining model in name-list order. It returns
    /// false when the file is missing or no model object has that name. Example: names [A,B,C] and
    /// types [t1,t2,t3]; deleting B gives idx 1, arrays [A,C] and [t1,t3], and output Info, A, C.
    /// </summary>
    internal bool DeleteSAModel(string path, string name)
    {
      if (!System.IO.File.Exists(path))
        return false;

      JObject finalJO = null;
      using (System.IO.StreamReader model_reader = new System.IO.StreamReader(path))
      {
        var jobj = JObject.Parse(model_reader.ReadToEnd());
        var modelObj = (JObject)jobj["SAModels"][name];
        if (modelObj == null)
          return false;

        var infoObj = (JObject)jobj["SAModels"]["Info"];
        var modelNameObj = (JArray)infoObj["ModelNames"];
        // The index is the count of names before the first match. Because the two arrays are
        // parallel, the same index removes the model's type.
        int idx = modelNameObj.TakeWhile(x => x.ToString() != name).Count();

        ((JArray)infoObj["ModelNames"]).RemoveAt(idx);
        ((JArray)infoObj["ModelTypes"]).RemoveAt(idx);

        // Info is placed first so the rewritten file keeps it ahead of the model objects.
        JObject infoJO = new JObject(new JProperty("Info", infoObj));
        // modelNameObj is the array just shortened by RemoveAt, so this loop visits the remaining
        // names.
        foreach (var mObj in modelNameObj)
        {
          string strName = (string)mObj;
          if (strName == name)
            continue;

          var mObject = (JObject)jobj["SAModels"][strName];
          var sjo = new JObject(new JProperty(strName, mObject));
          infoJO.Merge(sjo);
        }
        finalJO = new JObject(new JProperty("SAModels", infoJO));
      }

      // The file is rewritten only after the reader's using block has closed it, because
      // CreateText truncates the same path.
      if (finalJO != null)
      {
        using (StreamWriter file = System.IO.File.CreateText(path))
        {
          var sjo = JsonConvert.SerializeObject(finalJO, Formatting.Indented);
          file.Write(sjo);

          // ModelSaved is set only on the path that actually wrote the file.
          SAModelsModule.Current.ModelSaved = true;
        }
      }
      return true;
    }

    /// <summary>
    /// Walks every layer of the active map, flattened so group contents are included, and syncs the
    /// query list in the suitability parameters. A layer qualifies when its definition is a raster
    /// layer and its connection passes IsValidDBPath, and it is not the suitability output layer. A
    /// qualifying layer is added to QueryLayerNames and gets a new QueryInfo, or its existing
    /// QueryInfo is refreshed. Returns false when there are no suitability parameters or no active
    /// map.
    /// </summary>
    private async Task<bool> UpdateQueryItemsOnStartup()
    {
      var sp = GetPanelParameters("Suitability") as SuitabilityParameters;
      if (sp == null)
        return false;

      var mapView = GeoprocessingModule.MappingInternal.ActiveMapView;
      Map theMap = null;
      if (mapView != null)
        theMap = mapView.Map;

      IReadOnlyList<Layer> allLayers = null;
      if (theMap != null)
        allLayers = theMap.GetLayersAsFlattenedList();

      if (allLayers == null)
        return false;

      foreach (var lyr in allLayers)
      {
        // Each layer's definition is fetched in its own awaited QueuedTask call, so layers are
        // processed one after another.
        var def = await QueuedTask.Run(() =>
        {
          return lyr.GetDefinition();
        });

        var rlDef = def != null ? def as CIMRasterLayer : null;
        // A raster definition that carries an attribute table marks the layer as integer; the
        // block below sets the same flag from the same table.
        bool isInteger = rlDef != null && rlDef.AttributeTable != null ? true : false;
        CIMRasterTable attTable = null;
        bool isValidQueryLayer = false;
        if (rlDef != null)
        {
          isValidQueryLayer = true;
          attTable = rlDef.AttributeTable;
          if (attTable != null)
            isInteger = true;
        }

        // The connection XML both decides whether the layer qualifies and is stored on the
        // QueryInfo.
        var xmlConn = await GetDatasetConnectionFromLayerOrDatasetAsync(lyr, "");

        bool isValidPath = IsValidDBPath(xmlConn);
        if (isValidPath && isValidQueryLayer &&
            lyr.Name != sp.SuitabilityQueryLayerName) //Skip the suitability output layer.
        {
          string chkLayerNames = string.Empty;
          if (sp.QueryLayerNames != null)
            chkLayerNames = sp.QueryLayerNames.FirstOrDefault(x => x == lyr.Name);

          SuitabilityParameters.QueryInfo qi = null;
          if (sp.QueryItems != null)
            qi = sp.QueryItems.FirstOrDefault(x => x.LayerName == lyr.Name);

          // An existing entry's connection is updated right away. The collection additions and
          // field refresh below happen on the UI thread.
          if (qi != null)
            qi.LyrConnect = xmlConn;

          Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
          {
            // An empty lookup result means the name is not yet listed, which keeps QueryLayerNames
            // free of duplicates.
            if (string.IsNullOrEmpty(chkLayerNames))
              sp.QueryLayerNames.Add(lyr.Name);

            if (qi == null)
            {
              // A new entry starts with no fields and CheckedFields false, so a later run that
              // finds the entry fetches its fields.
              sp.QueryItems.Add(new SuitabilityParameters.QueryInfo()
              {
                CheckedFields = false,
                CheckedTable = false,
                HasJoin = false,
                LyrConnect = xmlConn,
                TblConnect = string.Empty,
                ValueField = string.Empty,
                IsInteger = isInteger,
                Fields = null,
                FieldTypes = null,
                LayerName = lyr.Name,
                LayerURI = lyr.URI,
                LayerItem = lyr
              });

              return;
            }
            else
            {
              //Need to check fields below as files may be deleted after saving the model...
              if (attTable == null)
              {
                // Clearing CheckedFields lets a later run fetch the fields again once the layer
                // has an attribute table.
                qi.Fields = null;
                qi.FieldTypes = null;
                qi.CheckedFields = false;
                return;
              }

              qi.LayerItem = lyr;

              // Fields are fetched once per entry and cached until CheckedFields is cleared.
              if (!qi.CheckedFields && !string.IsNullOrEmpty(qi.LyrConnect))
              {
                // The last boolean argument is passed as true; fields and types come back through
                // the out arrays.
                GeoprocessingModule.SAService.GetRasterFields(qi.LyrConnect, qi.HasJoin, true,
                    out string[] fields, out int[] fieldType);

                qi.Fields = fields;
                qi.FieldTypes = fieldType;
                qi.CheckedFields = true;
              }
            }
          });
        }
      }
      return true;
    }

    /// <summary>
    /// Creates a named group layer at layerIdx, default 1, in containerEdit, or in the local map
    /// when none is given. It then sets its expansion and hides it if asked. No container, or any
    /// exception during creation, returns null.
    /// </summary>
    internal async Task<GroupLayer> CreateGroupLayer(string layerName, bool expanded = true, int layerIdx = 1, bool visible = true, ILayerContainerEdit containerEdit = null)
    {
      if (containerEdit == null)
      {
        containerEdit = GetLocalMap();
      }

      if (containerEdit == null)
        return null;

      return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          //Add the group layer to the map.
          var groupLayerParams = new GroupLayerCreationParams
          {
            MapMemberPosition = MapMemberPosition.Index,
            MapMemberIndex = layerIdx,
            Name = layerName
          };

          var groupLayer = LayerFactory.Instance.CreateLayer<GroupLayer>(groupLayerParams, containerEdit);
          if (groupLayer != null)
          {
            groupLayer.SetExpanded(expanded);
            if (!visible)
            {
              groupLayer.SetVisibility(false);
            }
          }
          return groupLayer;
        }
        catch { }

        return null;
      });
    }

    /// <summary>
    /// The insert index comes from the layer type. When dataConnXml deserializes to a data
    /// connection it is used; otherwise the item is used. The result is null when neither gives
    /// creation parameters, when both inputs are empty, or when creation throws.
    /// </summary>
    internal async Task<BasicRasterLayer> CreateSuitabilityRasterLayer(Item itm, string dataConnXml, GroupLayer groupLayer, string lyrName, eSuitabilityLayerType layerType, bool visible = true, bool expanded = false)
    {
      if (itm == null && string.IsNullOrEmpty(dataConnXml))
        return null;

      BasicRasterLayer newRasterLayer = null;
      int position = GetSuitabilityLayerPosition(layerType, null);
      try
      {
        newRasterLayer = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          var dataCon = XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnXml);
          RasterLayerCreationParams rasterLayerCreationParams = null;
          if (dataCon != null)
            rasterLayerCreationParams = new RasterLayerCreationParams(dataCon);
          else if (itm != null)
            rasterLayerCreationParams = new RasterLayerCreationParams(itm);

          if (rasterLayerCreationParams == null)
            return null;

          rasterLayerCreationParams.MapMemberPosition = MapMemberPosition.Index;
          rasterLayerCreationParams.MapMemberIndex = position;
          rasterLayerCreationParams.IsVisible = visible;
          rasterLayerCreationParams.Name = lyrName;

          var rLayer = LayerFactory.Instance.CreateLayer<RasterLayer>(rasterLayerCreationParams, groupLayer);
          if (rLayer != null)
            rLayer.SetExpanded(expanded);

          return rLayer;
        });
      }
      catch
      {
        return null;
      }

      return newRasterLayer;
    }

    /// <summary>
    /// Like CreateSuitabilityRasterLayer but it needs a data connection: there is no item fallback,
    /// and the index comes from GetEvaluateLayerPosition with true.
    /// </summary>
    internal async Task<BasicRasterLayer> CreateEvaluateRasterLayer(string dataConnXml, GroupLayer groupLayer, string lyrName, eEvaluateLayerType layerType, bool visible = true, bool expanded = false)
    {
      if (string.IsNullOrEmpty(dataConnXml))
        return null;

      BasicRasterLayer newRasterLayer = null;
      int position = GetEvaluateLayerPosition(layerType, true);
      try
      {
        newRasterLayer = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          var dataCon = XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnXml);
          RasterLayerCreationParams rasterLayerCreationParams = null;
          if (dataCon != null)
            rasterLayerCreationParams = new RasterLayerCreationParams(dataCon);

          if (rasterLayerCreationParams == null)
            return null;

          rasterLayerCreationParams.MapMemberPosition = MapMemberPosition.Index;
          rasterLayerCreationParams.MapMemberIndex = position;
          rasterLayerCreationParams.IsVisible = visible;
          rasterLayerCreationParams.Name = lyrName;

          var rLayer = LayerFactory.Instance.CreateLayer<RasterLayer>(rasterLayerCreationParams, groupLayer);
          if (rLayer != null)
            rLayer.SetExpanded(expanded);

          return rLayer;
        });
      }
      catch
      {
        return null;
      }

      return newRasterLayer;
    }
    /// <summary>
    /// Creates the layer at mmPos, top by default; a non-empty dataConnXml takes priority over the
    /// item. Any exception in the worker gives null, which triggers the lookup below.
    /// </summary>
    internal async Task<BasicRasterLayer> CreateRasterLayer(Item itm, string dataConnXml, GroupLayer groupLayer, string lyrName, MapMemberPosition mmPos = MapMemberPosition.AddToTop)
    {
      if (itm == null && string.IsNullOrEmpty(dataConnXml))
        return null;

      BasicRasterLayer rasterLayer = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        RasterLayer rLayer;
        try
        {
          if (!string.IsNullOrEmpty(dataConnXml))
          {
            var layerParams = new RasterLayerCreationParams(XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnXml));
            layerParams.MapMemberPosition = mmPos;
            layerParams.Name = lyrName;

            rLayer = LayerFactory.Instance.CreateLayer<RasterLayer>(layerParams, groupLayer);
          }
          else
          {
            var layerParams = new RasterLayerCreationParams(itm);
            layerParams.MapMemberPosition = mmPos;
            layerParams.Name = lyrName;

            rLayer = LayerFactory.Instance.CreateLayer<RasterLayer>(layerParams, groupLayer);
          }
        }
        catch
        {
          return null;
        }

        return rLayer;
      });

      Layer newLayer = null;
      if (rasterLayer == null)
      {
        // When creation returned nothing, the contents are searched for a layer at the path group
        // name plus layer name. For example, group "Suitability" and layer "Output" give
        // "Suitability\Output". This path needs groupLayer to be non-null.
        var allGrpLyrs = GetAllLayersInContents();
        newLayer = FindMatchingLayer(allGrpLyrs, Path.Combine(groupLayer.Name, lyrName));
        if (newLayer != null)
        {
          // The found layer is cast directly, so a match that is not a BasicRasterLayer throws
          // here.
          rasterLayer = (BasicRasterLayer)newLayer;
        }
      }

      return rasterLayer;
    }

    /// <summary>
    /// Returns the active map's top-level layers, skipping image mosaic sublayers and CIMGALayer
    /// layers by comparing CIM type names. With includeGroupLayerContents, a group layer is
    /// replaced by its direct children, one level deep, and the group itself is not added. Returns
    /// null when there is no active map.
    /// </summary>
    public ObservableCollection<Layer> GetLayerList(bool includeGroupLayerContents)
    {
      ObservableCollection<Layer> layers = new ObservableCollection<Layer>();

      var mapView = GeoprocessingModule.MappingInternal.ActiveMapView;
      Map theMap = null;
      if (mapView != null)
        theMap = mapView.Map;

      ReadOnlyObservableCollection<Layer> mapLyrs = null;
      if (theMap != null)
        mapLyrs = theMap.Layers;

      if (mapLyrs == null)
        return null;

      foreach (var lyr in mapLyrs)
      {
        // Layer types are compared by the CIM class name string that the internal layer interface
        // reports.
        bool bImageSubLayer = lyr != null && ((Desktop.Internal.Mapping.IInternalLayer)lyr).LayerType == typeof(CIMImageMosaicSubLayer).Name ? true : false;
        bool bGALayer = lyr != null && ((Desktop.Internal.Mapping.IInternalLayer)lyr).LayerType == typeof(CIMGALayer).Name ? true : false;
        if (bImageSubLayer || bGALayer)
          continue;

        if (lyr != null && ((Desktop.Internal.Mapping.IInternalLayer)lyr).LayerType == typeof(CIMGroupLayer).Name && includeGroupLayerContents)
        {
          foreach (var cLyr in (lyr as GroupLayer).Layers)
          {
            layers.Add(cLyr);
          }
        }
        else
          layers.Add(lyr);
      }

      return layers;
    }

    internal SuitabilityDockPaneViewModel GetSuitabilityPaneVM()
    {
      // The pane is looked up by its DAML ID. The as-cast yields null when nothing of that
      // viewmodel type is found.
      var dp = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_suitabilityDockPane") as SuitabilityDockPaneViewModel;

      return dp;
    }

    internal SuitabilitySharePaneViewModel GetSuitabilitySharePaneVM()
    {
      var sdp = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_suitabilitySharePane") as SuitabilitySharePaneViewModel;

      return sdp;
    }

    /// <summary>
    /// The evaluate pane is a property of the suitability dock pane, so it is null whenever that
    /// pane is not found.
    /// </summary>
    internal EvaluatePanelViewModel GetSuitabilityEvaluatePaneVM()
    {
      var sdp = GetSuitabilityPaneVM();
      if (sdp != null)
        return sdp.EvaluatePane;
      return null;
    }
  }
}
