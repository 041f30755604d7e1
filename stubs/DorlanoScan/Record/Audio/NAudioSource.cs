// Stands in for the camera SDK's audio source list. NAudioSource lists the machine's microphones
// by their wave-in capabilities through NAudio (winmm); where winmm is absent the list is empty.
using System;
using System.Collections.Generic;
using NAudio.Wave;

namespace DorlanoScan.Record.Audio
{
    public interface IAudioSource
    {
        IEnumerable<Microphone> Microphones { get; }
    }

    public class Microphone
    {
        public Microphone(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class NAudioSource : IAudioSource
    {
        public IEnumerable<Microphone> Microphones
        {
            get
            {
                var microphones = new List<Microphone>();
                try
                {
                    for (int i = 0; i < WaveInEvent.DeviceCount; i++)
                        microphones.Add(new Microphone(WaveInEvent.GetCapabilities(i).ProductName));
                }
                catch (DllNotFoundException)
                {
                }
                return microphones;
            }
        }
    }
}
