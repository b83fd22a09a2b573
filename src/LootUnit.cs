using UnityEngine;

/// <summary>
/// One kind of loot a character drops on death: lootCount copies of lootObj's resource, each worth
/// lootValue.
/// </summary>
[System.Serializable]
public class LootUnit
{
    public GameObject lootObj;
    public int lootCount;
    public int lootValue;
}
