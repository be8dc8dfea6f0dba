/*
 * Web API exception handler that rethrows exceptions caught at the top level with their original
 * stack trace. They then escape Web API and reach ExceptionHandlingMiddleware, which turns them
 * into JSON error replies; Startup registers this handler in place of the default one.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.ExceptionHandling;

namespace ApiErp {
    public class ExceptionPassthroughHandler : ExceptionHandler {
        /// <summary>
        /// HandleCore throws synchronously, so the exception leaves this call itself rather than
        /// coming back as a faulted task.
        /// </summary>
        public override Task HandleAsync( ExceptionHandlerContext context, CancellationToken cancellationToken ) {
            HandleCore( context );
            return Task.FromResult( 0 );
        }

        public override void Handle( ExceptionHandlerContext context ) {
            HandleCore( context );
        }

        private void HandleCore( ExceptionHandlerContext context ) {
            if( !ShouldHandle( context ) )
                return;

            ExceptionDispatchInfo info = ExceptionDispatchInfo.Capture( context.Exception );

            info.Throw();
        }

        public override bool ShouldHandle( ExceptionHandlerContext context ) {
            return context.ExceptionContext.CatchBlock.IsTopLevel;
        }
    }
}
