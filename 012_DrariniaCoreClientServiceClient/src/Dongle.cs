using System;
using System.Runtime.Serialization;

namespace Drarinia.Core.ClientService.Client
{
    /// <summary>
    /// Stand-in for the USB dongle (加密狗), a device this build has no driver for: it finds no
    /// dongle, so an account that needs one cannot sign in here.
    /// </summary>
    public static class Dongle
    {
        /// <summary>
        /// The server's random challenge encrypted by the dongle whose files are in folder.
        /// </summary>
        public static byte[] EncryptionData(string random, string folder)
        {
            throw new DongleIsNotFoundException();
        }
    }

    [Serializable]
    public class DongleIsNotFoundException : Exception
    {
        public DongleIsNotFoundException()
        {
        }

        protected DongleIsNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class DonglePasswordIsWrongException : Exception
    {
        public DonglePasswordIsWrongException()
        {
        }

        protected DonglePasswordIsWrongException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class DongleEncryptException : Exception
    {
        public DongleEncryptException()
        {
        }

        protected DongleEncryptException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
