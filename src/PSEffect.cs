using UnityEngine;

// handles removal of particle effects with no childs after finishing
public class PSEffect : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
        // Destroys the object once neither particles nor audio are playing. A missing component
        // counts as finished.
        if(GetComponent<ParticleSystem>() == null || GetComponent<ParticleSystem>().isPlaying == false)
        {
            if(GetComponent<AudioSource>() == null || GetComponent<AudioSource>().isPlaying == false)
            {
                DestroyObject(this.gameObject);
            }
        }
	}

}
