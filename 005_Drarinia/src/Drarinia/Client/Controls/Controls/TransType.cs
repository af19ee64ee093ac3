/*
 * Enumerates two direction values, UpDown and LeftRight; no behaviour is attached here.
 */
namespace Drarinia.Client.Controls.Controls
{
    public enum TransType
    {
        UpDown,
        LeftRight
    }
}
