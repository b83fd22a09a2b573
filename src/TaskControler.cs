/*
 * Keeps one current task in the saved game data as three values (id, progress and status) and
 * moves it forward on gameplay events. Each Type* handler reloads the task and looks up its
 * TaskData row. It returns early unless the task is UnFinish and of the matching type, then
 * updates progress and saves; reaching the target switches the task to UnSubmit. UpGradeWeapon and
 * UpGradeHero pick which shop page to open for an upgrade task, and IsTaskCanAchieve decides
 * whether a later task can still be completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataDict;

public class TaskControler
{
	/// <summary>
	/// Writes the three fields under fixed keys that LoadTask reads back, so renaming a key means
	/// changing both methods. The status is stored as its int value.
	/// </summary>
	public static void SaveTask(Task value)
	{
		GameRunningData.SaveData("taskId", value.taskId);
		GameRunningData.SaveData("progress", value.progress);
		GameRunningData.SaveData("taskStatus", (int)value.taskStatus);
	}

	public static Task LoadTask()
	{
		Task task = new Task();
		// -1 is the default passed for a missing key and is read as no saved task yet. The first
		// run then starts task 1 as UnFinish with progress 0 and saves it at once, so later loads
		// take the else branch.
		int taskId = GameRunningData.LoadData<int>("taskId", -1);
		if (taskId == -1)
		{
			task.taskId = 1;
			task.progress = 0;
			task.taskStatus = Task.TaskStatus.UnFinish;
			TaskControler.SaveTask(task);
		}
		else
		{
			task.taskId = taskId;
			task.progress = GameRunningData.LoadData<int>("progress", 0);
			task.taskStatus = (Task.TaskStatus)GameRunningData.LoadData<int>("taskStatus", 0);
		}
		return task;
	}

	/// <summary>
	/// Completes a Level task only when the given level equals the task's ToLevel, setting progress
	/// straight to 1 rather than counting. The task is still saved when the level does not match,
	/// with its loaded values unchanged.
	/// </summary>
	public static void TypeLevel(int _levelId)
	{
		Task task = TaskControler.LoadTask();
		TaskData taskData = DataManager.TaskData.GetObject(task.taskId);
		// Tasks that are finished or waiting to be submitted are left alone; the same guard opens
		// every Type* handler.
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		if (!taskData.Type.Equals("Level"))
		{
			return;
		}
		if (_levelId == taskData.ToLevel)
		{
			task.taskStatus = Task.TaskStatus.UnSubmit;
			task.progress = 1;
		}
		TaskControler.SaveTask(task);
	}

	public static void TypeUpgrade(int upgradeParam, int levelCount)
	{
		Task task = TaskControler.LoadTask();
		TaskData taskData = DataManager.TaskData.GetObject(task.taskId);
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		if (!taskData.Type.Equals("UpGrade"))
		{
			return;
		}
		// TargetParam is compared as text, so upgradeParam 1 matches only "1". Elsewhere in this
		// class "1" selects weapon upgrades and any other value selects hero upgrades.
		if (!taskData.TargetParam.Equals(upgradeParam.ToString()))
		{
			return;
		}
		task.progress += levelCount;
		// Progress is clamped to TargerCount. With target 5, progress 3 and levelCount 4, progress
		// becomes 7, is reset to 5, and the status becomes UnSubmit.
		if (task.progress >= taskData.TargerCount)
		{
			task.taskStatus = Task.TaskStatus.UnSubmit;
			task.progress = taskData.TargerCount;
		}
		TaskControler.SaveTask(task);
	}

	public static void TypeKill(int zombieId)
	{
		Task task = TaskControler.LoadTask();
		TaskData taskData = DataManager.TaskData.GetObject(task.taskId);
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		if (!taskData.Type.Equals("Kill") && !taskData.Type.Equals("Eradicate"))
		{
			return;
		}
		// TargetParam is a ';'-separated id list. A first entry of "0" counts any kill; otherwise
		// the killed id, after Util.GetOriginalID, must appear in the list. Each qualifying kill
		// adds 1 and is clamped like upgrades.
		string[] zombieIds = taskData.TargetParam.Split(';');
		if (zombieIds[0].Equals("0") || zombieIds.Contains(Util.GetOriginalID(zombieId).ToString()))
		{
			task.progress++;
			if (task.progress >= taskData.TargerCount)
			{
				task.taskStatus = Task.TaskStatus.UnSubmit;
				task.progress = taskData.TargerCount;
			}
		}
		TaskControler.SaveTask(task);
	}

	/// <summary>
	/// Walks bought weapons from the last entry back and checks each distinct Util.GetOriginalID
	/// value once. The first bought id with an entry in DataManager.WeaponUpgrades opens the shop
	/// at that weapon and ends the method.
	/// </summary>
	public static void UpGradeWeapon()
	{
		List<int> checkedIds = new List<int>();
		for (int i = GameRunningData.Instance.WeaponsBuyFlag.Count - 1; i >= 0; i--)
		{
			int boughtId = GameRunningData.Instance.WeaponsBuyFlag[i];
			if (!checkedIds.Contains(Util.GetOriginalID(boughtId)))
			{
				if (DataManager.WeaponUpgrades.GetObject(boughtId) != null)
				{
					GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(Util.GetOriginalID(boughtId));
					return;
				}
				checkedIds.Add(Util.GetOriginalID(boughtId));
			}
		}
		// Reached only when no bought id had an upgrade entry. If the count of distinct ids
		// checked equals the count of upgraded weapons, the shop opens at the weapon one
		// DisplayIndex past the highest upgraded one; a highest of 4 selects DisplayIndex 5.
		// Because maxDisplayIndex starts at 1, the candidate is never below 2.
		if (checkedIds.Count == GameRunningData.Instance.WeaponsUpgradesFlag.Count)
		{
			int maxDisplayIndex = 1;
			foreach (int id in GameRunningData.Instance.WeaponsUpgradesFlag.Keys)
			{
				WeaponData upgraded = DataManager.Weapons.GetObject(id);
				if (maxDisplayIndex <= upgraded.DisplayIndex)
				{
					maxDisplayIndex = upgraded.DisplayIndex;
				}
			}
			WeaponData weaponData = null;
			foreach (WeaponData weapon in DataManager.Weapons.Objects)
			{
				if (weapon.DisplayIndex == maxDisplayIndex + 1)
				{
					weaponData = weapon;
					break;
				}
			}
			// weaponData is null when no weapon has that next DisplayIndex; the shop then stays shut.
			if (weaponData != null)
			{
				GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(weaponData.Id);
			}
		}
	}

	/// <summary>
	/// Same search as UpGradeWeapon, over bought characters and hero upgrades. Instead of passing
	/// an id, it sets PanelHeroControler.selCharacterId to the hero's DisplayIndex minus 1 before
	/// opening the hero page.
	/// </summary>
	public static void UpGradeHero()
	{
		List<int> checkedIds = new List<int>();
		for (int i = GameRunningData.Instance.CharactersBuyFlag.Count - 1; i >= 0; i--)
		{
			int boughtId = GameRunningData.Instance.CharactersBuyFlag[i];
			if (!checkedIds.Contains(Util.GetOriginalID(boughtId)))
			{
				if (DataManager.HeroUpgrades.GetObject(boughtId) != null)
				{
					int heroId = Util.GetOriginalID(boughtId);
					PanelHeroControler.selCharacterId = DataManager.Heroes.GetObject(heroId).DisplayIndex - 1;
					GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
					return;
				}
				checkedIds.Add(Util.GetOriginalID(boughtId));
			}
		}
		if (checkedIds.Count == GameRunningData.Instance.HerosUpgradesFlag.Count)
		{
			int maxDisplayIndex = 1;
			foreach (int id in GameRunningData.Instance.HerosUpgradesFlag.Keys)
			{
				HeroData upgraded = DataManager.Heroes.GetObject(id);
				if (maxDisplayIndex <= upgraded.DisplayIndex)
				{
					maxDisplayIndex = upgraded.DisplayIndex;
				}
			}
			HeroData heroData = null;
			foreach (HeroData hero in DataManager.Heroes.Objects)
			{
				if (hero.DisplayIndex == maxDisplayIndex + 1)
				{
					heroData = hero;
					break;
				}
			}
			if (heroData != null)
			{
				PanelHeroControler.selCharacterId = heroData.DisplayIndex - 1;
				GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
			}
		}
	}

	/// <summary>
	/// Non-UpGrade tasks always count as achievable. For UpGrade tasks, TargetParam "1" checks
	/// weapons and any other value checks heroes, each against TargerCount. TaskUIController uses
	/// this to skip tasks when moving to the next one.
	/// </summary>
	public static bool IsTaskCanAchieve(int id)
	{
		TaskData taskData = DataManager.TaskData.GetObject(id);
		if (!taskData.Type.Equals("UpGrade"))
		{
			return true;
		}
		if (taskData.TargetParam.Equals("1"))
		{
			return TaskControler.IsWeaponTaskAchieve(taskData.TargerCount);
		}
		return TaskControler.IsHeroTaskAchieve(taskData.TargerCount);
	}

	/// <summary>
	/// The candidate list holds every weapon with a nonzero DisplayIndex, plus the favorite weapon
	/// of each bought character id below 50. Weapon 7 is dropped when SlotDeclaration is 1 and that
	/// weapon is not owned. If fewer weapons are upgraded than listed, the method returns true.
	/// </summary>
	private static bool IsWeaponTaskAchieve(int targetCount)
	{
		List<WeaponData> weapons = new List<WeaponData>();
		foreach (WeaponData weapon in DataManager.Weapons.Objects)
		{
			if (weapon.DisplayIndex != 0)
			{
				weapons.Add(weapon);
			}
		}
		foreach (int characterId in GameRunningData.Instance.CharactersBuyFlag)
		{
			if (characterId < 50)
			{
				HeroData heroData = DataManager.Heroes.GetObject(characterId);
				weapons.Add(DataManager.Weapons.GetObject(heroData.FavoriteWeaponID));
			}
		}
		if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && !Util.IsHaveWeapon(7))
		{
			WeaponData weaponData = null;
			foreach (WeaponData weapon in DataManager.Weapons.Objects)
			{
				if (weapon.Id == 7)
				{
					weaponData = weapon;
					break;
				}
			}
			// If no weapon has id 7, weaponData stays null and Remove finds nothing to remove.
			weapons.Remove(weaponData);
		}
		if (GameRunningData.Instance.WeaponsUpgradesFlag.Count < weapons.Count)
		{
			return true;
		}
		// Otherwise it adds up, for each upgraded entry below its max level, the max level minus
		// Util.GetWeaponHeroLevelID of the value. It returns true once the sum reaches
		// targetCount; with target 6 and differences 2 and 5, it returns true on the second entry.
		int remainingLevels = 0;
		foreach (KeyValuePair<int, int> upgrade in GameRunningData.Instance.WeaponsUpgradesFlag)
		{
			if (Util.GetLevel(upgrade.Value) < Util.GetMaxLevel(true, upgrade.Value))
			{
				remainingLevels += Util.GetMaxLevel(true, upgrade.Value) - Util.GetWeaponHeroLevelID(upgrade.Value);
				if (remainingLevels >= targetCount)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same test as IsWeaponTaskAchieve for heroes. Candidates are the heroes with a nonzero
	/// DisplayIndex other than id 3, and bought characters add nothing.
	/// </summary>
	private static bool IsHeroTaskAchieve(int targetCount)
	{
		List<HeroData> heroes = new List<HeroData>();
		foreach (HeroData heroData in DataManager.Heroes.Objects)
		{
			if (heroData.DisplayIndex != 0 && heroData.Id != 3)
			{
				heroes.Add(heroData);
			}
		}
		if (GameRunningData.Instance.HerosUpgradesFlag.Count < heroes.Count)
		{
			return true;
		}
		int remainingLevels = 0;
		foreach (KeyValuePair<int, int> upgrade in GameRunningData.Instance.HerosUpgradesFlag)
		{
			if (Util.GetLevel(upgrade.Value) < Util.GetMaxLevel(false, upgrade.Value))
			{
				remainingLevels += Util.GetMaxLevel(false, upgrade.Value) - Util.GetWeaponHeroLevelID(upgrade.Value);
				if (remainingLevels >= targetCount)
				{
					return true;
				}
			}
		}
		return false;
	}
}
