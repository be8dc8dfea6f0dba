/*
 * Access options bound to one context that begin real transactions on it. GenerateTransaction
 * starts a read-committed transaction through Entity Framework Core, and GetContext returns that
 * same context, so work done on it can join the transaction.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Unity;

namespace SynchDb;

public class OneContextOneTransactionDbAccessOptions:IDbAccessOptions {
    private readonly SynchEntitiesDbContext _context;

    public OneContextOneTransactionDbAccessOptions(SynchEntitiesDbContext context) {
        _context = context;
    }

    public async Task<IDbContextTransaction> GenerateTransaction(CancellationToken cancellationToken) {
        return await _context.Database.BeginTransactionAsync(IsolationLevel.ReadCommitted, cancellationToken);
    }

    public object GetContext(){
        return _context;
    }
}
