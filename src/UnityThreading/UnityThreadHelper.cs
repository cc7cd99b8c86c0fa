/*
 * Extension methods turn delegates into Task objects. Each one either wraps the delegate without
 * running it or dispatches it to a TaskDistributor, UnityThreadHelper's by default. NullDispatcher
 * runs each task inline on the calling thread.
 */
namespace UnityThreading
{
    using System;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public static class ActionExtension
    {
        public static Task RunAsync(this Action that)
        {
            return RunAsync(that, UnityThreadHelper.TaskDistributor);
        }


        public static Task RunAsync(this Action that, TaskDistributor target)
        {
            return target.Dispatch(that);
        }


        /// <summary>
        /// Creates the task without dispatching it anywhere.
        /// </summary>
        public static Task AsTask(this Action that)
        {
            return Task.Create(that);
        }


        public static Task<T> RunAsync<T>(this Func<T> that)
        {
            return RunAsync(that, UnityThreadHelper.TaskDistributor);
        }


        public static Task<T> RunAsync<T>(this Func<T> that, TaskDistributor target)
        {
            return target.Dispatch(that);
        }


        public static Task<T> AsTask<T>(this Func<T> that)
        {
            return new Task<T>(that);
        }
    }

    public class Channel : Channel<object>
    {
    }

    /// <summary>
    /// Dispatcher that does no queuing: the access check does nothing, and AddTask executes the
    /// task immediately.
    /// </summary>
    public class NullDispatcher : DispatcherBase
    {
        public static NullDispatcher Null = new NullDispatcher();

        public NullDispatcher()
        {
        }


        protected override void CheckAccessLimitation()
        {
        }


        internal override void AddTask(Task task)
        {
            task.DoInternal();
        }
    }
}
