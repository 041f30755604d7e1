/*
 * Serves WebSocket connections for a barcode trigger. Connection open, close and errors are
 * logged. A text message exactly equal to "barcode" sends true under the BarcodeCapture token to
 * MVVM Light messenger recipients.
 */
using GalaSoft.MvvmLight.Messaging;
using DorlanoScan.Core;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace BrileRa
{
    /// <summary>
    /// 处理扫码枪信息数据
    /// </summary>
    public class Barcode : WebSocketBehavior
    {
        protected override void OnOpen()
        {
            DebugHelper.WriteLine("Barcode 打开");
            base.OnOpen();
        }

        protected override void OnClose(CloseEventArgs e)
        {
            DebugHelper.WriteLine("Barcode 连接关闭");
            base.OnClose(e);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Any other message is ignored; the comparison is exact and case-sensitive.
            if (e.Data == "barcode")
            {
                Messenger.Default.Send(true, MessageToken.BarcodeCapture);
            }
        }

        protected override void OnError(ErrorEventArgs e)
        {
            DebugHelper.WriteException(e.Exception, "Barcode 出错");
            base.OnError(e);
        }
    }
}
