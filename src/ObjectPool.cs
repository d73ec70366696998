using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clones of one prefab under a parent. A clone takes the prefab's active state, when it is made and
/// when the prefab is disabled; an inactive clone is a free one: GetDisabledObject hands it out and
/// the caller activates it.
/// </summary>
[System.Serializable]
public class ObjectPool
{
    GameObject m_prefab;
    GameObject m_parent;
    List<GameObject> m_listObject = new List<GameObject>();

    public ObjectPool(GameObject _prefab, GameObject _parent)
    {
        m_prefab = _prefab;
        m_parent = _parent;
    }

    public void CloneObjects(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            CloneObject();
        }
    }

    GameObject CloneObject()
    {
        GameObject go = HelpUtil.CloneGameObject(m_prefab, m_parent);
        m_listObject.Add(go);
        return go;
    }

    /// <summary>
    /// A free (inactive) clone; when none is free a new one is added to the pool.
    /// </summary>
    public GameObject GetDisabledObject()
    {
        // Clones destroyed with their parent are dropped.
        m_listObject.RemoveAll(go => go == null);

        for (int i = 0; i < m_listObject.Count; i++)
        {
            GameObject go = m_listObject[i];
            if (!go.activeSelf)
                return go;
        }
        return CloneObject();
    }

    public void DisablePrefab()
    {
        m_prefab.SetActive(false);
        for (int i = 0; i < m_listObject.Count; i++)
        {
            m_listObject[i].SetActive(false);
        }
    }

    public GameObject GetPrefabObject()
    {
        return m_prefab;
    }
}
