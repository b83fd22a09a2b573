/*
 * Ends a battle when a hero enters this object's 2D trigger, then lets animation events finish it.
 * The trigger marks the quest and scene complete, hides the hero, starts the fly-away animation
 * and records in hasZombie whether any living, non-fence zombie remains. OnComplete then either
 * finishes the battle at once or switches to the AtomicBomb object. That object's events are
 * expected to call KillAllenemies and OnAtomicBombComplete to finish.
 */
using UnityEngine;

public class BattleComplete : MonoBehaviour {
    public GameObject AtomicBomb;

    private bool hasZombie { get; set; }

    void Awake()
    {
        // Below half volume every child AudioSource is disabled, so this object's own sounds stay
        // silent.
        if (GameRunningData.Instance.soundVolume < 0.5f)
        {
            AudioSource[] sources = this.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource source in sources)
            {
                source.enabled = false;
            }
        }
    }
	// Use this for initialization
	void Start () 
	{
        hasZombie = false;
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Character user = other.GetComponent<Character>();
        // Only heroes end the battle; any other collider, or one with no Character, is ignored.
        if (user == null || !(user is Hero))
        {
            return;
        }
        if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
        {
            BattleScene.Instance.quest.objectives.isFinished = true;
        }
        BattleScene.Instance.isComplete = true;
        // Turning off the trigger keeps a second contact from running the completion again.
        collider2D.enabled = false;
        BattleScene.Instance.hero.gameObject.SetActive(false);
        GetComponent<Animator>().SetBool("flyAway", true);

        hasZombie = false;
        Character[] characters = BattleScene.Instance.GetEnemies();
        foreach (Character character in characters)
        {
            if (character.Dying)
                continue;
            if (character.CompareTag("Fence"))
                continue;
            // Zombies lose their target so they stop chasing the now hidden hero. Any that are
            // counted make OnComplete take the bomb path.
            if (character is Zombie)
            {
                (character as Zombie).target = null;
                hasZombie = true;
            }
        }
    }

    public void OnAtomicBomb()
    {
        AtomicBomb.SetActive(true);
        gameObject.SetActive(false);
        // Centers the bomb horizontally on the camera, so it goes off wherever the view currently
        // is.
        AtomicBomb.transform.SetX(Camera.main.transform.position.x);
    }

    public void GetGoldInScreen()
    {
        BattleScene.Instance.GetGoldInScreen();
        BattleScene.Instance.GetGemInScreen();
    }

    public void OnComplete()
    {
        if (hasZombie)
        {
            OnAtomicBomb();
        }
        else
        {
            this.gameObject.SetActive(false);
            BattleScene.Instance.Complete();
        }
    }

    public void KillAllenemies()
    {
        BattleScene.Instance.ShakeScreen(0f, 0.07f, 0.87f, 5, true);
        BattleScene.Instance.SlowAndZoomIn(0.9f, Camera.main.transform.position, 1.3f, 1f, 0f, false);
        BattleScene.Instance.KillAllenemies(false);
    }

    public void OnAtomicBombComplete()
    {
        gameObject.SetActive(false);
        BattleScene.Instance.Complete();
    }

    public void OnBoomSoundPlay()
    {
        AudioManager.PlaySound(AudioManager.NBombFilePath,0.1f);
    }
}
