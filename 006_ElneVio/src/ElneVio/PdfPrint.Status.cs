/*
 * The print status that ProductInfo.DescribeStatus names. PdfPrint itself is written with the
 * printing (its other part); OK must stay 0, as the print documents return it uninitialised.
 */
namespace ElneVio
{
    public partial class PdfPrint
    {
        public enum Status
        {
            OK = 0,
            STARTED,
            FILE_DOESNT_EXIST,
            CANNOT_PRINT_FILE,
            PRINTER_DOESNT_EXIST,
            INVALID_DEVMOD,
            NOT_AVAILABLE_PRINTER_PROPERTIES,
            CANT_INITIALIZE_PRINTER,
            PASSWORD_INVALID,
            INVALID_PDF,
            FILENAME_NOT_SET,
            PASSWORD_NOT_PROVIDED,
            UNKNOWN_ERROR,
            INVALID_PRINT_RANGE,
            PAGE_NUMBER_DOESNT_EXIST,
            PRINTING_CANCELLED,
            INVALID_ADOBE_PRINT_RANGE,
            NOT_32_BIT,
            INVALID_IMAGE_TYPE,
        }
    }
}
