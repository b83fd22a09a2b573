/*
 * Remains effect that plays its animation on Init, then returns to the pool it was given or is
 * destroyed without one.
 */
using UnityEngine;

public class ZombieBlood : SceneObject {

    GameObjectPool pool;
	
	public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;
        this.GetComponent<Animator>().SetTrigger("play");
    }
    public virtual void OnMyDestroy()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
