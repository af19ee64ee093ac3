/*
 * A bare exception type carrying no custom data; the protected constructor exists for
 * serialization, matching the Serializable attribute.
 */
using System.Runtime.Serialization;
namespace Drarinia.Core.Model
{
        [System.Serializable]
        public class WrongAppTypeException : System.Exception
        {
            // Constructors
            public WrongAppTypeException()
            {
            }

            protected WrongAppTypeException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }
}
