/*
 * Backs a dialog that creates a folder on the active portal. The OK command is enabled only while
 * the name holds a non-whitespace character. Running it sends the create request on the QueuedTask
 * thread, publishes a folder-created event on success, and shows an error message box on failure.
 * Both commands finish through Close, which sets DialogResult and invokes CloseAction, so the host
 * must assign CloseAction for the dialog to close. Dispose disconnects both commands and also runs
 * from the finalizer.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Server;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base.Folder
{
    internal class CreateSharingFolderViewModel : ViewModelBase, IDisposable
    {
        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public CreateSharingFolderViewModel()
        {
            OkCommand = new RelayCommand(HandleCreateFolder, () => !string.IsNullOrWhiteSpace(NewFolderName));
            CancelCommand = new RelayCommand(() => { Close(false); });
        }

        /// <summary>
        /// Disconnects the commands even when Dispose is never called explicitly.
        /// </summary>
        ~CreateSharingFolderViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            OkCommand.Disconnect();
            CancelCommand.Disconnect();
        }

        private string _newFolderName = string.Empty;
        public string NewFolderName
        {
            get => _newFolderName;
            set => SetProperty(ref _newFolderName, value);
        }

        bool? _dialogResult;
        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        public Action CloseAction;
        private void Close(bool success)
        {
            DialogResult = success;
            CloseAction?.Invoke();
        }

        public async Task HandleCreateFolder()
        {
            var createFolderResponse = await QueuedTask.Run(async () =>
            {
                var portal = ArcGISPortalManager.Current.GetActivePortal();
                if (portal is null)
                {
                    // With no active portal the response is null, and the code below treats that
                    // as success, so the dialog closes without any message.
                    return null;
                }

                return await ServerRequestIO.Instance.CreateFolder(portal, NewFolderName);
            });

            var success = true;
            if (createFolderResponse is not null)
            {
                if (createFolderResponse.Success)
                {
                    PortalFolderCreatedEvent.Publish();
                }
                else
                {
                    success = false;
                    var message = Strings.CouldNotCreateFolder;
                    // The server's own error message replaces the generic text only when it has
                    // visible content.
                    if (!string.IsNullOrWhiteSpace(createFolderResponse.Error?.Message))
                    {
                        message = createFolderResponse.Error.Message;
                    }

                    // Only the first detail is appended. For example, message "Invalid name" with
                    // details ["Name exists"] gives "Invalid name Name exists".
                    if(createFolderResponse.Error?.Details?.Any() == true)
                    {
                        message = $"{message} {createFolderResponse.Error.Details.FirstOrDefault()}";
                    }
                    DialogManager.ShowMessageBox(message, Strings.CreateFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            if (success)
            {
                // A failed request skips this step, so the dialog stays open with the typed name
                // for a retry.
                NewFolderName = string.Empty;
                Close(true);
            }
        }
    }
}
