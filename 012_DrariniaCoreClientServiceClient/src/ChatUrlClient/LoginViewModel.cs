/*
 * Carries an account name and a password as two plain settable strings.
 */
namespace ChatUrlClient
{
    public class LoginViewModel
    {
        public string Account { get; set; }
        public string Password { get; set; }

    }
}
