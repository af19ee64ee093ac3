/*
 * Calls the chat web API over HTTP. The constructor signs in synchronously with the given account
 * and password by posting to api/App/SignInAsync. It returns a client only if that request
 * succeeds, and every later call goes through that same HttpClient. CreateChatUrlAsync builds its
 * route from the prefix plus its own method name and reads a string from the response. Dispose
 * first sends a sign-out that waits at most one second, then disposes the client.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Security;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace ChatUrlClient
{
    public class WebAppClient : IAppService, IDisposable
    {
        private readonly HttpClient httpClient;
        /// <summary>
        /// Only CreatUrl uses this prefix; the sign-in and sign-out paths write it out in full.
        /// </summary>
        private readonly string prefix = "api/App/";

        public WebAppClient(string baseAddress,string account,string pwd)
        {        
            httpClient = Create(baseAddress,account,pwd);
        }

        #region Create Client
        /// <summary>
        /// 客户端链接服务端
        /// </summary>
        /// <param name="baseAddress">服务端提供的API访问地</param>
        private static HttpClient Create(string baseAddress,string account, string pwd)
        {
            HttpClient httpClient = null;
            // Accepts a server certificate only when validation reported no SSL policy errors.
            var handler = new HttpClientHandler()
            {
                ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; }
            };
            httpClient = HttpClientFactory.Create(handler, Array.Empty<DelegatingHandler>());
            httpClient.BaseAddress = new Uri(baseAddress);
            try
            {
                var loginModel = new LoginViewModel { Account = account, Password = pwd };
                // Blocking on Result means that failures while sending arrive wrapped in an
                // AggregateException.
                var response = httpClient.PostAsJsonAsync("api/App/SignInAsync", loginModel).Result;
                // A non-success status throws HttpRequestException directly here, which the second
                // catch turns into an AuthenticationException.
                response.EnsureSuccessStatusCode();

            }
            catch (AggregateException e)
            {
                throw new InvalidOperationException(e.InnerException.Message);
            }
            catch (HttpRequestException ex)
            {
                throw new AuthenticationException(ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return httpClient;
        }
        #endregion

        /// <summary>
        /// 生成請求URL
        /// </summary>
        /// <param name="apiNam">后端API函數名稱</param>
        /// <returns>請求Url</returns>
        private string CreatUrl(string apiNam)
        {
            // For example, "CreateChatUrlAsync" gives "api/App/CreateChatUrlAsync".
            return prefix + apiNam;
        }

        /// <summary>
        /// 生成聊天室URL
        /// </summary>
        public async Task<string> CreateChatUrlAsync()
        {
            var response = await httpClient.GetAsync(CreatUrl(nameof(CreateChatUrlAsync)));
            response.EnsureSuccessStatusCode();
            var post = await response.Content.ReadAsAsync<string>();
            return post;
        }

        /// <summary>
        /// 同步 ,App退出聊天室，通知對方已經退出
        /// </summary>
        private void SignOut()
        {
            try
            {
                using (var cts = new CancellationTokenSource())
                {
                    // The one-second limit covers both the request and the wait. If it expires, an
                    // exception is thrown and the catch below swallows it, so Dispose still
                    // finishes.
                    cts.CancelAfter(1000);
                    var other = httpClient.GetAsync("api/App/SignOutAsync", cts.Token);
                    other.Wait(cts.Token);
                }
            }
            catch
            {
                // 撤销或超时
            }
        }

        #region IDisposable

        private bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls to Dispose do nothing after the first one.
            if (!disposedValue)
            {
                if (disposing)
                {
                    #region App退出聊天室，通知App已經退出
                    // Must run before httpClient.Dispose, because it sends through that client.
                    SignOut();
                    #endregion
                    httpClient.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion


    }
}
