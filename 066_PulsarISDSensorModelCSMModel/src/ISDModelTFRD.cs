namespace PulsarISD.SensorModel.CSM.Model
{
    /// <summary>
    /// The image support data of a TFRD file. The factory makes no TFRD model until TFRD support
    /// is activated, so the view models' TFRD branch receives none.
    /// </summary>
    public abstract class ISDModelTFRD : ImageSupportDataModel
    {
    }
}
