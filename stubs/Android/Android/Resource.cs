// Stand-in for Mono.Android's Android.Resource (the framework's own resource ids, android.R).
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Id
        {
            public const int Home = 16908332, Content = 16908290, Text1 = 16908308, Text2 = 16908309, List = 16908298, Empty = 16908292, Icon = 16908294,
                Title = 16908310, Message = 16908299, Button1 = 16908313, Button2 = 16908314, Button3 = 16908315, Progress = 16908301, Checkbox = 16908289;
        }
        public sealed class Color
        {
            public const int White = 17170443, Black = 17170444, Transparent = 17170445, DarkerGray = 17170432;
        }
        public sealed class Style
        {
            public const int ThemeBlackNoTitleBar = 16973831, ThemeTranslucentNoTitleBar = 16973840, ThemeTranslucent = 16973839, ThemeDialog = 16973835,
                ThemeNoTitleBar = 16973830, ThemeHoloLightDialog = 16973939, AnimationDialog = 16973826, AnimationToast = 16973828;
        }
        public sealed class Attribute
        {
            public const int StateChecked = 16842912, StatePressed = 16842919, StateSelected = 16842913, StateEnabled = 16842910, StateFocused = 16842908,
                StateActivated = 16843518, ColorPrimary = 16843827, ColorAccent = 16843829, ColorPrimaryDark = 16843828, SelectableItemBackground = 16843534, ActionBarSize = 16843499;
        }
        public sealed class Layout
        {
            public const int SimpleListItem1 = 17367043, SimpleListItem2 = 17367044, SimpleSpinnerItem = 17367048, SimpleSpinnerDropDownItem = 17367049,
                SimpleListItemSingleChoice = 17367055, SimpleListItemChecked = 17367045, SelectDialogItem = 17367057, SelectDialogSingleChoice = 17367058;
        }
        public sealed class Drawable
        {
            public const int IcDialogAlert = 17301543, IcDialogInfo = 17301659, IcMenuShare = 17301586, StatNotifyError = 17301624;
        }
        public sealed class String
        {
            public const int Ok = 17039370, Cancel = 17039360, Yes = 17039379, No = 17039369;
        }
        public sealed class Animation
        {
            public const int FadeIn = 17432576, FadeOut = 17432577, SlideInLeft = 17432578, SlideOutRight = 17432579;
        }
    }
}
