namespace Drarinia.Client.Wpf.Shell
{
    /// <summary>
    /// The pair the start-up AutoMapper configuration maps; they carry nothing.
    /// </summary>
    public class MapperModel1
    {
    }

    public class MapperModel2
    {
    }
}
