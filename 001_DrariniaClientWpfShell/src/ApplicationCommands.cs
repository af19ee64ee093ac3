namespace Drarinia.Client.ICommand
{
    /// <summary>
    /// The program's shared commands, one instance in the container. None are defined yet.
    /// </summary>
    public interface IApplicationCommands
    {
    }

    public class ApplicationCommands : IApplicationCommands
    {
    }
}
