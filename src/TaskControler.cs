using System;
using System.Collections;
using System.Collections.Generic;
using DataDict;

/// <summary>
/// Static helpers that keep the one current mission in GameRunningData under the keys "taskId",
/// "progress" and "taskStatus".
/// </summary>
public class TaskControler
{
	public static void SaveTask(Task value)
	{
		GameRunningData.SaveData("taskId", value.taskId);
		GameRunningData.SaveData("progress", value.progress);
		GameRunningData.SaveData("taskStatus", (int)value.taskStatus);
	}

	/// <summary>
	/// A missing "taskId" (-1) means no mission was ever saved, so mission 1 is started and saved
	/// at once. Later loads then read it back.
	/// </summary>
	public static Task LoadTask()
	{
		Task task = new Task();
		int num = GameRunningData.LoadData<int>("taskId", -1);
		if (num == -1)
		{
			task.taskId = 1;
			task.progress = 0;
			task.taskStatus = Task.TaskStatus.UnFinish;
			TaskControler.SaveTask(task);
		}
		else
		{
			task.taskId = num;
			task.progress = GameRunningData.LoadData<int>("progress", 0);
			task.taskStatus = (Task.TaskStatus)GameRunningData.LoadData<int>("taskStatus", 0);
		}
		return task;
	}

	/// <summary>
	/// Only an UnFinish "Level" mission advances. Any other call still re-saves the task without
	/// changing it.
	/// </summary>
	public static void TypeLevel(int _levelId)
	{
		Task task = TaskControler.LoadTask();
		TaskData @object = DataManager.TaskData.GetObject(task.taskId);
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		if (!@object.Type.Equals("Level"))
		{
			return;
		}
		// Reaching the target level finishes the mission in one step, so progress goes straight to
		// 1 and the status to UnSubmit.
		if (_levelId == @object.ToLevel)
		{
			task.taskStatus = Task.TaskStatus.UnSubmit;
			task.progress = 1;
		}
		TaskControler.SaveTask(task);
	}

	public static void TypeUpgrade(int upgradeParam, int levelCount)
	{
		Task task = TaskControler.LoadTask();
		TaskData @object = DataManager.TaskData.GetObject(task.taskId);
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		if (!@object.Type.Equals("UpGrade"))
		{
			return;
		}
		// TargetParam holds the upgrade kind as text, and the number is compared as its string
		// form.
		if (!@object.TargetParam.Equals(upgradeParam.ToString()))
		{
			return;
		}
		task.progress += levelCount;
		// Progress is clamped to TargerCount. For example, with a target of 5 and progress 3 plus
		// 4 levels, progress is saved as 5 and the status as UnSubmit.
		if (task.progress >= @object.TargerCount)
		{
			task.taskStatus = Task.TaskStatus.UnSubmit;
			task.progress = @object.TargerCount;
		}
		TaskControler.SaveTask(task);
	}

	public static void TypeKill(int zombieId)
	{
		Task task = TaskControler.LoadTask();
		TaskData @object = DataManager.TaskData.GetObject(task.taskId);
		if (task.taskStatus != Task.TaskStatus.UnFinish)
		{
			return;
		}
		// Kill and Eradicate missions share the same counting.
		if (!@object.Type.Equals("Kill") && !@object.Type.Equals("Eradicate"))
		{
			return;
		}
		string targetParam = @object.TargetParam;
		string[] array = targetParam.Split(new char[]
		{
			';'
		});
		// TargetParam is a ';'-separated list of original zombie ids. A first entry of "0" counts
		// every zombie. Otherwise the killed zombie's original id must be in the list.
		if (array[0].Equals("0") || ((IList)array).Contains(Util.GetOriginalID(zombieId).ToString()))
		{
			task.progress++;
			if (task.progress >= @object.TargerCount)
			{
				task.taskStatus = Task.TaskStatus.UnSubmit;
				task.progress = @object.TargerCount;
			}
		}
		TaskControler.SaveTask(task);
	}

	/// <summary>
	/// Opens the shop on a weapon to upgrade. Bought weapons are checked from newest to oldest, and
	/// the first whose id has an upgrade entry is used.
	/// </summary>
	public static void UpGradeWeapon()
	{
		int heroId = 0;
		List<int> list = new List<int>();
		for (int i = GameRunningData.Instance.WeaponsBuyFlag.Count - 1; i >= 0; i--)
		{
			int num = GameRunningData.Instance.WeaponsBuyFlag[i];
			// The list stops a weapon from being checked twice once its original id has been seen
			// without an upgrade entry.
			if (!list.Contains(Util.GetOriginalID(num)))
			{
				if (DataManager.WeaponUpgrades.GetObject(num) != null)
				{
					heroId = Util.GetOriginalID(num);
					GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(heroId);
					return;
				}
				list.Add(Util.GetOriginalID(num));
			}
		}
		// When no bought weapon can upgrade further, the shop opens on the weapon one DisplayIndex
		// past the highest index among upgraded weapons.
		if (list.Count == GameRunningData.Instance.WeaponsUpgradesFlag.Count)
		{
			int num2 = 1;
			using (Dictionary<int, int>.KeyCollection.Enumerator enumerator = GameRunningData.Instance.WeaponsUpgradesFlag.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int id = enumerator.Current;
					WeaponData @object = DataManager.Weapons.GetObject(id);
					if (num2 <= @object.DisplayIndex)
					{
						num2 = @object.DisplayIndex;
					}
				}
			}
			WeaponData weaponData = null;
			using (List<WeaponData>.Enumerator enumerator2 = DataManager.Weapons.Objects.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					WeaponData current = enumerator2.Current;
					if (current.DisplayIndex == num2 + 1)
					{
						weaponData = current;
						break;
					}
				}
			}
			// weaponData is null when no weapon has that next DisplayIndex; the shop then stays shut.
			if (weaponData != null)
			{
				int heroId2 = weaponData.Id;
				GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(heroId2);
			}
		}
	}

	/// <summary>
	/// This mirrors UpGradeWeapon for heroes. The selected character is taken from DisplayIndex -
	/// 1.
	/// </summary>
	public static void UpGradeHero()
	{
		int heroId = 0;
		List<int> list = new List<int>();
		for (int i = GameRunningData.Instance.CharactersBuyFlag.Count - 1; i >= 0; i--)
		{
			int num = GameRunningData.Instance.CharactersBuyFlag[i];
			if (!list.Contains(Util.GetOriginalID(num)))
			{
				if (DataManager.HeroUpgrades.GetObject(num) != null)
				{
					heroId = Util.GetOriginalID(num);
					HeroData object2 = DataManager.Heroes.GetObject(heroId);
					int displayIndex = object2.DisplayIndex;
					PanelHeroControler.selCharacterId = displayIndex - 1;
					GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
					return;
				}
				list.Add(Util.GetOriginalID(num));
			}
		}
		if (list.Count == GameRunningData.Instance.HerosUpgradesFlag.Count)
		{
			int num2 = 1;
			using (Dictionary<int, int>.KeyCollection.Enumerator enumerator = GameRunningData.Instance.HerosUpgradesFlag.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int id = enumerator.Current;
					HeroData @object = DataManager.Heroes.GetObject(id);
					if (num2 <= @object.DisplayIndex)
					{
						num2 = @object.DisplayIndex;
					}
				}
			}
			HeroData heroData = null;
			using (List<HeroData>.Enumerator enumerator2 = DataManager.Heroes.Objects.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					HeroData current = enumerator2.Current;
					if (current.DisplayIndex == num2 + 1)
					{
						heroData = current;
						break;
					}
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
	/// Non-upgrade missions can always be reached. For upgrade missions, TargetParam "1" means
	/// weapons and anything else means heroes.
	/// </summary>
	public static bool IsTaskCanAchieve(int id)
	{
		TaskData @object = DataManager.TaskData.GetObject(id);
		if (!@object.Type.Equals("UpGrade"))
		{
			return true;
		}
		int targerCount = @object.TargerCount;
		if (@object.TargetParam.Equals("1"))
		{
			return TaskControler.IsWeaponTaskAchieve(targerCount);
		}
		return TaskControler.IsHeroTaskAchieve(targerCount);
	}

	/// <summary>
	/// The mission is reachable if some listed weapon is not yet upgraded, or if the remaining
	/// levels across upgraded weapons add up to targetCount.
	/// </summary>
	private static bool IsWeaponTaskAchieve(int targetCount)
	{
		List<WeaponData> list = new List<WeaponData>();
		using (List<WeaponData>.Enumerator enumerator = DataManager.Weapons.Objects.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				WeaponData current = enumerator.Current;
				// Weapons with DisplayIndex 0 are left out of the count.
				if (current.DisplayIndex != 0)
				{
					list.Add(current);
				}
			}
		}
		// Each bought character below id 50 adds its favourite weapon to the list.
		foreach (int num in GameRunningData.Instance.CharactersBuyFlag)
		{
			if (num < 50)
			{
				HeroData object2 = DataManager.Heroes.GetObject(num);
				WeaponData object3 = DataManager.Weapons.GetObject(object2.FavoriteWeaponID);
				list.Add(object3);
			}
		}
		// When SlotDeclaration is 1 and weapon 7 is not owned, weapon 7 is taken off the list.
		if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && !Util.IsHaveWeapon(7))
		{
			WeaponData weaponData = null;
			using (List<WeaponData>.Enumerator enumerator2 = DataManager.Weapons.Objects.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					WeaponData current2 = enumerator2.Current;
					if (current2.Id == 7)
					{
						weaponData = current2;
						break;
					}
				}
			}
			list.Remove(weaponData);
		}
		if (GameRunningData.Instance.WeaponsUpgradesFlag.Count < list.Count)
		{
			return true;
		}
		int num2 = 0;
		using (Dictionary<int, int>.Enumerator enumerator3 = GameRunningData.Instance.WeaponsUpgradesFlag.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				KeyValuePair<int, int> current3 = enumerator3.Current;
				if (Util.GetLevel(current3.Value) < Util.GetMaxLevel(true, current3.Value))
				{
					// Remaining levels here are GetMaxLevel minus GetWeaponHeroLevelID. For
					// example, with max 10 and current 7 this adds 3.
					num2 += Util.GetMaxLevel(true, current3.Value) - Util.GetWeaponHeroLevelID(current3.Value);
					if (num2 >= targetCount)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private static bool IsHeroTaskAchieve(int targetCount)
	{
		List<HeroData> objects = DataManager.Heroes.Objects;
		List<HeroData> list = new List<HeroData>();
		for (int i = 0; i < objects.Count; i++)
		{
			HeroData heroData = objects[i];
			// Heroes with DisplayIndex 0 and hero id 3 are not counted.
			if (heroData.DisplayIndex != 0 && heroData.Id != 3)
			{
				list.Add(heroData);
			}
		}
		if (GameRunningData.Instance.HerosUpgradesFlag.Count < list.Count)
		{
			return true;
		}
		int num = 0;
		using (Dictionary<int, int>.Enumerator enumerator = GameRunningData.Instance.HerosUpgradesFlag.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, int> current = enumerator.Current;
				if (Util.GetLevel(current.Value) < Util.GetMaxLevel(false, current.Value))
				{
					num += Util.GetMaxLevel(false, current.Value) - Util.GetWeaponHeroLevelID(current.Value);
					if (num >= targetCount)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
