/*
 * A database context typed as object, plus async creation of an Entity Framework Core transaction.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Storage;

namespace CoreStructure
{
    public interface IDbAccessOptions
    {
        object GetContext();

        Task<IDbContextTransaction> GenerateTransaction(CancellationToken cancellationToken);
    }
}
