/*
 * Creates one context in its constructor and returns the same options object on every
 * CreateOptions call, so all callers of one provider instance share that context for the
 * provider's lifetime.
 */
using CoreStructure;

namespace SynchDb;

public class SingletonDbContextNoTransactionDbOptionsProvider : IDbOptionsProvider{
    private readonly IDbContextProvider _contextProvider;
    private readonly SingletonDbContextNoTransactionDbOptions _options;
    public SingletonDbContextNoTransactionDbOptionsProvider(IDbContextProvider contextProvider) {
        _contextProvider = contextProvider;
        _options = new SingletonDbContextNoTransactionDbOptions(_contextProvider.CreateContext());
    }
    public IDbAccessOptions CreateOptions() {
        return _options;
    }
}
