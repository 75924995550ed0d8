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
        public void CallbackOnTheWorkerMayWaitAndACancelledThreadReportsIt()
        {
            var cancelled = new List<bool>();
            var done = new CountdownEvent(2);
            // Waits, as the bidding engine's callbacks do; a pending interrupt would throw here.
            CustomThreadCallback callback = arg => { Thread.Sleep(1); lock (cancelled) cancelled.Add(arg.IsCancelled); done.Signal(); };
            CustomThread blocked = null;
            // Started from a plain thread (no synchronization context), so the callbacks run on the workers.
            var starter = new Thread(() =>
            {
                CustomThread.Start("finishing", () => { }, callback);
                blocked = CustomThread.Start("cancelled", () => Thread.Sleep(Timeout.Infinite), callback);
            });
            starter.Start();
            starter.Join();

            blocked.Cancel();

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { false, true }, cancelled.OrderBy(c => c));
        }
    }
}
