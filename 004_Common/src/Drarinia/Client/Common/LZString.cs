using System;

namespace Drarinia.Client.Common
{
    /// <summary>
    /// The account's pass to the member site: its user name and the string it is signed in with.
    /// </summary>
    public class LZString
    {
        public string UserName { get; set; }

        public string MaxSrting { get; set; }

        // Stand-in: the member site is a sign-in service that is not rebuilt here, and its pass is
        // never handed out (LocalClientService.LoginMember gives no MaxSrting), so the steps that
        // turn a pass into the member page's address are not available.
        public static string SetBASE64String(string text) => throw new NotSupportedException("The member site's pass is not available.");

        public static string GetBase64Decompressed(string text) => throw new NotSupportedException("The member site's pass is not available.");

        public static string CompressToEncodedURIComponent(string text) => throw new NotSupportedException("The member site's pass is not available.");
    }
}
