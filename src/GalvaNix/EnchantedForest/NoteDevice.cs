using UnityEngine;

namespace GalvaNix.EnchantedForest
{
    /// <summary>
    /// Starts the ambience: each time its object becomes active it sets the volume device's level and
    /// plays its note on the devices connected to it.
    /// </summary>
    public class NoteDevice : MIDIDevice
    {
        public VolumeDevice volumeDevice;
        public float volume = 1;
        public int note = 60;
        public float velocity = 1;

        private void OnEnable()
        {
            volumeDevice.volume = volume;
            SendMIDIMessage(new MIDIMessage(MIDIMessage.MessageType.NoteOn, note, velocity));
        }
    }
}
