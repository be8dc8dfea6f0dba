using CoreStructure;

namespace SynchDb;

/// <summary>
/// If the parameter is null, create context once for the whole execution and use it.
/// </summary>
class GetFromOptionsOrSingletonContextFromOptionsRetriever : IContextFromOptionsRetriever {
    private readonly IDbOptionsProvider _singletonNoTransactionDbOptionsProvider;

    internal GetFromOptionsOrSingletonContextFromOptionsRetriever(IDbOptionsProvider optionsProvider) {
        _singletonNoTransactionDbOptionsProvider = optionsProvider;
    }

    /// <summary>
    /// Null options fall back to the provider's options. That context is shared only if the
    /// injected provider returns the same options each time.
    /// </summary>
    public SynchEntitiesDbContext GetContext(IDbAccessOptions options) {
        if (options == null) {
            return _singletonNoTransactionDbOptionsProvider.CreateOptions().GetContext() as SynchEntitiesDbContext;
        }
        return options.GetContext() as SynchEntitiesDbContext;
    }
}
