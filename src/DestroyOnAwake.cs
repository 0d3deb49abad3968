/*
 * Destroys its own GameObject as soon as it wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DestroyOnAwake : MonoBehaviour 
{
	void Awake ()
	{
		Destroy (gameObject);
	}
}
