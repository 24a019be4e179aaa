using System.Threading;

namespace Bralalor.Utility
{
    /// <summary>
    /// 计划任务: runs Job on a timer as its ISchedule says (due time, then every period; -1 runs once).
    /// </summary>
    public abstract class Task : StartableBase
    {
        private ISchedule mSchedule;
        private TimerCallback mJob;
        private Timer mTimer;

        protected Task(ISchedule schedule)
        {
            mSchedule = schedule;
        }

        /// <summary>
        /// 执行的工作; TaskCenter sets it to Execute when none was given.
        /// </summary>
        public TimerCallback Job
        {
            get { return mJob; }
            set { mJob = value; }
        }

        /// <summary>
        /// 任务内容
        /// </summary>
        public abstract void Execute(object state);

        protected override void OnStart()
        {
            TimerCallback job = mJob != null ? mJob : new TimerCallback(Execute);
            mTimer = new Timer(job, this, mSchedule.DueTime, mSchedule.Period);
        }

        protected override void OnStop()
        {
            if (mTimer != null)
            {
                mTimer.Dispose();
                mTimer = null;
            }
        }
    }
}
