/*
 * Pairs an open log stream with its path.
 */
using System;
using System.IO;
using System.Linq;

namespace LogSender
{
	public class FileLog
    {
        public readonly Stream FileStream;
        public readonly string FilePath;

        public FileLog(Stream fileStream, string filePath)
        {
            FileStream = fileStream;
            FilePath = filePath;
        }

        public string GetName()
        {
            // Takes the text after the last backslash, so "C:\logs\agent.log" gives "agent.log".
            // Forward slashes are not split.
            return FilePath.Split(new []{'\\'}).Last();    
        }
    }
}
