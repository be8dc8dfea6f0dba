/*
 * Checks a compressed dump by reading it with two zip libraries in turn and reports the result as
 * a boolean rather than an exception. DotNetZip must find exactly one entry and fully extract it,
 * which checks every entry's CRC; the archive is then opened again with System.IO.Compression so
 * that a file one reader accepts but the other rejects still fails. Every exception, including a
 * missing file, is logged and gives false. The file also declares three serializable exception
 * types with the standard constructor set.
 */
using System;
using System.IO;
using Ionic.Zip;
using NLog;
using ZipFile = System.IO.Compression.ZipFile;

namespace MSSqlServerBackup.Workflow.Steps;

[Serializable]
class ZipValidationException : Exception
{
    public ZipValidationException()
    {
    }

    public ZipValidationException(string message)
        : base(message)
    {
    }

    public ZipValidationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected ZipValidationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}

public class SimpleZipValidator : ICompressedZipArchiveValidator
{
    private readonly ILogger _logger;
    
    /// <summary>
    /// Runs once before the first use of the type, registering the code-page encodings that .NET
    /// Core lacks by default so that Encoding.GetEncoding can resolve them while Ionic.Zip reads
    /// entries.
    /// </summary>
    static SimpleZipValidator()
    {
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    }
    public SimpleZipValidator(ILogger logger)
    {
        _logger = logger;
    }
    
    public bool ValidateFile(string compressedFilePath, string expectedHash)
    {
        try
        {
            using (var ionicZip = new Ionic.Zip.ZipFile(compressedFilePath))
            {
                // An empty archive or one with two or more entries is rejected before anything is
                // decompressed.
                if (ionicZip.Entries.Count != 1)
                {
                    _logger.Warn("{message}", "Invalid entries count");
                    return false;
                }
                foreach (var entry in ionicZip.Entries)
                {
                    // Extracting into Stream.Null decompresses the whole entry and discards the
                    // bytes, so a corrupt payload surfaces as an exception here.
                    entry.Extract(Stream.Null);
                }
            }
            using (var archive = ZipFile.OpenRead(compressedFilePath))
            {
                // Reading Entries makes the framework reader load the central directory, which is
                // where a structural fault throws; the variable itself is never used.
                var entries = archive.Entries;
            }
            _logger.Info("{message}", "Compressed dump validation succeeded");
            return true;
        }
        catch (BadCrcException e)
        {
            _logger.Warn(e, "{message}", "Bad crc");
            return false;
        }
        catch (ZipException e)
        {
            _logger.Warn(e, "{message}", "Zip exception");
            return false;
        }
        catch (InvalidDataException e)
        {
            _logger.Warn(e, "{message}", "Zip exception");
            return false;
        }
        catch (Exception e)
        {
            _logger.Warn(e, "{message}", "Unknown zip validation exception");
            return false;
        }
    }
}

/// <summary>
/// Exception type with the standard constructors, including the serialization constructor that goes
/// with [Serializable].
/// </summary>
[Serializable]
class CouldNotCompressDatabaseException : Exception
{
    public CouldNotCompressDatabaseException()
    {
    }

    public CouldNotCompressDatabaseException(string message)
        : base(message)
    {
    }

    public CouldNotCompressDatabaseException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected CouldNotCompressDatabaseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}

/// <summary>
/// Exception type with the standard constructors, including the serialization constructor that goes
/// with [Serializable].
/// </summary>
[Serializable]
class OutOfAccountSpaceException : Exception
{
    public OutOfAccountSpaceException()
    {
    }

    public OutOfAccountSpaceException(string message)
        : base(message)
    {
    }

    public OutOfAccountSpaceException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected OutOfAccountSpaceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
