/*
 * Keeps activities as one JSON array in a single file, keyed by ActivityId. Each public operation
 * takes the same one-slot semaphore, reads the whole file, filters or appends in memory, and
 * rewrites the whole file. Because of this, calls on one instance never interleave their reads and
 * writes. The constructor creates the file empty if it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Activities
{
    public class FileActivityStorage<T> : IActivitiesLocalStorage<T> where T : IActivity
    {
        private readonly string _filename;
        /// <summary>
        /// An initial count of 1 makes this a mutex that, unlike lock, can be held across await.
        /// </summary>
        private readonly SemaphoreSlim _locker = new SemaphoreSlim(1);


        public FileActivityStorage(string filename)
        {
            _filename = filename;
            EnsureFileExists();
        }


        public async Task AddOrOverwrite(T activity, CancellationToken cancellationToken)
        {
            await _locker.WaitAsync();
            try
            {
                var content = await GetAllContentFromFileNoSynchro();
                // Drops any entry with the same ActivityId before appending. A repeated id
                // replaces the old entry, and the new one moves to the end of the array.
                content = content.Where(x => x.ActivityId != activity.ActivityId).ToList();
                content.Add(activity);

                await WriteActivities(content);
            }
            finally
            {
                _locker.Release();
            }
        }

        public async Task<IList<T>> GetAllActivities(CancellationToken cancellationToken)
        {
            await _locker.WaitAsync();
            try
            {
                return await GetAllContentFromFileNoSynchro();
            }
            finally
            {
                _locker.Release();
            }
        }

        public async Task EnsureRemoved(Guid activityKey, CancellationToken cancellationToken)
        {
            await _locker.WaitAsync();
            try
            {
                IList<T> content = await GetAllContentFromFileNoSynchro();
                await WriteActivities(content.Where(x => x.ActivityId != activityKey).ToList());
            }
            finally
            {
                _locker.Release();
            }
        }


        private void EnsureFileExists()
        {
            if (!File.Exists(_filename))
            {
                File.Create(_filename).Dispose();
            }
        }

        /// <summary>
        /// Takes no lock itself, so the caller must already hold _locker.
        /// </summary>
        private async Task<IList<T>> GetAllContentFromFileNoSynchro()
        {
            var fileContent = string.Empty;
            using (FileStream file = File.OpenRead(_filename))
            {
                using var reader = new StreamReader(file);
                fileContent = await reader.ReadToEndAsync();
            }

            // An empty file, as created by EnsureFileExists, deserializes to null, so the first
            // read yields an empty list instead of throwing.
            return JsonConvert.DeserializeObject<T[]>(fileContent)?.ToList() ?? new List<T>();
        }

        private async Task WriteActivities(IList<T> activities)
        {
            var serializeObject = JsonConvert.SerializeObject(activities);
            // The file is deleted and recreated because File.OpenWrite does not truncate. Writing
            // a shorter array over a longer one would otherwise leave stale trailing bytes and
            // invalid JSON.
            if (File.Exists(_filename))
            {
                File.Delete(_filename);
            }

            EnsureFileExists();

            using FileStream? file = File.OpenWrite(_filename);
            using var writer = new StreamWriter(file);

            await writer.WriteAsync(serializeObject);
        }
    }
}
