/*
 * Keeps a particle system one unit past the camera's right screen bound every frame, and restarts
 * it with a fresh random seed so successive plays differ.
 */
using UnityEngine;

public class Dust : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
        var maxX = GameCamera.Singleton.BoundScreenMaxX;
        var pos = transform.position;
        pos.x = maxX + 1f;
        transform.position = pos;
	}

    public void Play()
    {
        var ps = GetComponent<ParticleSystem>();
        // The int overload of Random.Range excludes the upper bound, so the value cast to uint is
        // never negative.
        ps.randomSeed = (uint)(UnityEngine.Random.Range(0, int.MaxValue));
        ps.Play();
    }

    public void Stop()
    {
        var ps = GetComponent<ParticleSystem>();
        ps.Stop();
    }
}
