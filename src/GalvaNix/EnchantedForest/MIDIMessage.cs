namespace GalvaNix.EnchantedForest
{
    /// <summary>
    /// A message between MIDI devices. Notes carry the note number in intValue and the velocity
    /// (0..1) in floatValue; volume messages carry the volume (0..1) in floatValue.
    /// </summary>
    public class MIDIMessage
    {
        public enum MessageType { NoteOn, NoteOff, MasterVolume, GlobalVolume, Kill };

        public MessageType Type;
        public int intValue;
        public float floatValue;

        public MIDIMessage(MessageType type, int intValue, float floatValue)
        {
            Type = type;
            this.intValue = intValue;
            this.floatValue = floatValue;
        }

        public static MIDIMessage CreateMasterVolumeMessage(float volume)
        {
            return new MIDIMessage(MessageType.MasterVolume, 0, volume);
        }

        public static MIDIMessage CreateGlobalVolumeMessage(float volume)
        {
            return new MIDIMessage(MessageType.GlobalVolume, 0, volume);
        }
    }
}
