using Drarinia.Client.Basic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Drarinia.Client.Common.Validation
{
    /// <summary>
    /// The new password: other than the old one, and of the same form CheckPassword asks of it.
    /// </summary>
    public class CheckPassword1 : ValidationAttribute
    {
        public string ValidateName { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            dynamic model = validationContext.ObjectInstance;
            string newPass = model.NewPass;
            if (!string.IsNullOrEmpty(newPass) && newPass == model.OldPass)
                return new ValidationResult(LanguageManager.Lang.StringCode_OldAndNewPasswordIsSame, new[] { ValidateName });
            return CheckForm(newPass, ValidateName);
        }

        /// <summary>
        /// 6 to 16 characters, at least one letter, and only digits, letters and ~!@#$%^&amp;*()_+=?&lt;&gt;.
        /// </summary>
        internal static ValidationResult CheckForm(string password, string validateName)
        {
            if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 16)
                return new ValidationResult(LanguageManager.Lang.StringCode_CheckPasswordLength, new[] { validateName });
            if (!Regex.IsMatch(password, @"^[0-9a-zA-Z~!@#$%^&*()_+=?<>]*[a-zA-Z][0-9a-zA-Z~!@#$%^&*()_+=?<>]*$"))
                return new ValidationResult(string.Format("{0}~!@#$%^&*()_+=?<>", LanguageManager.Lang.StringCode_CheckPasswordRule), new[] { validateName });
            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// The repeated new password: the same as the new one, and of the same form.
    /// </summary>
    public class CheckPassword2 : ValidationAttribute
    {
        public string ValidateName { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            dynamic model = validationContext.ObjectInstance;
            string ensureNewPass = model.EnsureNewPass;
            if (ensureNewPass != model.NewPass)
                return new ValidationResult(LanguageManager.Lang.StringCode_EnsurePasswordIsDifferent, new[] { ValidateName });
            return CheckPassword1.CheckForm(ensureNewPass, ValidateName);
        }
    }
}
