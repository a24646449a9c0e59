namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class TaskAssistantViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.TaskAssistantViewRes", typeof(TaskAssistantViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    value = global::System.Text.RegularExpressions.Regex.Replace(value, "\\bArcGIS Pro\\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return value;
        }

        /// <summary>
        /// Looks up a localized string similar to Back.
        /// </summary>
        public static string BackTooltip {
            get {
                return GetResourceString("BackTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Select an action.
        /// </summary>
        public static string BurgerTooltip {
            get {
                return GetResourceString("BurgerTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Delete Step.
        /// </summary>
        public static string DeleteTooltip {
            get {
                return GetResourceString("DeleteTooltip");
            }
        }
        /// <summary>
        /// Looks up a localized string similar to The selected file is protected and cannot be opened in Designer mode..
        /// </summary>
        public static string DesignerError_Protected {
            get {
                return GetResourceString("DesignerError_Protected");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Create a new task. 
        ///.
        /// </summary>
        public static string InstructionsNew {
            get {
                return GetResourceString("InstructionsNew");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Choose an existing task. 
        ///.
        /// </summary>
        public static string InstructionsOpen {
            get {
                return GetResourceString("InstructionsOpen");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to (Step deleted).
        /// </summary>
        public static string MissingLabel {
            get {
                return GetResourceString("MissingLabel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Group.
        /// </summary>
        public static string NewGroupName {
            get {
                return GetResourceString("NewGroupName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add a step group to organize task steps.
        /// </summary>
        public static string NewGroupTooltip {
            get {
                return GetResourceString("NewGroupTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add Step.
        /// </summary>
        public static string NewStepTooltip {
            get {
                return GetResourceString("NewStepTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Untitled*.
        /// </summary>
        public static string NewTaskFile {
            get {
                return GetResourceString("NewTaskFile");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task.
        /// </summary>
        public static string NewTaskName {
            get {
                return GetResourceString("NewTaskName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Create a new task.
        /// </summary>
        public static string NewTaskTooltip {
            get {
                return GetResourceString("NewTaskTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Palette contains non-step nodes and will be ignored..
        /// </summary>
        public static string PalettteContainsNonStep {
            get {
                return GetResourceString("PalettteContainsNonStep");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Do you want to keep the current step parameter values?.
        /// </summary>
        public static string PasteDlgCaption {
            get {
                return GetResourceString("PasteDlgCaption");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There was a problem getting data from the clipboard to paste the step group. You may not have task or step design privileges..
        /// </summary>
        public static string PasteGroupError {
            get {
                return GetResourceString("PasteGroupError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There was a problem getting data from the clipboard to paste the step. You may not have task or step design privileges..
        /// </summary>
        public static string PasteStepError {
            get {
                return GetResourceString("PasteStepError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There was a problem getting data from the clipboard to paste the task. You may not have task or step design privileges.
        /// </summary>
        public static string PasteTaskError {
            get {
                return GetResourceString("PasteTaskError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Open Steps.
        /// </summary>
        public static string RecordTooltip {
            get {
                return GetResourceString("RecordTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to A newer version of the {0} task is available. The new version contains significant changes. You must obtain and install the {0} task install file from the ArcGIS Solutions site..
        /// </summary>
        public static string UpdateMsg_HigherVersion {
            get {
                return GetResourceString("UpdateMsg_HigherVersion");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Installed task did not install from a task file..
        /// </summary>
        public static string UpdateMsg_NoSource {
            get {
                return GetResourceString("UpdateMsg_NoSource");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Unable to find installation source..
        /// </summary>
        public static string UpdateMsg_NoSource2 {
            get {
                return GetResourceString("UpdateMsg_NoSource2");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No updates provided with the installed version..
        /// </summary>
        public static string UpdateMsg_NoUpdates {
            get {
                return GetResourceString("UpdateMsg_NoUpdates");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Validate tasks and steps in the Tasks panel.
        /// </summary>
        public static string ValidateTooltip {
            get {
                return GetResourceString("ValidateTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please create or load a map before attempting to share a picture of it..
        /// </summary>
        public static string MAPIError {
            get {
                return GetResourceString("MAPIError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Attempting to save map picture.
        /// </summary>
        public static string MAPI_1 {
            get {
                return GetResourceString("MAPI_1");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Saved successfully.
        /// </summary>
        public static string MAPI_10 {
            get {
                return GetResourceString("MAPI_10");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task pane view.
        /// </summary>
        public static string MAPI_11 {
            get {
                return GetResourceString("MAPI_11");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task file view.
        /// </summary>
        public static string MAPI_12 {
            get {
                return GetResourceString("MAPI_12");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Map resource view.
        /// </summary>
        public static string MAPI_13 {
            get {
                return GetResourceString("MAPI_13");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Layout resource view.
        /// </summary>
        public static string MAPI_14 {
            get {
                return GetResourceString("MAPI_14");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Layer resource view.
        /// </summary>
        public static string MAPI_15 {
            get {
                return GetResourceString("MAPI_15");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Table resource view.
        /// </summary>
        public static string MAPI_16 {
            get {
                return GetResourceString("MAPI_16");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to GP task item resource view.
        /// </summary>
        public static string MAPI_17 {
            get {
                return GetResourceString("MAPI_17");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task group view.
        /// </summary>
        public static string MAPI_18 {
            get {
                return GetResourceString("MAPI_18");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task view.
        /// </summary>
        public static string MAPI_19 {
            get {
                return GetResourceString("MAPI_19");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Step view.
        /// </summary>
        public static string MAPI_2 {
            get {
                return GetResourceString("MAPI_2");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task Messages panel.
        /// </summary>
        public static string MAPI_20 {
            get {
                return GetResourceString("MAPI_20");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task Assistant Steps panel.
        /// </summary>
        public static string MAPI_21 {
            get {
                return GetResourceString("MAPI_21");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tasks panel.
        /// </summary>
        public static string MAPI_22 {
            get {
                return GetResourceString("MAPI_22");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Failed local version native API library.
        /// </summary>
        public static string MAPI_23 {
            get {
                return GetResourceString("MAPI_23");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Failed local version managed API library.
        /// </summary>
        public static string MAPI_24 {
            get {
                return GetResourceString("MAPI_24");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Task Palette.
        /// </summary>
        public static string MAPI_25 {
            get {
                return GetResourceString("MAPI_25");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Fail to suggest a name with value set.
        /// </summary>
        public static string MAPI_26 {
            get {
                return GetResourceString("MAPI_26");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Saving map picture to share.
        /// </summary>
        public static string MAPI_3 {
            get {
                return GetResourceString("MAPI_3");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Unable to save map picture to share. There is no active map..
        /// </summary>
        public static string MAPI_4 {
            get {
                return GetResourceString("MAPI_4");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Failed saving map picture.
        /// </summary>
        public static string MAPI_5 {
            get {
                return GetResourceString("MAPI_5");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Saving picture.
        /// </summary>
        public static string MAPI_6 {
            get {
                return GetResourceString("MAPI_6");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Exception.
        /// </summary>
        public static string MAPI_8 {
            get {
                return GetResourceString("MAPI_8");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Saved unsuccessfully.
        /// </summary>
        public static string MAPI_9 {
            get {
                return GetResourceString("MAPI_9");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Share Current Map.
        /// </summary>
        public static string ShareCaption {
            get {
                return GetResourceString("ShareCaption");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to An error occurred while attempting to email your task image..
        /// </summary>
        public static string ShareMailFailedMessage {
            get {
                return GetResourceString("ShareMailFailedMessage");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Attached is a picture of an ArcGIS Pro task..
        /// </summary>
        public static string ShareMailBody {
            get {
                return GetResourceString("ShareMailBody");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Check out my task for ArcGIS Pro.
        /// </summary>
        public static string ShareMailSubject {
            get {
                return GetResourceString("ShareMailSubject");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The current map has been saved and attached to a new email asscoated with the default email profile on your machine..
        /// </summary>
        public static string ShareMessage {
            get {
                return GetResourceString("ShareMessage");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to FULL MAPI dll found..
        /// </summary>
        public static string MAPI_998 {
            get {
                return GetResourceString("MAPI_998");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to SIMPLE MAPI dll found..
        /// </summary>
        public static string MAPI_999 {
            get {
                return GetResourceString("MAPI_999");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Share Current Map.
        /// </summary>
        public static string ShareDialogTitle {
            get {
                return GetResourceString("ShareDialogTitle");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The file {0} already exists. The file will be overwritten..
        /// </summary>
        public static string ShareFileOverwrite {
            get {
                return GetResourceString("ShareFileOverwrite");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Set tasks and steps setting.
        /// </summary>
        public static string StopRecordingTooltip {
            get {
                return GetResourceString("StopRecordingTooltip");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save Task File.
        /// </summary>
        public static string SaveCaption {
            get {
                return GetResourceString("SaveCaption");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to You have unsaved changes. Do you want to save the current changes before creating a new task?.
        /// </summary>
        public static string SaveMessage {
            get {
                return GetResourceString("SaveMessage");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Open a task file.
        /// </summary>
        public static string OpenTaskTooltip {
            get {
                return GetResourceString("OpenTaskTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The selected file is not a task file or the file is damaged..
        /// </summary>
        public static string ImportTaskFileErrorMsg {
            get {
                return GetResourceString("ImportTaskFileErrorMsg");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save Task File.
        /// </summary>
        public static string SaveTaskFileFolder {
            get {
                return GetResourceString("SaveTaskFileFolder");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The selected file is protected and cannot be opened in Designer mode..
        /// </summary>
        public static string OpenTaskFileError_Designer {
            get {
                return GetResourceString("OpenTaskFileError_Designer");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There was an error opening  the file..
        /// </summary>
        public static string OpenTaskFileError_FileError {
            get {
                return GetResourceString("OpenTaskFileError_FileError");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to This file is locked as it is already opened in Designer mode by user..
        /// </summary>
        public static string OpenTaskFileError_Lock {
            get {
                return GetResourceString("OpenTaskFileError_Lock");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There was an error opening  the file..
        /// </summary>
        public static string OpenTaskFileError_NoFile {
            get {
                return GetResourceString("OpenTaskFileError_NoFile");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Import Task File.
        /// </summary>
        public static string ImportTaskFileCaption {
            get {
                return GetResourceString("ImportTaskFileCaption");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Messages.
        /// </summary>
        public static string MessagesPanel {
            get {
                return GetResourceString("MessagesPanel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Steps.
        /// </summary>
        public static string StepsPanel {
            get {
                return GetResourceString("StepsPanel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tasks.
        /// </summary>
        public static string TasksPanel {
            get {
                return GetResourceString("TasksPanel");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The file did not contain a task..
        /// </summary>
        public static string OpenTaskFileError_NoTaskItem {
            get {
                return GetResourceString("OpenTaskFileError_NoTaskItem");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to w.
        /// </summary>
        public static string ApplyToViewTooltip {
            get {
                return GetResourceString("ApplyToViewTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Invalid version for the out put text for {0}.{1}.
        /// </summary>
        public static string GetTaskItemInfoError_InvalidVersion {
            get {
                return GetResourceString("GetTaskItemInfoError_InvalidVersion");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to If the tasks or tasks files are not properly installed then task with scripting will not execute properly..
        /// </summary>
        public static string TaskItemWarning {
            get {
                return GetResourceString("TaskItemWarning");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Palette.
        /// </summary>
        public static string NewPaletteName {
            get {
                return GetResourceString("NewPaletteName");
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Item.
        /// </summary>
        public static string NewTaskItem {
            get {
                return GetResourceString("NewTaskItem");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Add a task item to a step from a tool, script, or tool and script..
        /// </summary>
        public static string NewTaskItemTooltip {
            get {
                return GetResourceString("NewTaskItemTooltip");
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Task.
        /// </summary>
        public static string Task {
            get {
                return GetResourceString("Task");
            }
        }
    
        /// <summary>
        /// Looks up a localized string similar to Group.
        /// </summary>
        public static string TaskGroup {
            get {
                return GetResourceString("TaskGroup");
            }
        }
    }
}
