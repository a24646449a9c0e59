/*
 * Carries the outcome of a sharing check: CanShare stays true until SetValidState records a value,
 * and Message turns a null or blank message into an empty string.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.Jobs.Model
{
    internal class SharingValidationResponse
    {
        private bool? _isValid;

        public bool CanShare => _isValid ?? true;
        
        public string Message => string.IsNullOrWhiteSpace(_message) ? string.Empty : _message;
        private string _message = string.Empty;

        internal SharingValidationResponse() { }
        
        public void SetMessage(string message)
        {
            _message = message;
        }

        public void SetValidState(bool isValid)
        {
            _isValid = isValid;
        }
    }
}
