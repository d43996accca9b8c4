/*
 * Holds one shared notifier through which code announces a switch between the application's main
 * functions. Callers get it from GetInstance and subscribe to onFuncChanged; NotifyFunctionChange
 * then puts the old and new function into an args object and passes it to each subscriber.
 */
using System;


namespace IPSurveillance.Utils
{
    public class CrossNotify
    {
        private static CrossNotify mInstance;

        private CrossNotify()
        {
        }

        /// <summary>
        /// The first call creates the instance, and later calls return that same object, so every
        /// subscriber and every notifier share one handler list.
        /// </summary>
        public static CrossNotify GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CrossNotify();
            }
            return mInstance;
        }

        #region MainFunction enum
        public enum MainFunction
        {
            None = 0, LiveViewer = 1, Playback = 2, Settings = 3, Lock = 4, Tray = 5, Logout = 6
        }
        #endregion

        #region FuncChangedEventArgs
        public class FuncChangedEventArgs : EventArgs
        {
            private MainFunction oldFunc;
            private MainFunction newFunc;

            public MainFunction GetOldFunction()
            {
                return oldFunc;
            }

            /// <summary>
            /// The setters are internal, so only this assembly can fill the args; subscribers can
            /// only read them.
            /// </summary>
            internal void SetOldFunction(MainFunction oldFunction)
            {
                oldFunc = oldFunction;
            }

            public MainFunction GetNewFunction()
            {
                return newFunc;
            }

            internal void SetNewFunction(MainFunction newFunction)
            {
                newFunc = newFunction;
            }

            public FuncChangedEventArgs()
            {
            }
        }
        #endregion

        #region FuncChangedCallBack
        public delegate void FuncChangedCallBack(object sender, FuncChangedEventArgs e);
        #endregion

        FuncChangedCallBack funcChanged;
        public event FuncChangedCallBack onFuncChanged
        {
            // Synchronized on an instance accessor locks the notifier object itself while a
            // handler is added or removed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                funcChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove 
            {
                funcChanged -= value;
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed. Otherwise the handlers run on the caller's
        /// thread, in the order they subscribed, before this method returns.
        /// </summary>
        public void NotifyFunctionChange(MainFunction oldFunc, MainFunction newFunc)
        {
            if (funcChanged != null)
            {
                FuncChangedEventArgs e = new FuncChangedEventArgs();
                e.SetOldFunction(oldFunc);
                e.SetNewFunction(newFunc);

                funcChanged(this, e);
            }
        }
    }
}
