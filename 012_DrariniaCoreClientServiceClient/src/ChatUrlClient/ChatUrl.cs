/*
 * Carries two settable URL strings, FromUrl and ToUrl, with no behavior.
 */
namespace ChatUrlClient
{
    public class ChatUrl
    {
        public string FromUrl { get; set; }
        public string ToUrl { get; set; }
    }
}
