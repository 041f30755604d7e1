/*
 * Serves WebSocket connections for a capture trigger. Connection open, close and errors are
 * logged. A text message exactly equal to "capture" sends true under the DocumentCapture token to
 * MVVM Light messenger recipients.
 */
using GalaSoft.MvvmLight.Messaging;
using DorlanoScan.Core;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace BrileRa
{
    /// <summary>
    /// 处理拍照信息数据
    /// </summary>
    public class Capture : WebSocketBehavior
    {
        protected override void OnOpen()
        {
            DebugHelper.WriteLine("Capture 打开");
            base.OnOpen();
        }

        protected override void OnClose(CloseEventArgs e)
        {
            DebugHelper.WriteLine("Capture 连接关闭");
            base.OnClose(e);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Any other message is ignored; the comparison is exact and case-sensitive.
            if (e.Data == "capture")
            {
                Messenger.Default.Send(true, MessageToken.DocumentCapture);
            }
        }

        protected override void OnError(ErrorEventArgs e)
        {
            DebugHelper.WriteException(e.Exception, "Capture 出错");
            base.OnError(e);
        }
    }
}
