/*
 * Performs HTTP GET requests, either blocking with an optional timeout through the static Get, or
 * asynchronously through an instance that passes the page to a stored callback. While a blocking
 * Get is in flight, its request sits in a shared static list, so CancelAll on another thread can
 * abort it. Get then returns null instead of the page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace DRAVEVIO.Robotics.Process.App
{
    public class RAHttpGet
    {
        private const string kUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
        /// <summary>
        /// Replaced on every GetAsync call, so a response that arrives after a second call goes to
        /// the newer callback.
        /// </summary>
        public System.Action<bool, string> CallBack { get; set; }
        public void GetAsync(string url, System.Action<bool, string> callBack)
        {
            CallBack = callBack;
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            // The request is passed as the async state so ReadCallback can recover it and finish
            // the response.
            request.BeginGetResponse(new AsyncCallback(ReadCallback), request);
        }

        private void ReadCallback(IAsyncResult asynchronousResult)
        {
            bool success = false;
            string result = null;

            HttpWebRequest req = (HttpWebRequest)asynchronousResult.AsyncState;
            // The shared list is changed from a callback thread without a lock, so this can race
            // with Get and CancelAll.
            _requests.Remove(req);

            try
            {
                // EndGetResponse throws on network failures and error statuses, which leaves
                // success false and result null for the callback.
                HttpWebResponse resp = (HttpWebResponse)req.EndGetResponse(asynchronousResult);
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    result = reader.ReadToEnd();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                RALogger.Error(ex.Message);
            }

            // The callback runs on a thread-pool thread, not on the UI thread.
            if (CallBack != null) CallBack(success, result);
        }

        /// <summary>
        /// timeout is in milliseconds; the out flag lets callers tell a timeout apart from other
        /// failures, which also return null.
        /// </summary>
        public static string Get(string url, int? timeout, out bool isTimeout)
        {
            string result = null;
            isTimeout = false;
            HttpWebRequest req = null;

            try
            {
                RALogger.Debug("HTTP GET: {0}", url);
                req = WebRequest.Create(url) as HttpWebRequest;
                // Uses the system proxy with the current user's Windows credentials.
                req.Proxy = WebRequest.GetSystemWebProxy();
                req.Proxy.Credentials = CredentialCache.DefaultCredentials;
                req.Method = "GET";
                req.UserAgent = kUserAgent;
                // Requests are registered so CancelAll can abort them; each is removed again once
                // it finishes.
                lock (_requests) _requests.Add(req);
                // A null timeout keeps the HttpWebRequest default of 100 seconds.
                if (timeout != null) req.Timeout = timeout.Value;
                HttpWebResponse resp = req.GetResponse() as HttpWebResponse;
                if (resp.StatusCode == HttpStatusCode.GatewayTimeout
                    || resp.StatusCode == HttpStatusCode.RequestTimeout)
                    isTimeout = true;
                using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                {
                    result = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                RALogger.Error(ex.ToString());
                // Error statuses arrive here as WebException: Status Timeout means the client
                // timer ran out, and a 408 or 504 server response is counted as a timeout too.
                WebException wex = ex as WebException;
                if (wex != null)
                {
                    HttpWebResponse errResp = wex.Response as HttpWebResponse;
                    if (wex.Status == WebExceptionStatus.Timeout
                        || (errResp != null && (errResp.StatusCode == HttpStatusCode.GatewayTimeout
                            || errResp.StatusCode == HttpStatusCode.RequestTimeout)))
                        isTimeout = true;
                }
            }
            finally
            {
                if (req != null) lock (_requests) _requests.Remove(req);
            }

            // Returns null on any error; isTimeout is set when the request or the server timed out.
            return result;
        }

        private static List<HttpWebRequest> _requests = new List<HttpWebRequest>();
        public static void CancelAll()
        {
            lock (_requests)
            {
                // Abort makes a blocked GetResponse in Get throw a WebException, so that call
                // returns null with isTimeout left false.
                foreach (HttpWebRequest req in _requests)
                {
                    req.Abort();
                }            
                // After Clear, the Remove in Get's finally finds nothing for an aborted request
                // and does nothing.
                _requests.Clear();
            }
        }
    }
}
