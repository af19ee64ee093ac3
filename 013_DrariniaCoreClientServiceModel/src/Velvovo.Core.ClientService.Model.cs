/*
 * Plain data classes for a translation client service: a recursive domain tree, dongle and
 * machine-code records, files with sentence-level items, translation memory entries and libraries,
 * a generic page wrapper, the remaining word and page balance, and login result codes. They hold
 * only auto-properties and carry no behavior, so any checks or defaults come from the code that
 * fills them, except where a property has an initializer.
 */
using Drarinia.Core.Model;
using System;
using System.Collections.Generic;
namespace Drarinia.Core.ClientService.Model
{

    [Serializable]
    public class Domain
    {
        public Guid Id { get; set; }

        public String Content { get; set; }

        public int Depth { get; set; }

        /// <summary>
        /// Each Domain holds its children, which forms a tree. Depth is a separate stored value and
        /// is not computed from the nesting. The list is null unless it is assigned.
        /// </summary>
        public System.Collections.Generic.List<Domain> Domains { get; set; }

    }

    /// <summary>
    /// Unlike most classes here, DongleInfo has no [Serializable] attribute. BinaryFormatter-style
    /// serialization rejects it, while property-based serializers do not need the attribute.
    /// </summary>
    public class DongleInfo
    {
        public Int32 DongleNo { get; set; }

        public String DongleAdminPWD { get; set; }

        public String DongleUserPWD { get; set; }

        public String DongleDesPWD { get; set; }

        public DongleType DongleType { get; set; }

    }

    [Serializable]
    public class File
    {
        public Guid Id { get; set; }

        public String Name { get; set; }

        public FileType FileType { get; set; }

        public DateTimeOffset CreateTime { get; set; }

        public LanguageType SrcLanguageType { get; set; }

        public LanguageType TgtLanguageType { get; set; }

        public int MemoryCount { get; set; }

    }

    [Serializable]
    public class FileItem
    {
        public Guid Id { get; set; }

        public String SrcContent { get; set; }
        public String TgtContent { get; set; }

        /// <summary>
        /// 原文词数
        /// </summary>
        public int SrcWordsCount { get; set; }

        /// <summary>
        /// 译文词数
        /// </summary>
        public int TgtWordsCount { get; set; }

        /// <summary>
        /// 消费词数
        /// </summary>
        public int ConsumeWordsCount { get; set; }


        public TranslateEngineType EngineType { get; set; }

        public int Seq { get; set; }
    }

    public class FileLib
    {

        public Guid OrgId { get; set; }

        public Guid UserId { get; set; }

        public FileType FileType { get; set; }

        public Int64 FileSize { get; set; }

        public String SrcFullPath { get; set; }

        /// <summary>
        /// Initialized to the string "1" rather than null, so a FileLib built without setting this
        /// property carries that value.
        /// </summary>
        public String TgtFullPath { get; set; } = "1";


        public String SrcViewFullPath { get; set; }
        public String ConvertedFullPath { get; set; }
        public String TgtViewFullPath { get; set; }

        public String FileName { get; set; }

        public LanguageType SrcLanguageType { get; set; }

        public LanguageType TgtLanguageType { get; set; }

        /// <summary>
        ///文件项(句子级)
        /// </summary>
        public List<FileItem> FileItems { get; set; }
    }


    public class MachineCodeInfo
    {
        public Guid Id { get; set; }

        public String Name { get; set; }

        public String MachineCode { get; set; }

        public String MACAddress { get; set; }

        public string Comment { get; set; }

    }

    [Serializable]
    public class MemoryItem
    {
        public Guid Id { get; set; }

        public DateTimeOffset CreateTime { get; set; }


        public LanguageType SrcLanguageType { get; set; }

        public LanguageType TgtLanguageType { get; set; }

        public String SrcContent { get; set; }

        public String TgtContent { get; set; }

    }

    [Serializable]
    public class MemoryItemForAdd
    {
        public String SrcContent { get; set; }

        public String TgtContent { get; set; }
    }

    [Serializable]
    public class MemoryLib
    {
        public Guid Id { get; set; }

        public String Name { get; set; }
        /// <summary>
        /// Each entry pairs a source and target language with its own Count.
        /// </summary>
        public IList<TranslateDirection> Directions { get; set; }
    }

    [Serializable]
    public class PageResult<T>
    {
        public IList<T> Result { get; set; }

        /// <summary>
        /// Stored separately from Result, so it can exceed Result.Count when Result holds only one
        /// page of a larger set.
        /// </summary>
        public Int32 TotalCount { get; set; }
    }

    [Serializable]
    public class TranslateCacheItem
    {
        public String SrcContent { get; set; }

        /// <summary>
        /// The property name is TgtConent and stays spelled that way. Serializers that match by
        /// name expect this exact spelling.
        /// </summary>
        public String TgtConent { get; set; }

        public int Match { get; set; }

        public TranslateEngineType EngineType { get; set; }
    }

    [Serializable]
    public class TranslateDirection
    {
        public LanguageType SrcLanguageType { get; set; }

        public LanguageType TgtLanguageType { get; set; }

        public int Count { get; set; }
    }

    [Serializable]
    public class UpdateFileItem
    {
        /// <summary>
        /// Carries only the item Id and the new TgtContent, so an update through this class touches
        /// no other FileItem field.
        /// </summary>
        public Guid Id { get; set; }

        public String TgtContent { get; set; }

    }

    [Serializable]
    public class UserWord
    {
        public int RemainPdfPages { get; set; }
        public int RemainWords { get; set; }
        /// <summary>
        /// Nullable, so a UserWord can carry no due date at all.
        /// </summary>
        public DateTimeOffset? DateDue { get; set; }
    }

    /// <summary>
    /// Every member has an explicit value, so reordering members keeps the numeric codes the same.
    /// Ok is 0, which is also the default value of an uninitialized LoginResultType.
    /// </summary>
    [Serializable]
    public enum LoginResultType
    {
        Ok = 0,
        UserNameIsNull = 1,
        PasswordIsNull = 2,
        UserNameDoNotExist = 3,
        UserNameOrPasswordIsWrong = 4,
        WrongAppType = 5,
        WrongDomainType = 6,
        UserNameLocked = 7,
        EncryptionTypeNotMatch = 8
    }
}
