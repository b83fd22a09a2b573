using UnityEngine;

/// <summary>
/// The weapon bar: one item per weapon slot of the hero. Tapping a slot that holds a weapon sets the
/// Change Weapon axis to it, and the axis is released once the switch has happened.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    public WeaponBarItem[] slots;

    public void RefreshWeaponBar()
    {
        Hero hero = BattleScene.Instance.GetHero();
        for (int i = 0; i < slots.Length; i++)
        {
            BattleWeapon w = i < hero.weapons.Length ? hero.weapons[i] : null;
            if (w == null || w.WeaponId == 0)
            {
                slots[i].Clear();
            }
            else
            {
                slots[i].AttackWeapon(w.WeaponId);
            }
        }
    }

    public void OnSlotClick(int slot)
    {
        BattleWeapon w = BattleScene.Instance.GetHero().weapons[slot];
        if (w != null && w.WeaponId != 0)
        {
            SimInput.SetAxis("Change Weapon", slot);
        }
    }

    void Update()
    {
        float axis = SimInput.GetAxis("Change Weapon");
        Hero hero = BattleScene.Instance.GetHero();
        if (axis != 0 && hero != null && hero.weaponIndex == (int)axis)
        {
            SimInput.SetAxis("Change Weapon", 0);
        }
    }
}
