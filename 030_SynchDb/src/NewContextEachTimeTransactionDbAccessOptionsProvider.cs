/*
 * Builds a new set of per-call-context options on each request, all sharing the one injected
 * context provider.
 */
using CoreStructure;

namespace SynchDb;

public class NewContextEachTimeTransactionDbAccessOptionsProvider : IDbOptionsProvider{
    private readonly IDbContextProvider _contextProvider;
    public NewContextEachTimeTransactionDbAccessOptionsProvider(IDbContextProvider contextProvider) {
        _contextProvider = contextProvider;
    }
    public IDbAccessOptions CreateOptions() {
        return new NewContextEachTimeTransactionDbAccessOptions(_contextProvider);
    }
}
