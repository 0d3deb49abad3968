using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>
/// A background layer consists of many chunks(which is actually a Game Object).
/// </para>
/// <para>
/// The basic controls for a layer consists of the following:
/// </para>
/// <para>
/// When the game start, we should shows some initial chunks already.
/// </para>
/// <para>
/// When the space ship move forward, new chunk will be added onto the end.
/// </para>
/// <para>
/// When the space ship move forward, the chunk which was outdated/staled will be salvaged back into the pool, so we could reuse it as the new added chunk.
/// </para>
/// <para>
/// The chunk recycled shouldn't be destroy, otherwise our chunk will suffer from gc 
/// </para>
/// <para>
/// Other layer's controls like move, rotate, scale, should apply on the whole layer at once, we shouldn't allow the end user to do that one by one.
/// </para>
/// <para>
/// The end user could define a chunk in sceneEditor, and then make it into the prefab. then the prefab would be attached to the layer and we could use that as our new chunk when we create new.
/// </para>
/// </summary>
public class IBackgroundLayerChunk : IBackgroundLayer
{
    [SerializeField] Material m_SharedMaterial;
    public Material SharedMaterial
    {
        get { return m_SharedMaterial; }
    }

    public GameObject m_BackgroundChunkPrefab;

    /// <summary>
    /// Active chunks stay ordered left to right, because each one is appended at the previous one's
    /// max X.
    /// </summary>
    List<IBackgroundChunk> m_BackgroundChunks = new List<IBackgroundChunk>();
    List<IBackgroundChunk> m_PoolBackgroundChunks = new List<IBackgroundChunk>();

    IBackgroundChunk GetBackgroundChunkFromPool()
    {
        IBackgroundChunk backgroundChunkRet = null;
        if (m_PoolBackgroundChunks.Count > 0)
        {
            // Taking the last pooled entry avoids shifting the list.
            backgroundChunkRet = m_PoolBackgroundChunks[m_PoolBackgroundChunks.Count - 1];
            m_PoolBackgroundChunks.RemoveAt(m_PoolBackgroundChunks.Count -1);
        }
        else
        {
            // With the pool empty, a new chunk is parented under this layer. Its owner is set once
            // and kept across reuse.
            var newBackgroundChunkGo = GameObject.Instantiate(m_BackgroundChunkPrefab);
            newBackgroundChunkGo.transform.parent = transform;
            newBackgroundChunkGo.transform.localPosition = Vector3.zero;
            newBackgroundChunkGo.transform.localRotation = Quaternion.identity;
            backgroundChunkRet = newBackgroundChunkGo.GetComponent<IBackgroundChunk>();
            backgroundChunkRet.BackgroundLayerOwner = this;
        }

        // Visibility is reapplied because SetShowLayer only reaches active chunks, so pooled ones
        // may be stale.
        backgroundChunkRet.OnMoveFromPool();
        backgroundChunkRet.SetShowLayer(bShowLayer);
        return backgroundChunkRet;
    }

    void MoveBackgroundChunkBackToPool(IBackgroundChunk backgroundChunk)
    {
        backgroundChunk.OnMoveToPool();
        m_BackgroundChunks.Remove(backgroundChunk);
        m_PoolBackgroundChunks.Add(backgroundChunk);
    }

    void AddNewChunk()
    {
        var newBackgroundChunk = GetBackgroundChunkFromPool();
        if (m_BackgroundChunks.Count == 0)
        {
            // The first chunk starts at the camera's left edge. Later ones abut the last chunk.
            newBackgroundChunk.transform.localPosition = new Vector3(GameCamera.Singleton.BoundScreenMinX, 0f, 0f);
        }
        else
        {
            newBackgroundChunk.transform.localPosition = new Vector3(m_BackgroundChunks[m_BackgroundChunks.Count - 1].GetMaxBoundX(), 0f, 0f);
        }
        m_BackgroundChunks.Add(newBackgroundChunk);
    }

    protected override void SetShowLayer(bool bShow)
    {
        foreach (var backgroundChunk in m_BackgroundChunks)
        {
            backgroundChunk.SetShowLayer(bShow);
        }
    }

    public override void translate(float translateX, float translateY)
    {
        // Only active chunks move. Pooled chunks get repositioned when they are reused.
        for (int i = 0; i < m_BackgroundChunks.Count; i++)
        {
            var backgroundChunk = m_BackgroundChunks[i];
            backgroundChunk.transform.position += new Vector3(translateX, translateY, 0f);
        }
    }

    protected override void Update()
    {
        // Translation still runs while hidden. Recycling and adding chunks do not.
        base.Update();
        if (!bShowLayer)
            return;

        var cameraMinX = GameCamera.Singleton.BoundScreenMinX;
        var cameraMaxX = GameCamera.Singleton.BoundScreenMaxX;

        // Recycles every leading chunk whose right edge has passed the camera's left edge.
        while (m_BackgroundChunks.Count > 0 && m_BackgroundChunks[0].GetMaxBoundX() < cameraMinX)
        {
            MoveBackgroundChunkBackToPool(m_BackgroundChunks[0]);
        }

        // At most one chunk is added per frame, so a wide view takes several frames to fill.
        if (m_BackgroundChunks.Count == 0 || m_BackgroundChunks[m_BackgroundChunks.Count - 1].GetMaxBoundX() < cameraMaxX + 3f)
        {
            AddNewChunk();
        }
    }
}
