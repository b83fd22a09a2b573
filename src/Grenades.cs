/*
 * Plays a pooled explosion. Show borrows the object, parents it under the enemy root and calls
 * Init, which schedules the blast at 0.5 s and the return to the pool at 1 s. The blast plays a
 * sound, shakes the screen and damages each living enemy not tagged Fence whose offset from
 * m_Center lies within ±DamageRange on both axes.
 */
using UnityEngine;

public class Grenades : SceneObject
{
    bool Flipped;
    public Transform m_Center;
    public float Damage = 100;
    public Vector2 DamageRange = new Vector2(3,2);

    /// <param name="damageRange">(damageRange.x, damageRange.y)是从中心点向x轴y轴正方向的长度</param>
    private void Init(bool flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        Flipped = flipped;
        DamageRange = damageRange;
        Damage = damage;
        transform.position = pos;
        // A negative x scale mirrors the effect for flipped throwers.
        transform.localScale = new Vector3(Flipped ? -1 : 1, 1, 1);
        Invoke("InvokeDie",1f);
        Invoke("InvokePlaySound",0.5f);
    }

    public void InvokeDie()
    {
        PoolManager.Instance.ReturnResource(PoolManager.BombAnimFilePath, this.gameObject);
    }

    public void InvokePlaySound()
    {
        AudioManager.PlaySound(AudioManager.boomFilePath, 0.1f);
        //全屏抖动
        BattleScene.Instance.ShakeScreen(0, 0.07f, 0.87f, 5, true);
        //加害
        Character[] characters= BattleScene.Instance.GetEnemies();
        foreach (Character enemie in characters)
        {
            if(enemie.Dying)
                continue;
            else if(enemie.tag == "Fence")
                continue;
            Vector3 delta= enemie.transform.position - m_Center.position;
            if(Mathf.Abs(delta.x) <= DamageRange.x && Mathf.Abs(delta.y) <= DamageRange.y)
            {
                // Deals roughly half the enemy's max life plus Damage: lifeMax 1000 at a roll of
                // 0.5 gives 500+100. A RANDOM_D zombie keeps only 8% of the life part, giving
                // 40+100.
                float injure = enemie.lifeMax * Random.Range(0.48f,0.52f);
                if(enemie is Zombie && ((Zombie)enemie).defenceType == (int)DefenceType.RANDOM_D)
                    injure *= 0.08f;
                enemie.TakeDamage(injure + Damage);
            }
        }
    }

    public static GameObject Show(bool Flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        GameObject bombObj = PoolManager.Instance.BorrowResource(PoolManager.BombAnimFilePath); 
        BattleScene.Instance.enemiesRoot.AttachChild(bombObj.transform);
        bombObj.GetComponent<Grenades>().Init(Flipped,pos,damage,damageRange);
        return bombObj;
    }
}
