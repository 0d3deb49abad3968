/*
 * Runs a fixed pool of AudioSource voices on this GameObject for the sampler. SetPolyphony builds
 * the pool, and it must run before NoteOn, because FindVoice reads the first voice. NoteOn picks a
 * voice, sets its clip and envelope, and starts it. Update then moves each sounding voice's
 * envelope up through its attack or down through its release, frees voices whose source has
 * stopped, and starts an early release for one-shot clips. ApplyVolume sets the source volume to
 * the voice volume times the envelope, masterVolume and globalVolume.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalvaNix.EnchantedForest
{
    /// <summary>
    /// The sampler's voices: one AudioSource per voice, each with a volume envelope (attack on note on,
    /// release on note off or before a one-shot clip ends). Runs on unscaled time, as audio does.
    /// </summary>
    public class ChannelGroup : MonoBehaviour
    {
        /// <summary>
        /// A change to either level reaches a voice only when ApplyVolume next runs, which happens
        /// on NoteOn or in Update while the voice is sounding.
        /// </summary>
        public float masterVolume = 1;
        public float globalVolume = 1;

        class Voice
        {
            public AudioSource source;
            /// <summary>
            /// -1 marks a free voice. Update skips free voices, and FindVoice prefers them.
            /// </summary>
            public int note = -1;
            public float volume;
            public float envelope;
            public float attackRate;
            public float releaseRate;
            public float release;
            public bool bReleasing;
            public float startTime;
            public float endTime;
        }

        List<Voice> voices = new List<Voice>();
        /// <summary>
        /// When this is false, attack is ignored, every release stops the voice at once, and
        /// one-shot clips get no early fade.
        /// </summary>
        bool useEnvelope = true;

        /// <summary>
        /// Each call adds voices to the ones already there, so calling it twice gives the sum of
        /// both polyphony counts.
        /// </summary>
        public void SetPolyphony(int polyphony, bool useEnvelope)
        {
            this.useEnvelope = useEnvelope;
            for (var i = 0; i < polyphony; i++)
            {
                var voice = new Voice();
                voice.source = gameObject.AddComponent<AudioSource>();
                voice.source.playOnAwake = false;
                voices.Add(voice);
            }
        }

        public void NoteOn(int note, AudioClip clip, float volume, float amp, float pitch, float pan, float attack, float release, bool loop, bool startAtRandomPosition)
        {
            var voice = FindVoice(note);
            var source = voice.source;

            voice.note = note;
            voice.volume = volume * amp;
            voice.release = release;
            voice.bReleasing = false;
            voice.attackRate = 0;
            // With no attack, or with envelopes off, the voice starts at full level.
            voice.envelope = 1;
            if (useEnvelope && attack > 0)
            {
                voice.envelope = 0;
                // For example, an attack of 0.5 s gives a rate of 2 per second, so the envelope
                // reaches 1 after 0.5 s of unscaled time.
                voice.attackRate = 1 / attack;
            }

            source.Stop();
            source.clip = clip;
            source.pitch = pitch;
            source.panStereo = pan;
            source.loop = loop;
            source.time = startAtRandomPosition ? Random.Range(0, clip.length) : 0;
            voice.startTime = Time.unscaledTime;
            // This is the clip time left, divided by the playback rate. For example, a 4 s clip
            // started at 1 s with pitch 2 ends 1.5 s after start.
            voice.endTime = voice.startTime + (clip.length - source.time) / pitch;
            ApplyVolume(voice);
            source.Play();
        }

        public void NoteOff(int note, float release)
        {
            for (var i = 0; i < voices.Count; i++)
            {
                if (voices[i].note == note && !voices[i].bReleasing)
                {
                    StartRelease(voices[i], release);
                }
            }
        }

        public void Kill()
        {
            for (var i = 0; i < voices.Count; i++)
            {
                StopVoice(voices[i]);
            }
        }

        void Update()
        {
            var dt = Time.unscaledDeltaTime;
            for (var i = 0; i < voices.Count; i++)
            {
                var voice = voices[i];
                if (voice.note < 0)
                {
                    continue;
                }

                // A source that finished by itself, such as a one-shot clip past its end, frees
                // its voice here.
                if (!voice.source.isPlaying)
                {
                    voice.note = -1;
                    continue;
                }

                if (voice.bReleasing)
                {
                    // The envelope falls in a straight line at the rate StartRelease set.
                    voice.envelope -= voice.releaseRate * dt;
                    if (voice.envelope <= 0)
                    {
                        StopVoice(voice);
                        continue;
                    }
                }
                else
                {
                    if (voice.attackRate > 0)
                    {
                        voice.envelope = Mathf.Min(1, voice.envelope + voice.attackRate * dt);
                    }

                    // A one-shot clip fades out over the release before its end.
                    if (useEnvelope && !voice.source.loop && Time.unscaledTime >= voice.endTime - voice.release)
                    {
                        // This runs once, because bReleasing then keeps the voice out of this
                        // branch. If endTime has already passed, the release length is 0 or less
                        // and StartRelease stops the voice at once.
                        StartRelease(voice, voice.endTime - Time.unscaledTime);
                    }
                }

                ApplyVolume(voice);
            }
        }

        /// <summary>
        /// The voice already playing this note, else a silent one, else the oldest.
        /// </summary>
        Voice FindVoice(int note)
        {
            Voice free = null;
            // This needs at least one voice in the pool. For the oldest, ties in startTime keep
            // the earlier voice in the list.
            Voice oldest = voices[0];
            for (var i = 0; i < voices.Count; i++)
            {
                var voice = voices[i];
                if (voice.note == note)
                {
                    return voice;
                }
                if (free == null && voice.note < 0)
                {
                    free = voice;
                }
                if (voice.startTime < oldest.startTime)
                {
                    oldest = voice;
                }
            }
            return free != null ? free : oldest;
        }

        void StartRelease(Voice voice, float release)
        {
            if (!useEnvelope || release <= 0 || voice.envelope <= 0)
            {
                StopVoice(voice);
                return;
            }
            voice.bReleasing = true;
            // Dividing the current envelope by the release time makes it reach 0 after exactly
            // that many seconds. For example, an envelope of 0.6 with a release of 0.3 falls at 2
            // per second.
            voice.releaseRate = voice.envelope / release;
        }

        void StopVoice(Voice voice)
        {
            voice.source.Stop();
            voice.note = -1;
            voice.bReleasing = false;
        }

        void ApplyVolume(Voice voice)
        {
            voice.source.volume = voice.volume * voice.envelope * masterVolume * globalVolume;
        }
    }
}
