using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out copies of its prefab, reusing the ones given back.
/// </summary>
public class SimpleObjectPool : MonoBehaviour
{
    [SerializeField] private GameObject _prefab;

    private Stack<GameObject> _returned = new Stack<GameObject>();

    public GameObject GetObject()
    {
        if (_returned.Count == 0) { return Instantiate(_prefab); }
        GameObject pooled = _returned.Pop();
        pooled.SetActive(true);
        return pooled;
    }

    public void ReturnObject(GameObject pObject)
    {
        pObject.SetActive(false);
        _returned.Push(pObject);
    }
}
