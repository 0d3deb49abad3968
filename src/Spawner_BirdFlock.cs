/*
 * Pooled marker that releases a flock of birds from the PoolBird bank once it lies to the right of
 * the screen's right bound. A coroutine places each bird at the marker with a random tilt of 45 to
 * 135 degrees and waits up to 0.15 s between birds. Finally it returns the marker to its own pool,
 * and m_bSpawning limits this to one coroutine per reuse.
 */
using UnityEngine;
using System.Collections;

public class Spawner_BirdFlock : Spawner
{
	private int m_NbBirds;
    private bool m_bSpawning;

    PoolObjectBank m_BirdPool;

    public override void OnCreatedByPool()
    {
        m_BirdPool = GameObject.Find("PoolBird").GetComponent<PoolObjectBank>();
    }

    public override void OnMoveFromPool ()
    {
		// The integer Random.Range excludes 7, so each flock has 3 to 6 birds.
		m_NbBirds = Random.Range (3, 7);
        m_bSpawning = false;
        base.OnMoveFromPool();
	}
	
	public override void OnMoveToPool ()
    {
		base.OnMoveToPool ();
	}

    protected override void Update()
    {
        base.Update();
        if (!m_bSpawning)
        {
            if (GameCamera.Singleton.BoundScreenMaxX < transform.position.x)
            {
                m_bSpawning = true;
                StartCoroutine(Spawn());
            }
        }
    }

    private IEnumerator Spawn()
    {
        // spawn
        for( int i = 0 ; i < m_NbBirds ; i++ )
        {
			Bird bird = m_BirdPool.GetPoolObject() as Bird;
			bird.transform.position = this.transform.position;
            bird.transform.rotation = Quaternion.identity;
            bird.transform.Rotate(new Vector3(0.0f, 0.0f,Random.Range(45.0f, 135.0f)));

            yield return new WaitForSeconds(Random.Range(0f, 0.15f));
        }

        PoolObjectBankOwner.MoveToPool(this);
    }
}
