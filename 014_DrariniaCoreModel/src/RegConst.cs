/*
 * Defines regex patterns for validating registration names and passwords; password characters are
 * limited to printable ASCII without spaces, and names to 4–101 characters.
 */
using Toolkits.Base;
using System.Collections.Generic;

namespace Drarinia.Core.Model {
    public sealed class RegConst
	{


		#region 注册验证参数
		/// <summary>
		/// 用户账号，必须以字母开头，后续可为：汉字，字母，数字，下划线。
        /// 但要求长度至少4个字符，保证安全性。
		/// </summary>
		public const string UserName = @"^[A-Za-z]\w{3,100}$";
		/// <summary>
		/// 登录密码必需包含数字和小写字母，长度6-16
		/// </summary>
		public const string Password = @"^(?=.*[a-z])(?=.*[0-9])[!-~]{6,16}$";
		#endregion
		/// <summary>
		/// Set once on first use of RegConst, so every read returns the same dictionary.
		/// </summary>
		public static Dictionary<string, object> ConstValues { get; } = F.GetConsts(typeof(RegConst), null);

	}
}
