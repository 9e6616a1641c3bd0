/*
 * Android implementation of the shared web-service contract: it sends JSON GET and POST requests
 * on a worker thread and turns each body into a response object derived from ResponseBase. Post
 * and Get hand off to PostMono and GetMono, which call PostInternal or GetInternal and then Send.
 * They reject HTML pages through CheckServer and deserialize with the shared dateConverter.
 * Transport and parse errors are caught and reported as a user-facing Message on a fresh instance
 * rather than as a faulted task. GetString skips deserialization and returns the raw body.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CrossReferenceApp.Models;
using CrossReferenceApp.Services;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Exception = System.Exception;

[assembly: Xamarin.Forms.Dependency(typeof(CrossReferenceApp.Droid.Services.AppWebService))]
namespace CrossReferenceApp.Droid.Services
{
    public partial class AppWebService : IWebService
    {
        /// <summary>
        /// Shared by every deserialization here. Dates are read with en-US culture in the pattern
        /// yyyy-MM-dd H:mm:ss, a 24-hour clock where H allows a one-digit hour.
        /// </summary>
        private IsoDateTimeConverter dateConverter = new IsoDateTimeConverter { Culture = new CultureInfo("en-US"), DateTimeFormat = "yyyy-MM-dd H:mm:ss", DateTimeStyles = DateTimeStyles.RoundtripKind };

        /// <summary>
        /// Callers read Success and Message on the result. Transport and parse errors inside
        /// PostMono are caught and turned into a Message instead of an exception.
        /// </summary>
        public Task<Tout> Post<Tout>(string resource, object postObject = null, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where Tout : ResponseBase
        {
            return PostMono<Tout>(resource, postObject, baseUrl, timeOut);
        }

        public Task<TResponce> Get<TResponce>(string resource, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where TResponce : ResponseBase
        {
            return GetMono<TResponce>(resource, baseUrl, timeOut);
        }

        /// <summary>
        /// Fetches the raw body on a worker thread. A failure comes back as the exception's message
        /// text, so the caller gets a string either way and cannot tell an error from a body by
        /// type.
        /// </summary>
        public async Task<string> GetString(string resource, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT)
        {
            try
            {
                var result = await Task.Run(() =>
                {
                    return GetInternal(resource, baseUrl, timeOut);
                });
                return result;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private Task<Tout> PostMono<Tout>(string resource, object postObject, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where Tout : ResponseBase
        {
            return Task.Run(() =>
            {
                // The fallback value: each failure path sets only its Message and returns this
                // instance, leaving Success as the type constructs it.
                var result = Activator.CreateInstance<Tout>();

                try
                {
                    var responseString = PostInternal(postObject, resource, baseUrl, timeOut);

                    // Send turns a null body into an empty string, so CheckServer gets a string
                    // here. An HTML page or an empty body both take the failure branch.
                    if (CheckServer(responseString) && !string.IsNullOrEmpty(responseString))
                    {
                        result = JsonConvert.DeserializeObject<Tout>(responseString, dateConverter);

                        // Success is set only when Result is exactly "success", compared
                        // case-sensitively. Any other value leaves Success unset while keeping the
                        // server's own Message.
                        if (result.Result == "success")
                            result.Success = true;
                    }
                    else
                    {
                        result.Message = "Failed to communicate with the server. Please check your internet connection and try again.";
                    }
                    return result;
                }
                catch (WebException)
                {
                    // Reached on network failures and, through Send, on timeouts. This catch must
                    // stay ahead of the general Exception catch to get this message.
                    result.Message = "Failed to communicate with the server. Please check your internet connection and try again.";
                    return result;
                }
                catch (Exception)
                {
                    // Any other error, such as malformed JSON, gets the generic apology text.
                    result.Message = "Oops something went wrong. We're working on getting this fixed as soon as we can. Please try again later. ";
                    return result;
                }
            });
        }

        private Task<TResponce> GetMono<TResponce>(string resource, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where TResponce : ResponseBase, IResponse
        {
            return Task.Run(() =>
            {
                var result = Activator.CreateInstance<TResponce>();

                try
                {
                    // The body is fetched synchronously because this delegate already runs on a
                    // pool thread.
                    var responseString = GetInternal(resource, baseUrl, timeOut);
                    // Keeps the text from the first '[' to the last ']', so nested arrays stay whole.
                    int startIndex = responseString.IndexOf('[');
                    int endIndex = responseString.LastIndexOf(']');
                    // Example: {"count":2,"data":[1,[2]]} becomes [1,[2]]. A body with no ']'
                    // after its first '[' is left untouched and parsed as an object below.
                    if (startIndex >= 0 && endIndex > startIndex)
                    {
                        responseString = responseString.Substring(startIndex, endIndex - startIndex + 1);
                    }
                    
                    // An HTML page is not parsed, so this message is what the caller gets.
                    if (!CheckServer(responseString))
                    {
                        result.Message = "Failed to communicate with the server. Please check your internet connection and try again.";
                    }
                    else if (!string.IsNullOrEmpty(responseString))
                    {
                        responseString = responseString.Trim();
                        if (responseString.StartsWith("[") && responseString.EndsWith("]"))
                        {
                            // Wraps a bare array as {"items":[...]} so it deserializes into the
                            // response type; brackets inside the array are left as they are.
                            responseString = "{\r\n\"items\":" + responseString + "}";

                            result = JsonConvert.DeserializeObject<TResponce>(responseString, dateConverter);
                            // A wrapped array is marked successful without a Result check, since
                            // the wrapper holds only items.
                            result.Success = true;
                        }
                        else
                        {
                            result = JsonConvert.DeserializeObject<TResponce>(responseString, dateConverter);

                            if (result.Result == "success")
                                result.Success = true;
                        }
                    }
                    else
                    {
                        result.Message = "Failed to communicate with the server. Please check your internet connection and try again.";
                    }

                    return result;
                }
                catch (WebException)
                {
                    result.Message = "Failed to communicate with the server. Please check your internet connection and try again.";
                    return result;
                }
                catch (Exception)
                {
                    result.Message = "Oops something went wrong. We're working on getting this fixed as soon as we can. Please try again later. ";
                    return result;
                }
            });
        }

        private string PostInternal(object postObject, string resource, string baseUrl, int timeOut)
        {
            // An empty baseUrl falls back to Constants.BaseApiUrl, and resource is appended
            // exactly as given.
            var url = (string.IsNullOrEmpty(baseUrl) ? Constants.BaseApiUrl : baseUrl) + resource;
            // A null postObject serializes to the JSON literal null, which is sent as the body.
            var content = new StringContent(JsonConvert.SerializeObject(postObject), Encoding.UTF8, "application/json");
            return Send(client => client.PostAsync(url, content), timeOut);
        }

        private string GetInternal(string resource, string baseUrl, int timeOut)
        {
            // The URL is baseUrl joined directly to resource with no fallback base, so an empty
            // baseUrl makes resource the whole URL.
            return Send(client => client.GetAsync(baseUrl + resource), timeOut);
        }

        /// <summary>
        /// Sends one request and waits for its body; timeOut is in seconds. The handler reports an
        /// unreachable server as a WebException, and a timeout is reported the same way.
        /// </summary>
        private string Send(Func<HttpClient, Task<HttpResponseMessage>> request, int timeOut)
        {
            // A new client and native handler are created and disposed for each call, so no
            // connection state carries between requests.
            using (var client = new HttpClient(new NativeMessageHandler()) { Timeout = TimeSpan.FromSeconds(timeOut) })
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                try
                {
                    // Blocks until the response arrives. The status code is not checked, so the
                    // body of an error response is returned like any other.
                    var response = request(client).GetAwaiter().GetResult();
                    return response.Content.ReadAsStringAsync().GetAwaiter().GetResult() ?? string.Empty;
                }
                catch (TaskCanceledException ex)
                {
                    // HttpClient reports its Timeout as a cancellation. Rethrowing it as a
                    // WebException with status Timeout sends it to the callers' connection-failure
                    // message.
                    throw new WebException(ex.Message, ex, WebExceptionStatus.Timeout, null);
                }
            }
        }

        /// <summary>
        /// A body is taken as API output unless it contains &lt;!DOCTYPE anywhere. The check is
        /// case-sensitive, so a lowercase &lt;!doctype passes.
        /// </summary>
        public bool CheckServer(string responsString)
        {
            if (responsString.Contains("<!DOCTYPE"))
                return false;

            return true;
        }
    }
}
