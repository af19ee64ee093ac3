/*
 * Extension methods on ViewModelBase that run a request, action or task and drive the view model's
 * IsShowWaiting mask, cancel flags and callbacks around it. ExecuteRequest2, ExecuteRequest,
 * ExecuteAction and ExecuteFuncValue are Rx-based and return void. They move their results onto
 * Application.Current.Dispatcher and report through onSuccess and onError delegates. The
 * Task-based methods await a task and raise the mask either after a delay or at once. They log
 * each caught exception by type, then rethrow it or log it as an error through ThrowException.
 * EndTask and EndModelAction form the shared exit path: the mask is cleared and any mask timer
 * disposed before the caller's exception callback runs. IsCancel is read only by the Rx request
 * methods and ExecuteFuncValue, and each of them resets it to false after acting on it.
 */
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.Model;
using Lib.Log;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Common
{
    /// <summary>
    /// Holds only the two static TimeSpan fields. Every per-call value, such as the subscription
    /// handle or the result, lives in closures inside each method.
    /// </summary>
    public static class AsyncExtessions
    {
        /// <summary>
        /// 启动Loading动画的时间
        /// </summary>
        static TimeSpan waitingShowWindowTime = TimeSpan.FromSeconds(0.1);
        /// <summary>
        /// 请求超时时间
        /// </summary>
        static TimeSpan executeTimeOut = TimeSpan.FromSeconds(60);


        /// <summary>
        /// Repeats the request, each pass seeded with default(T). A null value raises the mask, and
        /// the first non-null value goes to onSuccess after the subscription is disposed.
        /// Cancellation is only noticed when a value arrives, and IsCancel is then reset.
        /// </summary>
        public static void ExecuteRequest2<T>(this ViewModelBase viewModel,
            IObservable<T> requestObservable, Action<T> onSuccess,
            Action<Exception> onError)
        {
            // The subscription is added to composite only after Subscribe returns. The cancel
            // branch disposes both composite and result.
            var composite = new CompositeDisposable();
            // Declared before it is assigned so the subscriber lambdas can capture it and dispose
            // their own subscription. It stays null until Subscribe returns, which is why most
            // uses check it first.
            IDisposable result = null;
            // Observable.DoWhile resubscribes after each completion, so the request is sent again
            // until a non-null value arrives.
            bool answered = false;
            // Item1 is true for every response, null included, and false only for the StartWith
            // seed. The subscriber's null check is what tells a null reply from a real one.
            // answered is set inside Select, before DoWhile reads its condition on completion, so
            // the first pass that yields a non-null value is the last pass.
            result = Observable.DoWhile(requestObservable.Select(r => { if (r != null) answered = true; return Tuple.Create(true, r); }).StartWith(Tuple.Create(false, default(T))), () => !answered).ObserveOn(Application.Current.Dispatcher).Subscribe(respondData =>
            {
                // Checked before the item is examined. A cancel set while waiting therefore takes
                // effect at the next arrival, even if that item carries the answer; the answer is
                // dropped and onSuccess never runs.
                if (viewModel.IsCancel)
                {
                    composite.Dispose();
                    result.Dispose();
                    viewModel.IsShowWaiting = false;
                    MessageBox.Show("操作已取消！");
                    System.Console.WriteLine("IsCancel");
                    viewModel.IsCancel = false;
                    return;
                }
                try
                {
                    System.Console.WriteLine("Subscribe");
                    // Covers both the seed item (Item1 false) and a null reply (Item1 true, Item2
                    // null).
                    if (!respondData.Item1 || respondData.Item2 == null)
                    {
                        System.Console.WriteLine("viewModel.IsShowWaiting = true;");
                        // Set on every not-ready item, so here the mask appears at once, without
                        // the 0.1 s delay that ExecuteRequest uses.
                        viewModel.IsShowWaiting = true;
                        return;
                    }
                    // Disposing before onSuccess ends the subscription, so onSuccess
                    // runs once.
                    if (result != null)
                        result.Dispose();
                    System.Console.WriteLine("onSuccess");
                    onSuccess(respondData.Item2);
                    // Cleared only after onSuccess returns, so onSuccess runs while the mask is
                    // still shown.
                    viewModel.IsShowWaiting = false;
                }
                catch (Exception exception)
                {
                    // Exceptions thrown by onSuccess also land here, so onError can run after
                    // onSuccess has partly run.
                    if (result != null)
                        result.Dispose();
                    viewModel.IsShowWaiting = false;
                    onError(exception);
                }
            }, exception =>
            {
                // Handles an error from the source itself. DoWhile does not resend after an error,
                // so the loop ends here with the mask cleared.
                if (result != null)
                    result.Dispose();
                viewModel.IsShowWaiting = false;
                onError(exception);
            });
            composite.Add(result);
        }

        /// <summary>
        /// 执行请求对话框
        /// </summary>
        /// <param name="requestObservable">Rx请求</param>
        /// <param name="onSuccess">成功后回掉</param>
        /// <param name="onError">失败后回掉</param>
        public static void ExecuteRequest<T>(this ViewModelBase viewModel,
            IObservable<T> requestObservable, Action<T> onSuccess,
            Action<Exception> onError)
        {
            // Emits false at once, then true after waitingShowWindowTime (0.1 s), so a reply that
            // comes quickly never shows the mask.
            var showWaitingFormTimer = Observable.Timer(waitingShowWindowTime).
                Select(c =>
                {
                    return new WaitingFormState<bool>(true);
                })
                .StartWith(
                new WaitingFormState<bool>(false));

            // CombineLatest emits whenever either side emits, once both have emitted. Both sides
            // are seeded by StartWith, so (false, (false, default)) arrives immediately. Example:
            // a reply at 0.05 s gives (false, (true, r)), and onSuccess runs with no mask. A reply
            // at 0.5 s first gives (true, (false, default)) at 0.1 s, which raises the mask, then
            // (false, (true, r)) at 0.5 s.
            var query2 = showWaitingFormTimer.CombineLatest(
                requestObservable.Select(r => Tuple.Create(r != null, r)).StartWith(Tuple.Create(false, default(T))), (time, request) =>
                  {
                      System.Console.WriteLine("request");
                      if (request.Item1)
                      {
                          // A non-null reply forces the mask flag to false, whatever the timer
                          // says.
                          return new WaitingFormResult<bool, Tuple<bool, T>>(false, request);
                      }
                      // Until a non-null reply arrives, the mask flag follows the timer.
                      return new WaitingFormResult<bool, Tuple<bool, T>>(time.IsShowWaitingForm, request);
                  });
            IDisposable result = null;
            // Callbacks run on the WPF dispatcher thread, so the view-model updates and the
            // MessageBox happen on the UI thread.
            result = query2.ObserveOn(Application.Current.Dispatcher).Subscribe(respondData =>
              {
                  try
                  {
                      System.Console.WriteLine("Subscribe");
                      // Checked before the result. Once result.Dispose() runs, no further items
                      // arrive, and any reply still pending is dropped.
                      if (viewModel.IsCancel)
                      {
                          result.Dispose();
                          viewModel.IsShowWaiting = false;
                          MessageBox.Show("操作已取消！");
                          System.Console.WriteLine("IsCancel");
                          viewModel.IsCancel = false;
                          return;
                      }
                      // A null reply counts as no reply. Its Item1 is false, so it can only raise
                      // the mask and never reaches onSuccess.
                      if (respondData.IsShowWaitingForm && !respondData.Result.Item1)
                      {
                          System.Console.WriteLine("viewModel.IsShowWaiting = true;");
                          viewModel.IsShowWaiting = true;
                          return;
                      }
                      // Before 0.1 s with no reply there is nothing to do yet.
                      if (!respondData.Result.Item1)
                          return;
                      // Disposing first stops further items, so onSuccess runs at most once.
                      if (result != null)
                          result.Dispose();
                      System.Console.WriteLine("onSuccess");
                      onSuccess(respondData.Result.Item2);
                      viewModel.IsShowWaiting = false;
                  }
                  catch (Exception exception)
                  {
                      if (result != null)
                          result.Dispose();
                      viewModel.IsShowWaiting = false;
                      onError(exception);
                  }

              }, exception =>
              {
                  if (result != null)
                      result.Dispose();
                  viewModel.IsShowWaiting = false;
                  onError(exception);
              });
        }

        /// <summary>
        /// Forwards to the four-argument overload. Any failure, including an exception thrown by
        /// onSuccess, is shown in a message box with the exception's Message.
        /// </summary>
        public static void ExecuteRequest<T>(this ViewModelBase viewModel,
          IObservable<T> requestObservable, Action<T> onSuccess)
        {
            ExecuteRequest(viewModel, requestObservable, onSuccess,
                exception =>
                {
                    MessageBox.Show(exception.Message);
                });
        }

        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="action">操作</param>
        /// <param name="onSuccess">成功操作</param>
        /// <param name="onError">失败操作</param>
        public static void ExecuteAction(this ViewModelBase viewModel,
            Action action,
            Action onSuccess = null,
            Action<Exception> onError = null, bool showMask = true)
        {
            // The mask is raised synchronously, before the action starts. It is cleared on the
            // dispatcher when the action ends, whether it succeeds or fails.
            viewModel.IsShowWaiting = showMask;
            IDisposable requestObservable = null;
            // Observable.Start runs action on a background scheduler and this method returns at
            // once. On success the stream yields one Unit and then completes.
            requestObservable = Observable.Start(() =>
            {
                action();
            })
            .ObserveOn(Application.Current.Dispatcher)
            .Subscribe(sub =>
            {
                // OnNext comes before OnCompleted, so the mask is already cleared when onSuccess
                // runs.
                viewModel.IsShowWaiting = false;
            }
            , e =>
            {
                // A throwing action ends here, and onSuccess is skipped. With no onError given,
                // the caller receives no report of the failure.
                viewModel.IsShowWaiting = false;
                requestObservable.Dispose();
                onError?.Invoke(e);
            }, () =>
            {
                requestObservable.Dispose();
                onSuccess?.Invoke();
            });
        }

        /// <summary>
        /// 有返回值 执行操作
        /// </summary>
        /// <param name="action">操作</param>
        /// <param name="onSuccess">成功操作</param>
        /// <param name="onError">失败操作</param>
        public static void ExecuteFuncValue<T>(this ViewModelBase viewModel,
          Func<T> action,
          Action<T> onSuccess = null,
          Action<Exception> onError = null, bool IsShowMask = true)
        {
            viewModel.IsShowWaiting = IsShowMask;
            // The cancel button is shown only when the view model allows it. The mask and cancel
            // flags are cleared together when the function ends.
            viewModel.ShowCancel = viewModel.AllowCancel;
            IDisposable requestObservable = null;
            // Holds the value between OnNext and OnCompleted, because onSuccess is called from the
            // completion handler.
            T ret = default(T);
            requestObservable = Observable.Start<T>(() =>
           {
               // The function always runs to completion. Cancellation only decides which callbacks
               // fire afterwards.
               return action();
           }).ObserveOn(Application.Current.Dispatcher)
            .Subscribe(sub =>
            {
                viewModel.ShowCancel = viewModel.IsShowWaiting = false;
                ret = sub;
            }
            , e =>
            {
                viewModel.ShowCancel = viewModel.IsShowWaiting = false;
                // A cancel requested while the function ran suppresses onError. The flag is then
                // reset so it does not carry into the next call.
                if (!viewModel.IsCancel)
                {
                    onError?.Invoke(e);
                }
                viewModel.IsCancel = false;
                requestObservable.Dispose();
            }, () =>
            {
                // Example: the user cancels and the function returns 5. The mask is cleared,
                // onSuccess is not called, and IsCancel goes back to false.
                if (!viewModel.IsCancel)
                {
                    onSuccess?.Invoke(ret);
                }
                viewModel.IsCancel = false;
                requestObservable.Dispose();
            });
        }




        #region ViewModel客户端接口 执行Task

        /// <summary>
        /// 异步处理
        /// </summary>
        public static async Task ExecuteRequestHandleAsync(this ViewModelBase viewModel,
            Task task, Action<Exception> ExceptionAction = null, bool isShowMask = true,
            bool IsThrowException = true)
        {
            // Interval ticks every 0.5 s, and Delay shifts each tick by another 0.5 s. The mask is
            // first raised about 1 s after the call, then set to true every 0.5 s until the timer
            // is disposed. Example: a task that finishes at 0.8 s disposes the timer before the
            // first delayed tick, so no mask appears.
            var disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5))
             .Delay(TimeSpan.FromSeconds(0.5))
             .Subscribe(T =>
             {
                 // Set to true again on each tick, so a mask cleared elsewhere while the task runs
                 // comes back at the next tick.
                 viewModel.IsShowWaiting = true;
             });
            // Disposing at once means this method never raises the mask. EndModelAction still sets
            // IsShowWaiting to false at the end.
            if (!isShowMask)
                disposeTimer.Dispose();

            // Catch order matters. Each FaultException<TDetail> derives from FaultException, so
            // the specific handlers must come before the generic one, and Exception comes last.
            try
            {
                await task;
            }
            catch (FaultException<SourceLanguageIsWrongException> e)
            {
                // Every specific handler does the same three steps. It logs the detail type, then
                // clears the mask and passes the exception to ExceptionAction, then rethrows or
                // logs. A new detail type needs only another block of the same shape.
                Log.Info("SourceLanguageIsWrongException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameIsNullException> e)
            {
                Log.Info("UserNameIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordIsNullException> e)
            {
                Log.Info("PasswordIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameDoNotExistException> e)
            {
                Log.Info("UserNameDonotExistException");

                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> e)
            {
                Log.Info("UserNameOrPasswordIsWrongException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);

            }
            catch (FaultException<UserNameLockedException> e)
            {
                Log.Info("UserNameLockedException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<FileTypeIsNotSupportedException> e)
            {
                Log.Info("FileTypeIsNotSupportedException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<NotSupportOcrException> e)
            {
                Log.Info("NotSupportOcrException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryItemAlreadyExistException> e)
            {
                Log.Info("MemoryItemAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<DueDateIsExpiredException> e)
            {
                Log.Info("DueDateIsExpiredException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryLibAlreadyExistException> e)
            {
                Log.Info("MemoryLibAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException e)
            {
                // Faults whose detail type is not listed above, and faults with no detail type,
                // land here.
                Log.Info("FaultException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (Exception exception)
            {
                // Only non-fault exceptions await ClientManager.Check() before the cleanup. If
                // that call throws, the cleanup and ExceptionAction below are skipped.
                await Drarinia.Core.ClientService.Client.ClientManager.Check();
                Log.Info("OtherException");
                EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            // Reached on success, and also after a catch when IsThrowException is false. In that
            // case EndModelAction runs a second time on a timer that is already disposed.
            EndModelAction(viewModel, disposeTimer);
        }
        /// <summary>
        /// 异步处理
        /// </summary>
        public static async Task<T> ExecuteRequestHandleAsync<T>(this ViewModelBase viewModel,
            Task<T> task, Action<Exception> ExceptionAction = null, bool isShowMask = true,
            bool IsThrowException = true)
        {
            // Same delayed-mask timer as the non-generic overload: first raise about 1 s after the
            // call, then every 0.5 s.
            var disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5))
               .Delay(TimeSpan.FromSeconds(0.5))
               .Subscribe(t =>
               {
                   viewModel.IsShowWaiting = true;
               });
            // Stays default(T) when the task fails and the exception is swallowed, for example 0
            // for Task<int> or null for a reference type.
            T ret = default(T);
            if (!isShowMask)
                disposeTimer.Dispose();

            try
            {
                ret = await task;
            }
            catch (FaultException<SourceLanguageIsWrongException> e)
            {
                Log.Info("SourceLanguageIsWrongException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameIsNullException> e)
            {
                Log.Info("UserNameIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordIsNullException> e)
            {
                Log.Info("PasswordIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameDoNotExistException> e)
            {
                Log.Info("UserNameDonotExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> e)
            {
                Log.Info("UserNameOrPasswordIsWrongException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameLockedException> e)
            {
                Log.Info("UserNameLockedException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<FileTypeIsNotSupportedException> e)
            {
                Log.Info("FileTypeIsNotSupportedException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<NotSupportOcrException> e)
            {
                Log.Info("NotSupportOcrException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryItemAlreadyExistException> e)
            {
                Log.Info("MemoryItemAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<DueDateIsExpiredException> e)
            {
                Log.Info("DueDateIsExpiredException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryLibAlreadyExistException> e)
            {
                Log.Info("MemoryLibAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException e)
            {
                Log.Info("FaultException");
                EndTask(viewModel, ExceptionAction, disposeTimer, e);
                ThrowException(IsThrowException, e);
            }
            catch (Exception exception)
            {
                // As in the non-generic overload, only non-fault exceptions wait for
                // ClientManager.Check().
                await Drarinia.Core.ClientService.Client.ClientManager.Check();
                Log.Info("OtherException");
                EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            EndModelAction(viewModel, disposeTimer);
            // The awaited value on success, or default(T) after a swallowed exception.
            return ret;
        }

        /// <summary>
        /// 异步处理
        /// </summary>
        public static async Task ExecuteRequestAsync(this ViewModelBase viewModel,
            Task task, Action ExceptionAction = null, bool isShowMask = true,
            bool IsThrowException = true)
        {
            // Same timer as ExecuteRequestHandleAsync. Here ExceptionAction takes no argument, so
            // the exception reaches the caller only through the rethrow.
            var disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5))
           .Delay(TimeSpan.FromSeconds(0.5))
           .Subscribe(T =>
           {
               viewModel.IsShowWaiting = true;
           });
            if (!isShowMask)
                disposeTimer.Dispose();

            // This list adds the password-rule faults and leaves out
            // SourceLanguageIsWrongException, which therefore falls to the generic FaultException
            // handler. Every handler still does the same cleanup.
            try
            {
                await task;
            }
            catch (FaultException<UserNameIsNullException> e)
            {
                Log.Info("UserNameIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> e)
            {
                Log.Info("UserNameOrPasswordIsWrongException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);

            }
            catch (FaultException<UserNameLockedException> e)
            {
                Log.Info("UserNameLockedException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<FileTypeIsNotSupportedException> e)
            {
                Log.Info("FileTypeIsNotSupportedException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<NotSupportOcrException> e)
            {
                Log.Info("NotSupportOcrException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryItemAlreadyExistException> e)
            {
                Log.Info("MemoryItemAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<DueDateIsExpiredException> e)
            {
                Log.Info("DueDateIsExpiredException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryLibAlreadyExistException> e)
            {
                Log.Info("MemoryLibAlreadyExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameDoNotExistException> e)
            {
                Log.Info("UserNameDonotExistException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordIsNullException> e)
            {
                Log.Info("PasswordIsNullException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordIsWrongException> e)
            {
                Log.Info("PasswordMustHasOneCharException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordHasInvalidCharException> e)
            {
                Log.Info("PasswordMustHasOneCharException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordLengthException> e)
            {
                Log.Info("PasswordLengthException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordMustHasOneCharException> e)
            {
                Log.Info("PasswordMustHasOneCharException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException e)
            {
                Log.Info("FaultException");
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, e);
            }
            catch (Exception exception)
            {
                await Drarinia.Core.ClientService.Client.ClientManager.Check();
                // Unlike the other overloads, this log entry names the concrete exception type.
                Log.Info("OtherException->" + exception.GetType().ToString());
                EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            EndModelAction(viewModel, disposeTimer);
        }

        /// <summary>
        /// When IsThrowException is true, the caught exception object is thrown again from here.
        /// Otherwise it is logged as an error, and the calling method carries on after its catch
        /// block.
        /// </summary>
        private static void ThrowException(bool IsThrowException, Exception exception)
        {
            if (IsThrowException)
            {
                throw exception;
            }
            else
            {
                Log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Clears the mask and disposes the timer before ExceptionAction runs, so the callback
        /// already sees IsShowWaiting as false.
        /// </summary>
        private static void EndTask(ViewModelBase viewModel, Action ExceptionAction, IDisposable disposeTimer)
        {
            EndModelAction(viewModel, disposeTimer);
            ExceptionAction?.Invoke();
        }

        /// <summary>
        /// Same order as the other overload, but the caught exception is passed to the callback.
        /// </summary>
        private static void EndTask(ViewModelBase viewModel, Action<Exception> ExceptionAction, IDisposable disposeTimer, Exception exception)
        {
            EndModelAction(viewModel, disposeTimer);
            ExceptionAction?.Invoke(exception);
        }

        /// <summary>
        /// A null timer is allowed; ExecuteRequestAsync&lt;T&gt; passes null because it uses no
        /// timer.
        /// </summary>
        private static void EndModelAction(ViewModelBase viewModel, IDisposable disposeTimer)
        {
            viewModel.IsShowWaiting = false;
            if (disposeTimer != null)
                disposeTimer.Dispose();
        }
        #endregion

        #region ViewModel客户端接口
        /// <summary>
        /// 异步处理
        /// </summary>
        public static async Task<T> ExecuteRequestAsync<T>(this ViewModelBase viewModel,
            Task<T> task, Action ExceptionAction = null, bool isShowMask = true,
            bool IsThrowException = true)
        {
            // No delay timer here. The mask is raised immediately when isShowMask is true, and
            // cleared by EndTask or EndModelAction.
            viewModel.IsShowWaiting = isShowMask;
            // Returned unchanged as default(T) when an exception is caught and not rethrown.
            T ret = default(T);
            try
            {
                ret = await task;

            }
            catch (FaultException<UserNameIsNullException> e)
            {
                Log.Info("UserNameIsNullException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<PasswordIsNullException> e)
            {
                Log.Info("PasswordIsNullException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<SourceLanguageIsWrongException> e)
            {
                Log.Info("SourceLanguageIsWrongException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameDoNotExistException> e)
            {
                Log.Info("UserNameDonotExistException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> e)
            {
                Log.Info("UserNameOrPasswordIsWrongException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);

            }
            catch (FaultException<UserNameLockedException> e)
            {
                Log.Info("UserNameLockedException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<FileTypeIsNotSupportedException> e)
            {
                Log.Info("FileTypeIsNotSupportedException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<NotSupportOcrException> e)
            {
                Log.Info("NotSupportOcrException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryItemAlreadyExistException> e)
            {
                Log.Info("MemoryItemAlreadyExistException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<DueDateIsExpiredException> e)
            {
                Log.Info("DueDateIsExpiredException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException<MemoryLibAlreadyExistException> e)
            {
                Log.Info("MemoryLibAlreadyExistException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (FaultException e)
            {
                Log.Info("FaultException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, e);
            }
            catch (Exception exception)
            {
                // As in the other overloads, only non-fault exceptions wait for
                // ClientManager.Check() before the cleanup.
                await Drarinia.Core.ClientService.Client.ClientManager.Check();
                Log.Info("OtherException");
                EndTask(viewModel, ExceptionAction, null);
                ThrowException(IsThrowException, exception);
            }
            EndModelAction(viewModel, null);

            return ret;
        }
        #endregion
    }


}
