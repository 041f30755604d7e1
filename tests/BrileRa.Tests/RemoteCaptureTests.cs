/*
 * Checks that capture and barcode requests sent over local WebSockets reach the modules. The test
 * counts messenger notifications on the DocumentCapture and BarcodeCapture tokens while
 * ServiceManager runs. Each endpoint must answer only its own command word.
 */
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using WebSocketSharp;
using Xunit;

namespace BrileRa.Tests
{
    public class RemoteCaptureTests
    {
        [Fact]
        public void CaptureAndBarcodeRequestsReachTheModules()
        {
            int documentCaptures = 0, barcodeCaptures = 0;
            var document = new AutoResetEvent(false);
            var barcode = new AutoResetEvent(false);
            // One recipient owns both handlers, so the single Unregister in the finally block
            // removes both.
            var recipient = new object();
            Messenger.Default.Register<bool>(recipient, MessageToken.DocumentCapture, b => { Interlocked.Increment(ref documentCaptures); document.Set(); });
            Messenger.Default.Register<bool>(recipient, MessageToken.BarcodeCapture, b => { Interlocked.Increment(ref barcodeCaptures); barcode.Set(); });
            ServiceManager.Start();
            try
            {
                using (var capture = new WebSocket("ws://127.0.0.1:8055/Capture"))
                using (var scanner = new WebSocket("ws://127.0.0.1:8055/Barcode"))
                {
                    capture.Connect();
                    scanner.Connect();

                    capture.Send("hello");
                    capture.Send("barcode");
                    capture.Send("capture");
                    // Waits up to 5000 ms. A timeout means "capture" on /Capture raised no
                    // document capture.
                    Assert.True(document.WaitOne(5000));
                    scanner.Send("capture");
                    scanner.Send("barcode");
                    Assert.True(barcode.WaitOne(5000));
                }

                // Exact counts of one mean "hello" and "barcode" on /Capture, and "capture" on
                // /Barcode, raised nothing.
                Assert.Equal(1, documentCaptures);
                Assert.Equal(1, barcodeCaptures);
            }
            finally
            {
                ServiceManager.Stop();
                Messenger.Default.Unregister(recipient);
            }
        }
    }
}
