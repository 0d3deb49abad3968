/*
 * Sampler driven by MIDI messages. Awake adds a ChannelGroup sized from the patch, and each
 * message is mapped onto it. A NoteOn picks the first clip whose zone holds the note, derives
 * amplitude from velocity and pitch from the distance to the clip's root note, then starts a
 * voice. Note-off, volume and kill messages go straight to the channel group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalvaNix.EnchantedForest
{
    public class Sampler : MIDIDevice
    {
        public SamplerPatch patch;

        ChannelGroup channels;

        private void Awake()
        {
            // Channel Group
            channels = gameObject.AddComponent<ChannelGroup>();
            // patch must be assigned before Awake; polyphony and envelope use are read from it
            // only here.
            channels.SetPolyphony(patch.Polyphony, patch.useEnvelope);
            channels.masterVolume = patch.MasterVolume;
        }

        private void Start()
        {

        }

        protected override void OnMIDIMessage(MIDIMessage msg)
        {
            switch (msg.Type)
            {
                case MIDIMessage.MessageType.NoteOn:
                    // Find a corresponding clip
                    for (var i = 0; i < patch.Clips.Count; i++)
                    {
                        var note = msg.intValue;
                        var clip = patch.Clips[i];
                        // Zones include both ends and the first match in list order wins; a note
                        // in no zone reaches break and plays nothing.
                        if (note >= clip.ZoneStart && note <= clip.ZoneEnd)
                        {
                            // Note On (clip assigned)
                            var velocity = msg.floatValue;
                            // Amp calc
                            var amp = SamplerUtils.GetAmp(velocity, patch.velocitySensitivity);
                            // Pitch calc
                            var pitch = SamplerUtils.SemitonesToRatio(msg.intValue, clip.RootNote);
                            pitch = SamplerUtils.Randomize(pitch, patch.PitchRandomization);
                            // Keeps the playback ratio within 0.1 to 10 after randomization.
                            pitch = Mathf.Clamp(pitch, 0.1f, 10f);
                            // Pan randomization
                            var pan = SamplerUtils.Randomize(0.0f, Mathf.Clamp01(patch.PanRandomization));
                            channels.NoteOn(note, clip.clip, clip.volume, amp, pitch, pan, patch.Attack, patch.Release, clip.loop, clip.startAtRandomPosition);
                            return;
                        }

                    }
                    break;

                case MIDIMessage.MessageType.NoteOff:
                    // Goes by note number alone, with no zone check, using the patch release time.
                    channels.NoteOff(msg.intValue, patch.Release);
                    break;

                case MIDIMessage.MessageType.MasterVolume:
                    channels.masterVolume = msg.floatValue;
                    break;

                case MIDIMessage.MessageType.GlobalVolume:
                    channels.globalVolume = msg.floatValue;
                    break;

                case MIDIMessage.MessageType.Kill:
                    channels.Kill();
                    break;

                default:
                    print("Unknown MIDIMessageType");
                    break;
            }
        }

    }

    [System.Serializable]
    public class SamplerPatch
    {
        public int Polyphony = 4;
        public float Attack;
        public float MasterVolume = 1;
        public bool useEnvelope = true;
        public float velocitySensitivity;
        public float Release = 3;
        public float PitchRandomization;
        public float PanRandomization;
        public List<Clip> Clips;
    }

}
