using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SEM.CrawlerComm;
using Xunit;

namespace SEM.AutoBid.Tests
{
    public class CustomThreadTests
    {
        [Fact]
        public void CallbackOnTheWorkerMayWaitAndACancelledThreadIsInterruptedOnceAndReportsIt()
        {
            var cancelled = new List<bool>();
            var cleanedUp = false;
            var done = new CountdownEvent(2);
            // Waits, as the bidding engine's callbacks do; a pending interrupt would throw here.
            CustomThreadCallback callback = arg => { Thread.Sleep(1); lock (cancelled) cancelled.Add(arg.IsCancelled); done.Signal(); };
            CustomThread blocked = null;
            // Started from a plain thread (no synchronization context), so the callbacks run on the workers.
            var starter = new Thread(() =>
            {
                CustomThread.Start("finishing", () => { }, callback);
                blocked = CustomThread.Start("cancelled", () =>
                {
                    try { Thread.Sleep(Timeout.Infinite); }
                    finally { Thread.Sleep(100); cleanedUp = true; }
                }, callback);
            });
            starter.Start();
            starter.Join();

            blocked.Cancel();
            // Cancelled again while it cleans up, as the task's thread cascades to its word threads and
            // stopping a task cancels each of them.
            Thread.Sleep(30);
            blocked.Cancel();

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { false, true }, cancelled.OrderBy(c => c));
            Assert.True(cleanedUp);
        }

        [Fact]
        public void DisposingTwiceDoesNothingTheSecondTime()
        {
            using (var service = new CustomThreadService())
                service.Dispose();
        }
    }
}
