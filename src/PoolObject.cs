/*
 * Base for objects a PoolObjectBank recycles: the bank sets the owner on creation and calls these
 * hooks as an object leaves or enters its pool.
 */
using UnityEngine;

public abstract class PoolObject : MonoBehaviour
{
    private PoolObjectBank m_PoolObjectBankOwner;

    public PoolObjectBank PoolObjectBankOwner
    {
        get { return m_PoolObjectBankOwner; }
        set { m_PoolObjectBankOwner = value; }
    }

    public abstract void OnMoveFromPool();

    public abstract void OnMoveToPool();

    public virtual void OnCreatedByPool()
    {
    }
}
