/*
 * Returns a new database context from the named provider's fresh options on every call, ignoring
 * the options argument, so a caller's own context or transaction is not reused.
 */
using CoreStructure;
using Unity;

namespace SynchDb;

class NewEachTimeContextFromOptionsRetriever : IContextFromOptionsRetriever {
    private readonly IDbOptionsProvider _optionsProvider;

    internal NewEachTimeContextFromOptionsRetriever([Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider optionsProvider) {
        _optionsProvider = optionsProvider;
    }

    public SynchEntitiesDbContext GetContext(IDbAccessOptions options) {
        var contextFromProvider = _optionsProvider.CreateOptions().GetContext() as SynchEntitiesDbContext;
        return contextFromProvider;
    }
}
