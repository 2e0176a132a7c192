using System;
using BraviDor.Data.BusinessObjects.Actions;

namespace BraviDor.Data.BusinessObjects.Client
{
    /// <summary>
    /// Entry point through which business objects are fetched and requests are sent.
    /// </summary>
    public static class DataPortal
    {
        /// <summary>
        /// Builds a T through its own (private) constructor and lets it fetch the object the
        /// criteria name; the fetched object is marked as not new.
        /// </summary>
        public static T Fetch<T>(Criteria criteria)
        {
            var result = ((IFetchable)Activator.CreateInstance(typeof(T), true)).Fetch(criteria);
            result?.MarkOld();
            return (T)result;
        }

        public static TResponse SendRequest<TRequest, TResponse>(TRequest request)
            where TRequest : DataPortalRequestAction<TResponse>
        {
            request.Execute();
            return request.GetResponse();
        }
    }
}
