namespace DataDict
{
    /// <summary>
    /// 任务表（Tasks.csv）的一行。Type 为 Level / Kill / UpGrade / Eradicate，Explain 里的 {0} 按类型填写。
    /// </summary>
    public class TaskData
    {
        public int Id;
        public string Type;
        public string Explain;
        public int ToLevel;
        // Kill/Eradicate：僵尸 id 列表（分号分隔，"0" 表示任意）；UpGrade："1" 武器，"2" 英雄
        public string TargetParam;
        public int TargerCount;
        public int RewardGold;
        public int RewardGems;
        public string TaskBefore;
        public string TaskAfter;
    }
}
