/*
 * Base class for pooled level items. While an item is not picked up, it checks about once per
 * second whether it has scrolled past the left edge of the screen, and if so it returns itself to
 * its PoolObjectBank. Subclasses call the base OnPickedUp, Update and pool callbacks and add their
 * own effects.
 */
using UnityEngine;

/// <summary>
/// This class describes an item, which will be take or used by the player.
/// </summary>
public class Spawner : PoolObject
{
    protected Transform m_Transform;
    public Renderer m_Renderer;
    public SpriteRenderer m_SpriteRenderer;

    public Transform GetTransform() { return m_Transform; }

    private bool m_bPickedUp = false;
    public bool bPickedUp { get { return m_bPickedUp; } }

    private float m_UpdateTimer;
    private static float s_UpdateDeltaTime = 1.0f;

    protected virtual void Awake()
    {
        m_Transform = GetComponent<Transform>();
    }

    protected virtual void OnPickedUp(ShuttlePlayerController pc)
    {
        m_bPickedUp = true;
    }
    protected virtual void Update()
    {
        if (!m_bPickedUp)
        {
            // The check uses the Renderer bounds if set, else the SpriteRenderer bounds, else the
            // transform X. For example, an item whose right edge is at X 7 goes back to the pool
            // once the screen's left bound exceeds 10.
            if (m_UpdateTimer <= Time.time)
            {
                m_UpdateTimer = Time.time + s_UpdateDeltaTime;
                float screenMinX = GameCamera.Singleton.BoundScreenMinX;

                if (m_Renderer != null)
                {
                    if (m_Renderer.bounds.max.x + 3 < screenMinX)
                    {
                        PoolObjectBankOwner.MoveToPool(this);
                    }
                }
                else if (m_SpriteRenderer != null)
                {
                    if (m_SpriteRenderer.bounds.max.x + 3 < screenMinX)
                    {
                        PoolObjectBankOwner.MoveToPool(this);
                    }
                }
                else
                {
                    if (m_Transform.position.x + 5 < screenMinX)
                    {
                        PoolObjectBankOwner.MoveToPool(this);
                    }
                }
            }
        }
    }

    public override void OnMoveFromPool()
    {
        m_bPickedUp = false;
        enabled = true;
        // Waits 1.5 seconds after reuse before the first off-screen check.
        m_UpdateTimer = Time.time + 1.5f;
    }

    public override void OnMoveToPool()
    {
        enabled = false;
    }

    public void MoveToPool()
    {
        PoolObjectBankOwner.MoveToPool(this);
    }
}
