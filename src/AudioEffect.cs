/*
 * Plays a clip on its AudioSource and destroys its GameObject on the first frame that source is
 * missing or silent, so PlayEffect must be called before that frame.
 */
using UnityEngine;

public class AudioEffect : MonoBehaviour 
{
	public AudioSource											m_AudioSource;

	public void PlayEffect(AudioClip clip)
	{
		m_AudioSource.clip = clip;
		m_AudioSource.Play();
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_AudioSource == null || !m_AudioSource.isPlaying)
			Destroy(this.gameObject);
	}
}
