/*
 * Defines an exception that carries no message of its own, so handlers tell this failure apart
 * only by its type.
 */
using System.Runtime.Serialization;
namespace Drarinia.Core.Model
{
        [System.Serializable]
        public class DongleValidateAndMachineCodeOverLimitException : System.Exception
        {
            // Constructors
            public DongleValidateAndMachineCodeOverLimitException()
            {
            }

            /// <summary>
            /// Lets the serialization formatter rebuild the exception from stored data.
            /// </summary>
            protected DongleValidateAndMachineCodeOverLimitException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }
}
