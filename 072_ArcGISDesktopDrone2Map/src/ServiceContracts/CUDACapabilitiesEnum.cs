namespace ServiceContracts
{
    /// <summary>
    /// GPU capabilities this are values returned by the 
    /// CUDA GPU Compute Engine code
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct CUDACapabilitiesEnum
    {
        /// <summary>
        /// Compute capability version reported by the CUDA engine, as a major and a minor number.
        /// </summary>
        public int Major;
        public int Minor;
    }
}
