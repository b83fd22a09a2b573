/*
 * Moves a dropped item toward its target and picks it up. Each frame, once the target (the hero
 * unless HeroIsTarget is off) is within attachDistance, the item slides toward it. Within
 * pickUpDistance, PickUp plays the sound and the item is marked dying, then either plays its dying
 * animation or leaves through Destroy. Destroy returns the object to the pool given in Init, or
 * destroys it if there is none. StartAppearAnim runs a bouncing drop with only showObj active.
 */
using UnityEngine;
using System.Collections;

public class Loot : SceneObject
{

    public string resourcePath;

    protected GameObjectPool pool;

    public float value;
    public string pickUpSound;

    public Animator animator;
    
    public float pickUpDistance = .2f;  // 物品收拾范围
    public float attachDistance = 1.0f; // 物品开始吸取的范围
    public float attachSpeed = 10;      // 物品开始吸取的速度
    public bool HeroIsTarget;           // 掉落道具的吸取方式 开始死亡 是否是直接向hero吸取
    protected Vector3 targetPos;

    public bool _dying = false;         // 道具物品 吸取过程中状态 当状态一变 则道具开始不会变动

    // 外加组建组合的物件 一般会针对 显隐进行表现
    public GameObject showObj = null;

	protected virtual void Start()
	{
        // Start and Init reset the same flags, so a pooled item picked up earlier can be reused.
        _dying = false;
        this.HeroIsTarget = true;
    }

	public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _dying = false;
        this.HeroIsTarget = true;
    }

    /// <summary>
    /// 物品更新
    /// </summary>
    protected override void Update()
    {
        if(_dying)//死亡效果没播放完时不执行以下逻辑
            return;
        if (HeroIsTarget)
        {
            targetPos = BattleScene.Instance.hero.transform.position;
        }
        Vector3 disPos = targetPos - transform.position;
        disPos.z = 0;
        float magnitude = disPos.magnitude;
        if(magnitude <= attachDistance)
        {
            // If this frame's step would overshoot, the item is treated as arrived. Speed 10 at
            // 0.02 s steps 0.2, so from 0.15 away it is picked up without moving.
            Vector3 velocity = Vector3.Normalize(disPos) * attachSpeed * Time.deltaTime;
            velocity.z = 0;
            if(velocity.magnitude > magnitude)
                magnitude = 0;
            else
                transform.position += velocity ;
        }
        if (magnitude <= pickUpDistance)
        {
            PickUp();
    		_dying = true;
			if(animator != null)
			{
				animator.SetBool("dying", true);
			}
			else
			{
				Destroy();
			}
        }
        base.Update();
    }
    protected virtual void PickUp()
    {
        AudioManager.PlaySound(pickUpSound);
    }
    public void Destroy()
    {
        if(pool != null){
            pool.Return(gameObject);
        } else {
            GameObject.Destroy(gameObject);
        }
    }
    

    public virtual void StartAppearAnim()
    {
        if(showObj == null)
        {
            return;
        }
        // Runs two bounces with horizontal speed 0.5, launch speed 3 to 4, horizontal drag 0.1 and
        // gravity 8.
        StartCoroutine(AppearAnim(2, 0.5f, 3, 4, 0.1f, 8));
    }
    protected virtual IEnumerator AppearAnim(int count, float vxValue, float vyValueMin, float vyValueMax, float axValue, float ayValue)
    {
        transform.SetChildActive(showObj.name);
        
        float sign = Random.value;
        sign = (sign >= 0.5) ? -1 : 1;
        
        float vx0 = vxValue * sign;
        float vy0 = Random.Range(vyValueMin, vyValueMax);
        float ax = axValue * sign;
        float ay = ayValue;
        
        float vx = vx0;
        float vy = vy0;
        while(count > 0)
        {
            vy -= ay * Time.deltaTime;
            
            if(ax > 0 && vx > 0 || ax < 0 && vx < 0)
                vx -= ax * Time.deltaTime;
            else
                vx = 0;
            // A bounce happens when the fall speed matches the launch speed; the item then rises
            // at 55% of it, so 4 becomes 2.2.
            if(vy + vy0 <= 0)
            {
                count --;
                vy = - vy * 0.55f;
                vy0 = vy;
            }

            // Horizontal motion stops outside the hero's move range.
            if(BattleScene.Instance.hero.moveRange.xMax < transform.position.x
                || BattleScene.Instance.hero.moveRange.xMin > transform.position.x)
            {
                vx = 0;
            }
            
            float moveY = vy * Time.deltaTime;
            float moveX = vx * Time.deltaTime;
            
            transform.Translate(moveX, moveY, 0);
            yield return new WaitForEndOfFrame();
        }
        
        Vector3 pos = transform.position;
        // The final height is clamped; with attachDistance 1 the range is -3.2 to 1.5.
        if(pos.y < -2.2f - attachDistance)
            pos.y = -2.2f - attachDistance;
        else if(pos.y > 0.5f + attachDistance)
            pos.y =  0.5f + attachDistance;
        transform.position = pos;
        
        transform.SetAllChildActive();
    }
}
