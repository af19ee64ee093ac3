/*
 * Declares an empty public class with no members in this namespace.
 */
namespace Drarinia.Client.Interface
{
    public class ClientInterfaceHost
    {
    }
}
