using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Этот класс реализует абстрактный класс <see cref="LayoutWriter"/> таким образом, чтобы макет выводился в формат PDF с помощью библиотеки beagle.
    /// </summary>
    internal class WriterToPdf2 : WriterToBeagle
    {
        /// <summary>
        /// Создает экземпляр BeagleExporter для формата pdf.
        /// </summary>
        /// <returns>Возвращает экземпляр BeagleExporter.</returns>
        public override BeagleExporter CreateExporter()
        {
            // PDF output uses the beagle PDF exporter; all layout logic lives in WriterToBeagle.
            return new BeaglePdfExporter();
        }
    }
}
