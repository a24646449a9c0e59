/*
 * The view model behind the surface options dialog holds the model name, description and output
 * folder. Whenever the name or the folder changes, it checks whether the file folder\name.model
 * already exists and shows a warning if it does. A second warning is turned on only by the
 * constructor's manualSorting flag. The browse command fills FolderPath from a folder picker. The
 * OK command sets DialogResult to true, which is the value the dialog's owner reads.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
   /// <summary>
   /// View model for the surface options dialog.
   /// </summary>
   internal class SurfaceOptionsViewModel : ViewModelBase
   {
      #region Variables

      // If DialogResult is true... do it.
      private bool? m_bDialogResult = null;
      /// <summary>
      /// These start as empty strings, so the checks below see a length of zero rather than null
      /// until a value is set.
      /// </summary>
      private string m_sModelName = "";
      private string m_sModelDesc = "";
      private string m_sFolderPath = "";
      private bool m_bIsOKEnabled = false;
      private Visibility m_WarningVisibility = Visibility.Collapsed;
      private Visibility m_Warning2Visibility = Visibility.Collapsed;

      #endregion Variables

      #region Public Members

      // DialogResult
      public bool? DialogResult
      {
         get { return m_bDialogResult; }

         set
         {
            SetProperty(ref m_bDialogResult, value, () => DialogResult);
         }
      }

      // Model Name
      public string ModelName
      {
         get { return m_sModelName; }
         set
         {
            SetProperty(ref m_sModelName, value, () => ModelName);
            // The check runs after the field is assigned, so it tests the new name; reversing the
            // two lines would test the previous value.
            CheckFileExistence();
         }
      }

      // Model Description.
      public string ModelDesc
      {
         get { return m_sModelDesc; }
         set
         {
            SetProperty(ref m_sModelDesc, value, () => ModelDesc);
         }

      }

      // Folder Path
      public string FolderPath
      {
         get { return m_sFolderPath; }
         set
         {
            SetProperty(ref m_sFolderPath, value, () => FolderPath);
            CheckFileExistence();
         }
      }

      public bool IsOKEnabled
      {
         get { return m_bIsOKEnabled; }
         set
         {
            SetProperty(ref m_bIsOKEnabled, value, () => IsOKEnabled);
         }
      }

      public Visibility WarningVisibility
      {
         get { return m_WarningVisibility; }
         set
         {
            SetProperty(ref m_WarningVisibility, value, () => WarningVisibility);
         }
      }

      public Visibility Warning2Visibility
      {
         get { return m_Warning2Visibility; }
         set
         {
            SetProperty(ref m_Warning2Visibility, value, () => Warning2Visibility);
         }
      }

      #endregion Public Members

      #region Default Constructor

      public SurfaceOptionsViewModel(string modelName, string modelDesc, string modelPath, bool manualSorting)
      {
         // The constructor sets the backing fields directly, avoiding a file check on each
         // assignment, and then calls CheckFileExistence once after all values are in place. A
         // name equal to the NewModel resource text is treated as a placeholder and left empty.
         if (modelName != null && !modelName.Equals(Resources.ComposeSurfaceRes.NewModel))
            m_sModelName = modelName;
         if (modelDesc != null)
            m_sModelDesc = modelDesc;
         if (modelPath != null)
            m_sFolderPath = modelPath;
         if (manualSorting)
            Warning2Visibility = Visibility.Visible;
         CheckFileExistence();
      }

      #endregion Default Constructor

      #region Helper Methods

      /// <summary>
      /// Checks to see if the fields are populated, displays a warning if the model already exists.
      /// </summary>
      internal void CheckFileExistence()
      {
         // The candidate path is logged on every call, even when the name or the folder is empty.
         EventLog.Write(EventLog.EventType.Information, FolderPath + @"\" + ModelName + ".model");

         if (ModelName == null || ModelName.Length == 0)
         {
            WarningVisibility = Visibility.Collapsed;
            return;
         }
         else if (FolderPath == null || FolderPath.Length == 0)
         {
            WarningVisibility = Visibility.Collapsed;
            return;
         }
         else if (System.IO.File.Exists(FolderPath + @"\" + ModelName + ".model"))
         {
            WarningVisibility = Visibility.Visible;
            return;
         }
         WarningVisibility = Visibility.Collapsed;
      }

      /// <summary>
      /// Checks to see if the fields are populated, displays a warning if the
      /// model already exists.
      /// </summary>
      /// <param name="textBoxText">Text inside of textbox</param>
      /// <param name="isModelName">See if ModelName textbox is true, otherwise FolderPath textbox</param>
      internal void CheckFileExistence(string textBoxText, bool isModelName)
      {
         if (isModelName)
         {
            if (FolderPath == null || FolderPath.Length == 0)
            {
               WarningVisibility = Visibility.Collapsed;
               return;
            }
            else if (FolderPath + @"\" + textBoxText + ".model" != null &&
               System.IO.File.Exists(FolderPath + @"\" + textBoxText + ".model"))
            {
               WarningVisibility = Visibility.Visible;
               return;
            }
         }
         else
         {
            if (ModelName == null || ModelName.Length == 0)
            {
               WarningVisibility = Visibility.Collapsed;
               return;
            }
            else if (textBoxText + @"\" + ModelName + ".model" != null &&
               System.IO.File.Exists(textBoxText + @"\" + ModelName + ".model"))
            {
               WarningVisibility = Visibility.Visible;
               return;
            }
         }
         WarningVisibility = Visibility.Collapsed;
      }

      #endregion Helper Methods


      #region Commands

      #region Browse Model File

      private RelayCommand _browseModelFileCmd = null;

      public ICommand BrowseModelFileCmd
      {
         get
         {
            // The command is created on first access and then cached, so bindings always receive
            // the same instance, and it can always execute.
            return _browseModelFileCmd
                ?? (_browseModelFileCmd = new RelayCommand(() => BrowseModelFile(), () => true));
         }
      }

      // Open Browse Model File Dialog.
      private void BrowseModelFile()
      {
         try
         {
            var browseEnv = new BrowseEnvironment("esri_browseDialogFilters_folders")
            {
               Title = Resources.ComposeSurfaceRes.ModelFileLocation,
               SaveLocation = true,
               IsMultipleSelect = false
            };
            var browseDlgOpenFile = BrowseDialog.ShowDialog(browseEnv);
            // ShowDialog returns a nullable bool, and only true continues; cancelling or closing
            // the picker leaves FolderPath unchanged.
            if (browseDlgOpenFile != null && (bool)browseDlgOpenFile)
            {
               var items = browseEnv.SelectedItems;
               if (items != null)
               {
                  var item = items.FirstOrDefault();
                  // Assigning through the property rather than the field makes the setter run the
                  // existing-file check for the new folder.
                  FolderPath = item.Path;
               }
            }
         }
         catch (Exception e)
         {
            // Any failure is shown to the user and logged, so the dialog stays open instead of the
            // exception propagating.
            MessageBox.Show(e.Message ?? "", @"Compose Surface Error");
            EventLog.Write(EventLog.EventType.Information,
               "BATHYMETRY / (BrowseModelFile) : " + e.Message);
         }
      }

      #endregion Browse Model File

      #region Compose Button

      private RelayCommand _okCmd = null;

      public ICommand OKCmd
      {
         get
         {
            return _okCmd
                ?? (_okCmd = new RelayCommand(() => OnOK(), () => true));
         }
      }

      // Sets DialogResult to true so the dialog closes.
      internal void OnOK()
      {
         // No validation happens here, so the existing-file warning is only informational and does
         // not block OK.
         DialogResult = true;
      }

      #endregion Compose Button

      #endregion Commands
   }
}
