namespace com.esri.tool
{
    internal interface IProgressListener
    {
        /// <summary>
        /// Set progress and return true if the operation shall continue. False shall be returned if the operation shall close.
        /// </summary>
        bool Progress(float f);
    }
}
