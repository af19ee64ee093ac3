/*
 * Checks a password-change model by reading OldPass, NewPass and EnsureNewPass from the object
 * under validation; three checks run in order and the first failure is returned.
 */
using Drarinia.Client.Basic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Drarinia.Client.Common.Validation
{
    public class CheckPassword : ValidationAttribute
    {
        /// <summary>
        /// Member name attached to each failure so the error shows against that field.
        /// </summary>
        public string ValidateName { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            dynamic model = validationContext.ObjectInstance;

            // Fails only when all three match, e.g. "abc123" in each; if EnsureNewPass alone
            // differs, this passes.
            if (model.EnsureNewPass == model.NewPass && model.EnsureNewPass == model.OldPass && !string.IsNullOrEmpty(model.OldPass))
            {//老密码不能==新密码 确认密码不能==原密码
                return new ValidationResult(LanguageManager.Lang.StringCode_OldAndNewPasswordIsSame, new[] { ValidateName });
            }

            // Null fails here, before the regex sees it; "abc12" (5 chars) fails, 16 chars pass.
            if (string.IsNullOrEmpty(model.OldPass) || model.OldPass.Length < 6 || model.OldPass.Length > 16)
            {//老密码格式 6位~16位
                return new ValidationResult(LanguageManager.Lang.StringCode_CheckPasswordLength, new[] { ValidateName });
            }

            // Every character must come from the listed set and at least one must be a letter:
            // "123456" fails, "12345a" passes.
            if (Regex.IsMatch(model.OldPass, @"^[0-9a-zA-Z~!@#$%^&*()_+=?<>]*[a-zA-Z][0-9a-zA-Z~!@#$%^&*()_+=?<>]*$") == false)            
            {//老密码格式 必须包含字母 可包含数字和~!@#$%^&*()_+=?<>
                return new ValidationResult(string.Format("{0}~!@#$%^&*()_+=?<>", LanguageManager.Lang.StringCode_CheckPasswordRule), new[] { ValidateName });
            }

            return ValidationResult.Success;
        }
    }
}
