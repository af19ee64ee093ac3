/*
 * Exception with only a parameterless public constructor, so its Message is the base class default
 * and handlers match it by type.
 */
using System.Runtime.Serialization;
namespace Drarinia.Core.Model
{
        [System.Serializable]
        public class MachineCodeOverLimitException : System.Exception
        {
            // Constructors
            public MachineCodeOverLimitException()
            {
            }

            protected MachineCodeOverLimitException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }
}
