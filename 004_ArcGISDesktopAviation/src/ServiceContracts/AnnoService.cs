using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.ServiceContracts
{
  internal class AnnoService
  {
    // Change the size of selected annotation features


    public static async Task Resize(ResizeInfo info)
    {
      try
      {
        // Execute the function on the queued (MCT) thread
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
        {
          foreach (var annoInfo in AviationModule.This.SelectedAnnoInfos)
          {
            // ResizeInfo is a struct, so this changes only this method's copy. Each group
            // overwrites the feature class and OIDs, so no group keeps values from the one before.
            info.AnnotationFeatureClass = annoInfo.Item1;
            info.OIDs = annoInfo.Item2;

            // The JsonPropertyName attributes take precedence over the camel-case policy, so the
            // keys go out as size_change, oids, and so on. Null feature class or OIDs are left
            // out.
            var xOptions = new JsonSerializerOptions
            {
              PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
              DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
            var toSend = JsonSerializer.Serialize(info, xOptions);
            // Every group is sent before the single save below, so one save covers the edits from
            // all groups.
            AviationModule.AnnoService.ResizeAnnos(annoInfo.Item3, toSend);
          }
          // save the edits to the annotation feature class
          await Core.Project.Current.SaveEditsAsync();
          // redraw the map view to reflect the changes
          Mapping.MapView.Active.Redraw(true);
        });
      }
      catch (Exception ex)
      {
        var msg = ex.Message;
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(msg);
      }
    }

  }

  /// <summary>
  /// Holds information about the annotation resize operation.
  /// </summary>
  internal struct ResizeInfo
  {
    /// <summary>
    /// This explicit constructor is required because the struct has field initializers. Without it
    /// the struct does not compile.
    /// </summary>
    public ResizeInfo()
    {
    }

    /// Size change amount to use as a multiplier. 0.5 would be 50% larger
    [JsonPropertyName("size_change")]
    public double SizeChange 
    {  
      get { return _SizeChange; }  
      set { _SizeChange = value; }
    }

    private double _SizeChange = 0.0;

    /// Is the change for positive change 
    [JsonPropertyName("positive_change")]
    public bool PositiveChange 
    {  
      get { return _PositiveChange; }  
      set { _PositiveChange = value; }
    }

    private bool _PositiveChange = false;

    /// The Geodatabase name of the annotation layer
    [JsonPropertyName("annotation_feature_class")]
    public string AnnotationFeatureClass 
    {  
      get { return _AnnotationFeatureClass; }  
      set { _AnnotationFeatureClass = value; }
    }
    
    private string _AnnotationFeatureClass = null;

    // List of object IDs for the text ellements so we can do more than one
    [JsonPropertyName("oids")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<long> OIDs 
    {  
      get { return _OIDs; }  
      set { _OIDs = value; }
    }
    
    private List<long> _OIDs = null;

    // OIDs for the text ellements
    [JsonPropertyName("oid")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public long OID 
    {  
      get { return _OID; }  
      set { _OID = value; }
    }
    
    /// <summary>
    /// With WhenWritingDefault on OID, the default 0 leaves "oid" out of the JSON entirely.
    /// </summary>
    private long _OID = 0;
  }
}
