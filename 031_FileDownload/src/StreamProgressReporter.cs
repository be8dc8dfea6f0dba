/*
 * Wraps a stream for writing: writes and seeks go to an inner stream while written bytes are
 * counted. ProgressReport is raised about every hundredth of a declared total length. Each event
 * carries the percent, the total written, the declared length, bytes since the last event, a rate
 * and the file id.
 */
namespace FileDownload;

using CoreStructure.FileDownloader;

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

public class StreamProgressReporter : Stream
{
    public override bool CanRead { get; }

    public override bool CanSeek { get; }

    public override bool CanWrite { get; }

    /// <summary>
    /// Declared total from the constructor, not from the inner stream; it drives the percentage and
    /// the report threshold.
    /// </summary>
    public override long Length { get; }

    public override long Position { get => _baseStream.Position; set => _baseStream.Position = value; }

    public event PercentCompleteEventHandler ProgressReport;

    private readonly Stream _baseStream;

    /// <summary>
    /// Byte count the running total must exceed before the next report. It starts at Length / 100
    /// and grows by that step after each report.
    /// </summary>
    private long byteSpan;

    private long _totalReadedBytes = 0;

    private long _readedBytesFromLastReport = 0;

    private DateTime _lastWriteTime;
    private readonly long _fileId;

    public StreamProgressReporter(Stream baseStream, long length, long fileId)
    {
        Length = length;
            
        _baseStream = baseStream;
        _fileId = fileId;

        CanWrite = true;
        CanSeek = true;

        // Integer division: a length of 1,000,000 gives a step of 10,000, while any length under
        // 100, 0 included, gives a step of 0, so every write reports.
        byteSpan = Convert.ToInt64(Length / 100);

        _lastWriteTime = DateTime.Now;
    }

    public override void Flush()
    {
        throw new NotImplementedException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new NotImplementedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return _baseStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        throw new NotImplementedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        _baseStream.Write(buffer, offset, count);

        double secondsFromLastWrite = DateTime.Now.Subtract(_lastWriteTime).TotalSeconds;

        // The rate is this write's byte count divided by the seconds since the previous write, not
        // an average over the download.
        double speed = count / secondsFromLastWrite;

        _lastWriteTime = DateTime.Now;

        _totalReadedBytes += count;
        _readedBytesFromLastReport += count;

        // At most one report per write, and the threshold moves by one step only. With a step of
        // 10,000, a first write of 81,920 bytes reports 8 percent and moves the threshold to
        // 20,000, so the next write reports again.
        if (_totalReadedBytes > byteSpan)
        {
            int percent = CalcPercentage(Length, _totalReadedBytes);

            ProgressCompleteEventArgs args = new(percent, _totalReadedBytes, Length, _readedBytesFromLastReport, speed, _fileId);

            OnProgress(args);

            _readedBytesFromLastReport = 0;
                
            byteSpan += Convert.ToInt64(Length / 100);
        }
            
    }


    /// <summary>
    /// Same counting and reporting as Write; FileDownloader's chunk writer calls this overload
    /// directly.
    /// </summary>
    public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        await _baseStream.WriteAsync(buffer, offset, count, cancellationToken);

        double secondsFromLastWrite = DateTime.Now.Subtract(_lastWriteTime).TotalSeconds;

        double speed = count / secondsFromLastWrite;

        _lastWriteTime = DateTime.Now;

        _totalReadedBytes += count;
        _readedBytesFromLastReport += count;

        if (_totalReadedBytes > byteSpan)
        {
            int percent = CalcPercentage(Length, _totalReadedBytes);

            ProgressCompleteEventArgs args = new(percent, _totalReadedBytes, Length, _readedBytesFromLastReport, speed, _fileId);

            OnProgress(args);

            byteSpan += Convert.ToInt64(Length / 100);
            _readedBytesFromLastReport = 0;
        }
    }

    private int CalcPercentage(long total, long actual)
    {
        if (total <= 0)
        {
            return 0;
        }

        // Rounds to the nearest whole number, so 81,920 of 1,000,000 gives 8.192 and then 8.
        return Convert.ToInt32(((float)actual / total) * 100);
    }

    protected virtual void OnProgress(ProgressCompleteEventArgs e)
    {
        PercentCompleteEventHandler handler = ProgressReport;
            
        handler?.Invoke(this, e);
    }
}
