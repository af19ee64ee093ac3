/*
 * Exception type that only passes its message to the base constructor.
 */
using System;

namespace Drarinia.Client.Basic.Basic
{
    public class LanguageException : Exception
    {
        public LanguageException(string msg)
            : base(msg)
        {
        }
    }
}
