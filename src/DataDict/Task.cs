namespace DataDict
{
    /// <summary>
    /// 玩家当前的任务和进度（TaskControler 存档）。
    /// </summary>
    public class Task
    {
        public enum TaskStatus
        {
            UnFinish = 0,    // 进行中
            UnSubmit,        // 已完成，未领奖
            Submitted,       // 已领奖
        }

        public int taskId;
        public int progress;
        public TaskStatus taskStatus;
    }
}
