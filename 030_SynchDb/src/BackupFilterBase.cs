/*
 * Shared wildcard-to-regex conversion for backup filters, a context provider, and a transaction
 * object whose operations do nothing. The context provider opens a new database context on each
 * call, using the logged user's synchronization database file path as it stands at that moment.
 * The no-op transaction lets code that always asks for a transaction run unchanged when the chosen
 * access options use none.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Helpers;
using Microsoft.EntityFrameworkCore.Storage;

namespace SynchDb;

public class BackupFilterBase
{
    /// <summary>
    /// Anchors the pattern with ^ and $ so the whole input must match. A * becomes .* and a ?
    /// becomes a single . while the listed regex metacharacters are escaped. Example: "data?.bak"
    /// gives ^data.\.bak$. No case option is set, so callers lowercase both the mask and the input.
    /// </summary>
    protected Regex WildcardToRegex(string wildcard)
    {
        char[] charsToEscape = { '[', ']', '(', ')', '<', '>', '^', '$', '\\', '+', '{', '}', '.' };
        var regexBuilder = new StringBuilder("^");

        for (int i = 0; i < wildcard.Length; i++)
        {
            char c = wildcard[i];

            switch (c)
            {
                case '*':
                    regexBuilder.Append(".*");
                    break;
                case '?':
                    regexBuilder.Append(".");
                    break;
                default:
                    if (Array.IndexOf(charsToEscape, c) > -1)
                    {
                        regexBuilder.Append(@"\" + c);
                    }
                    else
                    {
                        regexBuilder.Append(c);
                    }
                    break;
            }
        }

        regexBuilder.Append("$");

        return new Regex(regexBuilder.ToString());
    }
}

public class DBContextProvider : IDbContextProvider
{
    private readonly ILoggedUserContext _context;

    public DBContextProvider(ILoggedUserContext context)
    {
        _context = context;
    }

    public SynchEntitiesDbContext CreateContext()
    {
        return new SynchEntitiesDbContext(_context.SynchronizationDatabaseFilePath);
    }
}


/// <summary>
/// Each instance gets its own TransactionId. Commit, rollback and dispose change nothing.
/// </summary>
public class DoNothingTransaction : IDbContextTransaction
{
    private readonly Guid _id = Guid.NewGuid();
    public Guid TransactionId => _id;

    public void Commit()
    {
    }

    public Task CommitAsync(CancellationToken cancellationToken = default)
    {
        return Task.CompletedTask;
    }

    public void Dispose()
    {
    }

    public ValueTask DisposeAsync()
    {
        return default;
    }

    public void Rollback()
    {
    }

    public Task RollbackAsync(CancellationToken cancellationToken = default)
    {
        return Task.CompletedTask;
    }
}
