using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable copies of one resource. Borrow hands out an inactive copy (or a new one made from the
/// resource) activated; Return deactivates the object and keeps it for the next borrow.
/// </summary>
public class GameObjectPool
{
    private string _path;
    private Object _resource;
    private Stack<GameObject> _free = new Stack<GameObject>();

    public GameObjectPool(string path)
    {
        _path = path;
        _resource = Resources.Load(path);
    }

    public GameObject Borrow()
    {
        GameObject go = null;
        while (go == null && _free.Count > 0)
        {
            go = _free.Pop();
        }
        if (go == null)
        {
            go = (GameObject)Object.Instantiate(_resource);
            go.name = _resource.name;
        }
        go.SetActive(true);
        return go;
    }

    public void Return(GameObject go)
    {
        go.SetActive(false);
        if (!_free.Contains(go))
        {
            _free.Push(go);
        }
    }
}
