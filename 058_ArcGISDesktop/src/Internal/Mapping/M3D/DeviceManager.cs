// Stand-in: the 3D mouse driver. No device driver runs here, so no device is ever reported as
// connected (DeviceID is 0); the devices' button mappings are kept, edited, serialized and saved
// in managed code as the options page asks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping.M3D
{
  /// <summary>The ids the driver reports for the connected 3D mouse.</summary>
  internal enum DeviceIDType : uint
  {
    None = 0,
    Stealth = 1,
    SoftMouse = 2,
    StealthV = 3
  }

  /// <summary>The 3D mice and their button mappings.</summary>
  internal sealed class DeviceManager
  {
    /// <summary>The id of the connected 3D mouse (a <see cref="DeviceIDType"/>); 0 without one.</summary>
    internal static uint DeviceID => (uint)DeviceIDType.None;

    internal DeviceManager()
    {
      Initialize();
    }

    /// <summary>The devices by type, each with its button mapping.</summary>
    internal Dictionary<DevType, Device> Devices { get; } = new Dictionary<DevType, Device>();

    /// <summary>A mapping was changed and not saved yet.</summary>
    internal bool IsModified { get; set; }

    /// <summary>Makes the devices with their own mapping, then takes the mapping saved in the user's settings.</summary>
    internal void Initialize()
    {
      Devices.Clear();
      Devices[DevType.Stealth] = new Device(DevType.Stealth, 8);
      Devices[DevType.SoftMouse] = new Device(DevType.SoftMouse, 10);
      foreach (var device in Devices.Values)
        device.Init();
      var saved = Settings.Default.StereoMouseButtonMapping;
      if (!string.IsNullOrEmpty(saved))
        Deserialize(saved);
      IsModified = false;
    }

    /// <summary>Sets the command of a device's button (a device or button it doesn't have is left alone).</summary>
    internal void ConfigureButton(DevType devType, ButtonID bid, string commandID, string caption, object smallImage, string tooltipHeading, string tooltip, EntryCode code)
    {
      if (!Devices.TryGetValue(devType, out Device device) || !device.ButMap.TryGetValue(bid, out Entry entry))
        return;
      entry.CID = commandID ?? string.Empty;
      entry.Caption = caption;
      entry.SmallImage = smallImage;
      entry.TooltipHeading = tooltipHeading;
      entry.Tooltip = tooltip;
      entry.Code = code;
      IsModified = true;
    }

    internal void ConfigureButton(DevType devType, ButtonID bid, CustomizeCommand command, EntryCode code) =>
      ConfigureButton(devType, bid, command?.ID, command?.Caption, command?.SmallImage, command?.TooltipHeading, command?.Tooltip, code);

    /// <summary>The mapping of every device: device type to button to command id.</summary>
    internal string Serialize() =>
      JsonSerializer.Serialize(Devices.ToDictionary(d => d.Key.ToString(), d => d.Value.ButMap.ToDictionary(b => b.Key.ToString(), b => b.Value.CID)));

    /// <summary>
    /// Takes a mapping made by <see cref="Serialize"/>: the buttons of the devices named get its
    /// commands. False when the text is no such mapping.
    /// </summary>
    internal bool Deserialize(string json)
    {
      Dictionary<string, Dictionary<string, string>> mapping;
      try
      {
        mapping = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);
      }
      catch (JsonException)
      {
        return false;
      }
      if (mapping == null)
        return false;
      foreach (var device in mapping)
      {
        if (!Enum.TryParse(device.Key, out DevType devType) || device.Value == null)
          continue;
        foreach (var button in device.Value)
        {
          if (!Enum.TryParse(button.Key, out ButtonID bid))
            continue;
          var wrapper = string.IsNullOrEmpty(button.Value) ? null : FrameworkApplication.GetPlugInWrapper(button.Value, true);
          ConfigureButton(devType, bid, button.Value, wrapper?.Caption, wrapper?.SmallImage, wrapper?.TooltipHeading, wrapper?.Tooltip, EntryCode.None);
        }
      }
      return true;
    }

    /// <summary>Saves the mapping in the user's settings.</summary>
    internal void SaveCustomCommandRecords()
    {
      Settings.Default.StereoMouseButtonMapping = Serialize();
      Settings.Default.Save();
      IsModified = false;
    }
  }

  /// <summary>A 3D mouse: its buttons (alone and with the shift buttons) and their commands.</summary>
  internal sealed class Device
  {
    private readonly int _buttonCount;

    internal Device(DevType type, int buttonCount)
    {
      Type = type;
      _buttonCount = buttonCount;
    }

    internal DevType Type { get; }

    internal Dictionary<ButtonID, Entry> ButMap { get; } = new Dictionary<ButtonID, Entry>();

    /// <summary>Gives every button of the device an empty command.</summary>
    internal void Init()
    {
      ButMap.Clear();
      foreach (ButtonID bid in Enum.GetValues(typeof(ButtonID)))
      {
        var name = bid.ToString();
        int b = name.LastIndexOf('B');
        if (b >= 0 && int.TryParse(name.Substring(b + 1), out int number) && number <= _buttonCount)
          ButMap[bid] = new Entry(bid);
      }
    }

    /// <summary>Sets the connected device up again after a switch of devices (the driver's work; nothing here).</summary>
    internal void PostInitialization()
    {
    }
  }

  /// <summary>A button of a 3D mouse and the command it runs.</summary>
  internal sealed class Entry
  {
    internal Entry(ButtonID bid)
    {
      BID = bid;
    }

    public ButtonID BID { get; }
    public string CID { get; set; } = string.Empty;
    public string Caption { get; set; }
    public object SmallImage { get; set; }
    public string TooltipHeading { get; set; }
    public string Tooltip { get; set; }
    public EntryCode Code { get; set; }
  }

  /// <summary>A command the user picked from the framework's commands.</summary>
  internal sealed class CustomizeCommand
  {
    internal CustomizeCommand(ICustomizeItem item)
    {
      ID = item?.ID ?? string.Empty;
      var wrapper = string.IsNullOrEmpty(ID) ? null : FrameworkApplication.GetPlugInWrapper(ID, true);
      Caption = (item as ICustomizeCommand)?.Caption ?? wrapper?.Caption;
      Tooltip = (item as ICustomizeCommand)?.Tooltip ?? wrapper?.Tooltip;
      TooltipHeading = wrapper?.TooltipHeading;
      SmallImage = wrapper?.SmallImage;
    }

    public string ID { get; }
    public string Caption { get; }
    public object SmallImage { get; }
    public string TooltipHeading { get; }
    public string Tooltip { get; }
  }
}
