/*
 * Places five coins around keypoint B, but only where A is not lower than B. Otherwise it returns
 * false, so SpawnManager keeps this factory for its next step.
 */
using UnityEngine;

public class SpawnerFactory_Coin : ISpawnerFactory
{
    public override bool Spawn(SpawnerFactoryArgument spawnArg)
    {
        if (spawnArg.keypointA.y < spawnArg.keypointB.y)
            return false;

        // The second group needs the keypoint after B, so keypoints are generated when index+2 is
        // not yet in the list.
        if( spawnArg.slope.Keypoints.Count <= spawnArg.indexKeypoint + 2 )
        {
            spawnArg.slope.generateKeypoints();
        }

        float pace = 3.0f;

        Vector3 position = Vector3.zero;
        position.z = transform.position.z + m_OffsetZ;
        Vector2 keypointA = spawnArg.keypointA;
        Vector2 keypointB = spawnArg.keypointB;
        // do the first part
        for (int i = 0; i < 3; i++)
        {
            // With a pace of 3, this loop places coins at B.x, B.x-3 and B.x-6 on segment AB, and
            // the next loop places them at B.x+3 and B.x+6 on the following segment.
            position.x = keypointB.x - i * pace;
            position.y = Slope.GetSlopeHeight(keypointA, keypointB, position.x);

            Spawner spawner = GetPoolObject() as Spawner;
            spawner.transform.position = position;
            spawner.transform.rotation = Quaternion.identity;
        }

        // do the second part
        keypointA = spawnArg.keypointB;
        keypointB = spawnArg.slope.Keypoints[spawnArg.indexKeypoint + 2].position;
        for (int i = 1; i < 3; i++)
        {
            position.x = keypointA.x + i * pace;
            position.y = Slope.GetSlopeHeight(keypointA, keypointB, position.x);

            Spawner spawner = GetPoolObject() as Spawner;
            spawner.transform.position = position;
            spawner.transform.rotation = Quaternion.identity;
        }

        return true;
    }
}
