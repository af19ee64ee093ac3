namespace Drarinia.Client.Service.StaticService
{
    public enum UpdateFileResultType
    {
        Success,
        Failed
    }

    /// <summary>
    /// The progress of the update the client is installing.
    /// </summary>
    public class AppUpdateManager
    {
        public static AppUpdateManager Instance { get; } = new AppUpdateManager();

        public int Percent { get; private set; }

        public UpdateFileResultType Result { get; private set; }

        public bool IsEnd { get; private set; } = true;

        public int Step { get; private set; }

        /// <summary>
        /// Whether no update is under way.
        /// </summary>
        public bool IsAllEnd() => IsEnd;

        public void RefreshProcess(int percent, UpdateFileResultType result, bool isEnd, int step)
        {
            Percent = percent;
            Result = result;
            IsEnd = isEnd;
            Step = step;
        }
    }
}
