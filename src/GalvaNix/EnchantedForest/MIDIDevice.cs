using UnityEngine;
using System.Collections.Generic;

namespace GalvaNix.EnchantedForest
{
    /// <summary>
    /// A device in the MIDI chain: what it sends goes to every device connected to it.
    /// </summary>
    public class MIDIDevice : MonoBehaviour
    {
        /// <summary>
        /// The devices receiving this one's messages, wired in the scene.
        /// </summary>
        public List<MIDIDevice> connectedDevices = new List<MIDIDevice>();

        public void SendMIDIMessage(MIDIMessage msg)
        {
            for (var i = 0; i < connectedDevices.Count; i++)
            {
                connectedDevices[i].OnMIDIMessage(msg);
            }
        }

        /// <summary>
        /// A plain device passes what it receives on to its own connections.
        /// </summary>
        protected virtual void OnMIDIMessage(MIDIMessage msg)
        {
            SendMIDIMessage(msg);
        }
    }
}
