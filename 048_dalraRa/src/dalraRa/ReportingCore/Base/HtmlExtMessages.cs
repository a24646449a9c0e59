using HTMLext.Base;
using HTMLext.Converters.Pdf;

namespace dalraRa.ReportingCore.Base
{
    public class HtmlExtMessages
    {
        #region Errors
        public const string ErrorUnhandled = @"Error 1000. Unidentified error. See exception description below.";
                
        public const string Error0001 = @"Error 0001. Data.xml - data file does not exist";

        //при кривых данных
        public const string Error0002 = @"Error 0002. Data.xml - XML data file is incorrect";

        public const string Error0003 = @"Error 0003. Report.xml - template file does not exist";

        //when incorrect compiled Report.xml
        public const string Error0004 = @"Error 0004. Report.xml - XML template file is incorrect";

        //не запущена TeeChart
        public const string Error0005 = "Error 0005. Steema TeeChart Library is not installed or path is invalid";

        /// <summary>
        /// Если нет файла Reports/ReportStyles.xml
        /// </summary>
        public const string Error0006 = @"Error 0006. ReportStyles.xml file was not found";
        #endregion
        #region TemplatesErrors

        /// <summary>
        /// Prefix text for template errors; Error0007 already includes it.
        /// </summary>
        public const string ErrorTemplate = "Error in template. ";
        //все ячейки заполнены. При создании очередной строки заполнены все ячейки предыдущей
        //при неправильном описании отчета
        public const string Error0007 = "Error in template. Error 0007. All cells in row are described!";

        //в отчет2 передано значение неизвестного отчета
        public const string Error0008 = @"Error 0008. ReportID key is not valid!";
        #endregion
    }
}
