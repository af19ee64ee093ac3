namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Seat state for the chat service, including its live connection and its settings.
    /// </summary>
    public class SSInfo
    {
        public string Email { get; set; }

        public string UserName { get; set; }

        public bool IsLogged { get; set; }

        public bool IsUsed { get; set; }

        public string[] BelongKeys { get; set; } //坐席所属Key

        /// <summary>
        /// Settings for this seat only; ConfigAll holds the account-wide ones.
        /// </summary>
        public Config Config { get; set; } //坐席状态    非账号全局设置

        public Config ConfigAll { get; set; } //坐席状态    账号全局设置

        public string Key { get; set; }

        /// <summary>
        /// 状态 1,在线 2,离线 3,繁忙 4,会话中
        /// </summary>
        public int Status { get; set; }

        public AccountInfo AccountInfo { get; set; }
        
        public string Avatar { get; set; }

        /// <summary>
        /// The current live connection id; it changes on each reconnect.
        /// </summary>
        public string ConnectionId { get; set; }

        /// <summary>
        /// 部门信息
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 语言权限
        /// </summary>
        public string[] TransKeys { get; set; }
    }
}
