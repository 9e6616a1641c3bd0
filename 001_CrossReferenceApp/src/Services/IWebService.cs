/*
 * Asynchronous HTTP contract: Post and Get return ResponseBase subtypes, while GetString returns a
 * plain string. Each call takes a resource, a base URL defaulting to empty, and a timeout
 * defaulting to Constants.REQUEST_TIMEOUT.
 */
using System.Threading.Tasks;
using CrossReferenceApp.Models;
using ModernHttpClient;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace CrossReferenceApp.Services
{
    public interface IWebService
    {
        Task<Tout> Post<Tout>(string resource, object postObject = null, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where Tout : ResponseBase;
        Task<TResponce> Get<TResponce>(string resource, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT) where TResponce : ResponseBase;
        Task<string> GetString(string resource, string baseUrl = "", int timeOut = Constants.REQUEST_TIMEOUT);
    }
}
