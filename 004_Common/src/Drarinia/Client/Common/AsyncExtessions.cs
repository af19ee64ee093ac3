/*
 * Extension methods on ViewModelBase run work off the UI thread or await a service call while
 * driving the view model's waiting overlay (IsShowWaiting), its cancel flag and its success or
 * error callbacks. ExecuteRequest2, ExecuteRequest, ExecuteAction and ExecuteFuncValue subscribe
 * at once and marshal every notification to Application.Current.Dispatcher. Each of them disposes
 * its own subscription once a result, error or cancel has been handled. The async methods await a
 * task and map each known WCF fault type to a log entry. They then clear the overlay, call the
 * optional exception handler, and either rethrow or log, through the private helpers
 * EndModelAction, EndTask and ThrowException at the bottom.
 */
using Lib.Log;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.Model;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace Drarinia.Client.Common
{
    public static class AsyncExtessions
    {
		/// <summary>
		/// Delay before ExecuteRequest's timer stream switches to allowing the overlay. A reply
		/// that arrives within these 0.1 seconds completes without the overlay ever being raised.
		/// </summary>
		private static TimeSpan waitingShowWindowTime = TimeSpan.FromSeconds(0.1);

		/// <summary>
		/// 1 minute
		/// </summary>
		private static TimeSpan executeTimeOut = TimeSpan.FromSeconds(60);

		/// <summary>
		/// DoWhile resubscribes to the request after each completion. The request is therefore sent
		/// again each round until a non-null value arrives, an error occurs, or IsCancel is found
		/// set.
		/// </summary>
		public static void ExecuteRequest2<T>(this ViewModelBase viewModel, IObservable<T> requestObservable, Action<T> onSuccess, Action<Exception> onError)
		{
			CompositeDisposable composite = new CompositeDisposable();
			IDisposable disposable = null;
			// Set inside Select, before ObserveOn, as soon as a non-null reply passes through;
			// DoWhile reads it when a round completes to decide whether to send the request again.
			bool answered = false;
			// Because StartWith sits inside DoWhile, every round begins with the (false, default)
			// seed, so each retry raises the overlay again. Example: round one replies null and
			// completes, so the subscriber sees the seed and then (true, null) and keeps waiting;
			// answered stays false, so DoWhile subscribes again. Round two replies a value,
			// answered turns true, and the subscriber calls onSuccess.
			disposable = Observable.DoWhile(requestObservable.Select(r => { if (r != null) answered = true; return Tuple.Create(true, r); }).StartWith(Tuple.Create(false, default(T))), () => !answered).ObserveOn(Application.Current.Dispatcher).Subscribe(respondData =>
			{
				// IsCancel is only read when a notification arrives, so a cancel takes effect at
				// the next seed or reply rather than at once.
				if (viewModel.IsCancel)
				{
					composite.Dispose();
					disposable.Dispose();
					viewModel.IsShowWaiting = false;
					MessageBox.Show("操作已取消！");
					Console.WriteLine("IsCancel");
					// Clearing the flag means the next request started on this view model is not
					// cancelled by this one's leftover state.
					viewModel.IsCancel = false;
				}
				else
				{
					try
					{
						Console.WriteLine("Subscribe");
						// The StartWith seed or a null reply means no answer yet; it raises the
						// overlay instead of calling onSuccess.
						if (!respondData.Item1 || respondData.Item2 == null)
						{
							Console.WriteLine("viewModel.IsShowWaiting = true;");
							viewModel.IsShowWaiting = true;
						}
						else
						{
							if (respondData != null)
							{
								if (disposable != null)
								{
									// Unsubscribing before onSuccess drops any notifications still
									// to come, so later replies or seeds cannot raise the overlay
									// again after success.
									disposable.Dispose();
								}
								Console.WriteLine("onSuccess");
								onSuccess(respondData.Item2);
								viewModel.IsShowWaiting = false;
							}
						}
					}
					catch (Exception ex)
					{
						// An exception thrown by onSuccess lands here; the subscription is torn
						// down and the overlay cleared before onError sees it.
						if (disposable != null)
						{
							disposable.Dispose();
						}
						viewModel.IsShowWaiting = false;
						onError(ex);
					}
				}
			}, delegate (Exception exception)
			{
				// Errors raised by the request stream itself end the subscription the same way as
				// a throwing onSuccess.
				if (disposable != null)
				{
					disposable.Dispose();
				}
				viewModel.IsShowWaiting = false;
				onError(exception);
			});
			composite.Add(disposable);
		}

		/// <summary>
		/// only availble for WCF call async
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="viewModel"></param>
		/// <param name="requestObservable"></param>
		/// <param name="onSuccess"></param>
		/// <param name="onError"></param>
		public static void ExecuteRequest<T>(this ViewModelBase viewModel, IObservable<T> requestObservable, Action<T> onSuccess, Action<Exception> onError)
		{
			// Timer stream: an immediate false seed, then a single true after
			// waitingShowWindowTime, marking the point from which the overlay may appear.
			IObservable<WaitingFormState<bool>> times = Observable.StartWith(Observable.Select(Observable.Timer(waitingShowWindowTime), c => new WaitingFormState<bool>(true)),
				new WaitingFormState<bool>(false));
			// Both inputs start with a seed, so CombineLatest emits at once with (false, (false,
			// default)), which neither branch below acts on. A non-null reply forces
			// IsShowWaitingForm to false; otherwise the timer's flag passes through. Example: with
			// a reply after 2 s, the subscriber gets (false,(false,_)) at 0 s, then
			// (true,(false,_)) at 0.1 s, which raises the overlay, then (false,(true,r)) at 2 s,
			// which calls onSuccess.
			IObservable<WaitingFormResult<bool, Tuple<bool, T>>> observable =
				times.CombineLatest(requestObservable.Select(r => Tuple.Create(r != null, r)).StartWith(Tuple.Create(false, default(T))),
				(time, request) =>
				{
					Console.WriteLine("request");
					return request.Item1 ? new WaitingFormResult<bool, Tuple<bool, T>>(false, request) : new WaitingFormResult<bool, Tuple<bool, T>>(time.IsShowWaitingForm, request);
				});
			IDisposable disposable = null;
			disposable = observable.ObserveOn(Application.Current.Dispatcher).Subscribe(respondData =>
			{
				try
				{
					Console.WriteLine("Subscribe");
					// A cancel is only noticed when the next combined value arrives, such as the
					// timer tick or the reply.
					if (viewModel.IsCancel == true)
					{
						disposable.Dispose();
						viewModel.IsShowWaiting = false;
						MessageBox.Show("操作已取消！");
						Console.WriteLine("IsCancel");
						viewModel.IsCancel = false;
						return;
					}

					// The overlay is raised only while no non-null reply has been seen. A null
					// reply leaves Item1 false, so it never reaches onSuccess and the view keeps
					// waiting.
					if (respondData.IsShowWaitingForm && !respondData.Result.Item1)
					{
						Console.WriteLine("viewModel.IsShowWaiting = true;");
						viewModel.IsShowWaiting = true;
					}
					else if (respondData.Result.Item1)
					{
						// Disposing here also drops the timer, so a reply that beats the 0.1 s
						// tick means the overlay never shows.
						if (disposable != null)
						{
							disposable.Dispose();
						}
						Console.WriteLine("onSuccess");
						onSuccess(respondData.Result.Item2);
						viewModel.IsShowWaiting = false;
					}
				}
				catch (Exception ex)
				{
					// Covers a throwing onSuccess; errors from the stream go to the second
					// delegate below.
					if (disposable != null)
					{
						disposable.Dispose();
					}
					viewModel.IsShowWaiting = false;
					onError(ex);
				}
			}, delegate (Exception exception)
			{
				if (disposable != null)
				{
					disposable.Dispose();
				}
				viewModel.IsShowWaiting = false;
				onError(exception);
			});
		}
		public static void ExecuteRequest<T>(this ViewModelBase viewModel, IObservable<T> requestObservable, Action<T> onSuccess)
		{
			// This overload's error handler only shows the exception message in a message box.
			ExecuteRequest(viewModel, requestObservable, onSuccess, (exception) => { MessageBox.Show(exception.Message); });
		}

		/// <summary>
		/// Runs action on a background scheduler through Observable.Start and reports back on the
		/// dispatcher. The overlay is set to showMask up front, and onSuccess and onError are
		/// optional, being skipped when null. Nothing in this method checks IsCancel.
		/// </summary>
		public static void ExecuteAction(this ViewModelBase viewModel, Action action, Action onSuccess = default(Action), Action<Exception> onError = default(Action<Exception>),bool showMask=true)
		{
			viewModel.IsShowWaiting = showMask;
			IDisposable requestObservable = null;
			// Observable.Start yields one Unit value and then completes, so OnNext hides the
			// overlay and OnCompleted afterwards runs onSuccess; on failure only the error
			// delegate runs.
			requestObservable = Observable.Start(()=> { action(); })
				.ObserveOn(Application.Current.Dispatcher)
				.Subscribe(sub => { viewModel.IsShowWaiting = false; }, (e) =>
				  {
					  viewModel.IsShowWaiting = false;
					  requestObservable.Dispose();
					  if(onError!=null)
						  onError(e);
				  }, () => { requestObservable.Dispose();
					  if (onSuccess != null)
						  onSuccess();
				  });
		}

		/// <summary>
		/// Works like ExecuteAction but passes the function's return value to onSuccess, and shows
		/// the cancel button while running if AllowCancel is set. Cancelling does not stop the
		/// function; it only suppresses onSuccess or onError once the function finishes.
		/// </summary>
		public static void ExecuteFuncValue<T>(this ViewModelBase viewModel, Func<T> action, Action<T> onSuccess = default(Action<T>), Action<Exception> onError = default(Action<Exception>),bool IsShowMask=true)
		{
			viewModel.IsShowWaiting = IsShowMask;
			viewModel.ShowCancel = viewModel.AllowCancel;
			IDisposable requestObservable = null;
			// Carries the value from OnNext, which stores it, to OnCompleted, which hands it to
			// onSuccess; Rx delivers OnNext before OnCompleted.
			T ret=default(T) ;
			requestObservable = Observable.Start(() => { return action(); })
				.ObserveOn(Application.Current.Dispatcher)
				.Subscribe(sub =>
				{
					{
						viewModel.ShowCancel = viewModel.IsShowWaiting = false;
						ret = sub;
					}
				}, (e) =>
				{
					{
						viewModel.ShowCancel = viewModel.IsShowWaiting = false;
						if (!viewModel.IsCancel)
							if (onError != null)
								onError(e);
						// Cleared on both outcomes, so a cancel only affects the callbacks of this
						// one call.
						viewModel.IsCancel = false;
					}
					requestObservable.Dispose();
				}, () => {
					{
						// Example: the user sets IsCancel while the function runs and it returns
						// 5. OnNext stores 5 and hides the overlay, then this check skips
						// onSuccess and the flag is cleared.
						if (!viewModel.IsCancel)
						{
							if (onSuccess != null)
								onSuccess(ret);
						}
						viewModel.IsCancel = false;
					}
					requestObservable.Dispose();
				});
		}

		/*调用 WCF操作的异常单独处理*/
		public static async Task ExecuteRequestHandleAsync(this ViewModelBase viewModel,Task task, Action<Exception> ExceptionAction = default(Action<Exception>),bool isShowMask = true, bool IsThrowException = true)
        {
			// Delayed overlay: Interval ticks at 0.5 s and Delay shifts each tick 0.5 s later, so
			// IsShowWaiting is first set at about 1 s and then again every 0.5 s until the timer
			// is disposed. A task that finishes sooner never shows the overlay. The tick handler
			// runs on the timer's scheduler thread, not on the dispatcher.
			IDisposable disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5)).Delay(TimeSpan.FromSeconds(0.5)).Subscribe((T) => { viewModel.IsShowWaiting = true; });

			// With the mask off, the timer is stopped before its first tick, so this method never
			// raises the overlay.
			if (!isShowMask)
			{
				disposeTimer.Dispose();
			}

			try
            {
                await task;
            }
            catch(FaultException<SourceLanguageIsWrongException> exception)
            {
				// The typed fault catches must stay above the plain FaultException and Exception
				// catches, as C# requires, because FaultException<T> derives from FaultException.
				// Every branch logs the fault name, clears the overlay and timer, hands the
				// exception to ExceptionAction, then rethrows or logs it.
				Log.Log.Info("SourceLanguageIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<UserNameIsNullException> exception)
            {
                Log.Log.Info("UserNameIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<PasswordIsNullException> exception)
            {
                Log.Log.Info("PasswordIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<UserNameDoNotExistException> exception)
            {
                Log.Log.Info("UserNameDonotExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> exception)
            {
                Log.Log.Info("UserNameOrPasswordIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
			catch (FaultException<UserNameLockedException> exception)
            {
                Log.Log.Info("UserNameLockedException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }

			catch (FaultException<FileTypeIsNotSupportedException> exception)
			{
				Log.Log.Info("FileTypeIsNotSupportedException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<NotSupportOcrException> exception)
			{
				Log.Log.Info("NotSupportOcrException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryItemAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryItemAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<DueDateIsExpiredException> exception)
			{
				Log.Log.Info("DueDateIsExpiredException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryLibAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryLibAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException exception)
            {
                // Catches faults whose detail type has no catch above, as well as untyped faults.
                Log.Log.Info("FaultException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
                ThrowException(IsThrowException, exception);
            }
            catch (Exception exception)
			{
				// Only this branch awaits ClientManager.Check, and it does so before logging or
				// calling ExceptionAction.
				await ClientManager.Check(); //WCF异常需要Close、Abort WCF通道

				Log.Log.Info("OtherException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
            }

			// Reached on success, and also after any catch when IsThrowException is false, in
			// which case the overlay and timer are cleared a second time.
			EndModelAction(viewModel, disposeTimer);
        }

		/// <summary>
		/// Follows the same flow as the non-generic overload but returns the task's result. When a
		/// failure is swallowed (IsThrowException false) it returns default(T), for example 0 for
		/// Task&lt;int&gt; or null for a reference type.
		/// </summary>
		public static async Task<T> ExecuteRequestHandleAsync<T>(this ViewModelBase viewModel, Task<T> task, 
			Action<Exception> ExceptionAction = default(Action<Exception>), bool isShowMask = true, bool IsThrowException = true)
		{
			IDisposable disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5)).Delay(TimeSpan.FromSeconds(0.5)).Subscribe((T0) => { viewModel.IsShowWaiting = true; });
			T ret = default(T);

			if (!isShowMask)
			{
				disposeTimer.Dispose();
			}

			try
			{
				ret = await task;
			}
			catch (FaultException<SourceLanguageIsWrongException> exception)
			{
				Log.Log.Info("SourceLanguageIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer,exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameIsNullException> exception)
			{
				Log.Log.Info("UserNameIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<PasswordIsNullException> exception)
			{
				Log.Log.Info("PasswordIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameDoNotExistException> exception)
			{
				Log.Log.Info("UserNameDonotExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameOrPasswordIsWrongException> exception)
			{
				Log.Log.Info("UserNameOrPasswordIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameLockedException> exception)
			{
				Log.Log.Info("UserNameLockedException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException<FileTypeIsNotSupportedException> exception)
			{
				Log.Log.Info("FileTypeIsNotSupportedException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<NotSupportOcrException> exception)
			{
				Log.Log.Info("NotSupportOcrException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryItemAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryItemAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<DueDateIsExpiredException> exception)
			{
				Log.Log.Info("DueDateIsExpiredException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryLibAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryLibAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException exception)
			{
				// Logs the runtime type, so faults without a catch of their own can still be told
				// apart in the log.
				Log.Log.Info("FaultException->"+exception.GetType().ToString());
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				ThrowException(IsThrowException, exception);
			}
			catch (Exception exception)
			{
				await ClientManager.Check(); //WCF异常需要Close、Abort WCF通道

				Log.Log.Info("OtherException->" + exception.GetType().ToString());
				EndTask(viewModel, ExceptionAction, disposeTimer, exception);
				
				ThrowException(IsThrowException, exception);
			}

			EndModelAction(viewModel, disposeTimer);
			return ret;
		}

		/// <summary>
		/// ExceptionAction takes no argument here, so the handler learns that the call failed but
		/// not how. This variant also catches the four password-rule faults separately, while a
		/// SourceLanguageIsWrongException fault falls through to the general FaultException branch.
		/// </summary>
		public static async Task ExecuteRequestAsync(this ViewModelBase viewModel,Task task, Action ExceptionAction = default(Action),
			bool isShowMask = true, bool IsThrowException = true)
        {
			IDisposable disposeTimer = Observable.Interval(TimeSpan.FromSeconds(0.5)).Delay(TimeSpan.FromSeconds(0.5)).Subscribe((T) => { viewModel.IsShowWaiting = true; });
			if (!isShowMask)
			{
				disposeTimer.Dispose();
			}
			try
            {
                await task;
            }
            catch (FaultException<UserNameIsNullException> exception)
            {
                Log.Log.Info("UserNameIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<UserNameOrPasswordIsWrongException> exception)
            {
                Log.Log.Info("UserNameOrPasswordIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
			catch (FaultException<UserNameLockedException> exception)
            {
                Log.Log.Info("UserNameLockedException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            
            catch (FaultException<FileTypeIsNotSupportedException> exception)
            {
                Log.Log.Info("FileTypeIsNotSupportedException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<NotSupportOcrException> exception)
            {
                Log.Log.Info("NotSupportOcrException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<MemoryItemAlreadyExistException> exception)
            {
                Log.Log.Info("MemoryItemAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<DueDateIsExpiredException> exception)
            {
                Log.Log.Info("DueDateIsExpiredException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<MemoryLibAlreadyExistException> exception)
            {
                Log.Log.Info("MemoryLibAlreadyExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<UserNameDoNotExistException> exception)
            {
                Log.Log.Info("UserNameDonotExistException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<PasswordIsNullException> exception)
            {
                Log.Log.Info("PasswordIsNullException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }

            catch (FaultException<PasswordIsWrongException> exception)
            {
                Log.Log.Info("PasswordIsWrongException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<PasswordHasInvalidCharException> exception)
            {
                Log.Log.Info("PasswordHasInvalidCharException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }

            catch (FaultException<PasswordLengthException> exception)
            {
                Log.Log.Info("PasswordLengthException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException<PasswordMustHasOneCharException> exception)
            {
                Log.Log.Info("PasswordMustHasOneCharException");
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (FaultException exception)
            {
                Log.Log.Info("FaultException->"+exception.GetType().ToString());
				EndTask(viewModel, ExceptionAction, disposeTimer);
                ThrowException(IsThrowException, exception);
            }
            catch (Exception exception)
			{
				await ClientManager.Check(); //WCF异常需要Close、Abort WCF通道

				Log.Log.Info("OtherException->" + exception.GetType().ToString());
				EndTask(viewModel, ExceptionAction, disposeTimer);
				ThrowException(IsThrowException, exception);
			}

			EndModelAction(viewModel, disposeTimer);
        }

		/// <summary>
		/// Unlike the other async methods this one has no delay timer: the overlay is set to
		/// isShowMask right away, and null is passed where the timer would go, which EndModelAction
		/// accepts. A swallowed failure returns default(T).
		/// </summary>
		public static async Task<T> ExecuteRequestAsync<T>(this ViewModelBase viewModel, Task<T> task, Action ExceptionAction = default(Action), 
			bool isShowMask = true, bool IsThrowException = true)
		{
			viewModel.IsShowWaiting = isShowMask;
			T ret = default(T);
			try
			{
				ret = await task;
			}
			catch (FaultException<UserNameIsNullException> exception)
			{
				Log.Log.Info("UserNameIsNullException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<PasswordIsNullException> exception)
			{
				Log.Log.Info("PasswordIsNullException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<SourceLanguageIsWrongException> exception)
			{
				Log.Log.Info("SourceLanguageIsWrongException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException<UserNameDoNotExistException> exception)
			{
				Log.Log.Info("UserNameDonotExistException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameOrPasswordIsWrongException> exception)
			{
				Log.Log.Info("UserNameOrPasswordIsWrongException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<UserNameLockedException> exception)
			{
				Log.Log.Info("UserNameLockedException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException<FileTypeIsNotSupportedException> exception)
			{
				Log.Log.Info("FileTypeIsNotSupportedException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<NotSupportOcrException> exception)
			{
				Log.Log.Info("NotSupportOcrException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryItemAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryItemAlreadyExistException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<DueDateIsExpiredException> exception)
			{
				Log.Log.Info("DueDateIsExpiredException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (FaultException<MemoryLibAlreadyExistException> exception)
			{
				Log.Log.Info("MemoryLibAlreadyExistException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}

			catch (FaultException exception)
			{
				Log.Log.Info("FaultException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}
			catch (Exception exception)
			{
				await ClientManager.Check(); //WCF异常需要Close、Abort WCF通道

				Log.Log.Info("OtherException");
				EndTask(viewModel, ExceptionAction, null);
				ThrowException(IsThrowException, exception);
			}

			EndModelAction(viewModel, null);
			return ret;
		}

		/// <summary>
		/// Called last in each catch block, after the overlay is cleared and the handler has run.
		/// When IsThrowException is false, the exception is logged at error level instead and the
		/// caller continues on to EndModelAction.
		/// </summary>
		private static void ThrowException(bool IsThrowException, Exception exception)
		{
			if (IsThrowException == true)
			{
				throw exception;
			}
			else
			{
				Log.Log.Error(exception.Message, exception);
			}
		}
		/// <summary>
		/// Shared by the success and failure paths. disposeTimer may be null, because
		/// ExecuteRequestAsync&lt;T&gt; has no timer to pass.
		/// </summary>
		private static void EndModelAction(ViewModelBase viewModel, IDisposable disposeTimer)
		{
			viewModel.IsShowWaiting = false;

			if (disposeTimer != null)
			{
				disposeTimer.Dispose();
			}
		}

		/// <summary>
		/// Used by the overloads whose handler takes no argument: the overlay is cleared and the
		/// timer stopped before ExceptionAction runs, and a null handler is skipped.
		/// </summary>
		private static void EndTask(ViewModelBase viewModel, Action ExceptionAction,IDisposable disposeTimer)
        {
			EndModelAction(viewModel, disposeTimer);
            if (ExceptionAction != null)
            {
                ExceptionAction();
            }
        }

		/// <summary>
		/// Same order as the other overload, but the caught exception is passed to the handler;
		/// ExecuteRequestHandleAsync uses this one.
		/// </summary>
		private static void EndTask(ViewModelBase viewModel, Action<Exception> ExceptionAction, IDisposable disposeTimer,Exception exception)
		{
			EndModelAction(viewModel, disposeTimer);
			if (ExceptionAction != null)
			{
				ExceptionAction(exception);
			}
		}
	}
}
