/*
 * Runs the victory screen of a battle. Show looks up the level's reward row, splits it into base
 * and extra gold and gems, credits the player's saved data, rolls fragment drops and saves.
 * PanelDownFinish then starts AnimResultUI, which reads the amounts, levelData and score that Show
 * stored in fields, so Show must run first. AnimResultUI counts the labels up in 30 steps 0.03 s
 * apart, then counts up any extra amounts in 20 steps, and then picks one gift offer. Most offer
 * paths close into ShowEndSlot.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelWin : MonoBehaviour
{
    // 显示星星的名字
    private static string[] SCORE_NAMES = new string[] { "C", "B", "A", "S" };
    public UILabel lifeLabel;
    public UILabel timeLabel;
    public UILabel hitRateLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;
    public Transform scoreIcons;
    public BattleStatsPanelEndSlot endSlot;
    public LootFragmentUI lootFragmentUI;

    /// <summary>
    /// These four amounts are filled by Show and only read later by AnimResultUI. Extra is this
    /// score's reward minus the score-0 reward.
    /// </summary>
    private int extraGold; //额外得的金币
    private int extraGem; //额外得的钻石
    private int baseRewardGold;//基础奖励金币
    private int baseRewardGem;//基础奖励钻石

    /// <summary>
    /// Kept from Show for the coroutine, PanelScoreIconsDown and ShowEndSlot.
    /// </summary>
    private LevelData levelData;
    private int score;

    // 战斗胜利结束
    public void Show(int _score)
    {
        score = _score;
        endSlot.gameObject.SetActive(false);
        scoreIcons.SetChildActive(SCORE_NAMES[score]);

        levelData = BattleScene.Instance.levelData;

        //计算奖励

        LevelRewardData reward = null;
        // Type 2 levels take the first row with the level id whatever the score. Other levels need
        // a row that matches both the level id and the score.
        if (levelData.Type == 2)
        {
            reward = null;
            foreach (var r in DataManager.LevelRewads.Objects)
            {
                if (r.LevelId == levelData.Id)
                {
                    reward = r;
                    break;
                }
            }
        }
        else
        {
            reward = null;
            foreach (var r in DataManager.LevelRewads.Objects)
            {
                if (r.LevelId == levelData.Id && r.Score == score)
                {
                    reward = r;
                    break;
                }
            }
        }

        // Without a row the method returns before anything is credited, dropped or saved.
        if (reward == null)
        {
            Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
            return;
        }

        // A scored win is split against the score-0 row. E.g. a score-0 row of 100 gold and a
        // score-2 row of 150 gold gives base 100 and extra 50. For type 2 levels both lookups
        // return the same first row, so extra comes out 0.
        if (score > 0)
        {
            LevelRewardData reward0 = null;
            if (levelData.Type == 2)
            {
                reward0 = null;
                foreach (var r in DataManager.LevelRewads.Objects)
                {
                    if (r.LevelId == levelData.Id)
                    {
                        reward0 = r;
                        break;
                    }
                }
            }
            else
            {
                reward0 = null;
                foreach (var r in DataManager.LevelRewads.Objects)
                {
                    if (r.LevelId == levelData.Id && r.Score == 0)
                    {
                        reward0 = r;
                        break;
                    }
                }
            }
            baseRewardGold = reward0.Gold;
            baseRewardGem = reward0.Gem;
            extraGold = reward.Gold - reward0.Gold;
            extraGem = reward.Gem - reward0.Gem;
        }
        else
        {
            // A score of 0 shows the whole row as base, with nothing extra.
            baseRewardGold = reward.Gold;
            baseRewardGem = reward.Gem;
            extraGold = 0;
            extraGem = 0;
        }//白板给全额



        // Gold is credited in full (base plus extra) on every win that found a row, whether or not
        // the level was cleared before.
        GameRunningData.Instance.GoldSize += reward.Gold;
        FightingControler.AddBaseFightingByGold(reward.Gold);//加战力v

        //普通关卡和精英关卡算分方式不一样
        if (levelData.Type == 1)
        {

            //奖励钻石
            if (levelData.Id > GameRunningData.Instance.CurrLevel)
            {//通关了新的关卡
                // Gems are paid only on a first clear, which is a level id above CurrLevel; that
                // id then becomes the new CurrLevel. Score 3 adds the gem-based fighting bonus a
                // second time, but gems are still credited once.
                GameRunningData.Instance.CurrLevel = levelData.Id;
                GameRunningData.Instance.GemSize += reward.Gem;
                FightingControler.AddBaseFightingByGem(reward.Gem);//加战力
                if (score == 3)
                {
                    FightingControler.AddBaseFightingByGem(reward.Gem);//加战力
                }
            }
            else 
            {
                // On a replay the gem amounts are zeroed too, so the animation shows 0 gems.
                baseRewardGem = 0;
                extraGem = 0;
            }//未通关新关卡钻石为0

            //保存最高评分
            int levelscore;
            // Keeps the best score per level; a lower replay score leaves the stored one
            // unchanged.
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out levelscore))
            {
                if (levelscore < score)
                {
                    GameRunningData.Instance.LevelScore[levelData.Id] = score;
                }
            }
            else
            {
                GameRunningData.Instance.LevelScore.Add(levelData.Id, score);
            }

            //每日任务
            int DailyTaskValue;
            int DailyTaskId = -1;

            // The quest objective type picks a daily task id. Any other type leaves -1, and
            // nothing is counted.
            if (levelData.QuestObjectiveType.Equals("Kill"))
            {
                DailyTaskId = 8;
            }
            else if (levelData.QuestObjectiveType.Equals("Escape"))
            {
                DailyTaskId = 9;
            }
            else if (levelData.QuestObjectiveType.Equals("Survive"))
            {
                DailyTaskId = 10;
            }

            // A task is counted only when its id already has an entry in DailyTask; no entry is
            // created here.
            if (DailyTaskId != -1 && GameRunningData.Instance.DailyTask.TryGetValue(DailyTaskId, out DailyTaskValue))
            {
                GameRunningData.Instance.DailyTask[DailyTaskId] = DailyTaskValue + 1;
            }
        }
        else
        {
            //奖励钻石
            if (GameRunningData.Instance.TJLScore.Contains(levelData.Id))
            {
                // Levels other than type 1 record first clears in the TJLScore set rather than
                // through CurrLevel. An id already in the set gets no gems.
                baseRewardGem = 0;
                extraGem = 0;
            }//未通关新关卡钻石为0
            else
            {
                // Adding the id makes every later win on this level a replay.
                GameRunningData.Instance.TJLScore.Add(levelData.Id);
                GameRunningData.Instance.GemSize += reward.Gem;
                FightingControler.AddBaseFightingByGem(reward.Gem);//加战力
                if (score == 3)
                {
                    FightingControler.AddBaseFightingByGem(reward.Gem);//加战力
                }
            }
        }

        // The level's ExtraFighting is added on every win, first clear or not.
        FightingControler.AddBaseFighting(levelData.ExtraFighting);//加战力
        //掉落碎片
        int lhCount = 0;
        // Each of the three fragment kinds rolls on its own against Random.value in [0,1]. A
        // probability of 0.3 drops the set amount about 30% of the time, and 0 never drops.
        if (UnityEngine.Random.value < reward.LootHeroFragmentProbability)
        {
            lhCount = reward.LootHeroFragmentAmount;
        }
        int lwCount = 0;
        if (UnityEngine.Random.value < reward.LootWeaponFragmentProbability)
        {
            lwCount = reward.LootWeaponFragmentAmount;
        }
        int lmCount = 0;
        if (UnityEngine.Random.value < reward.LootMechFragmentProbability)
        {
            lmCount = reward.LootMechFragmentAmount;
        }
        // 添加掉落
        Util.GetItem(Item_Type.CharacterFragment, reward.LootHeroFragment, lhCount, true);
        Util.GetItem(Item_Type.WeaponFragment, reward.LootWeaponFragment, lwCount, true);
        Util.GetItem(Item_Type.MechFragment, reward.LootMechFragment, lmCount, true);
        lootFragmentUI.Show(reward.LootHeroFragment, lhCount, reward.LootWeaponFragment, lwCount, reward.LootMechFragment, lmCount);

        // Saved once, after every change to the running data above.
        GameRunningData.Save();

        // The level id is reported as a one-element string array.
        CollectInfoManager.LevelComplete(new string[] { levelData.Id.ToString() });
    }

    /// <summary>
    /// 面板完全下来
    /// </summary>
    public void PanelDownFinish()
    {
        // The coroutine depends on the fields Show set, so Show has to have run on this panel
        // first.
        StartCoroutine(AnimResultUI());
    }
    public void PanelScoreIconsDown()
    {
        AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f);
        // Only score 3 passes this check within SCORE_NAMES' range, which adds a second cheer
        // sound.
        if (score > 2)
        {
            AudioManager.PlaySound(AudioManager.YouAreGreatFilePath, 0.1f);
        }
    }
    private System.Collections.IEnumerator AnimResultUI()
    {
        //滚动显示
        int showNum = 30;
        float Show_Hp = 0f;
        float Show_Kill = 0f;
        float Show_Time = 0f;
        float Show_BaseRewardGold = 0f;
        float Show_BaseRewardGem = 0f;
        // Each ratio is one thirtieth of its target, so the running sums reach the target after 30
        // steps. E.g. 300 base gold climbs by 10 per step. Life is shown as the fraction life /
        // lifeMax.
        float HpRatio = BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax / showNum;
        float KillRatio = BattleScene.Instance.HitRate / (float)showNum;
        float TimeRatio = BattleScene.Instance.PlayTime / (float)showNum;
        float BaseRewardGoldRatio = baseRewardGold / (float)showNum;
        float BaseRewardGemRatio = baseRewardGem / (float)showNum;

        while (showNum > 0)
        {
            Show_Hp += HpRatio;
            Show_Kill += KillRatio;
            Show_Time += TimeRatio;
            Show_BaseRewardGold += BaseRewardGoldRatio;
            Show_BaseRewardGem += BaseRewardGemRatio;
            // The int casts round partial sums down, so the labels only show whole values.
            hitRateLabel.text = Util.ToPercentage(Show_Kill);
            timeLabel.text = Util.ToTimeMinutes((int)Show_Time);
            lifeLabel.text = Util.ToPercentage(Show_Hp);
            coinLabel.text = (int)Show_BaseRewardGold + "";
            gemLabel.text = (int)Show_BaseRewardGem + "";
            --showNum;
            
            // One sound plays per step.
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f);

            yield return new WaitForSeconds(0.03f);
        }

        // After the loop the labels are set from the exact sources, which covers any float drift
        // in the sums.
        hitRateLabel.text = Util.ToPercentage(BattleScene.Instance.HitRate);
        timeLabel.text = Util.ToTimeMinutes((int)BattleScene.Instance.PlayTime);
        lifeLabel.text = Util.ToPercentage(BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax);
        coinLabel.text = baseRewardGold.ToString();
        gemLabel.text = baseRewardGem.ToString();

        //显示额外奖励
        yield return new WaitForSeconds(1f);
        // The extra count-up runs only when one of the extras is positive. Labels then read base
        // plus "+extra", e.g. "100+50".
        if (extraGold > 0 || extraGem > 0)
        {
            showNum = 20;
            float Show_extraGold = 0f;
            float Show_extraGem = 0f;
            float extraGoldRatio = extraGold / (float)showNum;
            float extraGemRatio = extraGem / (float)showNum;

            while (showNum > 0)
            {
                Show_extraGold += extraGoldRatio;
                Show_extraGem += extraGemRatio;
                // The "+" part appears only once the whole-number part of the running sum is above
                // 0.
                coinLabel.text = baseRewardGold + ((int)Show_extraGold > 0 ? "+" + (int)Show_extraGold : "");
                gemLabel.text = baseRewardGem + ((int)Show_extraGem > 0 ? "+" + (int)Show_extraGem : "");
                --showNum;

                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f);

                yield return new WaitForSeconds(0.03f);
            }
        }
        // Final text without a suffix when an extra is 0, e.g. "100".
        coinLabel.text = baseRewardGold + (extraGold > 0 ? "+" + extraGold : "");
        gemLabel.text = baseRewardGem + (extraGem > 0 ? "+" + extraGem : "");

        //战斗提示战力上升
        FightingControler.ShowChangeDialog();

        // One offer follows. Level 0 shows its own gift with no ShowEndSlot here. A hero the
        // player doesn't own shows gift 15. A looted weapon shows its matching weapon pack.
        // Otherwise ShowGift chooses.
        if (levelData.Id == 0)
        {//新兵训练关
            GiftUIControl.Instance.ShowXINREN();
        }
        else if (!Util.IsHaveHeroOrMech(BattleStatsPanelController.m_pIns.hero.id))
        {//使用新人角色
            GiftData Data = DataManager.GiftDatas.GetObject(15);
            // If the character pack was already bought, the end slot follows at once.
            if (!GameRunningData.Instance.CharactersBuyFlag.Contains(Data.Gift2ExtraData))

                GiftUIControl.Instance.ShowJUESE(Data, null, () =>
                {
                    ShowEndSlot();
                },
                    () =>
                    {
                        ShowEndSlot();
                    }
                );
            else
            {
                ShowEndSlot();
            }
        }
        else if (BattleScene.Instance.LootWeaponID != -1)
        {//有获得新武器
            GiftData _WeaponGiftData = null;
            // Packs are matched by comparing GetOriginalID of the pack's first extra data with
            // that of the looted weapon id; the first match wins.
            foreach (GiftData data in DataManager.GiftDatas.Objects)
            {
                if (data.Type == (int)Gift_Type.武器)//是武器礼包
                {
                    if (Util.GetOriginalID(data.Gift1ExtraData) ==
                        Util.GetOriginalID(BattleScene.Instance.LootWeaponID))
                    {//战斗获得的这把武器的礼包数据
                        _WeaponGiftData = data;
                        break;
                    }
                }
            }
            // A missing pack, or a weapon the player already owns, falls back to ShowGift.
            if (_WeaponGiftData != null
                    && !Util.IsHaveWeapon(_WeaponGiftData.Gift1ExtraData))
            {
                GiftUIControl.Instance.ShowWUQI(_WeaponGiftData,
                    () =>
                    {
                        ShowEndSlot();
                    },
                    () =>
                    {
                        ShowEndSlot();
                    }
                    );
            }
            else
            {
                ShowGift();
            }
        }
        else
        {//通用礼包
            ShowGift();

        }
    }


    /// <summary>
    /// Half the time, if gift 15's character isn't in CharactersBuyFlag, offers that pack.
    /// Otherwise offers a random weapon pack whose weapon isn't owned.
    /// </summary>
    private void ShowGift()
    {
        //50%的概率显示使用角色的礼包
        GiftData Data = DataManager.GiftDatas.GetObject(15);
        if (Random.value < 0.5f && !GameRunningData.Instance.CharactersBuyFlag.Contains(Data.Gift2ExtraData))
        {//使用角色礼包
            GiftUIControl.Instance.ShowJUESE(Data, null, () =>
            {
                ShowEndSlot();
            },
                () =>
                {
                    ShowEndSlot();
                }
            );
        }
        else
        {//武器礼包
            // Gathers weapon-type packs whose first extra data the player does not own.
            List<GiftData> wuqiDatas = new List<GiftData>();
            foreach (GiftData data in DataManager.GiftDatas.Objects)
            {
                if (data.Type == (int)Gift_Type.武器)//是武器礼包
                {
                    if (!Util.IsHaveWeapon(data.Gift1ExtraData))
                    {
                        wuqiDatas.Add(data);
                    }
                }
            }
            // With no unowned weapon pack the end slot follows at once.
            if (wuqiDatas.Count > 0)
            {
                // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
                // Count - 1.
                GiftUIControl.Instance.ShowWUQI(wuqiDatas[Random.Range(0, wuqiDatas.Count)],
                    () =>
                    {
                        ShowEndSlot();
                    },
                    () =>
                    {
                        ShowEndSlot();
                    }
                    );
            }
            else
            {
                ShowEndSlot();
            }
        }
    }

    /// <summary>
    /// Type 2 levels skip the end slot and go to the controller's touch prompt. Other levels hand
    /// levelData to endSlot.
    /// </summary>
    private void ShowEndSlot()
    {
        if (levelData.Type == 2)
        {
            BattleStatsPanelController.m_pIns.ShowTouch();
        }
        else
        {
            endSlot.Show(levelData);
        }
    }
}
