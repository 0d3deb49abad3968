/*
 * Base for one pooled piece of a background layer, whose owning layer takes it from or returns it
 * to a pool through the move hooks. The owner also places it by its right edge and recycles it by
 * that edge.
 */
using UnityEngine;

public abstract class IBackgroundChunk : MonoBehaviour
{
    private IBackgroundLayerChunk m_BackgroundLayerOwner = null;

    abstract public void CreateRender();

    public IBackgroundLayerChunk BackgroundLayerOwner
    {
        get
        {
            return m_BackgroundLayerOwner;
        }
        set
        {
            m_BackgroundLayerOwner = value;
        }
    }

    abstract public void SetShowLayer(bool bShow);

    /// <summary>
    /// Right edge in world X: the next chunk is placed here, and this one is recycled once the edge
    /// passes left of the camera.
    /// </summary>
    abstract public float GetMaxBoundX();

    abstract public void OnMoveFromPool();

    abstract public void OnMoveToPool();

    abstract public void SetSharedMaterial(Material material);

    abstract public Material GetSharedMaterial();
}
