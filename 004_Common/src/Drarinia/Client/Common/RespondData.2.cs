/*
 * Wraps one value of any type in a settable Data property.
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
