/*
 * Signs in once during construction by posting the account and password, then sends app requests
 * relative to the api/App/ prefix on the same HttpClient. Construction blocks on the sign-in and
 * throws if it fails, so an instance exists only after a successful sign-in status. Dispose sends
 * a sign-out limited to one second, then disposes the HttpClient, and does this only once.
 */
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;

public class WebAppClient : IAppService, IDisposable
{
    private readonly HttpClient httpClient;
    private readonly string prefix = "api/App/";

    public WebAppClient(string baseAddress, string account, string pwd)
    {
        httpClient = Create(baseAddress, account, pwd);
    }

    #region private functions

    private static HttpClient Create(string baseAddress, string account, string pwd)
    {
        HttpClient httpClient = null;
        httpClient = HttpClientFactory.Create(new HttpClientHandler());
        httpClient.BaseAddress = new Uri(baseAddress);
        try
        {
            //模拟登陆验证
            var task = httpClient.PostAsJsonAsync("api/App/SignInAsync", new LoginViewModel()
            {
                Account = account,
                Password = pwd
            });
            // Blocking on the task wraps any failure inside it in an AggregateException, which is
            // rethrown below as an InvalidOperationException carrying the inner message.
            var loginResponse = task.Result;
            // A non-success status raises HttpRequestException, which becomes an
            // AuthenticationException.
            loginResponse.EnsureSuccessStatusCode();
        }
        catch (AggregateException ex)
        {
            throw new InvalidOperationException(ex.InnerException.Message);
        }
        catch (HttpRequestException ex)
        {
            throw new System.Security.Authentication.AuthenticationException(ex.Message);
        }
        catch (Exception ex)
        {
            throw ex;
        }

        return httpClient;
    }

    private string CreatUrl(string apiNam)
    {
        // For example, CreateChatUrlAsync becomes api/App/CreateChatUrlAsync.
        return prefix + apiNam;
    }

    #endregion private functions

    /// <summary>
    /// 创建聊天室URL
    /// </summary>
    /// <returns></returns>
    public async Task<string> CreateChatUrlAsync()
    {
        string apiNam = "CreateChatUrlAsync";
        HttpResponseMessage response = await httpClient.GetAsync(CreatUrl(apiNam));
        response.EnsureSuccessStatusCode();

        // The response body must deserialize to a string.
        return await response.Content.ReadAsAsync<string>();
    }

    private void SignOut()
    {
        try
        {
            using (var cts = new System.Threading.CancellationTokenSource())
            {
                // The token bounds both the request and the wait; timeouts and any other errors
                // are ignored so disposal still proceeds.
                cts.CancelAfter(1000);
                var task = httpClient.GetAsync("api/App/SignOutAsync", cts.Token);
                task.Wait(cts.Token);
            }
        }
        catch
        {
        }
    }

    #region IDisposable

    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                SignOut();
                httpClient.Dispose();
            }
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }

    #endregion IDisposable
}
