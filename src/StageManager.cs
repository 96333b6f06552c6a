/*
 * Singleton that runs a stage: it readies the character, picks and switches environments, resets
 * position and spawners, keeps the coin and health displays current, and handles defeat. Awake
 * sets the stage to Starting, finds or creates the character and registers the instance. Start
 * then picks an environment if none is set, refreshes the UI, activates purchased items, counts
 * the game, saves, and marks the stage Ready. Spawners added through SpawnerRegister are all reset
 * together by SoftReset. Money is stored in the profile held by DataManager, so changing it also
 * saves.
 */
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash {
class StageManager : MonoBehaviour {

	private static StageManager _instance;

	public Stage CurrentStage = new Stage (1);
    protected UnityEngine.UI.Text uiCoinScore;
    protected PlayerHealthDisplayer uiHealth;
    /// <summary>
    /// Where the character is created and where every location reset puts it.
    /// </summary>
    public static Vector3 CHARACTER_SPAWN_LOCATION = new Vector3(0, 10);
    public static Vector3 HIDDEN_POSITION = new Vector3(0, -1000);
    private int _score = 0;
    private int _earnedScore = 0;

    public int DelayAfterDeath = 2;

    public GameObject Character;
	List<BaseSpawner> _spawnerList = new List<BaseSpawner>();

    public static StageManager Current {
        get { return _instance; }
    }

    public List<BaseSpawner> Spawners {
        get {
            return _spawnerList;
        }
    }
	
	public UnityEngine.UI.Text MoneyDisplayer {
		get {
			// Looked up by the CoinScore tag on first read, unless a value was set through the
			// setter.
			if (uiCoinScore == null) {
				uiCoinScore = GameObject.FindGameObjectWithTag("CoinScore").GetComponent<UnityEngine.UI.Text>();
			}
			return uiCoinScore;
		} set {
			uiCoinScore = value;
		}
	}


    public PlayerHealthDisplayer HealthDisplayer {
        set {
            uiHealth = value;
        }
        get {
            if (uiHealth == null) {
                uiHealth = GameObject.FindGameObjectWithTag("PlayerHealthUI").GetComponent<PlayerHealthDisplayer>();
            }
            return uiHealth;
        }
    }

    /// <summary>
    /// Setting money redraws the coin text and asks for a debounced profile save.
    /// </summary>
    public int Money {
        get {
			return DataManager.Current.profile.Money;
        } set {
			DataManager.Current.profile.Money = value;
            UpdateUIScore();
			DataManager.Current.Debounce("SaveProfile", 1f);
        }
    }

    public int PlayerHealth {
        get {
            // Reads the character's PlayerHealth component on each access; the setter also redraws
            // the health display.
            return Character.GetComponent<PlayerHealth>().health;
        } set {
            Character.GetComponent<PlayerHealth>().health = value;
            UpdateUIHealth();
        }
    }

    public int  Score {
        get {
            return _score;
        } set {
            _score = value;
        }
    }
    public int EarnedScore {
        get {
            return _earnedScore;
        } set {
            _earnedScore = value;
        }
    }

    private void UpdateUIScore() {
        // Zero-padded to four digits, so 42 shows as 0042; the color effects on the text and its
        // children are then reset.
        MoneyDisplayer.text = Money.ToString ("0000");

		ColorOvertime cv = MoneyDisplayer.GetComponent<ColorOvertime> ();
		if (cv != null) {
			cv.ResetColor();
		}
		ColorOvertime[] childrenView = MoneyDisplayer.GetComponentsInChildren<ColorOvertime> ();
		foreach (var view in childrenView) {
			view.ResetColor();
		}
    }

    private void PrepairCharacter() {
        if (Character == null) {
            // First tries an existing scene object named Character, then spawns the prototype at
            // the spawn location.
            Character = GameObject.Find("Character");
        }
        if (Character == null) {
            Character = Instantiate(DataManager.Current.CharacterPrototype, CHARACTER_SPAWN_LOCATION, Quaternion.identity) as GameObject;
        }
    }

    private Common.Environment NextRandomEnvironment() {
        // With at most one environment the first is returned; otherwise draws repeat until one
        // differs from the current, and the int Random.Range never returns count.
        var count = DataManager.Current.Environments.Count;
        if (count <= 1) return DataManager.Current.Environments[0];

        Common.Environment env;
        do {
            env = DataManager.Current.Environments[Random.Range(0, count)];
        } while (env.Equals(CurrentStage.Environment));

        return env;
    }

    private void hardReset() {
        // Reloads the current scene, discarding all stage state.
        Application.LoadLevel(Application.loadedLevel);
    }
    private void finishSwitching() {
        CurrentStage.State = StageState.Ready;
    }

	private void activeItem(ActivableItem item) {
		var activedItem = Instantiate (item) as ActivableItem;
		activedItem.Active (this.Character);

		// Only consumable items leave the inventory, one per activation, by the prototype's name.
		if (activedItem.Consumable) {
			DataManager.Current.profile.Inventory.Remove(item.Name, 1);
		}
	}

    #region APIs

    public void UpdateUIHealth() {
        HealthDisplayer.SetHealth(this.PlayerHealth);
    }
    public void ResetLocation() {
        this.Character.transform.position = CHARACTER_SPAWN_LOCATION;
    }
    public void ResetSpawner() {
        foreach (var s in _spawnerList) {
            s.ResetState();
        }
    }
    public void SpawnerRegister(BaseSpawner spawner) {
        // Duplicate registrations are ignored, so each spawner is reset once per SoftReset.
        if (!_spawnerList.Contains(spawner)) {
            _spawnerList.Add(spawner);
        }
    }
    public void SpawnerUnregister(BaseSpawner spawner) {
        _spawnerList.Remove(spawner);
    }

    public void SetCameraFollow(bool status) {
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowPlayer>().enabled = status;
    }

    /// <summary>
    /// Order: character back to spawn, spawners reset, entrance spawned, then the camera follows
    /// again.
    /// </summary>
    public void SoftReset() {
        ResetLocation();
        ResetSpawner();
        EnvironmentManager.Current.SpawnEntrance();
        SetCameraFollow(true);
    }

    public void UpdateStatistic() {
		DataManager.Current.profile.GameCount += 1;
    }

    /// <summary>
    /// EarnedScore snapshots the score at the switch. With the effect, the state stays Switching
    /// until finishSwitching runs 2.2 seconds later, the same delay after which UIManager hides the
    /// curtain; without it the stage is Ready at once.
    /// </summary>
    public void ChangeEnvironment(Common.Environment env, bool showEffect = false) {
        CurrentStage.State = StageState.Switching;
        CurrentStage.Environment = env;

        EarnedScore = Score;

        if (showEffect) {
            UIManager.Current.ShowCurtainEffect();
            SoftReset();
            Invoke("finishSwitching", 2.2f); // Length of animation
        } else {
            SoftReset(); 
            CurrentStage.State = StageState.Ready;
        }
    }

    public void ChangeEnvironment(bool showEffect=false) {
        ChangeEnvironment(NextRandomEnvironment(), showEffect);
    }

    public void HardReset(float seconds=0) {
        // Invoke calls hardReset by name after the given number of seconds.
        Invoke("hardReset", seconds);
    }

	public void ActiveAllStoreItems() {
		// Purchased preactive items are activated first, then purchased equipment.
		foreach (var item in DataManager.Current.PurchasedPreactiveItems ()) {
			activeItem(item);
		}
		foreach (var useitem in DataManager.Current.PurchasedEquipment ()) {
			activeItem(useitem);
		}
	}
    #endregion

    /// <summary>
    /// Ranks the score in the local ranking, saves the profile at once rather than debounced, and
    /// shows the game-over menu with that rank.
    /// </summary>
    public void Defeat() {
        CurrentStage.State = StageState.Defeated;
        var info = new Profiles.RankingInfo(Score);
        var rank = DataManager.Current.profile.LocalRanking.Rank(info);
        DataManager.Current.SaveProfile();
        ControlManager.Current.ShowGameOverMenu(rank, 1);
    }


    private void Awake() {
        CurrentStage.State = StageState.Starting;
        PrepairCharacter();

        _instance = this;
    }

    private void Start() {
        // An empty environment name is taken as no environment chosen yet, so a random one is
        // picked.
        if (CurrentStage.Environment.Name.Equals(string.Empty)) {
            ChangeEnvironment();
        }
        UpdateUIScore();
        UpdateUIHealth();
        ActiveAllStoreItems();

        UpdateStatistic();
        DataManager.Current.profile.Save();

        // The stage becomes Ready only after items are active and the game is counted and saved.
        CurrentStage.State = StageState.Ready;
    }


}

}
