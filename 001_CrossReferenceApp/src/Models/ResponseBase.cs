using System.Collections.Generic;

namespace CrossReferenceApp.Models
{
    public interface IResponse
    {
    }

    /// <summary>
    /// Result is the server's status word; the web service sets Success when it is "success" and
    /// fills Message with the server's text or its own error.
    /// </summary>
    public class ResponseBase : IResponse
    {
        public string Result { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class ListResponse<T> : ResponseBase
    {
        public List<T> Items { get; set; }
    }

    /// <summary>
    /// One entry of the "links" feed: [0] cross reference, [1] distributors, [2] catalog, [3]
    /// redeem points.
    /// </summary>
    public class DataRevisionResponse
    {
        public int Revision { get; set; }
    }
}
