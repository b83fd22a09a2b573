using UnityEngine;

/// <summary>
/// Base of every object that lives in the battle scene. Keeps the scale the object was built with,
/// so data-driven scaling always starts from it.
/// </summary>
public class SceneObject : MonoBehaviour
{
    public Vector3 defaultlocalScale;

    protected virtual void Awake()
    {
        defaultlocalScale = transform.localScale;
    }

    protected virtual void Update()
    {
    }
}
