/*
 * Copies the template's stored data.xml byte for byte to the output, with no parsing or
 * reformatting.
 */
using System.IO;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore {
    class WriterToXml : RawDataWriter {

        private ReportTemplateInfo templateInfo;

        public

        WriterToXml(ReportTemplateInfo templateInfo) {
            this.templateInfo = templateInfo;
        }

        public override

        void Write() {
            // Disposing the stream closes the output once the copy is written.
            using (Stream dataStream = OpenOutput()) {
                byte[] data = templateInfo.DataDirectory.ReadAllBytes("data.xml");
                dataStream.Write(data, 0, data.Length);
            }
        }
    }
}
