using RestSharp;

namespace Dalnerix.SSO.Client.Communication
{
    /// <summary>
    /// Controls the flow of rest operations and guards the WebProxy.
    /// </summary>
    internal interface IRestExecutor
    {
        /// <summary>
        /// Execute and generic method that will have the data deserialized to typeof(T)
        /// The Data property will have the Json already deserialized...
        /// Depending on the return type the Data property may be null, not null, or empty...
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        T Execute<T>(IRestRequest request) where T : new();

        /// <summary>
        /// Execute and post with only the IRestResponse to deserialize
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        IRestResponse Execute(IRestRequest request);
    }
}
