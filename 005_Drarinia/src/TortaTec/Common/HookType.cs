namespace TortaTec.Common
{
    /// <summary>
    /// 定义Hook类型的枚举
    /// </summary>
    public enum HookType
    {
        /// <summary>
        /// jounalrecord钩子
        /// </summary>
        WH_JOURNALRECORD = 0,

        /// <summary>
        /// jounalplayback钩子
        /// </summary>
        WH_JOURNALPLAYBACK = 1,

        /// <summary>
        /// 键盘钩子
        /// </summary>
        WH_KEYBOARD = 2,

        /// <summary>
        /// 获取消息钩子
        /// </summary>
        WH_GETMESSAGE = 3,

        /// <summary>
        /// 调用过程钩子
        /// </summary>
        WH_CALLWNDPROC = 4,

        /// <summary>
        /// cbt钩子
        /// </summary>
        WH_CBT = 5,

        /// <summary>
        /// 系统消息过滤钩子
        /// </summary>
        WH_SYSMSGFILTER = 6,

        /// <summary>
        /// 鼠标钩子
        /// </summary>
        WH_MOUSE = 7,

        /// <summary>
        /// 硬件钩子
        /// </summary>
        WH_HARDWARE = 8,

        /// <summary>
        /// 调试钩子
        /// </summary>
        WH_DEBUG = 9,

        /// <summary>
        /// shell钩子
        /// </summary>
        WH_SHELL = 10,

        /// <summary>
        /// 前台idle钩子
        /// </summary>
        WH_FOREGROUNDIDLE = 11,

        /// <summary>
        /// 调用过程返回钩子
        /// </summary>
        WH_CALLWNDPROCRET = 12,

        /// <summary>
        /// 底层键盘钩子
        /// </summary>
        WH_KEYBOARD_LL = 13,

        /// <summary>
        /// 底层鼠标钩子
        /// </summary>
        WH_MOUSE_LL = 14
    }
}
