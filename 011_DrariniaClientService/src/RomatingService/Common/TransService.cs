using Drarinia.Client.Interface;
using System.Configuration;

namespace Drarinia.Client.Service.RomatingService.Common
{
    /// <summary>
    /// TransService
    /// </summary>
    public class TransService : ITrans
    {
        /// <summary>
        /// newApiUrl
        /// </summary>
        private string url = ConfigurationManager.AppSettings["newApiUrl"];

        /// <summary>
        /// constructor
        /// </summary>
        public TransService()
        {
        }

        /// <summary>
        /// TransService by Machine
        /// </summary>
        /// <param name="obj">Trans Object</param>
        /// <returns>translated text object</returns>
        public string GetTransText(object obj)
        {
            // The argument is never read, so every call, including one with null, returns this
            // same fixed string and no request is made.
            return "TransedText !";
        }
    }
}
