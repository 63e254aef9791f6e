/*
 * Adapts Android's CountDownTimer to C# delegates: the two callbacks passed to the constructor are
 * stored and invoked from OnFinish and OnTick. Callers can then build a countdown from a duration
 * and a tick interval without writing a subclass.
 */
using System;
using Android.OS;
using Android.Runtime;

namespace Frontend.Helpers
{
    internal class AndroidCountDownTimer : CountDownTimer
    {
        private Action _finishAction;
        private Action<long> _tickAction;

        /// <summary>
        /// Used by the runtime to wrap an existing Java object; it stores no callbacks, so both
        /// actions stay null.
        /// </summary>
        public AndroidCountDownTimer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer){}

        public AndroidCountDownTimer(IntPtr javaReference, JniHandleOwnership transfer, Action finishAction, Action<long> tickAction)
            : base(javaReference, transfer)
        {
            _finishAction = finishAction;
            _tickAction = tickAction;
        }

        public AndroidCountDownTimer(long millisInFuture, long countDownInterval, Action finishAction, Action<long> tickAction)
            : base(millisInFuture, countDownInterval)
        {
            _finishAction = finishAction;
            _tickAction = tickAction;
        }

        public override void OnFinish()
        {
            _finishAction();
        }

        public override void OnTick(long millisUntilFinished)
        {
            _tickAction(millisUntilFinished);
        }
    }
}
