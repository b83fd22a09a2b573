/*
 * Trigger on a hero's melee weapon. While the current weapon is a Knife, each Character entering
 * it is hit through Hero.ColliderAttack with the dagger button's styles value.
 */
using System.Collections.Generic;
using DataDict;
using UnityEngine;

public class Weapon_Collider : MonoBehaviour
{
	public Hero hero;
    /// <summary>
    /// Objects already hit; cleared on disable, so each activation hits a target at most once, and
    /// the screen shakes only on its first hit.
    /// </summary>
    private List<GameObject> enemyAttack = new List<GameObject>();

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (!(BattleScene.Instance.hero is Hero))
		{
			return;
		}
		WeaponData weaponData = this.hero.GetWeaponData(this.hero.weaponIndex);
		if (weaponData.WeaponType != (int)WeaponType.Knife)
		{
			return;
		}
		Character character = collider.gameObject.GetComponent<Character>();
		if (character != null && !enemyAttack.Contains(collider.gameObject))
		{
            if (enemyAttack.Count < 1)
            {
                BattleScene.Instance.ShakeScreen(0f, 0.02f, 0.15f, 2, false);
            }

            this.hero.ColliderAttack(character, BattleUIController.Instance.daoButton.styles);
            enemyAttack.Add(collider.gameObject);
		}
	}

    private void OnDisable()
    {
        enemyAttack.Clear();
    }
}
