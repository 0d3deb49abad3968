using System;
using UnityEngine;

public class KG_InfiniteRun : KG_Run
{
    public KG_InfiniteRun()
    {
    }

    // Ignores the requested level and picks a random one
    public override void SetLevel(int level)
    {
        level = UnityEngine.Random.Range(0, 10);
        base.SetLevel(level);
    }
}
