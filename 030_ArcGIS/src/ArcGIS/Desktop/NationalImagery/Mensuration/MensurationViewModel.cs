/*
 * Backs a mensuration panel. It opens a service session, lists the tool ids the service returns as
 * toggleable entries, and turns each add-observation reply into result rows. Toggling a tool
 * activates or deactivates it on the service according to its checked state. Choosing a result
 * rebuilds the fixed detail rows and the numbered observation rows from that result's report JSON,
 * and it re-evaluates the details-panel command. InitializeAsync must run before any tools appear,
 * and Uninitialize disconnects the four commands.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.NationalImagery.Mensuration;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NationalImagery.Mensuration
{
    internal sealed class MensurationViewModel : Framework.Contracts.ViewModelBase
    {
        private readonly IMensurationService _mensurationService;
        private readonly RelayCommand _toggleToolCommand;
        private readonly RelayCommand _addObservationCommand;
        private readonly RelayCommand _openResultDetailsPanelCommand;
        private readonly RelayCommand _closeResultDetailsPanelCommand;
        /// <summary>
        /// Null means nothing is selected. The detail rows then keep their labels with empty
        /// values, and the open-details command reports it cannot execute.
        /// </summary>
        private MensurationResultRow? _selectedResult;
        private bool _isResultDetailsPanelOpen;

        public ObservableCollection<MensurationToolViewModel> Tools { get; } = [];

        public ObservableCollection<MensurationResultRow> Results { get; } = [];

        public ObservableCollection<MensurationDetailRow> SelectedResultDetails { get; } = [];

        public ObservableCollection<MensurationObservationRow> SelectedResultObservations { get; } = [];

        public MensurationViewModel(IMensurationService mensurationService)
        {
            _mensurationService = mensurationService;
            // The command parameter is cast with "as", so any parameter that is not a tool view
            // model arrives as null, and ToggleToolAsync ignores it.
            _toggleToolCommand = new RelayCommand(
                execute: obj => ToggleToolAsync(obj as MensurationToolViewModel),
                canExecute: () => true);
            _addObservationCommand = new RelayCommand(() => AddObservationAsync(), () => true);
            _openResultDetailsPanelCommand = new RelayCommand(
                execute: OpenResultDetailsPanel,
                canExecute: CanOpenResultDetailsPanel);
            _closeResultDetailsPanelCommand = new RelayCommand(() => { IsResultDetailsPanelOpen = false; }, () => true);
        }

        public bool IsResultDetailsPanelOpen
        {
            get => _isResultDetailsPanelOpen;
            set => SetProperty(ref _isResultDetailsPanelOpen, value);
        }

        /// <summary>
        /// When nothing is selected this is empty text. Otherwise it is the selected report's JSON
        /// rendered as text.
        /// </summary>
        public string SelectedResultReportJsonText => SelectedResult?.ReportJson.ToString() ?? string.Empty;

        public MensurationResultRow? SelectedResult
        {
            get => _selectedResult;
            set
            {
                // SetProperty returns false when the new value equals the current one. Reselecting
                // the same row therefore skips every rebuild and notification below.
                if (!SetProperty(ref _selectedResult, value))
                {
                    return;
                }

                UpdateSelectedResultDetails();
                UpdateSelectedResultObservations();
                // This property has no setter of its own, so the binding only learns of its new
                // value through this explicit notification.
                NotifyPropertyChanged(() => SelectedResultReportJsonText);
                // Without this, a button bound to the open command would stay in the enabled state
                // it had before the selection changed.
                _openResultDetailsPanelCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand ToggleToolCommand => _toggleToolCommand;

        public ICommand AddObservationCommand => _addObservationCommand;

        public ICommand OpenResultDetailsPanelCommand => _openResultDetailsPanelCommand;

        public ICommand CloseResultDetailsPanelCommand => _closeResultDetailsPanelCommand;

        public async Task InitializeAsync()
        {
            // The session is created before the tools are requested. If creation throws, the
            // exception propagates and the tool list is left unchanged.
            await _mensurationService.CreateSessionAsync();
            await RefreshToolsAsync();
        }

        public void Uninitialize()
        {
            _toggleToolCommand?.Disconnect();
            _addObservationCommand?.Disconnect();
            _openResultDetailsPanelCommand?.Disconnect();
            _closeResultDetailsPanelCommand?.Disconnect();
        }

        public void AddResult(string id, string name, JsonElement reportJson)
        {
            Results.Add(new MensurationResultRow(id, name, reportJson));
            // Only fills an empty selection. For example, if three results are added while nothing
            // is selected, the first of them becomes selected and the next two leave it alone.
            SelectedResult ??= Results[^1];
        }

        private async Task AddObservationAsync()
        {
            string responseJson = await _mensurationService.AddObservationAsync(100.0, 100.0);
            MensurationAddObservationResponse response;
            try
            {
                // A reply that is not valid JSON throws JsonException. The catch ends the call
                // without adding any rows.
                response = JsonSerializer.Deserialize<MensurationAddObservationResponse>(responseJson, MensurationJson.Options);
            }
            catch (JsonException)
            {
                return;
            }

            foreach (MensurationReportDto report in response.Reports)
            {
                // Null ids and texts become empty strings, so every row has non-null Id and Name
                // values.
                AddResult(report.Id ?? string.Empty, report.Text ?? string.Empty, report.Json);
            }
        }

        private void UpdateSelectedResultDetails()
        {
            // The list is cleared and then refilled with the same six labels in a fixed order.
            // Only the values depend on the report, and a label whose key is absent shows an empty
            // value.
            SelectedResultDetails.Clear();

            JsonElement? json = SelectedResult?.ReportJson;
            SelectedResultDetails.Add(new MensurationDetailRow("ID", TryGetString(json, "id")));
            SelectedResultDetails.Add(new MensurationDetailRow("Terrain", TryGetString(json, "terrain")));
            SelectedResultDetails.Add(new MensurationDetailRow("Mode", TryGetString(json, "mode")));
            SelectedResultDetails.Add(new MensurationDetailRow("Latitude", TryGetString(json, "latitude")));
            SelectedResultDetails.Add(new MensurationDetailRow("Longitude", TryGetString(json, "longitude")));
            SelectedResultDetails.Add(new MensurationDetailRow("Height", TryGetString(json, "height")));
        }

        private void UpdateSelectedResultObservations()
        {
            SelectedResultObservations.Clear();

            JsonElement? json = SelectedResult?.ReportJson;
            // The counter runs across all observations and advances once per image coordinate. For
            // example, two observations with two and one coordinates produce rows 1, 2 and 3,
            // while an observation with no coordinates adds no row.
            int observationNumber = 1;
            foreach (JsonElement observation in TryGetArray(json, "observations"))
            {
                string observationType = TryGetString(observation, "observation_type");
                foreach (JsonElement coordinate in TryGetArray(observation, "image_coordinates"))
                {
                    string line = TryGetString(coordinate, "line");
                    string sample = TryGetString(coordinate, "sample");
                    // Each row's name is the observation type followed by the line and sample in
                    // parentheses, such as "x (5,7)" when the type is x, the line is 5 and the
                    // sample is 7.
                    SelectedResultObservations.Add(new MensurationObservationRow(observationNumber.ToString(), $"{observationType} ({line},{sample})"));
                    observationNumber++;
                }
            }
        }

        private void OpenResultDetailsPanel()
        {
            IsResultDetailsPanelOpen = true;
        }

        private bool CanOpenResultDetailsPanel()
        {
            return SelectedResult != null;
        }

        private static JsonElement.ArrayEnumerator TryGetArray(JsonElement? json, string propertyName)
        {
            // A missing element, a missing property or a non-array value gives an empty sequence.
            if (json is JsonElement element &&
                element.ValueKind == JsonValueKind.Object &&
                element.TryGetProperty(propertyName, out JsonElement property) &&
                property.ValueKind == JsonValueKind.Array)
            {
                return property.EnumerateArray();
            }

            return default;
        }

        private static string TryGetString(JsonElement? json, string propertyName)
        {
            // A null element is also handled here, because the selected result may be absent.
            if (json is not JsonElement element ||
                element.ValueKind == JsonValueKind.Undefined ||
                element.ValueKind == JsonValueKind.Null)
            {
                return string.Empty;
            }

            if (element.ValueKind == JsonValueKind.Object &&
                element.TryGetProperty(propertyName, out JsonElement property) &&
                property.ValueKind != JsonValueKind.Undefined &&
                property.ValueKind != JsonValueKind.Null)
            {
                // String values are returned unquoted. Any other kind is returned as its JSON
                // text, so the number 12.5 becomes "12.5" and an object becomes its raw JSON.
                return property.ValueKind == JsonValueKind.String
                    ? property.GetString() ?? string.Empty
                    : property.ToString();
            }

            return string.Empty;
        }

        private async Task RefreshToolsAsync()
        {
            // The list is cleared first, so calling this again replaces the tools instead of
            // appending duplicates.
            Tools.Clear();

            try
            {
                IReadOnlyList<string> toolIds = await _mensurationService.GetToolIdsAsync();

                foreach (string toolId in toolIds)
                {
                    Tools.Add(new MensurationToolViewModel(toolId));
                }
            }
            catch (Exception ex)
            {
                // On failure the list holds one entry whose tool id is the error text, so the
                // message appears where the tools would be.
                Tools.Add(new MensurationToolViewModel("Unable to get mensuration tools: " + ex.Message));
            }
        }

        private async Task ToggleToolAsync(MensurationToolViewModel tool)
        {
            if (tool is null)
            {
                return;
            }

            // The action is chosen from the tool's current IsChecked value: checked means activate
            // and unchecked means deactivate, each sent by the tool's id.
            if (tool.IsChecked)
            {
                await _mensurationService.ActivateToolAsync(tool.ToolId);
            }
            else
            {
                await _mensurationService.DeactivateToolAsync(tool.ToolId);
            }
        }
    }

    /// <summary>
    /// An immutable list row that keeps the report JSON for the detail, observation and raw-text
    /// views to read when it is selected.
    /// </summary>
    internal sealed class MensurationResultRow
    {
        public MensurationResultRow(string id, string name, JsonElement reportJson)
        {
            Id = id;
            Name = name;
            ReportJson = reportJson;
        }

        public string Id { get; }

        public string Name { get; }

        public JsonElement ReportJson { get; }
    }

    internal sealed class MensurationObservationRow
    {
        public MensurationObservationRow(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }

        public string Name { get; }
    }

    internal sealed class MensurationDetailRow
    {
        public MensurationDetailRow(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    internal sealed class MensurationAddObservationResponse
    {
        /// <summary>
        /// Filled by JsonSerializer using the shared MensurationJson options. Each report supplies
        /// the id, text and JSON passed to AddResult.
        /// </summary>
        public MensurationReportDto[] Reports { get; init; }
    }
}
