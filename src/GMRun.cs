/*
 * Shared base for run modes: entering Waiting does the GameMode setup first, then spawns one
 * player from the prefab.
 */
using UnityEngine;

public abstract class GMRun : GameMode
{
    [SerializeField]
    protected GameObject m_PlayerPrefab;

    [SerializeField]
    protected Slope m_MainSlope;

    protected override void OnWaitingStart()
    {
        base.OnWaitingStart();

        SpawnPlayer();
    }

    protected virtual void SpawnPlayer()
    {
        Instantiate(m_PlayerPrefab, new Vector3(150, 10f, -5), Quaternion.identity);
    }
}
