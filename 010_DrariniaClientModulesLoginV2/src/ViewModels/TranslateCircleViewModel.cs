/*
 * Drives the view shown while a document is translated, then moves it to the logged-in menu.
 * HandleTransAction calls ClientManager.TranslateFileAsync with ClientManager_Progress as the
 * progress callback, which updates the percent shown, broadcast and kept. On success TransComplete
 * broadcasts the result and switches to the menu. If the service reports a wrong source language,
 * the user is asked and TransAgain retries; timeouts and other errors go through HandleTransFailed
 * back to the menu. InitAggs must run for the corner flag and the stop message to be received.
 */
using Drarinia.Client.Common;
using Drarinia.Client.Common.ViewModel;
using Drarinia.Core.ClientService.Client;
using Drarinia.Core.ClientService.DataContract;
using Drarinia.Core.Model;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using Drarinia.Client.Common.Base;
using Lib.Log;
using Drarinia.Client.Controls.Base;
using Drarinia.Client.Service.WcfService;
using Drarinia.Client.Common.Transition;
using Drarinia.Client.EntityModels.Enums;
using Drarinia.Client.Basic;
using Drarinia.Client.Service.StaticService;
using System.Threading;
using Drarinia.Client.MapModels;

namespace Drarinia.Client.Modules.LoginV2.ViewModels
{
    public class TranslateCircleViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so the last reported percent is shared by all instances and survives the view
        /// being recreated; LoadedAction restores it and TransComplete resets it to "0".
        /// </summary>
        private static string CurrentPercent = "0";
        public LocalClientService LocalClientService { get; set; }

        private UIModel _PercentUIModel;
        public UIModel PercentUIModel
        {
            get { return _PercentUIModel; }
            set { _PercentUIModel = value; RaisePropertyChanged("PercentUIModel"); }
        }

        private UIModel _UIModel;
        public UIModel UIModel
        {
            get { return _UIModel; }
            set { _UIModel = value; RaisePropertyChanged("UIModel"); }
        }
        /// <summary>
        /// Starts as Vertical and is replaced by a random direction on each progress report.
        /// </summary>
        RotateDirection _RotateDirection = RotateDirection.Vertical;
        public RotateDirection RotateDirection
        {
            get { return _RotateDirection; }
            set { _RotateDirection = value; RaisePropertyChanged(nameof(RotateDirection)); }
        }

        RelayCommand _ToMenuCommand;
        public RelayCommand ToMenuCommand
        {
            get { return _ToMenuCommand; }
            set { _ToMenuCommand = value; RaisePropertyChanged("ToMenuCommand"); }
        }
        public RelayCommand ToMenuFileCommand { get; set; }

        private CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// 是否开始翻译
        /// </summary>
        bool _IsStartTrans = false;

        /// <summary>
        /// 是否开始翻译
        /// </summary>
        public bool IsStartTrans
        {
            get { return _IsStartTrans; }
            set { _IsStartTrans = value; RaisePropertyChanged(nameof(IsStartTrans)); }
        }

        /// <summary>
        /// Holds the progress callback handed to the service. HandleTransAction assigns it and
        /// HandleTransFailed clears it.
        /// </summary>
        Action<TranslateProgress> TranslateProgress = null;
        bool isFILPLeft = false;

        public bool IsFilpLeft
        {
            get { return isFILPLeft; }
            set { isFILPLeft = value; RaisePropertyChanged(nameof(IsFilpLeft)); }
        }
        bool isFILPUp = false;
        public bool IsFilpUp
        {
            get { return isFILPUp; }
            set { isFILPUp = value; RaisePropertyChanged(nameof(IsFilpUp)); }
        }
        bool isFILPRight = false;
        public bool IsFilpRight
        {
            get { return isFILPRight; }
            set { isFILPRight = value; RaisePropertyChanged(nameof(IsFilpRight)); }
        }
        bool isFILPDown = false;
        public bool IsFilPDown
        {
            get { return isFILPDown; }
            set { isFILPDown = value; RaisePropertyChanged(nameof(IsFilPDown)); }
        }
        /// <summary>
        /// A public field rather than a notifying property; it is forwarded unchanged to both
        /// TranslateFileAsync calls, as is IsDoubleLang.
        /// </summary>
        public bool IsBeforePagrah = false;
        bool _isMin = false;
        public bool IsMin
        {
            get { return _isMin; }
            set { _isMin = value; RaisePropertyChanged(nameof(IsMin)); }
        }
        bool _isHasFile = false;
        public bool IsHasFile
        {
            get { return _isHasFile; }
            set { _isHasFile = value; RaisePropertyChanged(nameof(IsHasFile)); }
        }

        public bool IsDoubleLang = false;

        public RelayCommand TTCommand { get; set; }
        /// <summary>
        /// ToMenuFileCommand is used after a successful translation and ToMenuCommand after a
        /// failure; both stop the translating state before swapping UIModel.
        /// </summary>
        public TranslateCircleViewModel()
        {
            LocalClientService = new LocalClientService();
            ToMenuFileCommand = new RelayCommand(obj =>
            {
                IsStartTrans = false;
                IsHasFile = true;
                // TransComplete passes a nullable TransFileType, which boxes to null when the
                // extension is unknown; the pattern then fails and a menu model without FileType
                // is used.
                UIModel = obj is TransFileType fileType ? new UILogedMenuModel { FileType = fileType } : new UILogedMenuModel();
            });

            ToMenuCommand = new RelayCommand(() =>
            {
                IsStartTrans = false;
                UIModel = new UILogedMenuModel();
            });

            PercentUIModel = new UIPercentModel { Percent = "0" };


            TTCommand = new RelayCommand(() =>
            {

            });
        }
        private RotateDirection RandomDirection()
        {
            Random rd = new Random();
            RotateDirection filpType = RotateDirection.Up;
            // rd.Next(0, 4) yields 0 to 3, and Enum.Parse reads the digit as the underlying value;
            // for example 2 gives the RotateDirection member whose value is 2. A new Random is
            // created on each call.
            filpType = (RotateDirection)Enum.Parse(typeof(RotateDirection), rd.Next(0, 4).ToString());
            return filpType;
        }
        public override void LoadedAction()
        {
            base.LoadedAction();

            IsStartTrans = true;
            // Rebuilds the percent model from the static value, so a view reloaded mid-translation
            // shows the last reported percent, for example "40", instead of "0".
            PercentUIModel = new UIPercentModel { Percent = CurrentPercent };
        }

        public override void UnLoadedAction()
        {
            base.UnLoadedAction();
            IsStartTrans = false;
        }

        /// <summary>
        /// 开始翻译文档，完成后并跳转
        /// </summary>
        /// <param name="sourcePath">源文档</param>
        /// <param name="sourceLang">源文档的语言类型</param>
        /// <param name="targetLang">翻译为的目标文档的语言</param>
        /// <returns></returns>
        public async Task HandleTransAction(string sourcePath,string _targetPath, LanguageType sourceLang, LanguageType targetLang)
        {
            SourcePath = sourcePath;
            TargetPath = _targetPath;
            bool istransagagin = false;
            // Turns the translating status on for listeners; TransComplete and HandleTransFailed
            // turn it off again.
            MessageBase.NotifyObject("UpdateTranslateStatus", true);
           TranslateProgress = new Action<Drarinia.Core.ClientService.DataContract.TranslateProgress>(ClientManager_Progress);
            // Only the directory of the requested target is sent to the service; the path the
            // service returns is what later names the output.
            var dir = System.IO.Path.GetDirectoryName(_targetPath);
            Log.Info("ClientManager_Progress!->Start！");
            string targetPath = null;
            Log.Info("sourcePath->"+sourcePath+ "IsPreView->" + CacheService.Current.IsPreView.ToString());
            // The lambda receives any exception from the request. Each branch sets istransagagin,
            // except the one that rethrows, so the code after the await skips TransComplete with a
            // missing path.
            targetPath = await this.ExecuteRequestHandleAsync(ClientManager.TranslateFileAsync(Guid.NewGuid(), true, sourcePath, dir, CacheService.Current.TranslateSelectFileType, sourceLang, targetLang, IsDoubleLang, this.IsBeforePagrah, null, CacheService.Current.IsDebug, CacheService.Current.IsPreView, TranslateProgress), e =>
             {
                 if (e is FaultException<SourceLanguageIsWrongException> exception)
                 {
                     istransagagin = true;
                     Log.Info("exception.Detail.DetectedLanguageType.ToString()->"+exception.Detail.DetectedLanguageType.ToString());
                     bool isok = false;
                     // Matches the detected language by comparing its enum name with each flag's
                     // LangCode; when none matches, the raw enum name stays as the displayed name.
                     var DetectedLang = CacheService.Current.AllFlags.Where<FlagInfoVModel>(t => t.LangCode == exception.Detail.DetectedLanguageType.ToString()).FirstOrDefault();
                     Log.Info("DetectedLang.LangCode->" + DetectedLang?.LangCode);
                     var detectedName = exception.Detail.DetectedLanguageType.ToString();
                     if (DetectedLang != null)
                     {
                         // Reads a localized flag name by reflection, for example LangCode "fr"
                         // looks up the LangUnit property StringFlags_FR on LanguageManager.Lang,
                         // and stores it on the cached flag entry.
                         DetectedLang.Name = typeof(LangUnit).GetProperties().Where(T => T.Name == $"StringFlags_{DetectedLang.LangCode.ToUpper()}").FirstOrDefault().GetValue(LanguageManager.Lang).ToString();
                         detectedName = DetectedLang.Name;
                     }
                     // The prompt shows the detected language between two localized messages. The
                     // first callback retries, and the second calls HandleTransFailed only if the
                     // first has not already set isok.
                     MessageBase.Confirm($"{LanguageManager.Lang.StringMsg_CheckTranslateLangResult}{detectedName}\r\n{LanguageManager.Lang.StringMsg_CheckTranslateLangNot}", async () =>
                      {
                          isok = true;
                          // Retries with the same source and target languages and the same
                          // progress callback; completion happens here because the outer path
                          // skipped it.
                          var aTargetPath = await TransAgain(sourcePath, sourceLang, targetLang, TranslateProgress, dir, targetPath);
                          targetPath = aTargetPath;
                          if (targetPath != null)
                          {
                              TransComplete(targetPath);

                          }
                      }, () =>
                      {
                          if (!isok)
                          {
                              this.HandleTransFailed();
            
                          }
                      }, true);


                 }
                 else
                 if (e is TimeoutException timeoutException)
                 {
                     // A timeout ends the attempt: the view returns to the menu, the error is
                     // logged and the user sees the localized timeout message.
                     Log.Info(DateTime.Now.ToString("HH:mm:ss fff ->") + e.Message);
                     istransagagin = true;
                     this.HandleTransFailed();
                     Log.Error(e.Message, e);
                     MessageBase.Info(LanguageManager.Lang.StringError_TranslateTimeOut);
                 }
                 else
                 {
                     this.HandleTransFailed();
                     // Any other exception first resets the view through HandleTransFailed and is
                     // then thrown again to the caller.
                     throw e;
                 }
             });


            if (!istransagagin)
            {
                TransComplete(targetPath);

            }
        }
        private void TransComplete(string targetPath)
        {
            var targetFileName = targetPath;
            // Path.GetExtension keeps the dot and is lower-cased before lookup, so "Report.PDF"
            // gives ".pdf" and TransFileType.Pdf.
            var OutputFileType = GetFileType(System.IO.Path.GetExtension(targetFileName).ToLower());
            // Broadcasts the finished state: status off, output type, percent, file name, then
            // refresh requests for the word count and file library and a request to show the menu
            // UI.
            MessageBase.NotifyObject("UpdateTranslateStatus", false);
            MessageBase.NotifyObject("UpdateTranslateFileType", OutputFileType);
            MessageBase.NotifyObject("UpdateTranslatePercent", OutputFileType.ToString());
            MessageBase.NotifyObject("UpdateTranslateFileName", targetFileName);
            MessageBase.Notify("UpdateLeftWordsCount", "");
            MessageBase.Notify("UpdateFileLibs", "");
            MessageBase.Notify("ToMenuUI", "");
            // IsCorner is set by the "UpdateIsCorner" message; while it is true this view does not
            // switch itself to the menu.
            if (!IsCorner)
            {
               ToMenuFileCommand.Execute(OutputFileType);

            }
            MessageBase.Notify("PlaySound", "");
            CurrentPercent = "0";
        }
        private async Task<string> TransAgain(string sourcePath, LanguageType sourceLang, LanguageType targetLang, Action<TranslateProgress> TranslateProgress, string dir, string targetPath)
        {
            bool istransok = true;
            // The same call as in HandleTransAction except the second argument is false; the
            // incoming targetPath is overwritten by the result.
            targetPath = await this.ExecuteRequestHandleAsync(ClientManager.TranslateFileAsync(Guid.NewGuid(), false, sourcePath, dir, CacheService.Current.TranslateSelectFileType, sourceLang, targetLang, IsDoubleLang, this.IsBeforePagrah, null, CacheService.Current.IsDebug, CacheService.Current.IsPreView, TranslateProgress), e =>
            {
                istransok = false;
                if (e is TimeoutException timeoutException)
                {
                    this.HandleTransFailed();
                    Log.Error(e.Message, e);
                    MessageBase.Info(LanguageManager.Lang.StringError_TranslateTimeOut);
                }
                else
                {
                    this.HandleTransFailed();
                    throw e;
                }
            }
            );
            // Returns null after any handled failure, which makes the caller skip TransComplete.
            return istransok ? targetPath : null;
        }
        /// <summary>
        /// 翻译失败处理
        /// 会跳转回主页
        /// </summary>
        private void HandleTransFailed()
        {
            // The next HandleTransAction assigns a fresh callback. ToMenuCommand then clears
            // IsStartTrans and shows the plain menu.
            TranslateProgress = null;
            this.ToMenuCommand.Execute(null);
            MessageBase.NotifyObject("UpdateTranslateStatus", false);
        }
        /// <summary>
        /// 翻译进度callback
        /// </summary>
        /// <param name="e"></param>
        private void ClientManager_Progress(TranslateProgress e)
        {
            
                // Each progress report picks a new random rotation and sets IsMin, so the view
                // changes on every update.
                RotateDirection = RandomDirection();
                IsMin = true;
                var percentino = string.Format("{0}", (int.Parse((this.PercentUIModel as UIPercentModel).Percent) + 10));
                // TotalPercent is read from the report as
                // Lib.Base.Progress<TranslateProgressStep>; a value of 40 becomes Percent "40", is
                // kept in CurrentPercent and is broadcast as "40".
                PercentUIModel = new UIPercentModel { Percent = (e as Lib.Base.Progress<TranslateProgressStep>).TotalPercent.ToString() };
                CurrentPercent = (e as Lib.Base.Progress<TranslateProgressStep>).TotalPercent.ToString();
                MessageBase.NotifyObject("UpdateTranslatePercent", (e as Lib.Base.Progress<TranslateProgressStep>).TotalPercent.ToString());
                Log.Info("ClientManager_Progress!->" + (this.PercentUIModel as UIPercentModel).Percent.ToString());
            

        }
        private bool IsCorner { get; set; }
        public override void InitAggs()
        {
            base.InitAggs();
            MessageReceiver.MessageReceive(this, "UpdateIsCorner", (Arg) =>
            {
                // The argument's string form must be "True" or "False", in any case, for
                // bool.Parse to accept it.
                IsCorner = bool.Parse(Arg.ToString());
            });
            MessageReceiver.MessageReceive(this, "RestartToStopTranslate", (Arg) =>
            {
                // A stop request reuses the failure path: the callback is dropped, the menu shown
                // and the status turned off.
                this.HandleTransFailed();
            });
        }

        private string SourcePath;
        private string TargetPath;
        /// <summary>
        /// Maps a lower-cased extension to a file type, for example ".docx" to Word and ".odt" to
        /// Odt. Any extension not listed gives null.
        /// </summary>
        private TransFileType? GetFileType(string fileType)
        {

            TransFileType? fileTypeChecked = null;
            // Expects an extension that is already lower-cased and includes the leading dot;
            // ".DOCX" or "docx" fall to the default case.
            switch (fileType)
            {
                case ".doc":
                    fileTypeChecked = TransFileType.Word;
                    break;
                case ".docx":
                    fileTypeChecked = TransFileType.Word;
                    break;
                case ".ppt":
                    fileTypeChecked = TransFileType.Ppt;
                    break;
                case ".pptx":
                    fileTypeChecked = TransFileType.Ppt;
                    break;
                case ".xls":
                    fileTypeChecked = TransFileType.Excel;
                    break;
                case ".xlsx":
                    fileTypeChecked = TransFileType.Excel;
                    break;
                case ".pdf":
                    fileTypeChecked = TransFileType.Pdf;
                    break;
                case ".odt":
                    fileTypeChecked = TransFileType.Odt;
                    break;
                case ".txt":
                    fileTypeChecked = TransFileType.Txt;
                    break;
                default:
                    break;
            }
            return fileTypeChecked;
        }
    }
}
