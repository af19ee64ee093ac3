/*
 * Declares the fault detail types that a FaultException<T> carries back from the service. Each is
 * a bare System.Exception subclass with the same two constructors: a public parameterless one and
 * the protected serialization one. None of them passes a message to the base class, so Message
 * stays the runtime's default text. Three of the types add settable properties: the detected
 * language, the expiry date and the word counts. As an example of the name lookup,
 * PasswordLengthException is found under StringError_PasswordLengthException.
 */
using System.Runtime.Serialization;
namespace Drarinia.Core.Model
{
        // Fault details the server sends as FaultException<T>; the client finds the message of each
        // by its type name (StringError_<name>), so the names stay as they are.
        [System.Serializable]
        public class UserNameIsNullException : System.Exception
        {
            /// <summary>
            /// Leaves Message at the runtime default and InnerException null, so the type itself is
            /// the whole signal.
            /// </summary>
            public UserNameIsNullException()
            {
            }

            /// <summary>
            /// Exception implements ISerializable, so a serializer that honours it rebuilds the
            /// object through this signature, and deserializing fails without it. It is protected,
            /// so only the runtime and subclasses can reach it.
            /// </summary>
            protected UserNameIsNullException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        /// <summary>
        /// SerializableAttribute is not inherited from Exception, so each class repeats it. Binary
        /// serialization rejects any new fault type that leaves it off.
        /// </summary>
        [System.Serializable]
        public class PasswordIsNullException : System.Exception
        {
            public PasswordIsNullException()
            {
            }

            protected PasswordIsNullException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class UserNameDoNotExistException : System.Exception
        {
            public UserNameDoNotExistException()
            {
            }

            protected UserNameDoNotExistException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class UserNameOrPasswordIsWrongException : System.Exception
        {
            public UserNameOrPasswordIsWrongException()
            {
            }

            protected UserNameOrPasswordIsWrongException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class UserNameLockedException : System.Exception
        {
            public UserNameLockedException()
            {
            }

            protected UserNameLockedException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class FileTypeIsNotSupportedException : System.Exception
        {
            public FileTypeIsNotSupportedException()
            {
            }

            protected FileTypeIsNotSupportedException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class NotSupportOcrException : System.Exception
        {
            public NotSupportOcrException()
            {
            }

            protected NotSupportOcrException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class MemoryItemAlreadyExistException : System.Exception
        {
            public MemoryItemAlreadyExistException()
            {
            }

            protected MemoryItemAlreadyExistException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class MemoryLibAlreadyExistException : System.Exception
        {
            public MemoryLibAlreadyExistException()
            {
            }

            protected MemoryLibAlreadyExistException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class PasswordIsWrongException : System.Exception
        {
            public PasswordIsWrongException()
            {
            }

            protected PasswordIsWrongException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        /// <summary>
        /// The three password rule faults that follow carry no data. The invalid characters, the
        /// allowed length and the required kind of character are not part of the detail, so a
        /// receiver cannot read the limits from the fault.
        /// </summary>
        [System.Serializable]
        public class PasswordHasInvalidCharException : System.Exception
        {
            public PasswordHasInvalidCharException()
            {
            }

            protected PasswordHasInvalidCharException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class PasswordLengthException : System.Exception
        {
            public PasswordLengthException()
            {
            }

            protected PasswordLengthException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class PasswordMustHasOneCharException : System.Exception
        {
            public PasswordMustHasOneCharException()
            {
            }

            protected PasswordMustHasOneCharException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class SourceLanguageIsWrongException : System.Exception
        {
            /// <summary>
            /// 检测到的原文语言
            /// </summary>
            public LanguageType DetectedLanguageType { get; set; }

            /// <summary>
            /// After this constructor, DetectedLanguageType holds default(LanguageType), which is
            /// numerically 0, until the thrower assigns it. The property has no check of its own.
            /// </summary>
            public SourceLanguageIsWrongException()
            {
            }

            protected SourceLanguageIsWrongException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class DueDateIsExpiredException : System.Exception
        {
            /// <summary>
            /// 过期日期
            /// </summary>
            public System.DateTimeOffset? DueDate { get; set; }

            /// <summary>
            /// DueDate is nullable and stays null after this constructor, so a reader must allow
            /// for an expired fault that has no date.
            /// </summary>
            public DueDateIsExpiredException()
            {
            }

            protected DueDateIsExpiredException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        /// <summary>
        /// Both counts default to 0 and nothing here ties them together. For example, CheckWords =
        /// 1200 with RemainWords = 800 describes a 400-word gap, but the class neither checks nor
        /// computes it.
        /// </summary>
        [System.Serializable]
        public class WordsIsNotEnoughException : System.Exception
        {
            /// <summary>
            /// 本次需要的词数
            /// </summary>
            public int CheckWords { get; set; }

            /// <summary>
            /// 剩余词数
            /// </summary>
            public int RemainWords { get; set; }

            public WordsIsNotEnoughException()
            {
            }

            protected WordsIsNotEnoughException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        [System.Serializable]
        public class UserNotLoginedException : System.Exception
        {
            public UserNotLoginedException()
            {
            }

            protected UserNotLoginedException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }

        /// <summary>
        /// This is separate from the Dongle exceptions in Drarinia.Core.ClientService.Client, which
        /// Dongle.EncryptionData raises locally. This one sits in the model namespace with the
        /// other fault details.
        /// </summary>
        [System.Serializable]
        public class DongleValidateException : System.Exception
        {
            public DongleValidateException()
            {
            }

            protected DongleValidateException(SerializationInfo info, StreamingContext context) :
                base(info, context)
            {
            }
        }
}
