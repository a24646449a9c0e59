/*
 * Checks new-project inputs by computing the WGS84 extent of the project images, projecting it to
 * Web Mercator and storing it in a NewProjectValidationResult.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Geometry;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    internal class NewProjectValidator
    {
        private NewProjectValidationData _newProjectValidationData;

        internal NewProjectValidator(NewProjectValidationData validationData)
        {
            _newProjectValidationData = validationData;
        }

        internal async Task<NewProjectValidationResult> ValidateAsync()
        {
            var result = new NewProjectValidationResult();

            // With null data or a null image list, an empty result is returned instead of an
            // exception, and its area then reads as 0.
            if (_newProjectValidationData?.ProjectImages != null)
            {
                var geographicEnvelope = await GeometryUtils.Instance.CalculateProjectImagesWgs84ExtentAsync(_newProjectValidationData.ProjectImages);

                if (geographicEnvelope != null)
                {
                    // The "as" cast gives null if the projection is not an Envelope, so the result
                    // is left without an envelope.
                    result.ProjectEnvelope = GeometryEngine.Instance.Project(geographicEnvelope, SpatialReferences.WebMercator) as Envelope;
                }
            }

            return result;
        }
    }
}
