/*
 * Keeps pools of inactive prefab copies keyed by pool kind. Awake builds one pool per inspector
 * entry; GetObjectPooling returns a pool, whose GetObject hands out the first inactive copy or
 * grows the pool by one. Copies are returned inactive, so the caller activates them, and
 * deactivating one makes it available again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of inactive copies of prefabs, reused instead of instantiating each time.
/// </summary>
public class TheObjectPoolingManager : MonoBehaviour
{
    public static TheObjectPoolingManager Instance;

    [Serializable]
    public class PoolConfig
    {
        public TheEnumManager.POOL ePool;
        public GameObject objPrefab;
        public int iCount;
    }

    public class ObjectPooling
    {
        private GameObject _prefab;
        private Transform _parent;
        public List<GameObject> LIST_OBJECT = new List<GameObject>();

        /// <summary>
        /// Creates the requested number of copies up front, all inactive under the manager.
        /// </summary>
        public ObjectPooling(GameObject _prefab, int _count, Transform _parent)
        {
            this._prefab = _prefab;
            this._parent = _parent;
            for (int i = 0; i < _count; i++)
                CreateObject();
        }

        private GameObject CreateObject()
        {
            GameObject _obj = Instantiate(_prefab, _parent);
            _obj.SetActive(false);
            LIST_OBJECT.Add(_obj);
            return _obj;
        }

        public GameObject GetObject()
        {
            foreach (GameObject _obj in LIST_OBJECT)
            {
                // Skips copies destroyed elsewhere, which Unity compares equal to null, and active
                // ones still in use.
                if (_obj && !_obj.activeSelf)
                    return _obj;
            }
            // When all copies are busy the pool grows by one and keeps the new copy.
            return CreateObject();
        }
    }

    [SerializeField] private List<PoolConfig> LIST_POOL;
    private Dictionary<TheEnumManager.POOL, ObjectPooling> _pools = new Dictionary<TheEnumManager.POOL, ObjectPooling>();

    private void Awake()
    {
        Instance = this;
        foreach (PoolConfig _config in LIST_POOL)
            CreateNewItemPool(_config.ePool, _config.objPrefab, _config.iCount);
    }

    public void CreateNewItemPool(TheEnumManager.POOL _pool, GameObject _prefab, int _count)
    {
        ObjectPooling _old;
        // Recreating a pool destroys its old copies, including active ones, before replacing it.
        if (_pools.TryGetValue(_pool, out _old))
        {
            foreach (GameObject _obj in _old.LIST_OBJECT)
                Destroy(_obj);
        }
        _pools[_pool] = new ObjectPooling(_prefab, _count, transform);
    }

    public ObjectPooling GetObjectPooling(TheEnumManager.POOL _pool)
    {
        // A kind never configured throws KeyNotFoundException.
        return _pools[_pool];
    }
}
