using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Several ObjectPools, picked at random: evenly (GetRandomObject) or by the weight each prefab was
/// added with (GetRandomRangeObject).
/// </summary>
[System.Serializable]
public class MultiObjectPool
{
    List<ObjectPool> m_listPool = new List<ObjectPool>();
    List<float> m_listWeight = new List<float>();

    public ObjectPool AddPrefab(GameObject _prefab, GameObject _parent, float _weight)
    {
        ObjectPool pool = new ObjectPool(_prefab, _parent);
        m_listPool.Add(pool);
        m_listWeight.Add(_weight);
        return pool;
    }

    public ObjectPool GetRandomPool()
    {
        if (m_listPool.Count == 0)
            return null;
        return m_listPool[Random.Range(0, m_listPool.Count)];
    }

    public GameObject GetRandomObject()
    {
        ObjectPool pool = GetRandomPool();
        return pool != null ? pool.GetDisabledObject() : null;
    }

    /// <summary>
    /// A pool's chance is its weight over the sum of weights; with no positive weight the choice
    /// is even.
    /// </summary>
    public GameObject GetRandomRangeObject()
    {
        float total = 0f;
        for (int i = 0; i < m_listWeight.Count; i++)
        {
            total += Mathf.Max(0f, m_listWeight[i]);
        }
        if (total <= 0f)
            return GetRandomObject();

        float pick = Random.value * total;
        for (int i = 0; i < m_listPool.Count; i++)
        {
            float weight = Mathf.Max(0f, m_listWeight[i]);
            if (weight <= 0f)
                continue;
            if (pick < weight)
                return m_listPool[i].GetDisabledObject();
            pick -= weight;
        }

        // Random.value can be 1, which falls past the last pool: take the last weighted one.
        for (int i = m_listPool.Count - 1; i >= 0; i--)
        {
            if (m_listWeight[i] > 0f)
                return m_listPool[i].GetDisabledObject();
        }
        return null;
    }

    public void DisablePrefabs()
    {
        for (int i = 0; i < m_listPool.Count; i++)
        {
            m_listPool[i].DisablePrefab();
        }
    }
}
