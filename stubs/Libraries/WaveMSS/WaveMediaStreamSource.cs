// Replacement for WaveMSS's WaveMediaStreamSource, which lets a MediaElement play a WAV file:
// Silverlight plays no WAV by itself, so the RIFF file is read here, its PCM format handed over
// as a WAVEFORMATEX and its samples served from the data chunk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Media;

namespace WaveMSS
{
    public class WaveMediaStreamSource : MediaStreamSource
    {
        /// <summary>About a tenth of a second of sound in each sample handed over.</summary>
        const int SamplesPerChunk = 4410;

        readonly Stream _stream;
        MediaStreamDescription _audioDescription;
        short _channels;
        int _sampleRate;
        int _byteRate;
        short _blockAlign;
        long _dataStart;
        long _dataLength;
        long _position;

        public WaveMediaStreamSource(Stream stream)
        {
            _stream = stream;
        }

        protected override void OpenMediaAsync()
        {
            try
            {
                ReadHeader();
            }
            catch (Exception e)
            {
                ErrorOccurred(e.Message);
                return;
            }
            Dictionary<MediaStreamAttributeKeys, string> streamAttributes = new Dictionary<MediaStreamAttributeKeys, string>();
            streamAttributes[MediaStreamAttributeKeys.CodecPrivateData] = WaveFormatEx();
            _audioDescription = new MediaStreamDescription(MediaStreamType.Audio, streamAttributes);

            Dictionary<MediaSourceAttributesKeys, string> sourceAttributes = new Dictionary<MediaSourceAttributesKeys, string>();
            sourceAttributes[MediaSourceAttributesKeys.Duration] = TimeOf(_dataLength).ToString();
            sourceAttributes[MediaSourceAttributesKeys.CanSeek] = "True";
            ReportOpenMediaCompleted(sourceAttributes, new[] { _audioDescription });
        }

        protected override void GetSampleAsync(MediaStreamType mediaStreamType)
        {
            long count = Math.Min((long)SamplesPerChunk * _blockAlign, _dataLength - _position);
            Dictionary<MediaSampleAttributeKeys, string> attributes = new Dictionary<MediaSampleAttributeKeys, string>();
            if (count <= 0)
            {
                // A sample without a stream tells the element that the sound has ended.
                ReportGetSampleCompleted(new MediaStreamSample(_audioDescription, null, 0, 0, 0, attributes));
                return;
            }
            MediaStreamSample sample = new MediaStreamSample(_audioDescription, _stream, _dataStart + _position, count, TimeOf(_position), attributes);
            _position += count;
            ReportGetSampleCompleted(sample);
        }

        protected override void SeekAsync(long seekToTime)
        {
            long offset = seekToTime * _byteRate / 10000000L;
            offset -= offset % _blockAlign;
            _position = Math.Max(0, Math.Min(offset, _dataLength));
            ReportSeekCompleted(seekToTime);
        }

        protected override void SwitchMediaStreamAsync(MediaStreamDescription mediaStreamDescription)
        {
            ReportSwitchMediaStreamCompleted(mediaStreamDescription);
        }

        protected override void GetDiagnosticAsync(MediaStreamSourceDiagnosticKind diagnosticKind)
        {
            throw new NotSupportedException();
        }

        protected override void CloseMedia()
        {
            _stream.Dispose();
        }

        /// <summary>Finds the "fmt " and "data" chunks of the RIFF/WAVE file; only PCM is taken.</summary>
        void ReadHeader()
        {
            BinaryReader reader = new BinaryReader(_stream, Encoding.ASCII, true);
            _stream.Position = 0;
            if (new string(reader.ReadChars(4)) != "RIFF")
                throw new InvalidDataException("Not a RIFF file.");
            reader.ReadInt32();
            if (new string(reader.ReadChars(4)) != "WAVE")
                throw new InvalidDataException("Not a WAVE file.");
            bool haveFormat = false;
            while (_stream.Position + 8 <= _stream.Length)
            {
                string id = new string(reader.ReadChars(4));
                long size = reader.ReadUInt32();
                long next = _stream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    if (reader.ReadInt16() != 1)
                        throw new InvalidDataException("Only PCM sound is played.");
                    _channels = reader.ReadInt16();
                    _sampleRate = reader.ReadInt32();
                    _byteRate = reader.ReadInt32();
                    _blockAlign = reader.ReadInt16();
                    haveFormat = true;
                }
                else if (id == "data")
                {
                    if (!haveFormat)
                        throw new InvalidDataException("The data chunk comes before the format.");
                    _dataStart = _stream.Position;
                    _dataLength = Math.Min(size, _stream.Length - _dataStart);
                    _dataLength -= _dataLength % _blockAlign;
                    _position = 0;
                    return;
                }
                _stream.Position = next;
            }
            throw new InvalidDataException("The WAVE file has no sound data.");
        }

        /// <summary>The WAVEFORMATEX of the sound, little-endian, as hexadecimal text.</summary>
        string WaveFormatEx()
        {
            short bitsPerSample = (short)(_blockAlign * 8 / _channels);
            MemoryStream format = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(format);
            writer.Write((short)1);
            writer.Write(_channels);
            writer.Write(_sampleRate);
            writer.Write(_byteRate);
            writer.Write(_blockAlign);
            writer.Write(bitsPerSample);
            writer.Write((short)0);
            return BitConverter.ToString(format.ToArray()).Replace("-", string.Empty);
        }

        /// <summary>The time of a byte offset in the sound, in 100-nanosecond units.</summary>
        long TimeOf(long offset)
        {
            return offset * 10000000L / _byteRate;
        }
    }
}
