/*
 * Routes a view's Back key to a fragment's OnBackPressed. The call fires only on key release, but
 * both press and release return true, so the Back key counts as handled.
 */
using Android.Views;

namespace Frontend.Activities.DigitalOrdering
{
    /// <summary>
    /// Передаёт нажатие "назад" фрагменту-диалогу (экран статуса заказа)
    /// </summary>
    public class KeyListener : Java.Lang.Object, View.IOnKeyListener
    {
        public interface IBackPressableFragment
        {
            void OnBackPressed();
        }

        private readonly IBackPressableFragment _fragment;

        public KeyListener(IBackPressableFragment fragment)
        {
            _fragment = fragment;
        }

        public bool OnKey(View v, Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            if (e.Action == KeyEventActions.Up)
                _fragment.OnBackPressed();
            return true;
        }
    }
}
