/*
 * Access options that return the context passed in on every GetContext call and hand out only
 * no-op transactions. Paired with its provider, that context is shared by everyone using the
 * provider.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace SynchDb;

public class SingletonDbContextNoTransactionDbOptions:IDbAccessOptions {
    private SynchEntitiesDbContext synchEntitiesDbContext;

    public SingletonDbContextNoTransactionDbOptions(SynchEntitiesDbContext synchEntitiesDbContext) {
        this.synchEntitiesDbContext = synchEntitiesDbContext;
    }
    public Task<IDbContextTransaction> GenerateTransaction(CancellationToken cancellationToken) {
        return Task.FromResult<IDbContextTransaction>((new DoNothingTransaction()));
    }

    public object GetContext(){
        return synchEntitiesDbContext;
    }
}
