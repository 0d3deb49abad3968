/*
 * Drives this object's particle system for fever mode: plays it with a 1.0 StartShake camera
 * broadcast on OnFeverStart, stops it on OnFeverStop, and pins its renderer to the Ship sorting
 * layer.
 */
using UnityEngine;

public class FeverMode : MonoBehaviour 
{
    void Update()
    {
        // no need to update it every frame but ok ...
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Ship";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -5;
    }

    void OnFeverStart(ShuttlePawn pawn)
    {
        GetComponent<ParticleSystem>().Play();
        GameCamera.Singleton.BroadcastMessage("StartShake", 1.0f);
    }

    void OnFeverStop()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
