/*
 * Keeps a stack of inactive PoolObjects cloned from one prefab, and Awake pre-creates
 * m_PoolSizeOnAwake of them. GetPoolObject pops the most recently returned object, cloning one
 * first when the stack is empty, then calls OnMoveFromPool. MoveToPool calls OnMoveToPool and
 * pushes the object back; objects also return themselves this way through their owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolObjectBank : MonoBehaviour
{
    public GameObject m_PoolObjectPrefab;
    public int m_PoolSizeOnAwake = 0;

    private List<PoolObject> m_PoolObjects = new List<PoolObject>();

    protected virtual void Awake()
    {
        InitPool(m_PoolObjectPrefab, m_PoolSizeOnAwake);
    }

    private void InitPool(GameObject prefab, int poolSize)
    {
        m_PoolObjectPrefab = prefab;
        for (int i = 0; i < poolSize; ++i)
        {
            InstantiatePoolObject();
        }
    }

    private void InstantiatePoolObject()
    {
        GameObject go = GameObject.Instantiate<GameObject>(m_PoolObjectPrefab);
        PoolObject poolObject = go.GetComponent<PoolObject>();
        poolObject.PoolObjectBankOwner = this;

        // New clones pass through the pool first, so OnMoveToPool deactivates them before
        // OnCreatedByPool runs.
        MoveToPool(poolObject);

        poolObject.OnCreatedByPool();
    }

    public PoolObject GetPoolObject()
    {
        if (m_PoolObjects.Count == 0)
        {
            InstantiatePoolObject();
        }

        PoolObject poolObject = m_PoolObjects[m_PoolObjects.Count - 1];
        m_PoolObjects.RemoveAt(m_PoolObjects.Count - 1);

        poolObject.OnMoveFromPool();
   
        return poolObject;
    }

    public void MoveToPool(PoolObject poolObject)
    {
        poolObject.OnMoveToPool();
        m_PoolObjects.Add(poolObject);
    }
}
