using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using System.Linq;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  /// <summary>
  /// Public skill that the Assistant can call.
  /// Marks a method as an assistant-callable action (skill) with optional customization of its name and visibility to the model.
  /// When the <see cref="Name"/> is set, that value is used for all serialization needs (client code will use the original function name for reflection purposes).
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
  public sealed class AIAssistantFunctionAttribute : Attribute
  {
    /// <summary>
    /// With this constructor Name stays null, so the method's own name is the one surfaced.
    /// </summary>
    public AIAssistantFunctionAttribute() { }

    /// <summary>
    /// Name has no setter, so a custom name can only be given here.
    /// </summary>
    public AIAssistantFunctionAttribute(string name)
    {
        Name = name;
    }

    /// <summary>
    /// When set to false, prevents the model from automatically invoking this function directly.
    /// (Set to true to allow the model to automatically invoke the function, this is the default setting)
    /// </summary>
    public bool AutoInvoke { get; set; } = true;

    /// <summary>
    /// Gets the custom function name to surface to the model (no spaces).
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// When set to <c>true</c>, this function will be called on every request even if just changing the model.
    /// It will not preserve the focus as change model is not modifying state.
    /// Default is to use the cached state, fetching a new result if not present.
    /// </summary>
    public bool NoCacheResult { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the context should be injected into the function result.
    /// </summary>
    public bool InjectContext { get; set; }

  }

  /// <summary>
  /// Identifies a property that should be excluded from skills. Properties with this attribute are not included
  /// in the LinqFilter skill.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
  public sealed class ExcludeFromLinqFilterAttribute : Attribute
  {
    /// <summary>
    /// Passing false keeps the attribute on the property but marks it as not excluded, so Exclude
    /// must be read rather than only checking the attribute is present.
    /// </summary>
    public ExcludeFromLinqFilterAttribute(bool exclude = true)
    {
      Exclude = exclude;
    }

    /// <summary>
    /// Specifies if the property should be excluded from the LINQ filter.
    /// </summary>
    public bool Exclude { get; }
  }

  /// <summary>
  /// Contains information about the request that generated this conversation item.
  /// </summary>
  public class AIEnterpriseRequestContext : AIRequestContext
  {
    public AIEnterpriseRequestContext(Internal.Core.Assistant.EnterpriseClient.ChatRequest.RequestContext request)
    {
      Context = request;
    }

    /// <summary>
    /// Parameterless constructor leaves Context null; it allows creation by serializers and object
    /// initializers.
    /// </summary>
    public AIEnterpriseRequestContext()
    {
      
    }
    public EnterpriseClient.ChatRequest.RequestContext Context { get; set; }
    public string SkillContext { get; set; }
  }

  /// <summary>
  /// Allows the Azure functions to override (or supplement) the response and/or conversation items.
  /// </summary>
  public class AIResponseOverride
  {
    /// <summary>
    /// Allows the Azure functions to override the conversation item (user message) in the history.
    /// </summary>
    public AIEnterpriseConversationItem ConversationItem { get; set; }

    /// <summary>
    /// Allows the Azure functions to supply commands for the Assistant to execute.
    /// </summary>
    public List<string> Commands { get; set; }

    /// <summary>
    /// Allows the Azure functions to override the assistant's response content in the history.
    /// </summary>
    public string HistoryItemContent{ get; set; }
  }

  /// <summary>
  /// Extends the base conversation item with request and response context information.
  /// </summary>
  public class AIEnterpriseConversationItem : AIConversationItem
  {
    public AIEnterpriseRequestContext RequestContext { get; set; }

    public EnterpriseClient.ChatResponse.ResponseContext ResponseContext { get; set; }

    /// <summary>
    /// Gets or sets the validation message.
    /// </summary>
    public string ValidationMessage { get; set; }
  }

  /// <summary>
  /// Represents the supported AI model names used for issuing requests to generative models.
  /// </summary>
  /// <remarks>
  /// Use this type to specify which model the application should target when calling model endpoints.
  /// Models differ in capabilities (for example: general-purpose Full models versus smaller, faster Mini models),
  /// so determine which model best meets your application's requirements.
  /// </remarks>
  public sealed class ModelName
  {
    /// <summary>
    /// Each backing field is filled once on first access and then reused, so later changes to
    /// AIOptions do not change a ModelName already read.
    /// </summary>
    private static ModelName? _full;
    private static ModelName? _mini;
    private static ModelName? _full4_1;
    private static ModelName? _mini4_1;
    private static ModelName? _full_OSS;

    private ModelName(string value)
    {
      Value = value;
    }

    public string Value { get; private set; }

    /// <summary>
    /// When no module or options are available, or the option value is null, the literal fallback
    /// name is used and cached for good.
    /// </summary>
    public static ModelName Full => _full ??= new ModelName(AIAssistant.AIModule?.AIOptions?.ModelFull ?? "full");

    public static ModelName Mini => _mini ??= new ModelName(AIAssistant.AIModule?.AIOptions?.ModelMini ?? "mini");

    public static ModelName Full4_1 => _full4_1 ??= new ModelName(AIAssistant.AIModule?.AIOptions?.ModelFull4_1 ?? "full-4-1");

    public static ModelName Mini4_1 => _mini4_1 ??= new ModelName(AIAssistant.AIModule?.AIOptions?.ModelMini4_1 ?? "mini-4-1");
    public static ModelName Full_OSS => _full_OSS ??= new ModelName(AIAssistant.AIModule?.AIOptions?.ModelFull_OSS ?? "full-OSS");

    public override string ToString() => Value;
  }

  /// <summary>
  /// Class containing brief information about an item. 
  /// Always construct a complete object, none of its properties can be null.
  /// </summary>
  [System.ComponentModel.Description("Class containing brief information about an item. Always construct a complete object, none of its properties can be null.")]
  public class AIItemInfo
  {
    /// <summary>
    /// The name of the item.
    /// This is a required property.
    /// </summary>
    [System.ComponentModel.Description("The name of the item. This is a required property.")]
    public string Name { get; set; }

    /// <summary>
    /// The Uri of the item.
    /// This is a required property. 
    /// Cannot contain a CIMPATH.
    /// </summary>
    [System.ComponentModel.Description("The Uri of the item. This is a required property. Cannot contain a CIMPATH.")]
    public string Uri { get; set; }

    /// <summary>
    /// Private parameterless constructor serves the factory methods below, which set every property
    /// through initializers.
    /// </summary>
    private AIItemInfo() { }

    public AIItemInfo(string name, string uri, string typeID)
    {
      Name = name;
      Uri = uri;
      TypeID = typeID;

    }

    /// <summary>
    /// The type ID of the item.
    /// This is a required property.
    /// </summary>
    [System.ComponentModel.Description("The type ID of the item. This is a required property.")]
    public string TypeID { get; set; }

    /// <summary>
    /// Creates an AIItemInfo from an Item.
    /// If the item has a URL path, it uses the item title instead of the name.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static AIItemInfo FromItem(ArcGIS.Desktop.Core.Item item)
    {
      // For URL paths the title is used because the name alone may not describe the item; Uri
      // always keeps the raw path.
      return new AIItemInfo()
      {
        Name = ProjectUtil.IsUrl(item.Path) ? item.Title : item.Name,
        Uri = item.Path,
        TypeID = item.TypeID
      };
    }

    /// <summary>
    /// Converts the item info from the legacy ItemInfoValue datatype.
    /// It is the caller's responsibility to validate this item is not null before calling this method.
    /// If the url is not null, it uses the url as the Uri, otherwise it uses the catalogPath.
    /// </summary>
    /// <param name="iiv"></param>
    /// <returns></returns>
    public static AIItemInfo FromItemInfoValue(ItemInfoValue iiv)
    {
      // A null or empty url means a local item, so name and catalogPath are used; otherwise title
      // and url.
      return new AIItemInfo()
      {
        Name = string.IsNullOrEmpty(iiv.url) ? iiv.name : iiv.title,
        Uri = string.IsNullOrEmpty(iiv.url) ? iiv.catalogPath : iiv.url,
        TypeID = iiv.typeID
      };
    }

    public ItemInfoValue ToItemInfoValue()
    {
      // The Uri fills catalogPath, and url only when it is a URL; only one of title or name is set,
      // mirroring how FromItemInfoValue picks them.
      var iiv = new ItemInfoValue()
      {
        url = ProjectUtil.IsUrl(Uri) ? Uri : null,
        catalogPath = Uri,
        typeID = TypeID,
      };
      // This must match FromItemInfoValue: a URL Uri stores Name as title and a local Uri stores
      // it as name, so converting back returns the same Name.
      if (ProjectUtil.IsUrl(Uri))
      {
        iiv.title = Name;
      }
      else
      {
        iiv.name = Name;
      }
      return iiv;
    }
  }
}
