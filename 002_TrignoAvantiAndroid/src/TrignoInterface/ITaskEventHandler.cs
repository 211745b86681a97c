/*
 * Contract for objects that raise one event when a task starts and another when it completes.
 */
using System;
using TrignoAvantiAndroid.TrignoEvent;

namespace TrignoAvantiAndroid.TrignoInterface
{
    internal interface ITaskEventHandler
    {
        event EventHandler<TaskStartEventArgs> TaskStart;
        event EventHandler<TaskCompleteEventArgs> TaskComplete;
    }
}
