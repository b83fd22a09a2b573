namespace DataDict
{
    /// <summary>
    /// The player's current mission and its progress (saved by TaskControler).
    /// </summary>
    public class Task
    {
        public enum TaskStatus
        {
            UnFinish = 0,    // 进行中
            UnSubmit,        // 已完成，未领奖
        }

        public int taskId;
        public int progress;
        public TaskStatus taskStatus;
    }
}
