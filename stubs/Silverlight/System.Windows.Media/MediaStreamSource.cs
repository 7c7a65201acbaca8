// Stand-in for Silverlight's MediaStreamSource (System.Windows.Media): the base of a media source
// that hands a MediaElement its samples. Nothing plays here: what the source reports is kept.
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Media
{
    public enum MediaStreamType
    {
        Audio,
        Video,
        Script
    }

    public enum MediaSourceAttributesKeys
    {
        CanSeek,
        Duration,
        DRMHeader
    }

    public enum MediaStreamAttributeKeys
    {
        CodecPrivateData,
        VideoFourCC,
        Height,
        Width
    }

    public enum MediaSampleAttributeKeys
    {
        KeyFrameFlag,
        DRMInitializationVector,
        BufferWidth,
        BufferHeight,
        FrameWidth,
        FrameHeight
    }

    public class MediaStreamDescription
    {
        public MediaStreamDescription(MediaStreamType type, IDictionary<MediaStreamAttributeKeys, string> mediaStreamAttributes)
        {
            // The attributes argument is dropped in this stub, while Silverlight's
            // MediaStreamDescription keeps them in its MediaAttributes property.
            Type = type;
        }

        public MediaStreamType Type { get; private set; }
    }

    public class MediaStreamSample
    {
        public MediaStreamSample(MediaStreamDescription mediaStreamDescription, Stream stream, long offset, long count,
            long timestamp, IDictionary<MediaSampleAttributeKeys, string> attributes)
        {
            MediaStreamDescription = mediaStreamDescription;
            Stream = stream;
            Offset = offset;
            Count = count;
            Timestamp = timestamp;
            Attributes = attributes;
        }

        public MediaStreamDescription MediaStreamDescription { get; private set; }

        public Stream Stream { get; private set; }

        public long Offset { get; private set; }

        public long Count { get; private set; }

        public long Timestamp { get; private set; }

        public IDictionary<MediaSampleAttributeKeys, string> Attributes { get; private set; }
    }

    public abstract class MediaStreamSource
    {
        protected abstract void OpenMediaAsync();

        protected abstract void SeekAsync(long seekToTime);

        protected abstract void GetSampleAsync(MediaStreamType mediaStreamType);

        protected abstract void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription);

        protected abstract void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind);

        protected abstract void CloseMedia();

        /// <summary>What the source reported when it was opened.</summary>
        internal IDictionary<MediaSourceAttributesKeys, string> SourceAttributes { get; private set; }

        internal IEnumerable<MediaStreamDescription> AvailableStreams { get; private set; }

        internal MediaStreamSample LastSample { get; private set; }

        protected void ReportOpenMediaCompleted(IDictionary<MediaSourceAttributesKeys, string> mediaStreamAttributes,
            IEnumerable<MediaStreamDescription> availableMediaStreams)
        {
            SourceAttributes = mediaStreamAttributes;
            AvailableStreams = availableMediaStreams;
        }

        /// <summary>
        /// Empty in this stub; in Silverlight this call tells the MediaElement that its seek has
        /// finished.
        /// </summary>
        protected void ReportSeekCompleted(long timeSeekedTo)
        {
        }

        protected void ReportGetSampleCompleted(MediaStreamSample mediaStreamSample)
        {
            LastSample = mediaStreamSample;
        }

        /// <summary>
        /// Empty in this stub; in Silverlight this call tells the MediaElement that the stream
        /// switch is done.
        /// </summary>
        protected void ReportSwitchMediaStreamCompleted(MediaStreamDescription mediaStreamDescription)
        {
        }

        protected void ReportGetDiagnosticCompleted(MediaStreamSourceDiagnosticKind diagnosticKind, long diagnosticValue)
        {
        }

        /// <summary>
        /// Empty in this stub, so the error is dropped; in Silverlight the MediaElement raises
        /// MediaFailed.
        /// </summary>
        protected void ErrorOccurred(string errorDescription)
        {
        }
    }

    public enum MediaStreamSourceDiagnosticKind
    {
        DownloadProgressAsPercent,
        BufferLevelInMilliseconds,
        BufferLevelInBytes
    }
}
