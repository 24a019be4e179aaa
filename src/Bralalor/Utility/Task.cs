/*
 * Schedule descriptions and a registry for timer-driven tasks. Each ISchedule reports DueTime and
 * Period in milliseconds, converted from DateTime or TimeSpan ticks by dividing by 10000. The
 * immediate and one-off schedules return a Period of -1, and the cyclic one returns its interval.
 * TaskCenter keeps Task objects in a list, sets each task's own Execute as its TimerCallback job
 * when none is set, and leaves starting and stopping to the tasks themselves.
 */
using System;
using System.Threading;
using System.Collections;

namespace Bralalor.Utility
{
    /// <summary>
    /// 执行时间
    /// </summary>
    public class ImmediateExecution : ISchedule
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImmediateExecution()
        {
        }

        #region ISchedule 成员

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime ExecutionTime
        {
            get
            {
                // Returns the current time on every read, and the setter discards assignments, so
                // this schedule is always due now.
                return DateTime.Now;
            }
            set
            {
            }
        }

        /// <summary>
        /// 延迟时间
        /// </summary>
        public long DueTime
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public long Period
        {
            get
            {
                return -1;
            }
        }

        #endregion
    }

    /// <summary>
    /// 执行一次
    /// </summary>
    public class ScheduleExecutionOnce : ISchedule
    {
        private DateTime m_schedule;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="schedule">执行时间</param>
        public ScheduleExecutionOnce(DateTime schedule)
        {
            m_schedule = schedule;
        }

        #region ISchedule 成员

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime ExecutionTime
        {
            get
            {
                return m_schedule;
            }
            set
            {
                m_schedule = value;
            }
        }

        /// <summary>
        /// 延迟时间
        /// </summary>
        public long DueTime
        {
            get
            {
                // Milliseconds until the scheduled time: a time 2.5 s ahead is 25,000,000 ticks /
                // 10000 = 2500. A time in the past is clamped to 0, so the task is due at once.
                long dueTime = (m_schedule.Ticks - DateTime.Now.Ticks) / 10000;
                if (dueTime < 0)
                {
                    dueTime = 0;
                }
                return dueTime;
            }
        }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public long Period
        {
            get
            {
                return -1;
            }
        }
        #endregion
    }

    /// <summary>
    /// 循环执行
    /// </summary>
    public class CycExecution : ISchedule
    {
        private DateTime m_schedule;
        private TimeSpan m_period;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="shedule">执行时间</param>
        /// <param name="period">间隔时间</param>
        public CycExecution(DateTime shedule, TimeSpan period)
        {
            m_schedule = shedule;
            m_period = period;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="period">间隔时间</param>
        public CycExecution(TimeSpan period)
        {
            // Uses the construction time as the first run, so DueTime is 0 as soon as the task
            // starts.
            m_schedule = DateTime.Now;
            m_period = period;
        }

        #region ISchedule 成员

        /// <summary>
        /// 延迟时间
        /// </summary>
        public long DueTime
        {
            get
            {
                // Same milliseconds-until-due calculation as in ScheduleExecutionOnce, clamped to
                // 0 for past times.
                long dueTime = (m_schedule.Ticks - DateTime.Now.Ticks) / 10000;
                if (dueTime < 0)
                {
                    dueTime = 0;
                }
                return dueTime;
            }
        }

        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime ExecutionTime
        {
            get
            {
                return m_schedule;
            }
            set
            {
                m_schedule = value;
            }
        }

        /// <summary>
        /// 间隔时间
        /// </summary>
        public long Period
        {
            get
            {
                // One minute is 600,000,000 ticks, giving 60000; fractions of a millisecond are
                // truncated.
                return m_period.Ticks / 10000;
            }
        }

        #endregion
    }

    /// <summary>
    /// 任务中心
    /// </summary>
    public class TaskCenter
    {
        private ArrayList m_scheduleTasks;  //保存添加的所有任务

        /// <summary>
        /// 构造函数
        /// </summary>
        public TaskCenter()
        {
            m_scheduleTasks = new ArrayList();
        }

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="newTask">任务</param>
        public void AddTask(Task newTask)
        {
            // ArrayList accepts duplicates, so a task added twice is started and stopped twice by
            // the bulk methods.
            m_scheduleTasks.Add(newTask);
        }

        /// <summary>
        /// 清除任务
        /// </summary>
        /// <param name="delTask">任务</param>
        public void DelTask(Task delTask)
        {
            // Removes only the first matching entry and does nothing if the task is absent; it
            // does not stop the task.
            m_scheduleTasks.Remove(delTask);
        }

        /// <summary>
        /// 启动所有任务
        /// </summary>
        public void StartAllTask()
        {
            // Adding or deleting tasks while this loop runs invalidates the ArrayList enumerator
            // and throws.
            foreach (Task t in ScheduleTasks)
            {
                StartTask(t);
            }
        }

        /// <summary>
        /// 启动任务
        /// </summary>
        /// <param name="task">任务</param>
        public void StartTask(Task task)
        {
            if (task.Job == null)
            {
                // Combining with a null Job yields just task.Execute, so a job that was already
                // set is never replaced or extended.
                task.Job = (TimerCallback)Delegate.Combine(task.Job, new TimerCallback(task.Execute));
            }
            task.Start();
        }

        /// <summary>
        /// 结束所有任务
        /// </summary>
        public void TerminateAllTask()
        {
            foreach (Task t in ScheduleTasks)
            {
                TerminateTask(t);
            }
        }

        /// <summary>
        /// 结束任务
        /// </summary>
        /// <param name="task">任务</param>
        public void TerminateTask(Task task)
        {
            // The task stays registered, so a later StartTask or StartAllTask can start it again.
            task.Stop();
        }

        private ArrayList ScheduleTasks
        {
            get
            {
                return m_scheduleTasks;
            }
        }
    }
}
