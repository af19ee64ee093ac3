/*
 * Wraps a single value of any type T in a settable Data property.
 */
namespace Drarinia.Client.Common
{
    public class RespondData<T>
    {
        public RespondData(T data)
        {
            Data = data;
        }

        public T Data { get; set; }
    }
}
