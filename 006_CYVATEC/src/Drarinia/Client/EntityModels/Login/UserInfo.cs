using System;

namespace Drarinia.Client.EntityModels.Login
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password{ get; set; }
        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool IsRememberPw { get; set; }
        /// <summary>
        /// 头环地址
        /// </summary>
        public string Avatar { get; set; }
        /// <summary>
        /// 上一次允许的时间
        /// </summary>
        public DateTime LoginDate { get; set; }
    }
}
