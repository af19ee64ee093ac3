namespace Drarinia.Client.Common
{
    /// <summary>
    /// The account's pass to the member site: its user name and the string it is signed in with.
    /// </summary>
    public class LZString
    {
        public string UserName { get; set; }

        public string MaxSrting { get; set; }
    }
}
