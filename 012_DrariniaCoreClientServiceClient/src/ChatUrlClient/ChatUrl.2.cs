/// <summary>
/// Holds a pair of URLs, one named From and one named To.
/// </summary>
public class ChatUrl
{
    public string FromUrl { get; set; }
    public string ToUrl { get; set; }
}
