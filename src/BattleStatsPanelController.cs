/*
 * Drives the end-of-battle panel. Show scores up to three points from the level's life, time and
 * hit-rate thresholds, and decides a win as a finished quest with the hero still alive. It stores
 * the result and shows either the win or the lose sub-panel. Continuing is refused until ShowOver
 * is set, which happens after seven seconds, while time is paused, or through ShowTouch. It then
 * loads MainMenu or Level depending on CurrLevel.
 */
using UnityEngine;

public class BattleStatsPanelController : MonoBehaviour
{
    /// <summary>
    /// 显示这个UI后,就要暂停游戏,然后过一段时间才可以再按键进行到下一关或者是去主界面
    /// </summary>
    public Hero hero;
    /// <summary>
    /// Set in Awake so other panels, such as the lose panel after a purchase, can reach this
    /// instance; it holds the last one awakened.
    /// </summary>
    public static BattleStatsPanelController m_pIns;
    public BattleStatsPanelWin _battleStatsPanelWin;
    public BattleStatsPanelLose _battleStatsPanelLose;
    public GameObject TouchText;

    private float ShowOverCoolDown;
    private bool ShowOver;
    private bool result;
    private int score;

    void Awake()
    {
        m_pIns = this;
    }
    public void Show()
    {
        hero = BattleScene.Instance.hero as Hero;

        ShowOverCoolDown = 7.0f;
        ShowOver = false;

        gameObject.SetActive(true);
        TouchText.SetActive(false);

        LevelData levelData = BattleScene.Instance.levelData;
        ///////////////////计算奖励
        score = 0;
        // Each of the three checks adds one point, so score runs from 0 to 3; for example, a
        // PlayTime of 90 against a ScoreTime of 120 earns the time point.
        if (hero.life / hero.lifeMax >= levelData.ScoreLife)
        {
            score++;
        }
        if (BattleScene.Instance.PlayTime <= levelData.ScoreTime)
        {
            score++;
        }
        if (BattleScene.Instance.HitRate >= levelData.ScoreHitRate)
        {
            score++;
        }
        GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;

        // A finished quest still counts as a loss if the hero has no life left.
        result = BattleScene.Instance.quest.isFinished && hero.life > 0;
        GameRunningData.Instance.LastResult = result;
        // Purchase markers are cleared here; the lose panel sets one again only if the player
        // buys.
        GameRunningData.Instance.BuyWeaponID = -1;
        GameRunningData.Instance.BuyHeroID = -1;

        _battleStatsPanelWin.gameObject.SetActive(result);
        _battleStatsPanelLose.gameObject.SetActive(!result);

        if (result)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f);
            _battleStatsPanelWin.Show(score);
            TaskControler.TypeLevel(BattleScene.Instance.levelData.Id);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GameLoseFilePath, 0.1f);
            _battleStatsPanelLose.Show();
        }

        GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
        // Weapon slot 0 is rewritten on every result, after the sub-panel has been shown, using
        // the hero id held in the running data.
        int weaponId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
        /////////////////////////如果当前选中的枪被替换那就赋予当前英雄喜欢的最高级枪
        GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, weaponId);
    }
    public void PanelDownFinish()
    {
        // On a loss the touch prompt appears as soon as the panel has slid in; on a win the win
        // panel handles the step.
        if (result)
            _battleStatsPanelWin.PanelDownFinish();
        else
            ShowTouch();
    }
    public void PanelScoreIconsDown()
    {
        // Only the win panel has score icons, so this does nothing on a loss.
        if (result)
            _battleStatsPanelWin.PanelScoreIconsDown();
    }
    void Update()
    {
        // Once ShowOver turns true, only the next Show resets it to false.
        ShowOverCoolDown -= Time.deltaTime;
        if (Time.timeScale == 0 || ShowOverCoolDown < 0.0f)
        {
            ShowOver = true;
        }
        
    }
    public void OnClickContinue()
    {
        // Clicks made before ShowOver is set are dropped, not queued.
        if (ShowOver)
        {
            if (GameRunningData.Instance.CurrLevel < 0)//说明打开是关卡目录里面的关卡
            {
                Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
            }
            else//说明打开是主menu里面的关卡
            {
                Loading.Instance.ApplicationLoadLevel("Level", 1);
            }
        }
    }
    
    public void ShowTouch()
    {
        TouchText.SetActive(true);
        ShowOver = true;
        // Freezing time also keeps Update setting ShowOver; this class never restores timeScale.
        Time.timeScale = 0;
    }
    public void OnBuyClick()
    {
        // Buying is offered only on the lose panel, so after a win this click does nothing.
        if (!result)
        {
            _battleStatsPanelLose.OnBuyClick();
        }
    }
}
