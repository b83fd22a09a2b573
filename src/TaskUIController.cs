/*
 * Drives the current-task panel. InitTask reloads the saved task, fills the text, progress bar and
 * rewards from its TaskData row, and picks the GO or Submit button and speech line by status.
 * Submitting grants the rewards, resets the task, moves it to the next id that
 * TaskControler.IsTaskCanAchieve accepts, and redraws.
 */
using System;
using DataDict;
using UnityEngine;

public class TaskUIController : MonoBehaviour
{
	public UILabel rewardGold;

	public UILabel rewardGem;

	public Transform taskType;

	public TaskButton taskButton;

	public UILabel girlSay;

	public UILabel taskText;

	public UISlider _uislider;

	public UILabel progressText;

	public Transform button;

	private TaskData _taskData;

	private Task _task;

	private void Start()
	{
		this._task = TaskControler.LoadTask();
		// Start parks the panel at x 100000 and deactivates it. Invoke_OpenTask brings it back to
		// the origin and reactivates it, while OnCloseClick only moves it away.
		this.transform.localPosition = new Vector3(100000f, 0f, 0f);
		this.gameObject.SetActive(false);
		this.rewardGold.gameObject.SetActive(false);
		this.rewardGem.gameObject.SetActive(false);
	}

	public void InitTask()
	{
		this._task = TaskControler.LoadTask();
		this._taskData = DataManager.TaskData.GetObject(this._task.taskId);
		// Activates the taskType child named after the task type, so the child names must match
		// the Type strings.
		this.taskType.SetChildActive(this._taskData.Type);
		// Explain is used as a format string. {0} is filled with the level's StreetName for Level
		// tasks, and with TargerCount for UpGrade, Eradicate and Kill tasks whose TargetParam is
		// "0". Other Kill tasks show it unformatted.
		string format = "任务内容：" + this._taskData.Explain + "！";
		if (this._taskData.Type.Equals("Level"))
		{
			this.taskText.text = string.Format(format, DataManager.Levels.GetObject(this._taskData.ToLevel).StreetName);
		}
		else if (this._taskData.Type.Equals("UpGrade"))
		{
			this.taskText.text = string.Format(format, this._taskData.TargerCount);
		}
		else if (this._taskData.Type.Equals("Kill"))
		{
			if (this._taskData.TargetParam.Equals("0"))
			{
				this.taskText.text = string.Format(format, this._taskData.TargerCount);
			}
			else
			{
				this.taskText.text = format;
			}
		}
		else if (this._taskData.Type.Equals("Eradicate"))
		{
			this.taskText.text = string.Format(format, this._taskData.TargerCount);
		}
		this.progressText.text = this._task.progress + "/" + this._taskData.TargerCount;
		// Float division gives the slider fraction; progress 3 of 5 gives 0.6.
		this._uislider.value = (float)this._task.progress / this._taskData.TargerCount;
		this.rewardGold.text = this._taskData.RewardGold.ToString();
		this.rewardGem.text = this._taskData.RewardGems.ToString();
		this.rewardGold.gameObject.SetActive(this._taskData.RewardGold > 0);
		this.rewardGem.gameObject.SetActive(this._taskData.RewardGold <= 0);
		// UnFinish shows GO with TaskBefore and UnSubmit shows Submit with TaskAfter. Any other
		// status changes neither the button nor the speech line.
		if (this._task.taskStatus != Task.TaskStatus.UnFinish)
		{
			if (this._task.taskStatus == Task.TaskStatus.UnSubmit)
			{
				this.button.SetChildActive("SubmitButton");
				this.taskButton.Show();
				if (string.IsNullOrEmpty(this._taskData.TaskAfter))
				{
					this.girlSay.gameObject.SetActive(false);
				}
				else
				{
					this.girlSay.gameObject.SetActive(true);
					this.girlSay.text = this._taskData.TaskAfter;
				}
			}
		}
		else
		{
			this.button.SetChildActive("GOButton");
			this.taskButton.Show();
			if (string.IsNullOrEmpty(this._taskData.TaskBefore))
			{
				this.girlSay.gameObject.SetActive(false);
			}
			else
			{
				this.girlSay.gameObject.SetActive(true);
				this.girlSay.text = this._taskData.TaskBefore;
			}
		}
	}

	public void Invoke_submitTask()
	{
		// The reset is saved before the reward and id search. If no later task qualifies, the same
		// id stays stored as UnFinish with progress 0.
		this._task.progress = 0;
		this._task.taskStatus = Task.TaskStatus.UnFinish;
		CollectInfoManager.TaskSuccess(this._taskData.Id.ToString());
		TaskControler.SaveTask(this._task);
		Util.GetItem(Item_Type.Gold, 0, this._taskData.RewardGold, true);
		Util.GetItem(Item_Type.Gem, 0, this._taskData.RewardGems, true);
		FightingControler.AddBaseFightingByGem(this._taskData.RewardGems);
		FightingControler.AddBaseFightingByGold(this._taskData.RewardGold);
		FightingControler.ShowChangeDialog();
		GameUIControler.m_pIns.RefreshGoldAndGem();
		// Candidate ids are the integers after the current id, up to the number of task rows.
		for (int i = this._task.taskId + 1; i <= DataManager.TaskData.Objects.Count; i++)
		{
			if (TaskControler.IsTaskCanAchieve(i))
			{
				this._task.taskId = i;
				TaskControler.SaveTask(this._task);
				break;
			}
		}
		this.InitTask();
	}

	public void Invoke_GoTask()
	{
		// Non-UpGrade tasks open the quest for ToLevel. UpGrade tasks open the weapon shop when
		// TargetParam is "1" and the hero page otherwise, and the panel closes in every case.
		if (!this._taskData.Type.Equals("UpGrade"))
		{
			GameUIControler.m_pIns.m_QuestUIControler.InitData(DataManager.Levels.GetObject(this._taskData.ToLevel));
		}
		else if (this._taskData.TargetParam.Equals("1"))
		{
			TaskControler.UpGradeWeapon();
		}
		else
		{
			TaskControler.UpGradeHero();
		}
		this.OnCloseClick();
	}

	public void Invoke_OpenTask()
	{
		this.gameObject.SetActive(true);
		this.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.InitTask();
	}

	public void OnCloseClick()
	{
		this.transform.localPosition = new Vector3(100000f, 0f, 0f);
	}
}
