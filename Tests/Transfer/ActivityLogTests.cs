/*
 * Checks that ActivitySender stores activities in a FileActivityStorage keyed by ActivityId, so a
 * repeated id overwrites the earlier entry. It also checks that EnsureRemoved deletes a single
 * entry by id.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Activities;
using ActivitiesImpl;
using Xunit;

namespace Tests.Transfer
{
    public class ActivityLogTests
    {
        public class TestActivity : IActivity
        {
            public Guid ActivityId { get; set; }
            public string Text { get; set; }
        }

        [Fact]
        public void SentActivities_AreKeptLocallyOncePerId_UntilRemoved()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var storage = new FileActivityStorage<TestActivity>(file);
            // The backend information is built with null; every assertion reads back from the
            // storage file.
            var sender = new ActivitySender<TestActivity>(new ActivityBackendInformation<TestActivity>(null), storage);
            var first = new TestActivity { ActivityId = Guid.NewGuid(), Text = "first" };
            var other = new TestActivity { ActivityId = Guid.NewGuid(), Text = "other" };

            sender.SendToBackendOrStoreLocallyForFutureSend(first, CancellationToken.None).Wait();
            sender.SendToBackendOrStoreLocallyForFutureSend(other, CancellationToken.None).Wait();
            // Same id as first but new text, so the store still holds two entries and first now
            // reads "again".
            sender.SendToBackendOrStoreLocallyForFutureSend(
                new TestActivity { ActivityId = first.ActivityId, Text = "again" }, CancellationToken.None).Wait();

            var stored = storage.GetAllActivities(CancellationToken.None).Result;
            Assert.Equal(2, stored.Count);
            Assert.Equal("again", stored.Single(a => a.ActivityId == first.ActivityId).Text);

            storage.EnsureRemoved(first.ActivityId, CancellationToken.None).Wait();
            Assert.Equal(new[] { other.ActivityId },
                storage.GetAllActivities(CancellationToken.None).Result.Select(a => a.ActivityId));
            // The temporary file is deleted only after every assertion passes; a failure leaves it
            // behind.
            File.Delete(file);
        }
    }
}
