using System;
using System.Collections.Generic;

namespace Drarinia.Client.Common.Base
{
    /// <summary>
    /// The outcome of a request: the content, and a code (0 ok, 1 service error, 2 unreadable
    /// reply, 3 transport error) with its message.
    /// </summary>
    public interface IWebHttpResult<T>
    {
        T Content { get; }
        int Code { get; }
        string Message { get; }
    }

    public class WebHttpResult<T> : IWebHttpResult<T>
    {
        public WebHttpResult(T content, int code, string message)
        {
            Content = content;
            Code = code;
            Message = message;
        }

        public T Content { get; }
        public int Code { get; }
        public string Message { get; }
        public PageInfoReturn PageInfo { get; set; }
    }

    public class ServiceErrorArgs : EventArgs
    {
        public ServiceErrorArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    /// <summary>
    /// The service sent no reply.
    /// </summary>
    public class ExceptionEx : Exception
    {
    }

    /// <summary>
    /// The page asked for.
    /// </summary>
    public class PageInfo
    {
        public int pageNum { get; set; }
        public int pageSize { get; set; }
    }

    /// <summary>
    /// The paging of a reply.
    /// </summary>
    public class PageInfoReturn
    {
    }

    /// <summary>
    /// The envelope of a reply: ServiceCode "0" is success, "700" an expired session.
    /// </summary>
    public class ReturnMsgObj
    {
        public string ServiceCode { get; set; }
        public string ErrorResult { get; set; }
    }

    public class ReturnErrorCodeAndMessageMsgObj
    {
        public string ServiceCode { get; set; }
        public string ErrorResult { get; set; }
    }

    public class ReturnJsonMsgObjNonList<T>
    {
        public T Result { get; set; }
    }

    public class ReturnJsonMsgObj<T>
    {
        public string ServiceCode { get; set; }
        public List<T> Content { get; set; }
    }

    public class ReturnJsonPageMsgObj<T>
    {
        public string ServiceCode { get; set; }
        public string ErrorResult { get; set; }
        public List<T> Result { get; set; }
        public PageInfoReturn pageInfo { get; set; }
    }
}
