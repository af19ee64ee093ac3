using System.Threading.Tasks;

namespace ChatUrlClient
{
    /// <summary>
    /// The chat web app's API as the client uses it.
    /// </summary>
    public interface IAppService
    {
        Task<string> CreateChatUrlAsync();
    }
}
