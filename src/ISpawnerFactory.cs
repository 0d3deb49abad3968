/*
 * Base for components that spawn pooled objects at a point on a slope. Spawn receives the
 * position, up normal, slope and surrounding keypoints in a SpawnerFactoryArgument, and objects
 * come from the assigned bank. GetDistanceAfterSpawn draws a gap between the configured min and
 * max, 50 to 250 by default.
 */
using UnityEngine;


public class SpawnerFactoryArgument
{
    public Vector2 position;
    public Vector2 normalUp;
    public Slope slope;
    public int indexKeypoint;
    public Vector2 keypointA;
    public Vector2 keypointB;
}

public abstract class ISpawnerFactory : MonoBehaviour
{
    public PoolObjectBank m_PoolObjectBank;
    public int m_NbChancesToBeSelected = 1;
    public abstract bool Spawn(SpawnerFactoryArgument spawnArg);
    public float m_DistanceAfterSpawnMin = 50f;
    public float m_DistanceAfterSpawnMax = 250f;
    public float m_OffsetZ = 1f;

    public PoolObject GetPoolObject()
    {
        return m_PoolObjectBank.GetPoolObject();
    }

    public int NbChancesToBeSelected
    {
        get { return m_NbChancesToBeSelected;  }
    }

    public float GetDistanceAfterSpawn()
    {
        return UnityEngine.Random.Range(m_DistanceAfterSpawnMin, m_DistanceAfterSpawnMax);
    }
}
