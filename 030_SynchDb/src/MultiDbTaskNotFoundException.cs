/*
 * Exception carrying the Guid of the multi-database task that was sought.
 */
using System;

namespace SynchDb;

public class MultiDbTaskNotFoundException : Exception {
    public readonly Guid ApiId ;

    public MultiDbTaskNotFoundException(Guid apiId) {
        ApiId = apiId;
    }
}
