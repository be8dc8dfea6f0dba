/*
 * Each CreateOptions call opens a new context, giving every options object its own context and its
 * own transactions.
 */
using CoreStructure;
using Unity;

namespace SynchDb;

public class OneContextOneTransactionDbOptionsProvider : IDbOptionsProvider{
    private readonly IDbContextProvider _contextProvider;
    public OneContextOneTransactionDbOptionsProvider(IDbContextProvider contextProvider) {
        _contextProvider = contextProvider;
    }
    public IDbAccessOptions CreateOptions() {
        return new OneContextOneTransactionDbAccessOptions(_contextProvider.CreateContext());
    }
}
