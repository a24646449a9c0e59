using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Этот класс реализует абстрактный класс <see cref="LayoutWriter"/> таким образом, чтобы макет выводился
    /// в формат PAGX с помощью библиотеки beagle.
    /// </summary>
    internal class WriterToPagx : WriterToBeagle
    {
        /// <summary>
        /// Создает экземпляр BeagleExporter для формата pagx.
        /// </summary>
        /// <returns>Возвращает экземпляр BeagleExporter.</returns>
        public override BeagleExporter CreateExporter()
        {
            // PAGX output uses the beagle PAGX exporter; all layout logic lives in WriterToBeagle.
            return new BeaglePagexExporter();
        }
    }
}
