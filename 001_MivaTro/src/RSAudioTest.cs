/*
 * Records microphone input with NAudio into an in-memory WAV stream, amplifies each 16-bit sample
 * tenfold with clamping, and passes it to the main controller to draw an audio line; the recording
 * can be written to test.wav or played back. InitAudioTest must run before Start, because Start
 * reads waveIn.WaveFormat and the data handler writes through the writer that Start creates.
 * Stopping the recording raises RecordingStopped, which saves the file, so Stop leads to Save with
 * no further call.
 */
using System;
using System.Collections.Generic;
using NAudio.Wave;
using NAudio.Utils;
using System.IO;
using System.Media;

namespace MivaTro
{
     class RSAudioTest
    {
        WaveFileWriter writer;
        WaveIn waveIn;
        MemoryStream memoryStream;


        SoundPlayer soundPlayer;
        public void InitAudioTest()
        {
            waveIn = new WaveIn();

            waveIn.DataAvailable += OnWaveInDataAvailable;
            waveIn.RecordingStopped += OnWaveInRecordingStopped;
        }
        void OnWaveInDataAvailable(object sender, WaveInEventArgs waveInEventArgs)
        {
            writer.Write(waveInEventArgs.Buffer, 0, waveInEventArgs.BytesRecorded);
            // Flushing updates the WAV header lengths after each buffer, so the memory stream
            // holds a complete WAV file even while recording continues.
            writer.Flush();


            // Bytes are read in pairs as little-endian 16-bit samples, low byte first, so
            // BytesRecorded is assumed to be even.
            for (int i = 0; i < waveInEventArgs.BytesRecorded; i += 2)
            {
                Int32 nValue = waveInEventArgs.Buffer[i + 1] << 8 | waveInEventArgs.Buffer[i + 0];
                short nValue_16bit = (short)nValue;
                if (nValue_16bit > 0)
                {
                    short nShortMax = short.MaxValue;
                    // Positive samples are multiplied by ten and capped at short.MaxValue: 1000
                    // becomes 10000, while 5000 gives 50000 and is capped to 32767; zero goes to
                    // the else branch and stays 0.
                    nValue_16bit = (short)((nValue_16bit * 10) > nShortMax ? nShortMax : nValue_16bit * 10);
                }
                else
                {
                    short nShortMin = short.MinValue;
                    nValue_16bit = (short)((nValue_16bit * 10) < nShortMin ? nShortMin : nValue_16bit * 10);
                }
                (System.Windows.Application.Current as App).MainController.ShowAudioLine(nValue_16bit);
            }
        }
        void OnWaveInRecordingStopped(object sender, StoppedEventArgs stoppedEventArgs)
        {
            Save();
        }

        public void Start()
        {
            memoryStream = new MemoryStream();
            // The memory stream is wrapped so that disposing the writer would leave it open for
            // Save and Play to read.
            writer = new WaveFileWriter(new IgnoreDisposeStream(memoryStream), waveIn.WaveFormat);
            waveIn.StartRecording();
        }

        public void Stop()
        {
            waveIn.StopRecording();
        }

        public void Save()
        {
            using (var fs = File.Create("test.wav"))
            {

                // Writing leaves the position at the end, and CopyTo copies from the current
                // position, so the stream is rewound first.
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.CopyTo(fs);
            }

        }

        public void Play()
        {

            soundPlayer = new SoundPlayer(memoryStream);
            // The stream is rewound before Play because the player reads it from its current
            // position.
            memoryStream.Seek(0, SeekOrigin.Begin);

            soundPlayer.Play();


        }
        public void PlayStop()
        {
            if (soundPlayer != null)
            {
                soundPlayer.Stop();
            }
        }
    }
}
