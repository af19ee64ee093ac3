/// <summary>
/// Sign-in credentials that WebAppClient posts as JSON when it logs in.
/// </summary>
public class LoginViewModel
{
    public string Account { get; set; }

    public string Password { get; set; }
}
