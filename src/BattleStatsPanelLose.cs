/*
 * Fills the lose panel. It shows a tip, and offers one item the player doesn't own yet, a weapon
 * or a hero, taken from the level's three recommended weapons and three recommended heroes. The
 * offer is priced in real money if it has a money price. Otherwise it uses gems, or else gold,
 * shown at 80% of the original. Buying deducts the discounted gold and gems, grants and equips the
 * item, saves, and continues through the stats controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BattleStatsPanelLose : MonoBehaviour
{
    public GameObject dead;
    public GameObject recommend;
    public GameObject content;
    /// <summary>
    /// True when the offer is a weapon, false for a hero; Buy_Success reads it to decide what to
    /// grant.
    /// </summary>
    private bool RecommendWeaponFlag;
    private WeaponData _weaponData;
    private HeroData _heroData;
    /// <summary>
    /// Gold, Gem and Price hold the current offer's cost as set by Recommend, with gold or gem
    /// already discounted; OnBuyClick charges Gold and Gem.
    /// </summary>
    private int Gold;
    private int Gem;
    private int Price;
    /// <summary>
    /// Price multiplier for gem and gold offers; 100 gems become 80.
    /// </summary>
    private float discount = 0.8f;
    public void Show()
    {
        LevelData levelData = BattleScene.Instance.levelData;
        Recommend(levelData);
        //收集玩家关卡失败的数据
        CollectInfoManager.LevelFailed(new string[] { levelData.Id.ToString() });
    }
    private void ShowGift()
    {
        GiftData data = DataManager.GiftDatas.GetObject(15);
        if (Random.value < 0.5f && !GameRunningData.Instance.CharactersBuyFlag.Contains(data.Gift2ExtraData))
        {
            GiftUIControl.Instance.ShowJUESE(data);
        }
        else
        {
            List<GiftData> datas = new List<GiftData>();
            foreach (GiftData gift in DataManager.GiftDatas.Objects)
            {
                if (gift.Type == (int)Gift_Type.武器 && !Util.IsHaveWeapon(gift.Gift1ExtraData))
                {
                    datas.Add(gift);
                }
            }
            if (datas.Count > 0)
            {
                GiftUIControl.Instance.ShowWUQI(datas[Random.Range(0, datas.Count)]);
            }
        }
    }
    private void Recommend(LevelData levelData)
    {
        List<int> recommendWeapons = new List<int>();
        // A slot counts only if it is above 0 and not already owned; the stored id is passed
        // through Util.GetOriginalID.
        if (levelData.Recommend1 > 0 && !Util.IsHaveWeapon(levelData.Recommend1))
            recommendWeapons.Add(Util.GetOriginalID(levelData.Recommend1));
        if (levelData.Recommend2 > 0 && !Util.IsHaveWeapon(levelData.Recommend2))
            recommendWeapons.Add(Util.GetOriginalID(levelData.Recommend2));
        if (levelData.Recommend3 > 0 && !Util.IsHaveWeapon(levelData.Recommend3))
            recommendWeapons.Add(Util.GetOriginalID(levelData.Recommend3));

        List<int> recommendHeroes = new List<int>();
        if (levelData.RecommendHero1 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero1))
            recommendHeroes.Add(Util.GetOriginalID(levelData.RecommendHero1));
        if (levelData.RecommendHero2 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero2))
            recommendHeroes.Add(Util.GetOriginalID(levelData.RecommendHero2));
        if (levelData.RecommendHero3 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero3))
            recommendHeroes.Add(Util.GetOriginalID(levelData.RecommendHero3));

        content.SetActive(true);
        // Type 2 levels show a random general tip; other levels show their own mission tip.
        if (levelData.Type == 2)
        {
            content.GetComponent<UILabel>().text = GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
        }
        else
        {
            content.GetComponent<UILabel>().text = levelData.MissionTips;
        }
            // With nothing left to offer, only the dead view is shown and no price is computed.
            if (recommendWeapons.Count == 0 && recommendHeroes.Count == 0)
        {
            dead.SetActive(true);
            recommend.SetActive(false);
            return;
        }
        if (recommendWeapons.Count == 0 && recommendHeroes.Count != 0)
        {
            RecommendWeaponFlag = false;
        }
        else if (recommendWeapons.Count != 0 && recommendHeroes.Count == 0)
        {
            RecommendWeaponFlag = true;
        }
        else
        {
            // When both lists have entries, weapon or hero is a coin flip.
            RecommendWeaponFlag = Random.value < 0.5f;
        }
        dead.SetActive(false);
        recommend.SetActive(true);
        GameObject tipGo = null;
        Transform weaponBar = null;
        Transform heroBar = null;
        Transform price = null;
        Transform originalPrice = null;
        GameObject limitedTime = null;
        // Parts of the recommend view are found by exact child name.
        for (int i = 0; i < recommend.transform.GetChildCount(); ++i)
        {
            GameObject go = recommend.transform.GetChild(i).gameObject;
            if (go.name.Equals("WeaponTip")) tipGo = go;
            else if (go.name.Equals("WeaponBar")) weaponBar = go.transform;
            else if (go.name.Equals("HeroBar")) heroBar = go.transform;
            else if (go.name.Equals("Price")) price = go.transform;
            else if (go.name.Equals("OriginalPrice")) originalPrice = go.transform;
            else if (go.name.Equals("limited time discount！"))limitedTime = go;
        }
        weaponBar.gameObject.SetActive(RecommendWeaponFlag);
        heroBar.gameObject.SetActive(!RecommendWeaponFlag);
        if (RecommendWeaponFlag)
        {
            int weaponId = recommendWeapons[Random.Range(0, recommendWeapons.Count)];
            _weaponData = DataManager.Weapons.GetObject(weaponId);

            // A new icon instance is added under the bar each time Recommend runs.
            Transform w = (Instantiate(_weaponData.IconPrefab) as GameObject).transform;
            weaponBar.AttachChild(w);
            w.localPosition = Vector3.zero;
            w.localEulerAngles = Vector3.zero;
            w.localScale = Vector3.one * 1.7f;
            foreach (UI2DSprite s in w.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises each sprite's depth by 4, since NGUI draws higher depth over lower.
                s.depth = s.depth + 4;
            }
            tipGo.SetActive(true);
            tipGo.GetComponent<UILabel>().text = _weaponData.Name;

            // A weapon whose unlock level is above the current level costs its unlock gold and
            // gems plus its money price; otherwise it costs its normal gold and gem price and no
            // money.
            if (_weaponData.UnlockLevel > GameRunningData.Instance.CurrLevel)
            {
                Gold = _weaponData.UnlockGold;
                Gem = _weaponData.UnlockGems;
                Price = _weaponData.PriceMoney;
            }
            else
            {
                Gold = _weaponData.PriceGold;
                Gem = _weaponData.PriceGems;
                Price = 0;
            }

        }
        else
        {
            int heroId = recommendHeroes[Random.Range(0, recommendHeroes.Count)];
            _heroData = DataManager.Heroes.GetObject(heroId);

            Transform h = (Instantiate(_heroData.HeadPrefab) as GameObject).transform;
            heroBar.AttachChild(h);
            h.localPosition = Vector3.zero;
            h.localEulerAngles = Vector3.zero;
            h.localScale = Vector3.one * 1.2f;
            foreach (UI2DSprite s in h.GetComponentsInChildren<UI2DSprite>())
            {
                s.depth = s.depth + 4;
            }
            tipGo.SetActive(true);
            tipGo.GetComponent<UILabel>().text = _heroData.Name;

            Gold = _heroData.PriceGold;
            Gem = _heroData.PriceGem;
            Price = _heroData.PriceMoney;
        }
        // Only one currency is shown: money if set, else gems, else gold. Money is not discounted,
        // and its original price and limited-time tag are hidden.
        if (Price > 0)
        {
            limitedTime.SetActive(false);
            originalPrice.gameObject.SetActive(false);
            Transform bg = price.SetChildActive("Money");
            bg.GetComponent<UILabel>().text = Price.ToString();
        }
        else if (Gem > 0)
        {
            Transform bg = originalPrice.SetChildActive("Gem");
            bg.GetComponent<UILabel>().text = Gem.ToString();
            // The original amount is shown first, then the discounted one; for example, 25 gems
            // give (int)20.0 = 20, and 1 gem gives 0, which is raised to 1.
            Gem = Mathf.Max(1, (int)(Gem * discount));
            bg = price.SetChildActive("Gem");
            bg.GetComponent<UILabel>().text = Gem.ToString();

        }
        else
        {
            Transform bg = originalPrice.SetChildActive("Gold");
            bg.GetComponent<UILabel>().text = Gold.ToString();
            Gold = Mathf.Max(1, (int)(Gold * discount));
            bg = price.SetChildActive("Gold");
            bg.GetComponent<UILabel>().text = Gold.ToString();
        }
    }
    public void OnBuyClick()
    {
        // If the player can't afford it, the buy-gems dialog opens with the needed amounts and
        // nothing is granted.
        if (Util.CanBuy(Gold, Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, Gold, Gem);
            return;
        }
        Buy_Success();
    }
    private void Buy_Success()
    {
        if (RecommendWeaponFlag)
        {
            // Records the purchase after the controller's Show cleared both markers.
            GameRunningData.Instance.BuyWeaponID = _weaponData.Id;
            Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1);
            Util.EquipWeapon(_weaponData.Id);
        }
        else
        {
            GameRunningData.Instance.BuyHeroID = _heroData.Id;
            Util.GetItem(Item_Type.Character, _heroData.Id, 1);
            GameRunningData.Instance.HeroId = _heroData.Id;
            int weaponId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
            // Buying a hero switches to it and replaces slot 0 with the highest current version of
            // its favorite weapon, with 100 ammo and 4 ammo boxes.
            GameRunningData.Instance.Weapons[0] = new BattleWeapon()
            {
                WeaponId = Util.GetCurrMaxID(true, weaponId),
                Ammo = 100,
                AmmoBox = 4
            };
        }
        // Saved before continuing, since OnClickContinue may load a new scene; it does so only
        // once the controller's ShowOver is set.
        GameRunningData.Save();
        BattleStatsPanelController.m_pIns.OnClickContinue();
    }
}
