/*
 * Access options bound to one context given at construction. GetContext returns that same context
 * every time, while GenerateTransaction returns a no-op transaction, so changes are not wrapped in
 * a database transaction.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace SynchDb;

public class OneContextNoTransactionDbAccessOptions:IDbAccessOptions {
    private readonly SynchEntitiesDbContext _context;

    public OneContextNoTransactionDbAccessOptions(SynchEntitiesDbContext context) {
        _context = context;
    }
    public Task<IDbContextTransaction> GenerateTransaction(CancellationToken cancellationToken) {
        return Task.FromResult<IDbContextTransaction>((new DoNothingTransaction()));
    }

    public object GetContext(){
        return _context;
    }
}
