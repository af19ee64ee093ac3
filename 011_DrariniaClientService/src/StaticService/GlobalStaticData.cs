namespace Drarinia.Client.Service.StaticService
{
    /// <summary>
    /// 查看单词弹窗的类型
    /// </summary>
    public enum AdornerType
    {
        /// <summary>
        /// Button is the first member and equals zero, so it is the default value.
        /// </summary>
        Button,
        CheckBox,
    }

    /// <summary>
    /// 程序运行之前加载的视图模型
    /// </summary>
    public enum CurrentViewProcess
    {
        /// <summary>
        /// 加载 首次启动加载
        /// </summary>
        Init = 0x0,

        /// <summary>
        /// 登录前的视图加载
        /// </summary>
        BeforeLogin = 0x1,

        /// <summary>
        /// 登录成功后的加载
        /// </summary>
        LoginSuccessed = 0x2,

        /// <summary>
        /// 等待登录, the view before login
        /// </summary>
        WaitingForLogin = BeforeLogin,

        /// <summary>
        /// 已登录, working online: the view after login
        /// </summary>
        Login = LoginSuccessed,
        OnLine = LoginSuccessed,
        工作在线 = LoginSuccessed,

        /// <summary>
        /// 首次登录
        /// </summary>
        FirstLogin = 0x3,

        /// <summary>
        /// 记忆库视图
        /// </summary>
        Memory = 0x4,

        /// <summary>
        /// 第一、第二视图 of the floating window
        /// </summary>
        First = BeforeLogin,
        Second = LoginSuccessed,
    }
}
