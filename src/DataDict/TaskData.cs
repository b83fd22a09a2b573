namespace DataDict
{
    /// <summary>
    /// A row of the mission table (Tasks.csv). Type is Level / Kill / UpGrade / Eradicate; the {0} in
    /// Explain is filled in by type.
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
