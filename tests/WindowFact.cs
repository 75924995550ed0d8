using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace SEM.AutoBid.Tests
{
    /// <summary>
    /// A test that builds windows or controls, or waits for a callback posted to the window thread. Such
    /// tests run, with their class's constructor and Dispose, on one thread that pumps messages, as the
    /// program runs its windows on one thread: under Mono every window callback is posted to the thread
    /// that made the first control.
    /// </summary>
    [XunitTestCaseDiscoverer("SEM.AutoBid.Tests.WindowFactDiscoverer", "SEM.AutoBid.Tests")]
    public class WindowFactAttribute : FactAttribute
    {
    }

    public class WindowFactDiscoverer : FactDiscoverer
    {
        public WindowFactDiscoverer(IMessageSink diagnosticMessageSink)
            : base(diagnosticMessageSink)
        {
        }

        protected override IXunitTestCase CreateTestCase(ITestFrameworkDiscoveryOptions discoveryOptions, ITestMethod testMethod, IAttributeInfo factAttribute)
        {
            return new WindowTestCase(DiagnosticMessageSink, discoveryOptions.MethodDisplayOrDefault(), discoveryOptions.MethodDisplayOptionsOrDefault(), testMethod);
        }
    }

    public class WindowTestCase : XunitTestCase
    {
        private static Control window;

        [Obsolete("Called by the de-serializer", true)]
        public WindowTestCase()
        {
        }

        public WindowTestCase(IMessageSink diagnosticMessageSink, TestMethodDisplay display, TestMethodDisplayOptions displayOptions, ITestMethod testMethod)
            : base(diagnosticMessageSink, display, displayOptions, testMethod)
        {
        }

        public override Task<RunSummary> RunAsync(IMessageSink diagnosticMessageSink, IMessageBus messageBus, object[] constructorArguments, ExceptionAggregator aggregator, CancellationTokenSource cancellationTokenSource)
        {
            var run = new TaskCompletionSource<Task<RunSummary>>();
            Window.BeginInvoke((Action)(() => run.SetResult(base.RunAsync(diagnosticMessageSink, messageBus, constructorArguments, aggregator, cancellationTokenSource))));
            return run.Task.Unwrap();
        }

        /// <summary>
        /// A control of the window thread, started at the first window test.
        /// </summary>
        private static Control Window
        {
            get
            {
                if (window == null)
                {
                    using (var created = new ManualResetEventSlim())
                    {
                        var thread = new Thread(() =>
                        {
                            window = new Control();
                            window.CreateControl();
                            created.Set();
                            Application.Run();
                        });
                        thread.IsBackground = true;
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        created.Wait();
                    }
                }
                return window;
            }
        }
    }
}
