/*
 * Provides null-safe event raising and thread-aware delegate invocation. The Call overloads invoke
 * a handler only when it is not null, use EventArgs.Empty as the default argument, and wrap
 * ContainingEventHandler arguments in ContainingEventArgs. The BeginInvoke overloads all funnel
 * into DoBeginInvoke. It posts the delegate to an ISynchronizeInvoke when a thread switch is
 * needed and otherwise runs it immediately on the caller's thread.
 */
namespace DRAREREX.Misc
{
    using System;
    using System.ComponentModel;

    public static class CSU
    {
        public static void Call( object sender, EventHandler handler )
        {
            Call( sender, handler, EventArgs.Empty );
        }

        public static void Call( object sender, EventHandler handler, EventArgs argument )
        {
            if ( handler != null )
                handler( sender, argument );
        }

        public static void Call<T>( this object sender, EventHandler<T> handler, T argument )
            where T : EventArgs
        {
            if ( handler != null )
                handler( sender, argument );
        }

        public static void Call<T>( this EventHandler<T> handler, object sender, T argument )
            where T : EventArgs
        {
            // An extension form that takes the handler first and forwards to the sender-first
            // overload.
            Call( sender, handler, argument );
        }

        public static void Call< T >(object sender, ContainingEventHandler< T > handler, T argument)
        {
            if (handler != null)
                handler(sender, new ContainingEventArgs<T>(argument));
        }

        public static void Call<T>( this ContainingEventHandler<T> handler, object sender, T argument )
        {
            Call( sender, handler, argument );
        }

        public static void BeginInvoke<T>( Action<T> del, T param )
        {
            // The null argument selects the ISynchronizeInvoke overload, so the synchronizer is
            // taken from the delegate's target.
            BeginInvoke( null, del, param );
        }

        /// <summary>
        /// invoke of action synchronically
        /// </summary>
        /// <param name="del"></param>
        public static void BeginInvoke( Action del )
        {
            DoBeginInvoke( null, del, null );
        }

        /// <summary>
        /// invoke of action synchronically
        /// </summary>
        /// <param name="synchronize">Object for synchronization</param>
        /// <param name="del"></param>
        public static void BeginInvoke( ISynchronizeInvoke synchronize, Action del )
        {
            DoBeginInvoke( synchronize, del, null );
        }

        public static void BeginInvoke<T>( ISynchronizeInvoke synchronize, Action<T> del, T param )
        {
            DoBeginInvoke( synchronize, del, new object[] { param } );
        }

        public static void BeginInvoke<T1, T2>( ISynchronizeInvoke synchronize, Action<T1, T2> del, T1 param1, T2 param2 )
        {
            DoBeginInvoke( synchronize, del, new object[] { param1, param2 } );
        }

        public static void DoBeginInvoke( ISynchronizeInvoke synchronize, Delegate del, object[] args )
        {
            // A null delegate is ignored.
            if ( del != null )
            {
                if ( synchronize == null )
                {
                    // With no explicit synchronizer, a delegate bound to an instance of a Control,
                    // or of any other ISynchronizeInvoke, uses that object.
                    synchronize = del.Target as ISynchronizeInvoke;
                }

                // BeginInvoke returns without waiting for the delegate to run. The DynamicInvoke
                // path runs synchronously and wraps any exception from the delegate in
                // TargetInvocationException.
                if ( synchronize != null && synchronize.InvokeRequired )
                {
                    synchronize.BeginInvoke( del, args );
                }
                else
                {
                    del.DynamicInvoke( args );
                }
            }
        }

    }
}
