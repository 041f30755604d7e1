/*
 * Toggles recording of the screen region in RegionRectangle into a video file through an
 * FFmpeg-backed ScreenRecorder, and reports the item's lifecycle over the messenger. A start sends
 * the add and begin-process messages, records on a background task, then sends end-process or
 * delete on the UI dispatcher. IsRecording, _recorder and _recordItemKey are static, so only one
 * recording can be in flight at a time. RegionRectangle must be set before starting, or the
 * validity check rejects the start.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorlanoScan.Core;
using DorlanoScan.Record.Video;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace BrileRa
{
    public static class RecordManager
    {
        /// <summary>
        /// Set to true before the background task starts and cleared only in its continuation. A
        /// second toggle during that whole span therefore stops the recording instead of starting
        /// another.
        /// </summary>
        public static bool IsRecording { get; private set; }
        public static Rectangle RegionRectangle { get; set; }
        private static ScreenRecorder _recorder = null;
        private static string _recordItemKey;
        /// <summary>
        /// The first call starts a recording and the next call stops it. If IsRecording is true but
        /// the task has not yet created _recorder, the call does nothing.
        /// </summary>
        public static void StartStopRecording(CaptureModel captureModel)
        {
            if (!IsRecording)
            {
                StartRecording(captureModel);
            }
            else if (IsRecording && _recorder != null)
            {
                // Stopping only signals the recorder. The background task disposes it and
                // publishes the result after its StartRecording call returns.
                _recorder.StopRecording();
            }    
        }

        private static void StartRecording(CaptureModel captureModel)
        {
            FFmpegOptions ffmpegOptions = new FFmpegOptions(ConfigHelper.FFmpegPath)
            {
                AudioSource = captureModel.AudioSource
            };

            // Output is lossless unless the format is AVI. The AVI case switches to XVID video
            // with MP3 audio and marks the output lossy.
            bool isLossless = true;

            if (captureModel.OutputInfo.OutputFormat == OutputFormat.AVI)
            {
                ffmpegOptions.VideoCodec = FFmpegVideoCodec.XVID;
                ffmpegOptions.AudioCodec = FFmpegAudioCodec.MP3;
                isLossless = false;
            }

            // Both branches give 15, so the frame rate is 15 for every codec.
            int fps;

            if (ffmpegOptions.VideoCodec == FFmpegVideoCodec.GIF)
            {
                fps = 15;
            }
            else
            {
                fps = 15;
            }

            DebugHelper.WriteLine("Encoding options: {0} / {1} / {2} FPS", ffmpegOptions.VideoCodec.GetDescription(), ffmpegOptions.AudioCodec.GetDescription(), fps);

            // Returns before any state changes, so IsRecording stays false and no messages are
            // sent.
            if (!ffmpegOptions.IsSourceSelected)
            {
                DebugHelper.WriteLine("Screen recorder video and audio disabled. Check FFmpeg library.");
                return;
            }

            Rectangle recordRegion = RegionRectangle;

            if (ffmpegOptions.IsEvenSizeRequired)
            {
                recordRegion = CaptureHelpers.EvenRectangleSize(recordRegion);
            }

            // Rejects the start if a recording is in progress, the region (after evening) is
            // invalid, or a recorder from an earlier run still exists.
            if (IsRecording || !recordRegion.IsValid() || _recorder != null)
            {
                DebugHelper.WriteLine("Screen recording is busy.");
                return;
            }

            IsRecording = true;

            string outputPath = PathHelper.GetFinalFilePath(captureModel, false); ;
            // This key ties together the add, begin, end and delete messages for this one
            // recording.
            _recordItemKey = PathHelper.GetItemKey();

            // The item is announced with its output path before recording begins, so listeners can
            // show it while it is still being written.
            Messenger.Default.Send<RecordAddItemEventArg>(new RecordAddItemEventArg(_recordItemKey) { ItemPath = outputPath, IsImage = false, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);

            Messenger.Default.Send<RecordBeginItemProcessEventArg>(new RecordBeginItemProcessEventArg(_recordItemKey), MessageToken.RecordBeginItemProcess);

            // Captured by both lambdas. It becomes true only when no output path could be built,
            // and the continuation then treats the item as failed.
            bool cancel = false;

            // Recording runs on a thread-pool thread, so this method returns at once. The
            // continuation runs after the recorder is disposed.
            Task.Run(() =>
            {
                try
                {
                    if (string.IsNullOrEmpty(outputPath))
                    {
                        cancel = true;
                    }

                    if (!cancel)
                    {
                        ScreencastOptions screencastOptions = new ScreencastOptions
                        {
                            IsRecording = true,
                            IsLossless = isLossless,
                            FFmpeg = ffmpegOptions,
                            FPS = fps,
                            Duration = 0f,
                            OutputPath = outputPath,
                            CaptureArea = recordRegion,
                            DrawCursor = true
                        };


                        Screenshot captureOptions = new Screenshot
                        {
                            CaptureCursor = true,
                            CaptureClientArea = true,
                            RemoveOutsideScreenArea = true,
                            CaptureShadow = true,
                            ShadowOffset = 20,
                            AutoHideTaskbar = false,
                        };

                        captureOptions.CaptureCursor = true;

                        _recorder = new ScreenRecorder(ScreenRecordOutput.FFmpeg, screencastOptions, captureOptions, recordRegion);
                        _recorder.RecordingStarted += Recorder_RecordingStarted;
                        _recorder.EncodingProgressChanged += Recorder_EncodingProgressChanged;
                        _recorder.StartRecording();
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only logged. Cleanup below still runs, and the continuation
                    // then decides between end and delete by checking whether the file exists.
                    DebugHelper.WriteException(ex, "Screen recording failed");
                }

                // Disposing and clearing _recorder here lets the guard in a later start pass
                // again.
                if (_recorder != null)
                {
                    _recorder.Dispose();
                    _recorder = null;

                    if (cancel)
                    {
                        if (!string.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
                        {
                            File.Delete(outputPath);
                        }
                    }
                }

            }).ContinueInCurrentContext(() =>
            {
                // Success means an output file exists on disk. Otherwise a delete message with the
                // path lets listeners drop the item that was added at start.
                if (!cancel && !string.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send<RecordEndItemProcessEventArg>(new RecordEndItemProcessEventArg(_recordItemKey, true), MessageToken.RecordEndItemProcess); });
                else
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send<RecordDeleteItemEventArg>(new RecordDeleteItemEventArg(outputPath), MessageToken.RecordDeleteItem); });

                cancel = false;

                // Cleared last, after both messages are queued to the UI, so a new start cannot
                // overlap this cleanup.
                IsRecording = false;
            });
        }

        private static void Recorder_RecordingStarted()
        {

        }

        private static void Recorder_EncodingProgressChanged(int value)
        {
        }


        /// <summary>
        /// Builds the output path by swapping the extension for the codec's one, so "clip.avi" with
        /// a "gif" extension becomes "clip.gif". It needs a live _recorder. The finally block
        /// deletes the source even if encoding threw, but only when the paths differ, so a
        /// same-extension encode keeps its input.
        /// </summary>
        private static string EncodeVideoFFmpeg(string input, FFmpegOptions ffmpegOptions, bool deleteSourceFile = true)
        {
            string output = Path.ChangeExtension(input, ffmpegOptions.Extension);

            try
            {
                if (ffmpegOptions.VideoCodec == FFmpegVideoCodec.GIF)
                {
                    _recorder.FFmpegEncodeAsGIF(input, output);
                }
                else
                {
                    _recorder.FFmpegEncodeVideo(input, output);
                }
            }
            finally
            {
                if (deleteSourceFile && !input.Equals(output, StringComparison.InvariantCultureIgnoreCase) && File.Exists(input))
                {
                    File.Delete(input);
                }
            }

            return output;
        }
    }
}
