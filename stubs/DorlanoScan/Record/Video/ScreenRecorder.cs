// Stand-in for the maker's FFmpeg screen recorder (DorlanoScan.Record.Video). Recording drives an
// outside program (FFmpeg) that is not part of this build, so this plain stand-in records
// nothing: StartRecording raises RecordingStarted and waits until StopRecording, writing no video
// file, and the encode calls return false. The options are kept as the program sets them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using DorlanoScan.Core;

namespace DorlanoScan.Record.Video
{
    public enum ScreenRecordOutput
    {
        FFmpeg
    }

    public enum FFmpegVideoCodec
    {
        [Description("x264")] H264,
        [Description("Xvid")] XVID,
        [Description("GIF")] GIF
    }

    public enum FFmpegAudioCodec
    {
        [Description("AAC")] AAC,
        [Description("MP3")] MP3
    }

    public class FFmpegOptions
    {
        public FFmpegOptions(string ffmpegPath)
        {
            FFmpegPath = ffmpegPath;
        }

        public string FFmpegPath { get; }
        public string AudioSource { get; set; }
        public FFmpegVideoCodec VideoCodec { get; set; }
        public FFmpegAudioCodec AudioCodec { get; set; }

        /// <summary>The screen is always the video source here.</summary>
        public bool IsSourceSelected => true;

        /// <summary>The H264 and Xvid encoders need even frame sizes; GIF does not.</summary>
        public bool IsEvenSizeRequired => VideoCodec != FFmpegVideoCodec.GIF;

        public string Extension => VideoCodec == FFmpegVideoCodec.XVID ? "avi" : VideoCodec == FFmpegVideoCodec.GIF ? "gif" : "mp4";
    }

    public class ScreencastOptions
    {
        public bool IsRecording { get; set; }
        public bool IsLossless { get; set; }
        public bool DrawCursor { get; set; }
        public FFmpegOptions FFmpeg { get; set; }
        public int FPS { get; set; }
        public float Duration { get; set; }
        public string OutputPath { get; set; }
        public Rectangle CaptureArea { get; set; }
    }

    public class ScreenRecorder : IDisposable
    {
        readonly ManualResetEvent stopped = new ManualResetEvent(false);
        readonly ScreencastOptions options;

        public ScreenRecorder(ScreenRecordOutput output, ScreencastOptions options, Screenshot screenshot, Rectangle captureRectangle)
        {
            this.options = options;
        }

        public event Action RecordingStarted;
        public event Action<int> EncodingProgressChanged;

        /// <summary>Blocks until StopRecording; no frames are captured or encoded.</summary>
        public void StartRecording()
        {
            DebugHelper.WriteLine("Screen recording stand-in: FFmpeg is not driven, no video is written to " + options?.OutputPath);
            RecordingStarted?.Invoke();
            stopped.WaitOne();
        }

        public void StopRecording() => stopped.Set();

        public bool FFmpegEncodeAsGIF(string input, string output) => Encode(input, output);

        public bool FFmpegEncodeVideo(string input, string output) => Encode(input, output);

        bool Encode(string input, string output)
        {
            DebugHelper.WriteLine("Screen recording stand-in: FFmpeg is not driven, {0} is not encoded to {1}", input, output);
            EncodingProgressChanged?.Invoke(0);
            return false;
        }

        /// <summary>Ends a recording that is still waiting.</summary>
        public void Dispose() => stopped.Set();
    }
}
