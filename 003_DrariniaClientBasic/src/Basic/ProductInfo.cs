/*
 * Fixed identification values for the client: the application id, client id, display name and
 * version string. Static read-only properties return them, and nothing here changes them.
 */
namespace Drarinia.Client.Basic.Basic
{
    public static class ProductInfo
    {
        public static string AppId
        {
            get
            {
                return "<app-id>";
            }
        }

        public static string ClientId
        {
            get { return "<client-id>"; }
        }
        public static string ClientName
        {
            get
            {
                return "芝麻秘语-Win版";
            }
        }

        public static string Version
        {
            get
            {
                return "200";
            }
        }
    }
}
