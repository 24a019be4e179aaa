/*
 * Describes a schedule: a settable execution time, a due time and a period.
 */
using System;

namespace Bralalor.Utility
{
    public interface ISchedule
    {
        DateTime ExecutionTime { get; set; }

        long DueTime { get; }

        long Period { get; }
    }
}
