/*
 * Helpers that raise an event only when it has subscribers, and that run a delegate on the thread
 * owning an ISynchronizeInvoke when one is supplied or is the delegate's target. Every BeginInvoke
 * overload ends in DoBeginInvoke, which decides whether to queue the call or run it inline.
 */
using System;
using System.ComponentModel;

namespace DRAREREX.Misc
{
    public static class CSU
    {
        public static void Call(object sender, EventHandler handler)
        {
            Call(sender, handler, EventArgs.Empty);
        }

        public static void Call(object sender, EventHandler handler, EventArgs argument)
        {
            if (handler != null)
            {
                handler(sender, argument);
            }
        }

        public static void Call<T>(object sender, EventHandler<T> handler, T argument) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, argument);
            }
        }

        /// <summary>
        /// Wraps the value in ContainingEventArgs, so any type can be passed, e.g. an Exception.
        /// </summary>
        public static void Call<T>(object sender, ContainingEventHandler<T> handler, T argument)
        {
            if (handler != null)
            {
                handler(sender, new ContainingEventArgs<T>(argument));
            }
        }

        public static void BeginInvoke<T>(Action<T> del, T param)
        {
            // The cast selects the overload taking a synchronizer; passing null makes
            // DoBeginInvoke look at the delegate's target.
            BeginInvoke((ISynchronizeInvoke)null, del, param);
        }

        public static void BeginInvoke(Action del)
        {
            DoBeginInvoke(null, del, null);
        }

        public static void BeginInvoke(ISynchronizeInvoke synchronize, Action del)
        {
            DoBeginInvoke(synchronize, del, null);
        }

        public static void BeginInvoke<T>(ISynchronizeInvoke synchronize, Action<T> del, T param)
        {
            DoBeginInvoke(synchronize, del, new object[1] {param});
        }

        public static void BeginInvoke<T1, T2>(ISynchronizeInvoke synchronize, Action<T1, T2> del, T1 param1, T2 param2)
        {
            DoBeginInvoke(synchronize, del, new object[2] {param1, param2});
        }

        public static void DoBeginInvoke(ISynchronizeInvoke synchronize, Delegate del, object[] args)
        {
            if (del != null)
            {
                if (synchronize == null)
                {
                    // With no synchronizer given, a delegate bound to a Control method uses that
                    // Control, so a form's handler is marshalled to the form's thread.
                    synchronize = del.Target as ISynchronizeInvoke;
                }

                if (synchronize != null && synchronize.InvokeRequired)
                {
                    // Queued without waiting, so the caller returns before the delegate runs.
                    synchronize.BeginInvoke(del, args);
                    return;
                }

                // An inline call goes through DynamicInvoke, so an exception from the delegate
                // arrives wrapped in TargetInvocationException; args is null for parameterless
                // delegates.
                del.DynamicInvoke(args);
            }
        }
    }
}
