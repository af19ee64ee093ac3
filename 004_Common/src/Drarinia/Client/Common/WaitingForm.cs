namespace Drarinia.Client.Common
{
    /// <summary>
    /// Whether the busy overlay is due.
    /// </summary>
    public class WaitingFormState<T>
    {
        public WaitingFormState(T isShowWaitingForm)
        {
            IsShowWaitingForm = isShowWaitingForm;
        }

        public T IsShowWaitingForm { get; }
    }

    /// <summary>
    /// Whether the busy overlay is due, with the result of the request so far.
    /// </summary>
    public class WaitingFormResult<TFlag, TResult>
    {
        public WaitingFormResult(TFlag isShowWaitingForm, TResult result)
        {
            IsShowWaitingForm = isShowWaitingForm;
            Result = result;
        }

        public TFlag IsShowWaitingForm { get; }

        public TResult Result { get; }
    }
}
