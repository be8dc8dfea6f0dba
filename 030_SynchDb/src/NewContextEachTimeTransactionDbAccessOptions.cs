/*
 * Access options that create a new database context on every GetContext call and hand out only
 * no-op transactions. Nothing ties separate calls to one context or to one database transaction.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreStructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace SynchDb;

public class NewContextEachTimeTransactionDbAccessOptions : IDbAccessOptions {

    private readonly IDbContextProvider _contextProvider;

    public NewContextEachTimeTransactionDbAccessOptions(IDbContextProvider contextProvider) {
        _contextProvider = contextProvider;
    }

    public Task<IDbContextTransaction> GenerateTransaction(CancellationToken cancellationToken) {
        return Task.FromResult<IDbContextTransaction>(new DoNothingTransaction());
    }

    public object GetContext() {
        return _contextProvider.CreateContext();
    }
}
