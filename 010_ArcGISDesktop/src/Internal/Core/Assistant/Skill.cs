using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Assistant
{
  /// <summary>
  /// Represents the result of an AI function execution, encapsulating the returned value and associated metadata.
  /// </summary>
  [System.Text.Json.Serialization.JsonConverter(typeof(AIFunctionResultJsonConverter))]
  public class AIFunctionResult
  {
    public bool MaintainFocus { get; set; } = true;

    public AIFunctionResult(object result, bool preserveResponse = false)
    {
      Result = result;
      PreserveResponse = preserveResponse;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the response should be preserved during the function execution.
    /// </summary>
    /// <remarks>
    ///  If set to <c>true</c>, the response will be retained and not modified by subsequent operations.
    /// </remarks>
    public bool PreserveResponse { get; set; }

    /// <summary>
    /// Gets or sets the result returned by the function execution.
    /// </summary>
    public object Result { get; private set;  }

    internal virtual AIFunctionResultType GetKind()
    {
      return AIFunctionResultType.AIFunctionResult;
    }
  }

  /// <summary>
  /// Represents an error result of an AI function execution, with optional context information.
  /// </summary>
  public class AIFunctionError : AIFunctionResult
  {
    public AIFunctionError(object result, string context = "", bool preserveResponse = false) : base(result, preserveResponse)
    {
      Context = context;
    }
    /// <summary>
    /// Gets the context.
    /// </summary>
    public string Context { get; private set;  }

    internal override AIFunctionResultType GetKind()
    {
      return AIFunctionResultType.AIFunctionError;
    }
  }

  /// <summary>
  /// JSON converter for polymorphic AIFunctionResult serialization and deserialization.
  /// Handles the complex object graph including the Result object and the AIControlInfo Controls list.
  /// </summary>
  public class AIFunctionResultJsonConverter : System.Text.Json.Serialization.JsonConverter<AIFunctionResult>
  {
    public override AIFunctionResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      using var doc = JsonDocument.ParseValue(ref reader);
      var root = doc.RootElement;

      // Read the discriminator
      var kindString = root.GetProperty("kind").GetString();
      // The "kind" property must be present and must name an AIFunctionResultType member; a
      // missing property throws from GetProperty and an unknown name throws here, so callers never
      // get a partly built result.
      if (!Enum.TryParse<AIFunctionResultType>(kindString, out var kind))
      {
        throw new JsonException($"Unknown kind value: {kindString}");
      }

      // Extract the Result
      var resultValue = ExtractResult(root);

      // Extract common properties
      bool preserveResponse = root.TryGetProperty("PreserveResponse", out var preserveProp) && preserveProp.GetBoolean();
      // Both flags default to false when absent, so a payload without MaintainFocus reads back as
      // false even though a new AIFunctionResult starts with MaintainFocus set to true.
      bool maintainFocus = root.TryGetProperty("MaintainFocus", out var maintainProp) && maintainProp.GetBoolean();

      // Deserialize based on type
      switch (kind)
      {
        case  AIFunctionResultType.AIFunctionError:           
          // A missing or null Context becomes an empty string, matching the constructor's default,
          // so Context is never null after reading.
          var context = root.TryGetProperty("Context", out var contextProp) ? contextProp.GetString() ?? "" : "";
          // PreserveResponse and MaintainFocus go through the initializer because the
          // AIFunctionError constructor would otherwise leave MaintainFocus at true.
          return new AIFunctionError(resultValue, context) { PreserveResponse = preserveResponse, MaintainFocus = maintainFocus };
      
        case AIFunctionResultType.AIUserRequest:
          // The Result is treated as a string (UserPrompt)
          var userPrompt = resultValue?.ToString() ?? string.Empty;
          // This throws if Controls is missing, is not an array or holds no usable control,
          // because the AIUserRequest constructor needs at least one control.
          var controls = ExtractChoiceControls(root, options);

          return new AIUserRequest(userPrompt, controls) { PreserveResponse = preserveResponse, MaintainFocus = maintainFocus };
    
        default:
          // Unknown subclasses fall back to the base type; any discriminator that parses but has
          // no case here loses its type-specific data.
          return new AIFunctionResult(resultValue, preserveResponse) { MaintainFocus = maintainFocus };
      }
    }

    public override void Write(Utf8JsonWriter writer, AIFunctionResult value, JsonSerializerOptions options)
    {
      writer.WriteStartObject();

      // Write discriminator
      writer.WriteString("kind", value.GetKind().ToString());

      // Write Result (polymorphic object - System.Text.Json will handle it naturally)
      writer.WritePropertyName("Result");
      // When Result is null, an explicit JSON null value is written after the property name and
      // ExtractResult reads that back as null.
      if (value.Result != null)
      {
        JsonSerializer.Serialize(writer, value.Result, options);
      }
      else
      {
        writer.WriteNullValue();
      }

      // Write common properties
      writer.WriteBoolean("PreserveResponse", value.PreserveResponse);
      writer.WriteBoolean("MaintainFocus", value.MaintainFocus);

      // Write type-specific properties
      switch (value)
      {
        case AIFunctionError err:
          // Context, Controls and the discriminator are written after the common flags; Read looks
          // properties up by name, so their order does not matter there.
          writer.WriteString("Context", err.Context);
          break;

        case AIUserRequest choice:
          // Writing goes through WriteChoiceControls so each element carries a ControlType, which
          // Read needs to choose the concrete class; plain serialization of the base-typed list
          // would drop it.
          writer.WritePropertyName("Controls");
          WriteChoiceControls(writer, choice.Controls, options);
          break;

      }

      writer.WriteEndObject();
    }

    /// <summary>
    /// Numbers come back as long when they fit in 64 bits, otherwise as double, so 3 reads as 3L
    /// and 3.5 as 3.5; objects and arrays stay as cloned JsonElements because the document is
    /// disposed when Read returns.
    /// </summary>
    private static object? ExtractResult(JsonElement root)
    {
      if (!root.TryGetProperty("Result", out var resultElement))
        return null;

      // For primitive types and null, extract the raw value
      return resultElement.ValueKind switch
      {
        JsonValueKind.String => resultElement.GetString(),
        JsonValueKind.Number => resultElement.TryGetInt64(out var l) ? l : resultElement.GetDouble(),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        JsonValueKind.Object or JsonValueKind.Array => resultElement.Clone(), // Keep as JsonElement for objects/arrays
        _ => null
      };
    }

    /// <summary>
    /// Deserializes the Controls array from the JSON document into a list of strongly typed AIControlInfo instances
    /// using the ControlType discriminator.
    /// </summary>
    private static List<AIControlInfo> ExtractChoiceControls(JsonElement root, JsonSerializerOptions options)
    {
      if (!root.TryGetProperty("Controls", out var controlsElement)
          || controlsElement.ValueKind != JsonValueKind.Array)
      {
        throw new JsonException("AIUserRequest requires an array property 'Controls'.");
      }

      var result = new List<AIControlInfo>();
      // Options typically configured externally; keep provided.
      var adjustedOptions = EnsureCaseInsensitiveOptions(options);

      foreach (var controlElement in controlsElement.EnumerateArray())
      {
        // Null entries are skipped here, although WriteChoiceControls writes them out, so a
        // written list with null slots reads back shorter.
        if (controlElement.ValueKind == JsonValueKind.Null)
          continue;

        // Preserve raw JSON to avoid accidental loss of unknown members.
        var raw = controlElement.GetRawText();
        // ControlType must be a JSON string holding the exact class name; any other value, or its
        // absence, hits the throwing default arm.
        string? typeName = controlElement.TryGetProperty("ControlType", out var discrim)
                           && discrim.ValueKind == JsonValueKind.String ? discrim.GetString() : null;

        AIControlInfo concrete = typeName switch
        {
          nameof(AIListBoxInfo) => JsonSerializer.Deserialize<AIListBoxInfo>(raw, adjustedOptions)!,
          nameof(AIComboBoxInfo) => JsonSerializer.Deserialize<AIComboBoxInfo>(raw, adjustedOptions)!,
          nameof(AIRadioButtonInfo) => JsonSerializer.Deserialize<AIRadioButtonInfo>(raw, adjustedOptions)!,
          nameof(AICheckBoxesInfo) => JsonSerializer.Deserialize<AICheckBoxesInfo>(raw, adjustedOptions)!,
          nameof(AITextBoxInfo) => JsonSerializer.Deserialize<AITextBoxInfo>(raw, adjustedOptions)!,
          nameof(AICustomControlInfo) => JsonSerializer.Deserialize<AICustomControlInfo>(raw, adjustedOptions)!,
          _ => throw new JsonException("Unknown or missing control type for AIUserRequest choice control.")
        };

        result.Add(concrete);
      }

      // Every element being null also counts as empty, so an array such as [null] is rejected like
      // [].
      if (result.Count == 0)
        throw new JsonException("AIUserRequest must include at least one control in 'Controls'.");

      return result;
    }

    /// <summary>
    /// A null list is written as an empty array, which ExtractChoiceControls later refuses, so such
    /// a request cannot round-trip.
    /// </summary>
    private static void WriteChoiceControls(Utf8JsonWriter writer, List<AIControlInfo> controls, JsonSerializerOptions options)
    {
      writer.WriteStartArray();

      if (controls != null)
      {
        foreach (var control in controls)
        {
          if (control == null)
          {
            writer.WriteNullValue();
            continue;
          }

          writer.WriteStartObject();
          // ControlType is written first using the runtime class name, so a subclass of a listed
          // control type would not be recognized on read.
          writer.WriteString("ControlType", control.GetType().Name);

          // Serialize the concrete control and copy its properties into the current object
          var raw = JsonSerializer.Serialize(control, control.GetType(), options);
          using var docControl = JsonDocument.Parse(raw);
          foreach (var property in docControl.RootElement.EnumerateObject())
          {
            property.WriteTo(writer);
          }

          writer.WriteEndObject();
        }
      }
      writer.WriteEndArray();
    }
    
    /// <summary>
    /// Ensures the provided <see cref="JsonSerializerOptions"/> instance is case-insensitive by cloning
    /// the original options and enforcing <see cref="JsonSerializerOptions.PropertyNameCaseInsensitive"/> when needed.
    /// </summary>
    /// <remarks>
    /// This avoids mutating the inbound options instance each time we deserialize (which can contend other threads) and prevents
    /// throwing errors that can occur if a shared static options instance is frozen (set IsReadOnly) after first use.
    /// </remarks>
    /// <param name="options">Original options possibly created elsewhere.</param>
    /// <returns>Options guaranteed to use case-insensitive property name matching.</returns>
    private static JsonSerializerOptions EnsureCaseInsensitiveOptions(JsonSerializerOptions options)
    {
      // Options that are already case-insensitive are returned as they are; otherwise a copy is
      // made, so the caller's instance is never changed.
      if (options.PropertyNameCaseInsensitive)
        return options;

      // Clone to avoid modifying a potentially shared (and frozen) instance.
      return new JsonSerializerOptions(options)
      {
        PropertyNameCaseInsensitive = true
      };
    }
  }

  /// <summary>
  /// Represents an image content item with binary data and MIME type.
  /// </summary>
  public class AIImageContent
  {
    /// <summary>
    /// Gets or sets the raw image bytes.
    /// </summary>
    public byte[] Data { get; set; }

    /// <summary>
    /// Gets or sets the MIME type (for example, image/png or image/jpeg).
    /// </summary>
    public string MimeType { get; set; }

    /// <summary>
    /// Gets or sets an optional file name (including extension) for diagnostics or caching.
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// Gets or sets the URL for the image content. If provided, this can be used to fetch the image data if the bytes are not set.
    /// </summary>
    public string Url { get; set; }

  }
  
  /// <summary>
  /// Represents a request for the user to make a choice from a set of options.
  /// The UI/presenter is responsible for interacting with the user to get the selected choice.
  /// The UI/presenter should also update this object's Controls as appropriate (e.g. set chosen values, dropdown selection items etc.)
  /// </summary>
  public class AIUserRequest : AIFunctionResult
  {
    /// <summary>
    /// Result always holds the prompt string, which is what UserPrompt casts back; PreserveResponse
    /// always starts false and must be set afterwards if wanted.
    /// </summary>
    public AIUserRequest(string userPrompt, List<AIControlInfo> controls) : base(userPrompt, false)
    {
      // A null or empty control list is rejected here, the same rule the JSON reader enforces.
      ArgumentNullException.ThrowIfNull(controls, nameof(controls));
      if (controls.Count == 0)
        throw new ArgumentException("controls must contain at least one control", nameof(controls));

      Controls = controls;
    }

    /// <summary>
    /// Gets the prompt displayed to the user.
    /// </summary>
    public string UserPrompt => (string)Result;

    /// <summary>
    /// Gets the list of WPF controls to present to the user.
    /// </summary>
    public List<AIControlInfo> Controls { get; set; }
    /// <summary>
    /// Gets or sets the user-specified error message template.
    /// </summary>
    public string ErrorOnFail { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the request was cancelled by the user.
    /// </summary>
    public bool IsCancelled { get; set; }

    /// <summary>
    /// When set, this result will be used in the final function call response (skipping further invocation of the original function call).
    /// </summary>
    public AIFunctionResult FinalResult { get; set; }

    internal override AIFunctionResultType GetKind()
    {
      return AIFunctionResultType.AIUserRequest;
    }

    public string GetErrorMessage()
    {
      if (!String.IsNullOrEmpty(ErrorOnFail))
        return ErrorOnFail;

      // Without ErrorOnFail, the message lists every control's Label regardless of which ones were
      // answered, for example "The following items are missing: Layer, Field".
      return $"The following items are missing: {String.Join(", ", Controls.Select(c => c.Label))}";
    }
  } 

  /// <summary>
  /// Represents a strongly-typed choice item exposed to UI and serialization layers.
  /// Equality uses only DisplayName, TooltipHeader and TooltipDescription.
  /// </summary>
  public class AIControlChoice : IEquatable<AIControlChoice>
  {
    public string DisplayName { get; set; }

    public string TooltipHeader { get; set; }

    public string TooltipDescription { get; set; }

    /// <summary>
    /// Gets or sets the return value.
    /// </summary>
    public object ReturnValue { get; set; }

    /// <summary>
    /// Two choices with the same display text and tooltips count as equal even when their
    /// ReturnValue differs. GetHashCode and Equals(object) are not overridden, so hashed
    /// collections and non-generic comparisons still use reference identity.
    /// </summary>
    public bool Equals(AIControlChoice other)
    {
      if (other is null) return false;
      // ReturnValue deliberately excluded.
      return DisplayName == other.DisplayName
          && TooltipHeader == other.TooltipHeader
          && TooltipDescription == other.TooltipDescription;
    }
  }

  /// <summary>
  /// Abstract base for WPF control specifications. Polymorphic information needed for JSON serialization is
  /// restored based on the ControlType property.
  /// </summary>
  public abstract class AIControlInfo
  {
    /// <summary>
    /// A unique identifier for this control.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the label the UI will display alongside the control.
    /// </summary>
    public string Label {get; set;}
  }

  /// <summary>
  /// Describes a text box control.
  /// </summary>
  public class AITextBoxInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the text content.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets or sets the maximum allowed character length.
    /// </summary>
    public int MaxLength { get; set; } = 256;

    /// <summary>
    /// Gets or sets a value indicating whether the text box is multi-line.
    /// </summary>
    public bool IsMultiLine { get; set; }      

    /// <summary>
    /// Gets or sets the user entered (or modified) text.
    /// </summary>
    public string UserText { get; set; }
  }

  /// <summary>
  /// Describes a list box control with multi-select support.
  /// </summary>
  public class AIListBoxInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the available item objects (it is the callers responsibility to ensure the objects are serializable).
    /// </summary>
    public List<AIControlChoice> Items { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether multi-select is enabled.
    /// </summary>
    public bool IsMultiSelect { get; set; }

    /// <summary>
    /// Gets or sets the currently selected item.
    /// </summary>
    public List<AIControlChoice> SelectedItems { get; set; }
  }

  /// <summary>
  /// Describes a combo box control.
  /// </summary>
  public class AIComboBoxInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the available item objects (it is the callers responsibility to ensure the objects are serializable).
    /// </summary>
    public List<AIControlChoice> Items { get; set; }

    /// <summary>
    /// Gets or sets the currently selected item.
    /// </summary>
    public AIControlChoice SelectedItem { get; set; }

  }

  /// <summary>
  /// Describes a radio button group.
  /// </summary>
  public class AIRadioButtonInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the list of available choice objects.
    /// </summary>
    public List<AIControlChoice> Choices { get; set; }

    /// <summary>
    /// Gets or sets the currently selected choice (checked radio button).
    /// </summary>
    public AIControlChoice SelectedItem { get; set; }
  }

  /// <summary>
  /// Describes a set of check boxes.
  /// Choices are provided as objects so external code can map them to typed objects if needed.
  /// </summary>
  public class AICheckBoxesInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the list of available choice objects.
    /// </summary>
    public List<AIControlChoice> Choices { get; set; }

    /// <summary>
    /// Gets or sets the list of selected (checked) choice objects.
    /// </summary>
    public List<AIControlChoice> SelectedItems { get; set; }
  }

  /// <summary>
  /// Interface for a custom control that can provide additional configuration and context.
  /// </summary>
  public interface IAICustomControl
  {
    /// <summary>
    /// Returns whether the control's current data can be committed (no unresolved errors / invalid state).
    /// </summary>
    public bool CanCommit() {  return true; }

    /// <summary>
    /// Called to get the user return values from the control.
    /// </summary>
    /// <returns></returns>
    public List<object> GetUserReturnValues() { return new  List<object>();  }
  }

  /// <summary>
  /// Context class for a custom control, allowing for the passing of any required data or properties to the control instance.
  /// These will be injected into the custom control subclass by name (if the control has properties with matching names).
  /// </summary>
  public class AICustomControlContext
  {
    /// <summary>
    /// Gets or sets the data context object to set on a custom control.
    /// This should be a serializable set of properties needed for the custom control to function.
    /// </summary>
    public object DataContext { get; set; }

    /// <summary>
    /// Gets or sets the properties to inject into the custom control subclass instance.
    /// </summary>
    public Dictionary<string, object> Properties { get; set; }
  }

  /// <summary>
  /// Describes a custom control. The UI/presenter is responsible for instantiating the custom control
  /// and setting its properties based on the information provided.
  /// </summary>
  public class AICustomControlInfo : AIControlInfo
  {
    /// <summary>
    /// Gets or sets the type of the framework element as a string, such as "ComboBox", "Button", or "MyApp.CustomControl".
    /// This can be used by various UI frameworks to instantiate the appropriate control.
    /// </summary>
    public string FrameworkElementType { get; set; }

    /// <summary>
    /// Gets or sets additional context required by the control.
    /// </summary>
    public AICustomControlContext Context { get; set; }
  }
}
