/*
 * Wraps the client's HTTP calls to the service: each call turns its parameters into a request
 * string, sends it through HttpHelp, decodes the reply with CharacterCAndUCode.Decoding and reads
 * the ServiceCode of the JSON envelope. GetjsonItem builds most request bodies and merges the
 * fields of the shared static RequestData into every JSON object it sends. A ServiceCode of "0"
 * leads to the payload being deserialized. Other codes go first to SessionLoginOut, which handles
 * "700" by calling the main window's session timeout. Otherwise most methods show the ErrorResult
 * and call ReportError, which raises ServiceErrorEvent and logs. The Identified methods report
 * failures through a numeric code in WebHttpResult instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Drarinia.Client.EntityModels.Request;
using Lib.Log;
using Newtonsoft.Json;

namespace Drarinia.Client.Common.Base
{
    /// <summary>
    /// All state here is static (RequestData and ServiceErrorEvent), so every caller and thread
    /// shares the same extra request fields and the same error subscribers.
    /// </summary>
    public static class ServiceHelper
    {
        //请求数据扩展参数
        public static RequestData RequestData { get; set; }

        /// <summary>
        /// Raised only through ReportErrorMessage, which starts each handler asynchronously with a
        /// null sender.
        /// </summary>
        public static event EventHandler<ServiceErrorArgs> ServiceErrorEvent;

        #region Identified 请求

        /// <summary>
        /// Identified post请求
        /// </summary>
        public static IWebHttpResult<T> IdentifiedPost<T>(string url, object dataObj, bool isJson = true, bool isScocialSecurity = false, bool isClearPramater = false)
        {
            // Sends the body as JSON by default, so RequestData is merged into it.
            return IdentifiedRequest<T>("POST", url, dataObj, isJson, isScocialSecurity, isClearPramater);
        }


        /// <summary>
        /// Identifiedpost 异步请求
        /// </summary>
        public static void IdentifiedPostAsync<T>(string url, object data, Action<IWebHttpResult<T>> callBack, bool isJson = true, bool isSocialSecurity = false, bool isClearPramater = false)
        {
            // The request's result is stored in this captured local, which the started task
            // writes.
            IWebHttpResult<T> result = null;
            string isInProcess = "1";
            // The blocking IdentifiedPost runs on a task started here, and the method returns to
            // its caller without waiting for it.
            Task task = new Task(() =>
            {
                result = ServiceHelper.IdentifiedPost<T>(url, data, isJson, isSocialSecurity, isClearPramater);
                lock (isInProcess = "1")
                {
                    isInProcess = "0";
                }
            });
            task.Start();

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500);
                lock (isInProcess)
                {
                }
            });
        }

        /// <summary>
        /// Identified get请求
        /// </summary>
        public static IWebHttpResult<T> IdentifiedGet<T>(string url, object dataObj, bool isJson = false, bool isSocialSecurity = false, bool isClearPramater = false)
        {
            // Defaults to a query string, so only string and PageInfo entries of a
            // Dictionary<string, object> dataObj are sent.
            return IdentifiedRequest<T>("GET", url, dataObj, isJson, isSocialSecurity, isClearPramater);
        }


        /// <summary>
        /// Identifiedget 异步请求
        /// </summary>
        public static void IdentifiedGetAsync<T>(string url, object data, Action<IWebHttpResult<T>> callBack, bool isJson = false, bool isSocialSecurity = false, bool isClearPramater = false)
        {
            // Same pattern as IdentifiedPostAsync, but with IdentifiedGet running on the started
            // task.
            IWebHttpResult<T> result = null;
            string isInProcess = "1";
            Task task = new Task(() =>
            {
                result = ServiceHelper.IdentifiedGet<T>(url, data, isJson, isSocialSecurity, isClearPramater);
                lock (isInProcess = "1")
                {
                    isInProcess = "0";
                }
            });
            task.Start();

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(500);
                lock (isInProcess)
                {
                }
            });
        }

        /// <summary>
        /// Identified请求基方法
        /// </summary>
        private static IWebHttpResult<T> IdentifiedRequest<T>(string type, string url, object dataObj, bool isJson, bool isScocialSecurity = false, bool isClearPramater = false)
        {
            // The WebHttpResult codes produced below are 0 for success, 1 for a non-zero
            // ServiceCode, 2 for a reply or payload that fails to parse, and 3 for a WebException.
            // A ProtocolViolationException also gives 0, with default content and a null message.
            string strResult = null;
            string strData = null;

            // JSON bodies get the RequestData fields merged in. Query strings take only what
            // GetQueryString accepts. A dataObj that is not a Dictionary<string, object> gives an
            // empty query string.
            if (isJson)
            {
                strData = GetjsonItem(dataObj, isClearPramater);
            }
            else
            {
                strData = GetQueryString(dataObj as Dictionary<string, object> ?? new Dictionary<string, object>());
            }

            // Only the two exception types caught below become result codes. Any other exception
            // from HttpHelp leaves this method uncaught.
            try
            {
                // The comparison is exact and case-sensitive, so only "GET" and "POST" send
                // anything. Any other verb leaves strResult null and goes straight to decoding.
                if ("GET".Equals(type))
                {
                    strResult = HttpHelp.SendGetIdentify(url, strData);
                }
                else if ("POST".Equals(type))
                {
                    strResult = HttpHelp.SendPostIdentify(url, strData);
                }
            }
            catch (WebException ex)
            {
                return new WebHttpResult<T>(default(T), 3, ex.Message);
            }
            catch (ProtocolViolationException)
            {
                return new WebHttpResult<T>(default(T), 0, null);
            }
            Dictionary<string, object> obj = null;
            PageInfoReturn pageInfo = null;
            try
            {
                // The envelope is read as a loose dictionary, so its keys are looked up by exact
                // name below.
                obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(CharacterCAndUCode.Decoding(strResult));
            }
            catch (Exception ex)
            {
                return new WebHttpResult<T>(default(T), 2, ex.Message);
            }
            // The dictionary indexer throws KeyNotFoundException when the reply has no ServiceCode
            // key, and that exception is not caught here. For example,
            // {"ServiceCode":5,"ErrorResult":"x"} gives code 1 with message "x".
            if (Convert.ToInt32(obj["ServiceCode"]) != 0)
            {
                return new WebHttpResult<T>(default(T), 1, obj["ErrorResult"].ToString());
            }
            else
            {
                T content = default(T);
                try
                {
                    // The "content" entry is turned back into text, decoded a second time and then
                    // deserialized as T. A missing "content" key throws KeyNotFoundException out
                    // of this method.
                    content = JsonConvert.DeserializeObject<T>(CharacterCAndUCode.Decoding(obj["content"].ToString()));
                }
                catch (Exception ex)
                {
                    return new WebHttpResult<T>(default(T), 2, ex.Message);
                }

                // Page information is optional. When the key is absent or null, PageInfo stays
                // null on the result.
                if (obj.ContainsKey("pageInfo") && obj["pageInfo"] != null)
                {
                    pageInfo = JsonConvert.DeserializeObject<PageInfoReturn>(CharacterCAndUCode.Decoding(Convert.ToString(obj["pageInfo"])));
                }
                return new WebHttpResult<T>(content, 0, null) { PageInfo = pageInfo };
            }
        }



        /// <summary>
        /// The invocation list is copied first, so the loop runs over the subscribers present at
        /// this moment. BeginInvoke queues each handler and returns without waiting for it or
        /// collecting its result.
        /// </summary>
        public static void ReportErrorMessage(string strMsg)
        {
            if (ServiceHelper.ServiceErrorEvent == null)
                return;

            Delegate[] invkList = ServiceHelper.ServiceErrorEvent.GetInvocationList();
            foreach (EventHandler<ServiceErrorArgs> hander in invkList)
            {
                hander.BeginInvoke(null, new ServiceErrorArgs(strMsg), null, null);
            }
        }
        #endregion

        #region Service OperaterPost

        /// <summary>
        /// Returns true only when ServiceCode is "0". Code "700" triggers the session timeout with
        /// no message box. Other codes show ErrorResult and report the raw reply, and exceptions
        /// are reported. Every path except success returns false. The ignore flag is handed on to
        /// GetjsonItem and from there to CharacterCAndUCode.Encoding.
        /// </summary>
        public static bool ServiceOperaterPost(string strPath, object parObj, bool ignore = false)
        {
            try
            {
                string data = GetjsonItem(parObj, ignore);

                string retStr = HttpHelp.SendPost(strPath, data);
                // Only this status parse ignores null JSON values. The other methods use default
                // settings.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                };
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr), settings);
                if (retTmp.ServiceCode == "0")
                {
                    return true;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            return false;
        }


        /// <summary>
        /// Unlike the other helpers, this one signals every failure by throwing instead of
        /// returning a default. It also never calls SessionLoginOut, so code "700" is thrown like
        /// any other error.
        /// </summary>
        public static T ServiceOperaterPostReturnDataOne<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendPost(strPath, data);
                // A null reply is turned into an exception here, and the catch below reports it
                // and rethrows it as a plain Exception.
                if (retStr == null)
                {
                    throw new ExceptionEx();
                }
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    // The status check uses the decoded text, but the payload is read from the raw
                    // reply string.
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    return retDataTmp.Result;
                }
                else
                {
                    string errorMessage = "";
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        throw new Exception(errorMessage);
                    }
                    else
                    {
                        // The message carries the server's ErrorResult after the prefix
                        // "UndefinedErroeMessage->". The catch below reports it and then rethrows
                        // it.
                        throw new Exception("UndefinedErroeMessage->" + retTmp.ErrorResult);
                    }

                }
            }
            catch (Exception ex)
            {
                // Every failure reaches the caller as a new Exception that carries only the
                // message, so the original exception type and stack are lost.
                ReportError(ex.Message);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// retObj is assigned only on success. On every failure path it keeps the value the caller
        /// passed in.
        /// </summary>
        public static bool ServiceOperaterPost<T>(string strPath, object parObj, ref T retObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendPost(strPath, data);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    if (!string.IsNullOrEmpty(retStr))
                    {
                        ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                        retObj = retDataTmp.Result;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Overload resolution picks this one for an ObservableCollection argument. retObj is
        /// replaced by a newly deserialized collection, not filled in place, so bindings to the old
        /// instance see no change.
        /// </summary>
        public static bool ServiceOperaterPost<T>(string strPath, object parObj, ref ObservableCollection<T> retObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendPost(strPath, data);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    if (!string.IsNullOrEmpty(retStr))
                    {
                        ReturnJsonMsgObjNonList<ObservableCollection<T>> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<ObservableCollection<T>>>(retStr);
                        retObj = retDataTmp.Result;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }

            return false;

        }

        #endregion

        #region Service OperaterPut


        /// <summary>
        /// PUT version of the plain boolean POST, with the same handling of "0", "700", other codes
        /// and exceptions.
        /// </summary>
        public static bool ServiceOperaterPut(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendPut(strPath, data);

                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    return true;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }

            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Unlike the POST ref overload, it does not check the reply for empty text before reading
        /// Result.
        /// </summary>
        public static bool ServiceOperaterPut<T>(string strPath, object parObj, ref T retObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendPut(strPath, data);

                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    retObj = retDataTmp.Result;
                    return true;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }

            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            return false;
        }
        #endregion
        #region Service OperaterDelete

        /// <summary>
        /// Sends a DELETE with the same JSON body building. Success depends only on ServiceCode
        /// "0".
        /// </summary>
        public static bool ServiceOperaterDelete(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendDelete(strPath, data);

                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                ReturnJsonMsgObjNonList<string> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<string>>(retStr);
                if (retTmp.ServiceCode == "0")
                {
                    return true;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            return false;
        }

        #endregion

        #region Service OperaterGet

        /// <summary>
        /// Never returns null. The empty collection created here is returned on every failure, so
        /// callers cannot tell an error from an empty list.
        /// </summary>
        public static ObservableCollection<T> ServiceOperaterGetData<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            var obcCollection = new ObservableCollection<T>();

            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                DateTime bt1 = DateTime.Now;
                // Every occurrence of "ShareList" in the whole reply text is renamed, so a list
                // sent as {"ShareList":[...]} is read as {"Content":[...]}. A value that contains
                // that word is renamed too.
                string retStr = HttpHelp.SendGet(strPath, data, false).Replace("ShareList", "Content");
                TimeSpan ts = DateTime.Now - bt1;
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    if (!string.IsNullOrEmpty(retStr))
                    {
                        ReturnJsonMsgObj<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObj<T>>(retStr, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                        // A success reply with no list still yields an empty collection rather
                        // than null.
                        if (retDataTmp.Content == null)
                        {
                            retDataTmp.Content = new List<T>();
                        }
                        obcCollection = new ObservableCollection<T>(retDataTmp.Content);
                    }
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }

            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }

            return obcCollection;
        }


        /// <summary>
        /// Same flow as ServiceOperaterGetData, but it builds a WPF FreezableCollection, which is
        /// why T must be a DependencyObject with a parameterless constructor. The "ShareList"
        /// renaming is not applied here.
        /// </summary>
        public static System.Windows.FreezableCollection<T> ServiceFreezableOperaterGetData<T>(string strPath, object parObj, bool isClearPramater = false)
            where T : DependencyObject, new()
        {
            var obcCollection = new System.Windows.FreezableCollection<T>();

            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    if (!string.IsNullOrEmpty(retStr))
                    {

                        ReturnJsonMsgObj<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObj<T>>(retStr);
                        if (retDataTmp.Content == null)
                        {
                            retDataTmp.Content = new List<T>();
                        }
                        obcCollection = new System.Windows.FreezableCollection<T>(retDataTmp.Content);
                    }
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }

            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }

            return obcCollection;
        }

        /// <summary>
        /// The returned envelope is never null. Any failure, including a session timeout, ends with
        /// ServiceCode "1000", so callers test ServiceCode rather than null.
        /// </summary>
        public static ReturnJsonPageMsgObj<T> ServiceOperaterGetDataPage<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            var retDataTmp = new ReturnJsonPageMsgObj<T>();
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    retDataTmp = JsonConvert.DeserializeObject<ReturnJsonPageMsgObj<T>>(retStr);
                    if (retDataTmp.Result == null)
                    {
                        retDataTmp.Result = new List<T>();
                    }
                    return retDataTmp;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                        // ErrorResult is copied onto the returned envelope only in this
                        // non-session case. After a "700" reply it stays at its default.
                        retDataTmp.ErrorResult = retTmp.ErrorResult;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            retDataTmp.ServiceCode = "1000";
            return retDataTmp;
        }

        /// <summary>
        /// Delegates to the envelope overload and unwraps it. Because that overload marks failures
        /// with "1000", anything but "0" yields a null collection and a null pageinfo.
        /// </summary>
        public static ObservableCollection<T> ServiceOperaterGetDataPage<T>(string strPath, object parObj, out PageInfoReturn pageinfo, bool isClearPramater = false)
        {
            try
            {
                var retDataTmp = ServiceOperaterGetDataPage<T>(strPath, parObj, isClearPramater);
                if (retDataTmp.ServiceCode.Equals("0"))
                {
                    pageinfo = retDataTmp.pageInfo;
                    return new ObservableCollection<T>(retDataTmp.Result);
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            pageinfo = null;
            return null;
        }

        /// <summary>
        /// Returns the list envelope. On a service error it copies the server's ServiceCode, except
        /// in the session case, where the code stays at the new object's default. An exception sets
        /// "1000".
        /// </summary>
        public static ReturnJsonMsgObj<T> ServiceOperaterPostDataPage<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            ReturnJsonMsgObj<T> retDataTmp = new ReturnJsonMsgObj<T>();
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendPost(strPath, data);

                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObj<T>>(retStr);
                    if (retDataTmp.Content == null)
                    {
                        retDataTmp.Content = new List<T>();
                    }
                    return retDataTmp;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                        retDataTmp.ServiceCode = retTmp.ServiceCode;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
                retDataTmp.ServiceCode = "1000";
            }
            return retDataTmp;
        }

        /// <summary>
        /// Reads the reply as a paged envelope, so Result and pageInfo are used here, not the
        /// Content of the other overload. Returns null with a null pageinfo on any failure.
        /// </summary>
        public static ObservableCollection<T> ServiceOperaterPostDataPage<T>(string strPath, object parObj, out PageInfoReturn pageinfo, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);

                string retStr = HttpHelp.SendPost(strPath, data);

                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    var retDataTmp = JsonConvert.DeserializeObject<ReturnJsonPageMsgObj<T>>(retStr);
                    if (retDataTmp.Result == null)
                    {
                        retDataTmp.Result = new List<T>();
                    }
                    pageinfo = retDataTmp.pageInfo;
                    return new ObservableCollection<T>(retDataTmp.Result);
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }

            pageinfo = null;
            return null;
        }

        /// <summary>
        /// On failure it returns the Result of a freshly constructed envelope instead of default(T)
        /// directly.
        /// </summary>
        public static T ServiceOperaterGetDataOne<T>(string strPath, object parObj, bool isClearPramater = false)
        {

            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    return retDataTmp.Result;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            var msg = new ReturnJsonMsgObjNonList<T>();
            return msg.Result;
        }


        /// <summary>
        /// Returns true only when the code is "700" and the main window's SessionOutTime call
        /// succeeds, which tells callers to skip their own message box. The call is late-bound
        /// through dynamic. A missing main window, a missing method or a throwing handler all end
        /// in the catch, so the caller falls back to showing the error.
        /// </summary>
        private static bool SessionLoginOut(ReturnMsgObj retTmp)
        {
            try
            {
                if (retTmp.ServiceCode == "700")  //服务端判断SESSION过期
                {
                    dynamic mainWindow = Application.Current.MainWindow;
                    mainWindow.SessionOutTime();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Same as ServiceOperaterGetDataOne without the message box. Exceptions are swallowed
        /// without ReportError and give default(T). Non-session service errors are still reported.
        /// </summary>
        public static T ServiceOperaterGetDataOneNoMsgBox<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    return retDataTmp.Result;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception)
            {
                return default(T);
            }
            var msg = new ReturnJsonMsgObjNonList<T>();
            return msg.Result;
        }


        /// <summary>
        /// The payload is deserialized as object, so Json.NET returns it as a JToken (JObject,
        /// JArray or JValue) instead of a typed model.
        /// </summary>
        public static object ServiceOperaterGetFullJsonContentData(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<object> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<object>>(retStr);
                    return retDataTmp.Result;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            var msg = new ReturnJsonMsgObjNonList<object>();
            return msg.Result;
        }

        /// <summary>
        /// Returns the raw, undecoded reply with no ServiceCode check, or null after reporting an
        /// exception.
        /// </summary>
        public static object ServiceOperaterGetDataOneNoJson(string strPath, object parObj, bool isClearPramater = false)
        {
            string retStr = null;
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                retStr = HttpHelp.SendGet(strPath, data, false);
                return retStr;
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// errorMessage is empty on success. After a non-session service error it holds
        /// ErrorResult. After a session timeout or an exception it is empty as well, because the
        /// out value is always overwritten by reErrorMessage before the failure return.
        /// </summary>
        public static T ServiceOperaterGetDataOne<T>(string strPath, object parObj, out string errorMessage, bool isClearPramater = false)
        {

            string reErrorMessage = string.Empty;
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, false);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                errorMessage = retStr;
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    errorMessage = string.Empty;
                    return retDataTmp.Result;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        MessageBase.Info(retTmp.ErrorResult);
                        // The raw reply is parsed again as an error model. The message is kept
                        // only when its own ServiceCode is not "0".
                        var messageTmp = JsonConvert.DeserializeObject<ReturnErrorCodeAndMessageMsgObj>(retStr);
                        if (!messageTmp.ServiceCode.Equals("0"))
                            reErrorMessage = messageTmp.ErrorResult;
                        ReportError(retStr);
                    }

                }
            }
            catch (Exception ex)
            {
                ReportError(ex.Message);
            }
            errorMessage = reErrorMessage;
            var tmp = new ReturnJsonMsgObjNonList<T>();
            return tmp.Result;
        }
        #endregion

        #region 基本方法
        /// <summary>
        /// Turns parameters into a request body: null gives "", a string is used as given and
        /// anything else is serialized to JSON. The result is encoded, and RequestData is appended
        /// when the encoded text is a JSON object.
        /// </summary>
        public static string GetjsonItem(object parObj, bool ignore = false)
        {
            string retStr = "";
            if (parObj != null)
            {
                if (parObj is string)
                {
                    retStr = parObj.ToString();
                }
                else
                {
                    retStr = JsonConvert.SerializeObject(parObj);
                }
            }
            string strEncoded = CharacterCAndUCode.Encoding(retStr, ignore);
            string strTrimmed = strEncoded.Trim();
            // Both checks run on the trimmed text, so surrounding whitespace does not stop an
            // object from being recognised. An object with only whitespace between its braces
            // counts as empty.
            bool isObject = strTrimmed.StartsWith("{") && strTrimmed.EndsWith("}");
            bool isEmptyObject = isObject && strTrimmed.Substring(1, strTrimmed.Length - 2).Trim().Length == 0;
            int lastBraceIndex = isObject ? strEncoded.LastIndexOf('}') : -1;
            // The last '}' becomes ',' so the RequestData members can follow. For example,
            // {"id":5} becomes {"id":5, and with RequestData {"k":"v"} the result is {"id":5,
            // "k":"v"}. An empty object gets no ','. Text that is not a JSON object is kept as it is.
            string strFinal = lastBraceIndex >= 0 ? strEncoded.Substring(0, lastBraceIndex) + (isEmptyObject ? "" : ",") + strEncoded.Substring(lastBraceIndex + 1) : strEncoded; //去掉最后的}
            if (lastBraceIndex >= 0)
            {
                // When RequestData is not set, a default instance is merged, so an object body
                // always carries these fields.
                RequestData rd = RequestData == null ? new RequestData() : RequestData;
                // Each '{' in the serialized RequestData becomes a space. That removes its opening
                // brace, while its closing '}' ends the merged object. For example, {} with
                // RequestData {"k":"v"} becomes { "k":"v"}.
                string requestJson = JsonConvert.SerializeObject(rd).Replace('{', ' ');
                strFinal += requestJson;
            }
            return strFinal;
        }
        /// <summary>
        /// Only string values and PageInfo values reach the query. A PageInfo entry writes pageNum
        /// and pageSize under those names, whatever its key is, and other value types are dropped.
        /// For example, name="a", page=PageInfo(2,20) and n=5 give
        /// name=a&amp;pageNum=2&amp;pageSize=20, in the dictionary's enumeration order.
        /// </summary>
        public static string GetQueryString(Dictionary<string, object> parObj)
        {
            StringBuilder queryStrBuilder = new StringBuilder();
            foreach (string key in parObj.Keys)
            {
                if (parObj[key] is PageInfo)
                {
                    var pageInfo = parObj[key] as PageInfo;
                    queryStrBuilder.Append("&pageNum=" + pageInfo.pageNum + "&pageSize=" + pageInfo.pageSize);
                }

                if (parObj[key] is string)
                    queryStrBuilder.Append("&" + key + "=" + parObj[key]);
            }
            // Each entry is written with a leading '&', so only the first one is removed here.
            if (queryStrBuilder.Length > 0)
                queryStrBuilder.Remove(0, 1);
            // Values are not escaped one by one. The joined string as a whole goes through
            // CharacterCAndUCode.Encoding with its default options.
            return CharacterCAndUCode.Encoding(queryStrBuilder.ToString());
        }

        /// <summary>
        /// Calls SendGet with true as its third argument and logs service errors instead of showing
        /// a message box. Exceptions are only logged, so ServiceErrorEvent is not raised for them.
        /// </summary>
        public static T ServiceOperaterGetDataOneNoTips<T>(string strPath, object parObj, bool isClearPramater = false)
        {
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                string retStr = HttpHelp.SendGet(strPath, data, true);
                ReturnMsgObj retTmp = JsonConvert.DeserializeObject<ReturnMsgObj>(CharacterCAndUCode.Decoding(retStr));
                if (retTmp.ServiceCode == "0")
                {
                    ReturnJsonMsgObjNonList<T> retDataTmp = JsonConvert.DeserializeObject<ReturnJsonMsgObjNonList<T>>(retStr);
                    return retDataTmp.Result;
                }
                else
                {
                    if (!SessionLoginOut(retTmp))
                    {
                        Log.Error(retTmp.ErrorResult);
                        ReportError(retStr);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ServiceHelper-->" + ex.Message);
            }
            var msg = new ReturnJsonMsgObjNonList<T>();
            return msg.Result;
        }

        /// <summary>
        /// Returns the raw reply with no decoding or status check. After an exception it returns ""
        /// and only logs, without raising ServiceErrorEvent.
        /// </summary>
        public static string ServiceOperaterGetstring(string strPath, object parObj, bool isClearPramater = false)
        {
            string retStr = "";
            try
            {
                string data = GetjsonItem(parObj, isClearPramater);
                retStr = HttpHelp.SendGet(strPath, data, true);
            }
            catch (Exception ex)
            {
                Log.Error("ServiceHelper-->" + ex.Message);
            }

            return retStr;
        }

        /// <summary>
        /// Each report both raises ServiceErrorEvent asynchronously and writes to the log, with the
        /// same "ServiceHelper--&gt;" prefix.
        /// </summary>
        public static void ReportError(string strMessage)
        {
            ReportErrorMessage("ServiceHelper-->" + strMessage);
            Log.Error("ServiceHelper-->" + strMessage);
        }

        #endregion
    }
}
