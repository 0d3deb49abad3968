/*
 * MIDI device that broadcasts a master or global volume message, chosen by deviceType, once at
 * Start and again whenever volume changes.
 */
using UnityEngine;

namespace GalvaNix.EnchantedForest
{
    public class VolumeDevice : MIDIDevice
    {
        [System.Serializable]
        public enum DeviceType { MasterVolume, GlobalVolume };

        public DeviceType deviceType;
		
		private float m_volume;

        public float volume
		{
			get { return m_volume; }
            set
			{
				// Setting the same value sends nothing.
				if(value != m_volume)
				{
					m_volume = value;
					Send();
				}
			}
		}

		void Start ()
		{
			Send();
		}

		void Send ()
		{
			switch(deviceType)
			{
			case DeviceType.MasterVolume:
				SendMIDIMessage(MIDIMessage.CreateMasterVolumeMessage(volume));
				break;
			case DeviceType.GlobalVolume:
				SendMIDIMessage(MIDIMessage.CreateGlobalVolumeMessage(volume));
				break;
			default:
				Debug.LogWarning("Unknown device type.");
				break;
			}
		}
    }
}
