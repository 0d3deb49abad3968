/*
 * A pooled sprite that flies for four seconds and then returns itself to its bank. OnMoveFromPool
 * sets the deadline and turns the renderer, animator and Update on, and OnMoveToPool turns them
 * off. Each frame it moves along its own x axis while its heading drifts randomly.
 */
using System;
using UnityEngine;

public class Bird: PoolObject
{
    public override void OnMoveFromPool()
    {
        m_Timer = Time.time + 4f;
        m_SpriteRenderer.enabled = true;
        m_Animator.enabled = true;
        enabled = true;
    }

    public override void OnMoveToPool()
    {
        m_SpriteRenderer.enabled = false;
        m_Animator.enabled = false;
        enabled = false;
    }


    private float m_Timer = 0f;
    public Transform m_BirdRendererTrans;
    public Transform m_Transform;
    public SpriteRenderer m_SpriteRenderer;
    public Animator m_Animator;

    void Update()
    {
        if (m_Timer < Time.time)
        {
            PoolObjectBankOwner.MoveToPool(this);
        }

        Vector3 localScale = m_BirdRendererTrans.localScale;
        // eulerAngles gives 0 to 360, so any z above 90 (315 as well) mirrors the renderer on both
        // axes. The scale is only written when the x sign differs.
        if (m_Transform.localRotation.eulerAngles.z > 90f)
        {
            localScale.x = -Mathf.Abs(localScale.x);
            localScale.y = -Mathf.Abs(localScale.y);
        }
        else
        {
            localScale.x = Mathf.Abs(localScale.x);
            localScale.y = Mathf.Abs(localScale.y);
        }
        if (m_BirdRendererTrans.localScale.x != localScale.x)
        {
            m_BirdRendererTrans.localScale = localScale;
        }

        m_Transform.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(-3f, 3f) * Time.deltaTime));

        m_Transform.Translate(new Vector3(UnityEngine.Random.Range(5f, 10f) * Time.deltaTime, 0, 0));
    }
}
