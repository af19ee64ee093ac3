/*
 * Resource paths for the folder, computer, disk and desktop icons. BrowserModel reads them
 * whenever Type is set to choose ItemImagePath, and they are non-readonly static fields.
 */
namespace TortaTec
{
    public class ImagePathHelper
    {
        public static string FolderIconPath = "/Drarinia.Client.Controls;component/Images/folder.png";
        public static string ComputerIconPath = "/Drarinia.Client.Controls;component/Images/computer.png";
        public static string DiskIconPath = "/Drarinia.Client.Controls;component/Images/disk.png";
        public static string DesktopIconPath = "/Drarinia.Client.Controls;component/Images/desktop.png";
        public static string WaitingImagePath = "";

        static ImagePathHelper()
        {
            WaitingImagePath = "";
        }

    }
}
