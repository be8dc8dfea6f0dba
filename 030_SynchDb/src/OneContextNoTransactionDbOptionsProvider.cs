/*
 * Each CreateOptions call opens a new context, so separate options never share a context, while
 * calls on one options object do.
 */
using CoreStructure;
using Unity;

namespace SynchDb;

public class OneContextNoTransactionDbOptionsProvider : IDbOptionsProvider{
    private readonly IDbContextProvider _contextProvider;
    public OneContextNoTransactionDbOptionsProvider(IDbContextProvider contextProvider) {
        _contextProvider = contextProvider;
    }
    public IDbAccessOptions CreateOptions() {
        return new OneContextNoTransactionDbAccessOptions(_contextProvider.CreateContext());
    }
}
