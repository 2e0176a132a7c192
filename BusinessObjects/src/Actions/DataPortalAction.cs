using System;
using System.Threading;
using System.Threading.Tasks;
using BraviDor.Data.Threading;

namespace BraviDor.Data.BusinessObjects.Actions
{
    /// <summary>
    /// An operation run through the data portal.
    /// </summary>
    public abstract class DataPortalAction
    {
        public abstract void Execute();

        /// <summary>
        /// Runs Execute on the thread pool; actions that can report progress override this.
        /// </summary>
        public virtual Task ExecuteAsync(IProgress<ProgressInfo> progress, CancellationToken cancellationToken)
        {
            return Task.Run(Execute, cancellationToken);
        }
    }

    /// <summary>
    /// An action that answers with a response once executed.
    /// </summary>
    public abstract class DataPortalRequestAction<TResponse> : DataPortalAction
    {
        public TResponse Response { get; protected set; }

        public virtual TResponse GetResponse()
        {
            return Response;
        }
    }
}
