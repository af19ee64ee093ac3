/*
 * Gives bindings a change-notifying, typed view of whichever language dictionary is loaded. Each
 * text property passes its own name to Get, so the property name and the resource key must match
 * exactly, letter case included. Setting Source replaces the dictionary's entries and raises a
 * single PropertyChanged with an empty name. Bindings then reread every text property through Get.
 * Before any Source is set, the dictionary is empty, so every property returns its own name, which
 * makes missing translations visible on screen.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Drarinia.Client.Basic
{
    /// <summary>
    /// The texts of one interface language: a resource dictionary loaded from one of the
    /// Language/*.xaml files, with a property for each key the program reads. Code finds some
    /// keys by name (StringFlags_&lt;language code&gt;, StringError_&lt;exception&gt;,
    /// StringLabel_&lt;edition&gt;Version), so those are properties too.
    /// </summary>
    public class LangUnit : ResourceDictionary, INotifyPropertyChanged
    {
        /// <summary>
        /// Only the Source setter raises this; bindings to the text properties subscribe to it to
        /// learn when to reread.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting it loads that language's dictionary and refreshes every text.
        /// </summary>
        public new Uri Source
        {
            get => base.Source;
            // Source is hidden with new rather than overridden, so assigning it through a
            // reference typed as ResourceDictionary runs only the base setter and raises no
            // notification.
            set
            {
                // The base setter loads the dictionary at that address; if loading throws, the
                // line below is not reached and no refresh is announced.
                base.Source = value;
                // An empty property name tells WPF bindings that all properties changed, so this
                // one event refreshes every text instead of one event per property.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            }
        }

        /// <summary>
        /// The text under the caller's name; the key itself when the dictionary lacks it.
        /// </summary>
        private string Get([CallerMemberName] string key = null)
        {
            // The indexer gives null for a key that is not there, and the as-cast gives null for a
            // value that is not a string, so both cases fall back to the key. For example, with no
            // language loaded, StringLogin returns "StringLogin".
            return this[key] as string ?? key;
        }

        /// <summary>
        /// Each property calls Get without an argument, so the compiler passes the property's own
        /// name, such as "StringCode_All", as the key; renaming a property changes the key it
        /// reads.
        /// </summary>
        public string StringCode_All => Get();
        public string StringCode_CheckPasswordLength => Get();
        public string StringCode_CheckPasswordRule => Get();
        public string StringCode_Computer => Get();
        public string StringCode_DeskTop => Get();
        public string StringCode_EnsurePasswordIsDifferent => Get();
        public string StringCode_OldAndNewPasswordIsSame => Get();

        /// <summary>
        /// A name built at run time from an exception or event finds its text only if it is spelled
        /// exactly like one of these keys; otherwise the key itself is shown.
        /// </summary>
        public string StringError_AccountLoginedOnOtherPlace => Get();
        public string StringError_ChatAddressError => Get();
        public string StringError_CommunicationException => Get();
        public string StringError_DongleEncryptException => Get();
        public string StringError_DongleIsNotFoundException => Get();
        public string StringError_DonglePasswordIsWrongException => Get();
        public string StringError_DongleValidateAndMachineCodeOverLimitException => Get();
        public string StringError_DongleValidateException => Get();
        public string StringError_DueDateIsExpiredException => Get();
        public string StringError_FaultException => Get();
        public string StringError_FileTypeIsNotSupportedException => Get();
        public string StringError_MachineCodeOverLimitException => Get();
        public string StringError_MemoryItemAlreadyExistException => Get();
        public string StringError_MemoryLibAlreadyExistException => Get();
        public string StringError_NotSupportOcrException => Get();
        public string StringError_PasswordHasInvalidCharException => Get();
        public string StringError_PasswordIsNullException => Get();
        public string StringError_PasswordIsWrongException => Get();
        public string StringError_PasswordLengthException => Get();
        public string StringError_PasswordMustHasOneCharException => Get();
        public string StringError_ServerConnectedFailed => Get();
        public string StringError_SourceLanguageIsWrongException => Get();
        public string StringError_TELBEZOHasRun => Get();
        public string StringError_TranslateTimeOut => Get();
        public string StringError_UnHandleError => Get();
        public string StringError_UpdateError => Get();
        public string StringError_UpdateFailed => Get();
        public string StringError_UserNameDoNotExistException => Get();
        public string StringError_UserNameIsNullException => Get();
        public string StringError_UserNameLockedException => Get();
        public string StringError_UserNameOrPasswordIsWrongException => Get();
        public string StringError_UserNotLoginedException => Get();
        public string StringError_WcfTimeOut => Get();
        public string StringError_WordsIsNotEnoughException => Get();
        public string StringError_WrongAppTypeException => Get();

        /// <summary>
        /// Dictionary keys are compared as exact strings, so a key built from a language code must
        /// use the upper-case suffixes written here.
        /// </summary>
        public string StringFlags_EN => Get();
        public string StringFlags_KO => Get();
        public string StringFlags_ZS => Get();
        public string StringFlags_UNDEFINE => Get();
        public string StringFlags_UG => Get();
        public string StringFlags_BO => Get();
        public string StringFlags_MN => Get();
        public string StringFlags_II => Get();
        public string StringFlags_INTER_EN => Get();

        /// <summary>
        /// The KR entries are separate keys with their own texts; nothing in this class chooses
        /// between a label and its KR variant.
        /// </summary>
        public string StringLabel_AboutAllowContent => Get();
        public string StringLabel_AboutBasic => Get();
        public string StringLabel_AboutBasicKR => Get();
        public string StringLabel_AboutCompany => Get();
        public string StringLabel_AboutCompanyKR => Get();
        public string StringLabel_AboutCompanyWebSite => Get();
        public string StringLabel_AboutCompanyWebSiteKR => Get();
        public string StringLabel_AboutVersion => Get();
        public string StringLabel_AboutViewLicense => Get();
        public string StringLabel_AboutWeb => Get();
        public string StringLabel_BIVersion => Get();
        /// <summary>
        /// StringLabel_BOVersion and StringLabel_BoVersion differ only in case, yet each reads its
        /// own dictionary entry, because the lookup is case-sensitive. The same holds for UG and Ug
        /// below.
        /// </summary>
        public string StringLabel_BOVersion => Get();
        public string StringLabel_BiologicalMedicineVersion => Get();
        public string StringLabel_BoVersion => Get();
        public string StringLabel_BuildingInfraVersion => Get();
        public string StringLabel_CheckWords => Get();
        public string StringLabel_ChemicalVersion => Get();
        public string StringLabel_CurrentRemain => Get();
        public string StringLabel_Due => Get();
        public string StringLabel_EconomicVersion => Get();
        public string StringLabel_FinanceVersion => Get();
        public string StringLabel_FinancialVersion => Get();
        public string StringLabel_GeneralVersion => Get();
        public string StringLabel_H0Version => Get();
        public string StringLabel_INVersion => Get();
        public string StringLabel_ITComputerVersion => Get();
        public string StringLabel_ImageFile => Get();
        public string StringLabel_InternationalProjectVersion => Get();
        public string StringLabel_JapaneseMedicalVersion => Get();
        public string StringLabel_KoreanMedicalVersion => Get();
        public string StringLabel_LandAndEmsVersion => Get();
        public string StringLabel_LawVersion => Get();
        public string StringLabel_LegalContractVersion => Get();
        public string StringLabel_LegalVersion => Get();
        public string StringLabel_MedicalVersion => Get();
        public string StringLabel_NormalVersion => Get();
        public string StringLabel_PatentVersion => Get();
        public string StringLabel_PayVersion => Get();
        public string StringLabel_PharmaceuticalsVersion => Get();
        public string StringLabel_PhilosophyVersion => Get();
        public string StringLabel_SetTranslateFilePathAsDeskTop => Get();
        public string StringLabel_SportsVersion => Get();
        public string StringLabel_TELBEZOFile => Get();
        public string StringLabel_UGVersion => Get();
        public string StringLabel_UgVersion => Get();
        public string StringLabel_VOCVersion => Get();
        /// <summary>
        /// Non-ASCII identifiers work the same way: the key is the identifier's exact characters.
        /// </summary>
        public string StringLabel_盈康UgVersion => Get();
        public string StringLabel_谷歌专用Version => Get();

        /// <summary>
        /// This key has no group prefix; it is simply the property name.
        /// </summary>
        public string StringLogin => Get();

        public string StringMenu_About => Get();
        public string StringMenu_Account => Get();
        public string StringMenu_CloseDoubleLang => Get();
        public string StringMenu_DoubleLang => Get();
        public string StringMenu_DoubleLangSourceBefore => Get();
        public string StringMenu_DoubleLangTargetBefore => Get();
        public string StringMenu_Exit => Get();
        public string StringMenu_HideFloatMenu => Get();
        public string StringMenu_HistoryFile => Get();
        public string StringMenu_Language => Get();
        public string StringMenu_Logout => Get();
        public string StringMenu_ModifyPassword => Get();
        public string StringMenu_MyMemory => Get();
        public string StringMenu_OpenTranslatePath => Get();
        public string StringMenu_SetLang => Get();
        public string StringMenu_Settings => Get();
        public string StringMenu_ShowFloatMenu => Get();
        public string StringMenu_ShowLogin => Get();
        public string StringMenu_System => Get();
        public string StringMenu_TranslateReport => Get();

        /// <summary>
        /// Texts for message and confirm dialogs; a missing entry makes the dialog show the key
        /// name itself.
        /// </summary>
        public string StringMsg_AddMemoryLib => Get();
        public string StringMsg_BackTransting => Get();
        public string StringMsg_CheckTranslateLangNot => Get();
        public string StringMsg_CheckTranslateLangResult => Get();
        public string StringMsg_ConfirmExitTELBEZO => Get();
        public string StringMsg_ConfirmExitTELBEZOWhenTranslating => Get();
        public string StringMsg_DontChangeDefaultColorName => Get();
        public string StringMsg_DontDeleteColor => Get();
        public string StringMsg_DropLargeFile => Get();
        public string StringMsg_DropNullFile => Get();
        public string StringMsg_Ensure => Get();
        public string StringMsg_EnsureDeleteColor => Get();
        public string StringMsg_EnsureReplace => Get();
        public string StringMsg_EnsureSaveColorName => Get();
        public string StringMsg_EnterNullText => Get();
        public string StringMsg_HasExistsColorName => Get();
        public string StringMsg_InputPasswordForModify => Get();
        public string StringMsg_MainWindowIsOpen => Get();
        public string StringMsg_ModifyPasswordSuccessed => Get();
        public string StringMsg_NoMatch => Get();
        public string StringMsg_NotSupportFileType => Get();
        public string StringMsg_PleaseWait => Get();
        public string StringMsg_Quit => Get();
        public string StringMsg_ReplaceAllSuccessed => Get();
        public string StringMsg_SaveColorNullName => Get();
        public string StringMsg_SaveFailed => Get();
        public string StringMsg_SelectDefaultDomainType => Get();
        public string StringMsg_SelectMemoryLib => Get();
        public string StringMsg_Tip => Get();
        public string StringMsg_Translating => Get();

        /// <summary>
        /// Window titles; like every property here, they refresh when Source changes.
        /// </summary>
        public string StringWindow_About => Get();
        public string StringWindow_AddMemoryLib => Get();
        public string StringWindow_FirstMemoryLib => Get();
        public string StringWindow_ModifyPassword => Get();
        public string StringWindow_SetLang => Get();
        public string StringWindow_SelectPdf => Get();
        public string StringWindow_Settings => Get();
    }
}
