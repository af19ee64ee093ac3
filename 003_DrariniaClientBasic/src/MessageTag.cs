namespace Drarinia.Client.Basic
{
    /// <summary>
    /// The tags of the messages the floating window sends and receives; each name is the message
    /// string itself (callers use ToString()).
    /// </summary>
    public enum MessageTag
    {
        HandleFirstGuide,
        HandleRepeatAni,
        ShowMemoriesAndFiles,
        UpdateToggleMenu,
        Restart,
        ShowOrHideFloatWindow,
        Updating,
        ShowOrHideSmallNotify,
        ToHandleTrans,
        RestartToStopTranslate,
        MainMenuLangExpand,
        MainMenuLangCollapsed,
    }
}
