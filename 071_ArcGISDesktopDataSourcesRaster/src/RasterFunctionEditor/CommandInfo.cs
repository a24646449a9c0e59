/*
 * Describes the commands that the editor's UI binds to. Each object wraps an ICommand with its
 * caption, tooltip, icon, optional parameter, disabled text, automation id and an optional
 * read-only list of sub-commands; the subclasses add a checked state, a split-button label flag, a
 * tool selection or a separate icon object. Sub-command lists hold plain objects, so
 * CommandSeparator markers can sit among the commands. DisconnectCommand and DisconnectCommands
 * walk these lists recursively, disconnecting RelayCommands and dropping the command references.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Helper class used to encapsulate ButtonTool, ToggleTool (and split tools as these inherit from ButtonTools and ToggleTools)
    /// </summary>
    internal partial class CommandInfo : PropertyChangedBase
    {
        /// <summary>A command with a caption only, as the wizards' buttons are made.</summary>
        public CommandInfo(ICommand command, string caption)
            : this(command, caption, string.Empty, (ImageSource)null)
        {
        }

        /// <summary>
        /// Builds a command without a parameter or sub-commands, so SubCommands stays null and
        /// HasSubCommands is false. The first constructor casts null to ImageSource to pick this
        /// overload, since a bare null would match this one and the string overload alike.
        /// </summary>
        public CommandInfo(ICommand command, string caption, string tooltip, ImageSource icon, string automationId = "", string disabledText = "")
        {
            Command = command;
            Caption = caption;
            Tooltip = tooltip;
            IconPath = icon;
            AutomationID = automationId;
            DisabledText = disabledText;
        }

        /// <summary>
        /// Identical to the ImageSource overload except that the icon arrives as a string; both end
        /// up in the object-typed IconPath.
        /// </summary>
        public CommandInfo(ICommand command, string caption, string tooltip, string icon, string automationId = "", string disabledText = "")
        {
            Command = command;
            Caption = caption;
            Tooltip = tooltip;
            IconPath = icon;
            AutomationID = automationId;
            DisabledText = disabledText;
        }

        /// <summary>
        /// Note the order of the optional parameters: disabledText comes before automationId here,
        /// the reverse of the two shorter constructors, so positional calls must follow this order.
        /// </summary>
        public CommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon,
            ObservableCollection<object> subCommands, string disabledText = "", string automationId = "")
        {
            Command = command;
            CommandParameter = commandParameter;
            Caption = caption;
            Tooltip = tooltip;
            IconPath = icon;
            // The read-only wrapper is a view over the caller's collection, so commands later
            // added to the original list show up here and raise change notifications; a null list
            // stays null.
            SubCommands = subCommands != null
                ? new ReadOnlyObservableCollection<object>(subCommands)
                : null;
            DisabledText = disabledText;
            AutomationID = automationId;
        }

        /// <summary>
        /// Same as the ImageSource overload above, with the icon given as a string.
        /// </summary>
        public CommandInfo(ICommand command, object commandParameter, string caption, string tooltip, string icon,
           ObservableCollection<object> subCommands, string disabledText = "", string automationId = "")
        {
            Command = command;
            CommandParameter = commandParameter;
            Caption = caption;
            Tooltip = tooltip;
            IconPath = icon;
            SubCommands = subCommands != null
                ? new ReadOnlyObservableCollection<object>(subCommands)
                : null;
            DisabledText = disabledText;
            AutomationID = automationId;
        }

        public string Caption { get; private set; }

        public string Tooltip { get; private set; }

        /// <summary>
        /// Typed object so it can hold either an ImageSource or a string, depending on which
        /// constructor was used.
        /// </summary>
        public object IconPath { get; private set; }

        public ICommand Command { get; private set; }

        public object CommandParameter { get; private set; }

        /// <summary>
        /// Items are objects, not CommandInfo, so non-command entries such as CommandSeparator can
        /// be mixed in.
        /// </summary>
        public ReadOnlyObservableCollection<object> SubCommands { get; private set; }
 
        public string DisabledText { get; private set; }

        public string AutomationID { get; private set; }

        /// <summary>
        /// Disconnects a RelayCommand, then clears Command and recurses into every sub-command, so
        /// a whole menu tree is released with one call. Items that are not CommandInfo are skipped
        /// by the as-cast. The Command change raises no notification.
        /// </summary>
        public void DisconnectCommand()
        {
            if (Command is RelayCommand)
            {
                (Command as RelayCommand).Disconnect();
            }
            Command = null;
            if (HasSubCommands)
            {
                foreach (var subCommand in SubCommands)
                {
                    var subCommandIfHas = subCommand as CommandInfo;
                    subCommandIfHas?.DisconnectCommand();
                }
            }
        }

        public bool HasSubCommands
        {
            get
            {
                // Both a null list and an empty list count as having no sub-commands.
                return SubCommands != null && SubCommands.Count > 0;
            }
        }

        /// <summary>
        /// Update the caption with new caption
        /// </summary>
        /// <param name="caption">new caption</param>
        public void UpdateCaption(string caption)
        {
            // A null, empty or whitespace caption is ignored and the old caption stays; for
            // example, " " leaves the text unchanged.
            if (string.IsNullOrWhiteSpace(caption))
            {
                return;
            }
            Caption = caption;
            // The auto-property setter raises no notification, so this explicit call is what makes
            // bound labels refresh.
            NotifyPropertyChanged("Caption");
        }

        /// <summary>
        /// Disconnect all commands
        /// </summary>
        public static void DisconnectCommands<T>(IEnumerable<T> commandInfos) where T : class
        {
            // A null sequence is a no-op.
            if (commandInfos == null)
            {
                return;
            }
            foreach (var commandInfo in commandInfos)
            {
                // T is only constrained to class, so callers can pass mixed lists such as
                // ObservableCollection<object>; entries that are not CommandInfo are skipped.
                var cmd = commandInfo as CommandInfo;
                if (cmd != null)
                {
                    cmd.DisconnectCommand();
                }
            }
        }
    }

    /// <summary>
    /// Contains the Command info for a toggle command
    /// </summary>
    internal partial class ToggleCommandInfo : CommandInfo
    {
        public ToggleCommandInfo(ICommand command, string caption, string tooltip, ImageSource icon, string automationId = "", bool isChecked = false, string disabledText = "")
            : base(command, caption, tooltip, icon, automationId, disabledText)
        {
            // Set through the property, so the change goes through SetProperty as well; at
            // construction nothing is bound yet.
            IsChecked = isChecked;
        }

        public ToggleCommandInfo(ICommand command, string caption, string tooltip, string icon, string automationId = "", bool isChecked = false, string disabledText = "")
            : base(command, caption, tooltip, icon, automationId, disabledText)
        {
            IsChecked = isChecked;
        }

        public ToggleCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon,
            ObservableCollection<object> subCommands, string disabledText = "", string automationId = "", bool isChecked = false)
            : base(command, commandParameter, caption, tooltip, icon, subCommands, disabledText, automationId)
        {
            IsChecked = isChecked;
        }

        public ToggleCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, string icon,
           ObservableCollection<object> subCommands, string disabledText = "", string automationId = "", bool isChecked = false)
            : base(command, commandParameter, caption, tooltip, icon, subCommands, disabledText, automationId)
        {
            IsChecked = isChecked;
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            // SetProperty raises PropertyChanged for IsChecked, so a bound toggle control reflects
            // changes made in code.
            set { SetProperty(ref _isChecked, value, () => IsChecked); }
        }
    }

    /// <summary>
    /// Contains the Command info for a split button command
    /// </summary>
    internal class SplitCommandInfo : CommandInfo
    {
        public SplitCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon,
            ObservableCollection<object> subCommands, string disabledText = "", string automationId = "", bool showDefaultCommandLabel = false)
            : base(command, commandParameter, caption, tooltip, icon, subCommands, disabledText, automationId)
        {
            // Only an ImageSource-icon constructor exists for split commands; there is no
            // string-icon variant.
            ShowDefaultCommandLabel = showDefaultCommandLabel;
        }

        private bool _showDefaultCommandLabel;
        public bool ShowDefaultCommandLabel
        {
            get { return _showDefaultCommandLabel; }
            set { SetProperty(ref _showDefaultCommandLabel, value, () => ShowDefaultCommandLabel); }
        }
    }

    /// <summary>
    /// Contains the Command info for a split toggle command
    /// </summary>
    internal class SplitToggleCommandInfo : ToggleCommandInfo
    {
        /// <summary>
        /// Adds no members; its behaviour equals ToggleCommandInfo, and only the type differs.
        /// </summary>
        public SplitToggleCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, ImageSource icon,
            ObservableCollection<object> subCommands, string disabledText = "", string automationId = "", bool isChecked = false)
            : base(command, commandParameter, caption, tooltip, icon, subCommands, disabledText, automationId, isChecked)
        {
        }
    }

    /// <summary>
    /// Contains tool information for a tool selector
    /// </summary>
    internal class ToolSelectorInfo : PropertyChangedBase
    {
        public ToolSelectorInfo(ObservableCollection<ToggleCommandInfo> toolCmdInfos)
        {
            // The first tool starts out selected; an empty collection gives a null selection, and
            // a null collection leaves both SelectedTool and Tools null.
            SelectedTool = toolCmdInfos != null ? toolCmdInfos.FirstOrDefault() : null;
            Tools = toolCmdInfos != null ? new ReadOnlyObservableCollection<ToggleCommandInfo>(toolCmdInfos) : null;
        }

        private ToggleCommandInfo _selectedTool;
        public ToggleCommandInfo SelectedTool
        {
            get { return _selectedTool; }
            // Nothing here restricts the selection to an item of Tools, and selecting a tool does
            // not change any IsChecked flag.
            set { SetProperty(ref _selectedTool, value, () => SelectedTool); }
        }

        /// <summary>
        /// The wrapper views the caller's collection, so tools added to it later appear here.
        /// </summary>
        public ReadOnlyObservableCollection<ToggleCommandInfo> Tools { get; private set; }
    }

    /// <summary>
    /// CommandInfo with Icon that supports dynamic change
    /// </summary>
    internal class LiveIconCommandInfo : CommandInfo
    {
        #region Constructor
        /// <summary>
        /// Passes an empty string as the icon, which picks the string-icon base constructor;
        /// IconPath is therefore "" and there are no sub-commands. The actual icon is kept in Icon.
        /// </summary>
        public LiveIconCommandInfo(ICommand command, object commandParameter, string caption, string tooltip, object icon, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left
            , string disabledText = "", string automationId = "") :
            base(command, commandParameter, caption, tooltip, "", null, disabledText, automationId)
        {
            // Stored as object, so any icon representation can be passed; HorizontalAlignment
            // defaults to Left.
            Icon = icon;
            HorizontalAlignment = horizontalAlignment;
        }
        #endregion

        public object Icon { get; private set; }
        public HorizontalAlignment HorizontalAlignment { get; private set; }
    }

    /// <summary>
    /// CommandSeparator is a dummy object that is used in a collection commands
    /// instead of a CommandInfo to define where to show a separator bewteen databindable
    /// commands
    /// </summary>
    internal class CommandSeparator
    { }
}
