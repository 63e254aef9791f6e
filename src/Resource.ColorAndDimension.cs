#pragma warning disable 1591

namespace com.syvetor.partner.lorsatra {
    
    
    /// <summary>
    ///  Не редактируйте вручную. Автоматически сгенерированный файл. Resource class
    /// </summary>
    public partial class Resource {
        
        public partial class Color {
            
            // aapt resource value: 0x7f0700b6
            public const int AccentCardColor = 2131165366;
            
            // aapt resource value: 0x7f0700a1
            public const int AccentCardTextColor = 2131165345;
            
            // aapt resource value: 0x7f070099
            public const int AccentColor = 2131165337;
            
            // aapt resource value: 0x7f070090
            public const int AccentGradientDownColor = 2131165328;
            
            // aapt resource value: 0x7f0700a9
            public const int AccentGradientUpColor = 2131165353;
            
            // aapt resource value: 0x7f07009a
            public const int AccentPressedColor = 2131165338;
            
            // aapt resource value: 0x7f0700b5
            public const int AccentTextColor = 2131165365;
            
            // aapt resource value: 0x7f0700ba
            public const int BackgroundColor = 2131165370;
            
            // aapt resource value: 0x7f0700a7
            public const int BackgroundTextColor = 2131165351;
            
            // aapt resource value: 0x7f07007b
            public const int BaseDefaultTextColor = 2131165307;
            
            // aapt resource value: 0x7f07007e
            public const int BaseDividerTextColor = 2131165310;
            
            // aapt resource value: 0x7f07007d
            public const int BaseHintTextColor = 2131165309;
            
            // aapt resource value: 0x7f07007c
            public const int BaseSecondaryTextColor = 2131165308;
            
            // aapt resource value: 0x7f07007f
            public const int BaseTintDarkPrimaryColor = 2131165311;
            
            // aapt resource value: 0x7f07009e
            public const int CardColor = 2131165342;
            
            // aapt resource value: 0x7f070094
            public const int CardTextColor = 2131165332;
            
            // aapt resource value: 0x7f0700a5
            public const int CoinColor = 2131165349;
            
            // aapt resource value: 0x7f07008f
            public const int DefaultTextColor = 2131165327;
            
            // aapt resource value: 0x7f0700ac
            public const int DividerTextColor = 2131165356;
            
            // aapt resource value: 0x7f070081
            public const int ErrorHighLightColor = 2131165313;
            
            // aapt resource value: 0x7f0700a3
            public const int HintTextColor = 2131165347;
            
            // aapt resource value: 0x7f070097
            public const int InfoLabelColor = 2131165335;
            
            // aapt resource value: 0x7f070095
            public const int InfoLabelTextColor = 2131165333;
            
            // aapt resource value: 0x7f07008d
            public const int IphoneNavigationBarActionsColor = 2131165325;
            
            // aapt resource value: 0x7f07009b
            public const int MainBackgroundGradientDownColor = 2131165339;
            
            // aapt resource value: 0x7f0700a6
            public const int MainBackgroundGradientUpColor = 2131165350;
            
            // aapt resource value: 0x7f0700b9
            public const int MainScreenAllButtonColor = 2131165369;
            
            // aapt resource value: 0x7f0700a0
            public const int MainScreenAllButtonGradientDownColor = 2131165344;
            
            // aapt resource value: 0x7f0700ae
            public const int MainScreenAllButtonGradientUpColor = 2131165358;
            
            // aapt resource value: 0x7f0700a2
            public const int MainScreenAllButtonPressedColor = 2131165346;
            
            // aapt resource value: 0x7f0700ab
            public const int MainScreenAllButtonTextColor = 2131165355;
            
            // aapt resource value: 0x7f0700b1
            public const int MainScreenDelimitersColor = 2131165361;
            
            // aapt resource value: 0x7f0700a8
            public const int MainScreenSecondaryDelimitersColor = 2131165352;
            
            // aapt resource value: 0x7f0700aa
            public const int MainScreenSecondaryDelimitersTextColor = 2131165354;
            
            // aapt resource value: 0x7f07009c
            public const int MessageboxAccentTextColor = 2131165340;
            
            // aapt resource value: 0x7f07009f
            public const int MessageboxAccentTextDisabledColor = 2131165343;
            
            // aapt resource value: 0x7f070093
            public const int MessageboxAccentTextPressedColor = 2131165331;
            
            // aapt resource value: 0x7f070098
            public const int NavigationDrawerAccentColor = 2131165336;
            
            // aapt resource value: 0x7f0700a4
            public const int NavigationDrawerColor = 2131165348;
            
            // aapt resource value: 0x7f0700b7
            public const int NavigationDrawerCopyrightTextColor = 2131165367;
            
            // aapt resource value: 0x7f0700af
            public const int NavigationDrawerTextColor = 2131165359;
            
            // aapt resource value: 0x7f0700ad
            public const int PriceLabelColor = 2131165357;
            
            // aapt resource value: 0x7f0700b3
            public const int PriceLabelTextColor = 2131165363;
            
            // aapt resource value: 0x7f0700b2
            public const int PrimaryColor = 2131165362;
            
            // aapt resource value: 0x7f07009d
            public const int PrimaryGradientDownColor = 2131165341;
            
            // aapt resource value: 0x7f0700b0
            public const int PrimaryGradientUpColor = 2131165360;
            
            // aapt resource value: 0x7f070092
            public const int PrimaryPressedColor = 2131165330;
            
            // aapt resource value: 0x7f070091
            public const int PrimaryTextColor = 2131165329;
            
            // aapt resource value: 0x7f0700b8
            public const int SecondaryBackgroundColor = 2131165368;
            
            // aapt resource value: 0x7f070096
            public const int SecondaryBackgroundGradientDownColor = 2131165334;
            
            // aapt resource value: 0x7f0700b4
            public const int SecondaryBackgroundGradientUpColor = 2131165364;
            
            // aapt resource value: 0x7f07008e
            public const int SecondaryTextColor = 2131165326;
            
            // aapt resource value: 0x7f070080
            public const int WhiteOnDarkTextColor = 2131165312;
            
            // aapt resource value: 0x7f0700bb
            public const int abc_background_cache_hint_selector_material_dark = 2131165371;
            
            // aapt resource value: 0x7f0700bc
            public const int abc_background_cache_hint_selector_material_light = 2131165372;
            
            // aapt resource value: 0x7f0700bd
            public const int abc_btn_colored_borderless_text_material = 2131165373;
            
            // aapt resource value: 0x7f0700be
            public const int abc_btn_colored_text_material = 2131165374;
            
            // aapt resource value: 0x7f0700bf
            public const int abc_color_highlight_material = 2131165375;
            
            // aapt resource value: 0x7f0700c0
            public const int abc_hint_foreground_material_dark = 2131165376;
            
            // aapt resource value: 0x7f0700c1
            public const int abc_hint_foreground_material_light = 2131165377;
            
            // aapt resource value: 0x7f07002c
            public const int abc_input_method_navigation_guard = 2131165228;
            
            // aapt resource value: 0x7f0700c2
            public const int abc_primary_text_disable_only_material_dark = 2131165378;
            
            // aapt resource value: 0x7f0700c3
            public const int abc_primary_text_disable_only_material_light = 2131165379;
            
            // aapt resource value: 0x7f0700c4
            public const int abc_primary_text_material_dark = 2131165380;
            
            // aapt resource value: 0x7f0700c5
            public const int abc_primary_text_material_light = 2131165381;
            
            // aapt resource value: 0x7f0700c6
            public const int abc_search_url_text = 2131165382;
            
            // aapt resource value: 0x7f07002d
            public const int abc_search_url_text_normal = 2131165229;
            
            // aapt resource value: 0x7f07002e
            public const int abc_search_url_text_pressed = 2131165230;
            
            // aapt resource value: 0x7f07002f
            public const int abc_search_url_text_selected = 2131165231;
            
            // aapt resource value: 0x7f0700c7
            public const int abc_secondary_text_material_dark = 2131165383;
            
            // aapt resource value: 0x7f0700c8
            public const int abc_secondary_text_material_light = 2131165384;
            
            // aapt resource value: 0x7f0700c9
            public const int abc_tint_btn_checkable = 2131165385;
            
            // aapt resource value: 0x7f0700ca
            public const int abc_tint_default = 2131165386;
            
            // aapt resource value: 0x7f0700cb
            public const int abc_tint_edittext = 2131165387;
            
            // aapt resource value: 0x7f0700cc
            public const int abc_tint_seek_thumb = 2131165388;
            
            // aapt resource value: 0x7f0700cd
            public const int abc_tint_spinner = 2131165389;
            
            // aapt resource value: 0x7f0700ce
            public const int abc_tint_switch_thumb = 2131165390;
            
            // aapt resource value: 0x7f0700cf
            public const int abc_tint_switch_track = 2131165391;
            
            // aapt resource value: 0x7f070030
            public const int accent_material_dark = 2131165232;
            
            // aapt resource value: 0x7f070031
            public const int accent_material_light = 2131165233;
            
            // aapt resource value: 0x7f070032
            public const int background_floating_material_dark = 2131165234;
            
            // aapt resource value: 0x7f070033
            public const int background_floating_material_light = 2131165235;
            
            // aapt resource value: 0x7f070034
            public const int background_material_dark = 2131165236;
            
            // aapt resource value: 0x7f070035
            public const int background_material_light = 2131165237;
            
            // aapt resource value: 0x7f07008c
            public const int bank_card_selector_background = 2131165324;
            
            // aapt resource value: 0x7f070036
            public const int bright_foreground_disabled_material_dark = 2131165238;
            
            // aapt resource value: 0x7f070037
            public const int bright_foreground_disabled_material_light = 2131165239;
            
            // aapt resource value: 0x7f070038
            public const int bright_foreground_inverse_material_dark = 2131165240;
            
            // aapt resource value: 0x7f070039
            public const int bright_foreground_inverse_material_light = 2131165241;
            
            // aapt resource value: 0x7f07003a
            public const int bright_foreground_material_dark = 2131165242;
            
            // aapt resource value: 0x7f07003b
            public const int bright_foreground_material_light = 2131165243;
            
            // aapt resource value: 0x7f07003c
            public const int button_material_dark = 2131165244;
            
            // aapt resource value: 0x7f07003d
            public const int button_material_light = 2131165245;
            
            // aapt resource value: 0x7f070027
            public const int cardview_dark_background = 2131165223;
            
            // aapt resource value: 0x7f070028
            public const int cardview_light_background = 2131165224;
            
            // aapt resource value: 0x7f070029
            public const int cardview_shadow_end_color = 2131165225;
            
            // aapt resource value: 0x7f07002a
            public const int cardview_shadow_start_color = 2131165226;
            
            // aapt resource value: 0x7f070089
            public const int circle_do_hint_color = 2131165321;
            
            // aapt resource value: 0x7f070015
            public const int com_facebook_blue = 2131165205;
            
            // aapt resource value: 0x7f070016
            public const int com_facebook_button_background_color = 2131165206;
            
            // aapt resource value: 0x7f070017
            public const int com_facebook_button_background_color_disabled = 2131165207;
            
            // aapt resource value: 0x7f070018
            public const int com_facebook_button_background_color_focused = 2131165208;
            
            // aapt resource value: 0x7f070019
            public const int com_facebook_button_background_color_focused_disabled = 2131165209;
            
            // aapt resource value: 0x7f07001a
            public const int com_facebook_button_background_color_pressed = 2131165210;
            
            // aapt resource value: 0x7f07001b
            public const int com_facebook_button_background_color_selected = 2131165211;
            
            // aapt resource value: 0x7f07001c
            public const int com_facebook_button_border_color_focused = 2131165212;
            
            // aapt resource value: 0x7f07001d
            public const int com_facebook_button_login_silver_background_color = 2131165213;
            
            // aapt resource value: 0x7f07001e
            public const int com_facebook_button_login_silver_background_color_pressed = 2131165214;
            
            // aapt resource value: 0x7f07001f
            public const int com_facebook_button_send_background_color = 2131165215;
            
            // aapt resource value: 0x7f070020
            public const int com_facebook_button_send_background_color_pressed = 2131165216;
            
            // aapt resource value: 0x7f0700d0
            public const int com_facebook_button_text_color = 2131165392;
            
            // aapt resource value: 0x7f070021
            public const int com_facebook_device_auth_text = 2131165217;
            
            // aapt resource value: 0x7f070022
            public const int com_facebook_likeboxcountview_border_color = 2131165218;
            
            // aapt resource value: 0x7f070023
            public const int com_facebook_likeboxcountview_text_color = 2131165219;
            
            // aapt resource value: 0x7f070024
            public const int com_facebook_likeview_text_color = 2131165220;
            
            // aapt resource value: 0x7f070025
            public const int com_facebook_messenger_blue = 2131165221;
            
            // aapt resource value: 0x7f0700d1
            public const int com_facebook_send_button_text_color = 2131165393;
            
            // aapt resource value: 0x7f070026
            public const int com_facebook_share_button_text_color = 2131165222;
            
            // aapt resource value: 0x7f0700d2
            public const int common_google_signin_btn_text_dark = 2131165394;
            
            // aapt resource value: 0x7f07000d
            public const int common_google_signin_btn_text_dark_default = 2131165197;
            
            // aapt resource value: 0x7f07000e
            public const int common_google_signin_btn_text_dark_disabled = 2131165198;
            
            // aapt resource value: 0x7f07000f
            public const int common_google_signin_btn_text_dark_focused = 2131165199;
            
            // aapt resource value: 0x7f070010
            public const int common_google_signin_btn_text_dark_pressed = 2131165200;
            
            // aapt resource value: 0x7f0700d3
            public const int common_google_signin_btn_text_light = 2131165395;
            
            // aapt resource value: 0x7f070011
            public const int common_google_signin_btn_text_light_default = 2131165201;
            
            // aapt resource value: 0x7f070012
            public const int common_google_signin_btn_text_light_disabled = 2131165202;
            
            // aapt resource value: 0x7f070013
            public const int common_google_signin_btn_text_light_focused = 2131165203;
            
            // aapt resource value: 0x7f070014
            public const int common_google_signin_btn_text_light_pressed = 2131165204;
            
            // aapt resource value: 0x7f07008b
            public const int default_color = 2131165323;
            
            // aapt resource value: 0x7f0700d4
            public const int delivery_bar_text_color = 2131165396;
            
            // aapt resource value: 0x7f070066
            public const int design_bottom_navigation_shadow_color = 2131165286;
            
            // aapt resource value: 0x7f0700d5
            public const int design_error = 2131165397;
            
            // aapt resource value: 0x7f070067
            public const int design_fab_shadow_end_color = 2131165287;
            
            // aapt resource value: 0x7f070068
            public const int design_fab_shadow_mid_color = 2131165288;
            
            // aapt resource value: 0x7f070069
            public const int design_fab_shadow_start_color = 2131165289;
            
            // aapt resource value: 0x7f07006a
            public const int design_fab_stroke_end_inner_color = 2131165290;
            
            // aapt resource value: 0x7f07006b
            public const int design_fab_stroke_end_outer_color = 2131165291;
            
            // aapt resource value: 0x7f07006c
            public const int design_fab_stroke_top_inner_color = 2131165292;
            
            // aapt resource value: 0x7f07006d
            public const int design_fab_stroke_top_outer_color = 2131165293;
            
            // aapt resource value: 0x7f07006e
            public const int design_snackbar_background_color = 2131165294;
            
            // aapt resource value: 0x7f07006f
            public const int design_textinput_error_color_dark = 2131165295;
            
            // aapt resource value: 0x7f070070
            public const int design_textinput_error_color_light = 2131165296;
            
            // aapt resource value: 0x7f0700d6
            public const int design_tint_password_toggle = 2131165398;
            
            // aapt resource value: 0x7f07003e
            public const int dim_foreground_disabled_material_dark = 2131165246;
            
            // aapt resource value: 0x7f07003f
            public const int dim_foreground_disabled_material_light = 2131165247;
            
            // aapt resource value: 0x7f070040
            public const int dim_foreground_material_dark = 2131165248;
            
            // aapt resource value: 0x7f070041
            public const int dim_foreground_material_light = 2131165249;
            
            // aapt resource value: 0x7f0700d7
            public const int edit_text_tintable = 2131165399;
            
            // aapt resource value: 0x7f0700d8
            public const int edit_text_tintable_messagebox = 2131165400;
            
            // aapt resource value: 0x7f070042
            public const int foreground_material_dark = 2131165250;
            
            // aapt resource value: 0x7f070043
            public const int foreground_material_light = 2131165251;
            
            // aapt resource value: 0x7f070044
            public const int highlighted_text_material_dark = 2131165252;
            
            // aapt resource value: 0x7f070045
            public const int highlighted_text_material_light = 2131165253;
            
            // aapt resource value: 0x7f070071
            public const int hockeyapp_background_header = 2131165297;
            
            // aapt resource value: 0x7f070072
            public const int hockeyapp_background_light = 2131165298;
            
            // aapt resource value: 0x7f070073
            public const int hockeyapp_background_white = 2131165299;
            
            // aapt resource value: 0x7f070074
            public const int hockeyapp_button_background = 2131165300;
            
            // aapt resource value: 0x7f070075
            public const int hockeyapp_button_background_pressed = 2131165301;
            
            // aapt resource value: 0x7f070076
            public const int hockeyapp_button_background_selected = 2131165302;
            
            // aapt resource value: 0x7f070077
            public const int hockeyapp_text_black = 2131165303;
            
            // aapt resource value: 0x7f070078
            public const int hockeyapp_text_light = 2131165304;
            
            // aapt resource value: 0x7f070079
            public const int hockeyapp_text_normal = 2131165305;
            
            // aapt resource value: 0x7f07007a
            public const int hockeyapp_text_white = 2131165306;
            
            // aapt resource value: 0x7f070082
            public const int loading_screen_progressbar_background = 2131165314;
            
            // aapt resource value: 0x7f070046
            public const int material_blue_grey_800 = 2131165254;
            
            // aapt resource value: 0x7f070047
            public const int material_blue_grey_900 = 2131165255;
            
            // aapt resource value: 0x7f070048
            public const int material_blue_grey_950 = 2131165256;
            
            // aapt resource value: 0x7f070049
            public const int material_deep_teal_200 = 2131165257;
            
            // aapt resource value: 0x7f07004a
            public const int material_deep_teal_500 = 2131165258;
            
            // aapt resource value: 0x7f07004b
            public const int material_grey_100 = 2131165259;
            
            // aapt resource value: 0x7f07004c
            public const int material_grey_300 = 2131165260;
            
            // aapt resource value: 0x7f07004d
            public const int material_grey_50 = 2131165261;
            
            // aapt resource value: 0x7f07004e
            public const int material_grey_600 = 2131165262;
            
            // aapt resource value: 0x7f07004f
            public const int material_grey_800 = 2131165263;
            
            // aapt resource value: 0x7f070050
            public const int material_grey_850 = 2131165264;
            
            // aapt resource value: 0x7f070051
            public const int material_grey_900 = 2131165265;
            
            // aapt resource value: 0x7f0700d9
            public const int messagebox_button_color = 2131165401;
            
            // aapt resource value: 0x7f0700da
            public const int messagebox_button_color_accent = 2131165402;
            
            // aapt resource value: 0x7f07002b
            public const int notification_action_color_filter = 2131165227;
            
            // aapt resource value: 0x7f070052
            public const int notification_icon_bg_color = 2131165266;
            
            // aapt resource value: 0x7f070053
            public const int notification_material_background_media_default_color = 2131165267;
            
            // aapt resource value: 0x7f07008a
            public const int pressed_color = 2131165322;
            
            // aapt resource value: 0x7f070054
            public const int primary_dark_material_dark = 2131165268;
            
            // aapt resource value: 0x7f070055
            public const int primary_dark_material_light = 2131165269;
            
            // aapt resource value: 0x7f070056
            public const int primary_material_dark = 2131165270;
            
            // aapt resource value: 0x7f070057
            public const int primary_material_light = 2131165271;
            
            // aapt resource value: 0x7f070058
            public const int primary_text_default_material_dark = 2131165272;
            
            // aapt resource value: 0x7f070059
            public const int primary_text_default_material_light = 2131165273;
            
            // aapt resource value: 0x7f07005a
            public const int primary_text_disabled_material_dark = 2131165274;
            
            // aapt resource value: 0x7f07005b
            public const int primary_text_disabled_material_light = 2131165275;
            
            // aapt resource value: 0x7f07005c
            public const int ripple_material_dark = 2131165276;
            
            // aapt resource value: 0x7f07005d
            public const int ripple_material_light = 2131165277;
            
            // aapt resource value: 0x7f07005e
            public const int secondary_text_default_material_dark = 2131165278;
            
            // aapt resource value: 0x7f07005f
            public const int secondary_text_default_material_light = 2131165279;
            
            // aapt resource value: 0x7f070060
            public const int secondary_text_disabled_material_dark = 2131165280;
            
            // aapt resource value: 0x7f070061
            public const int secondary_text_disabled_material_light = 2131165281;
            
            // aapt resource value: 0x7f070088
            public const int sum_input_line_color = 2131165320;
            
            // aapt resource value: 0x7f070084
            public const int swipe_to_refresh_1 = 2131165316;
            
            // aapt resource value: 0x7f070085
            public const int swipe_to_refresh_2 = 2131165317;
            
            // aapt resource value: 0x7f070086
            public const int swipe_to_refresh_3 = 2131165318;
            
            // aapt resource value: 0x7f070087
            public const int swipe_to_refresh_4 = 2131165319;
            
            // aapt resource value: 0x7f070062
            public const int switch_thumb_disabled_material_dark = 2131165282;
            
            // aapt resource value: 0x7f070063
            public const int switch_thumb_disabled_material_light = 2131165283;
            
            // aapt resource value: 0x7f0700db
            public const int switch_thumb_material_dark = 2131165403;
            
            // aapt resource value: 0x7f0700dc
            public const int switch_thumb_material_light = 2131165404;
            
            // aapt resource value: 0x7f070064
            public const int switch_thumb_normal_material_dark = 2131165284;
            
            // aapt resource value: 0x7f070065
            public const int switch_thumb_normal_material_light = 2131165285;
            
            // aapt resource value: 0x7f0700dd
            public const int text_color_for_button = 2131165405;
            
            // aapt resource value: 0x7f070083
            public const int transparent_white_color = 2131165315;
            
            // aapt resource value: 0x7f070000
            public const int wallet_bright_foreground_disabled_holo_light = 2131165184;
            
            // aapt resource value: 0x7f070001
            public const int wallet_bright_foreground_holo_dark = 2131165185;
            
            // aapt resource value: 0x7f070002
            public const int wallet_bright_foreground_holo_light = 2131165186;
            
            // aapt resource value: 0x7f070003
            public const int wallet_dim_foreground_disabled_holo_dark = 2131165187;
            
            // aapt resource value: 0x7f070004
            public const int wallet_dim_foreground_holo_dark = 2131165188;
            
            // aapt resource value: 0x7f070005
            public const int wallet_dim_foreground_inverse_disabled_holo_dark = 2131165189;
            
            // aapt resource value: 0x7f070006
            public const int wallet_dim_foreground_inverse_holo_dark = 2131165190;
            
            // aapt resource value: 0x7f070007
            public const int wallet_highlighted_text_holo_dark = 2131165191;
            
            // aapt resource value: 0x7f070008
            public const int wallet_highlighted_text_holo_light = 2131165192;
            
            // aapt resource value: 0x7f070009
            public const int wallet_hint_foreground_holo_dark = 2131165193;
            
            // aapt resource value: 0x7f07000a
            public const int wallet_hint_foreground_holo_light = 2131165194;
            
            // aapt resource value: 0x7f07000b
            public const int wallet_holo_blue_light = 2131165195;
            
            // aapt resource value: 0x7f07000c
            public const int wallet_link_text_light = 2131165196;
            
            // aapt resource value: 0x7f0700de
            public const int wallet_primary_text_holo_light = 2131165406;
            
            // aapt resource value: 0x7f0700df
            public const int wallet_secondary_text_holo_dark = 2131165407;
            
            /// <summary>
            /// An Android resource ID is 0xPPTTEEEE: package, type, entry. Package 0x7f is the app
            /// and type 0x07 is color here. For example 0x7f070000 = 2131165184, the lowest color
            /// entry above.
            /// </summary>
            static Color() {
                // Xamarin.Android rewrites the resource ID fields at runtime here. Reading a const
                // field is inlined at compile time and does not run this constructor; only a
                // non-const static access does.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// The private constructor blocks instantiation. The class is only a holder for ID
            /// constants.
            /// </summary>
            private Color() {
            }
        }
        
        public partial class Dimension {
            
            // aapt resource value: 0x7f0b0029
            public const int abc_action_bar_content_inset_material = 2131427369;
            
            // aapt resource value: 0x7f0b002a
            public const int abc_action_bar_content_inset_with_nav = 2131427370;
            
            // aapt resource value: 0x7f0b001e
            public const int abc_action_bar_default_height_material = 2131427358;
            
            // aapt resource value: 0x7f0b002b
            public const int abc_action_bar_default_padding_end_material = 2131427371;
            
            // aapt resource value: 0x7f0b002c
            public const int abc_action_bar_default_padding_start_material = 2131427372;
            
            // aapt resource value: 0x7f0b0032
            public const int abc_action_bar_elevation_material = 2131427378;
            
            // aapt resource value: 0x7f0b0033
            public const int abc_action_bar_icon_vertical_padding_material = 2131427379;
            
            // aapt resource value: 0x7f0b0034
            public const int abc_action_bar_overflow_padding_end_material = 2131427380;
            
            // aapt resource value: 0x7f0b0035
            public const int abc_action_bar_overflow_padding_start_material = 2131427381;
            
            // aapt resource value: 0x7f0b001f
            public const int abc_action_bar_progress_bar_size = 2131427359;
            
            // aapt resource value: 0x7f0b0036
            public const int abc_action_bar_stacked_max_height = 2131427382;
            
            // aapt resource value: 0x7f0b0037
            public const int abc_action_bar_stacked_tab_max_width = 2131427383;
            
            // aapt resource value: 0x7f0b0038
            public const int abc_action_bar_subtitle_bottom_margin_material = 2131427384;
            
            // aapt resource value: 0x7f0b0039
            public const int abc_action_bar_subtitle_top_margin_material = 2131427385;
            
            // aapt resource value: 0x7f0b003a
            public const int abc_action_button_min_height_material = 2131427386;
            
            // aapt resource value: 0x7f0b003b
            public const int abc_action_button_min_width_material = 2131427387;
            
            // aapt resource value: 0x7f0b003c
            public const int abc_action_button_min_width_overflow_material = 2131427388;
            
            // aapt resource value: 0x7f0b001d
            public const int abc_alert_dialog_button_bar_height = 2131427357;
            
            // aapt resource value: 0x7f0b003d
            public const int abc_button_inset_horizontal_material = 2131427389;
            
            // aapt resource value: 0x7f0b003e
            public const int abc_button_inset_vertical_material = 2131427390;
            
            // aapt resource value: 0x7f0b003f
            public const int abc_button_padding_horizontal_material = 2131427391;
            
            // aapt resource value: 0x7f0b0040
            public const int abc_button_padding_vertical_material = 2131427392;
            
            // aapt resource value: 0x7f0b0041
            public const int abc_cascading_menus_min_smallest_width = 2131427393;
            
            // aapt resource value: 0x7f0b0022
            public const int abc_config_prefDialogWidth = 2131427362;
            
            // aapt resource value: 0x7f0b0042
            public const int abc_control_corner_material = 2131427394;
            
            // aapt resource value: 0x7f0b0043
            public const int abc_control_inset_material = 2131427395;
            
            // aapt resource value: 0x7f0b0044
            public const int abc_control_padding_material = 2131427396;
            
            // aapt resource value: 0x7f0b0023
            public const int abc_dialog_fixed_height_major = 2131427363;
            
            // aapt resource value: 0x7f0b0024
            public const int abc_dialog_fixed_height_minor = 2131427364;
            
            // aapt resource value: 0x7f0b0025
            public const int abc_dialog_fixed_width_major = 2131427365;
            
            // aapt resource value: 0x7f0b0026
            public const int abc_dialog_fixed_width_minor = 2131427366;
            
            // aapt resource value: 0x7f0b0045
            public const int abc_dialog_list_padding_bottom_no_buttons = 2131427397;
            
            // aapt resource value: 0x7f0b0046
            public const int abc_dialog_list_padding_top_no_title = 2131427398;
            
            // aapt resource value: 0x7f0b0027
            public const int abc_dialog_min_width_major = 2131427367;
            
            // aapt resource value: 0x7f0b0028
            public const int abc_dialog_min_width_minor = 2131427368;
            
            // aapt resource value: 0x7f0b0047
            public const int abc_dialog_padding_material = 2131427399;
            
            // aapt resource value: 0x7f0b0048
            public const int abc_dialog_padding_top_material = 2131427400;
            
            // aapt resource value: 0x7f0b0049
            public const int abc_dialog_title_divider_material = 2131427401;
            
            // aapt resource value: 0x7f0b004a
            public const int abc_disabled_alpha_material_dark = 2131427402;
            
            // aapt resource value: 0x7f0b004b
            public const int abc_disabled_alpha_material_light = 2131427403;
            
            // aapt resource value: 0x7f0b004c
            public const int abc_dropdownitem_icon_width = 2131427404;
            
            // aapt resource value: 0x7f0b004d
            public const int abc_dropdownitem_text_padding_left = 2131427405;
            
            // aapt resource value: 0x7f0b004e
            public const int abc_dropdownitem_text_padding_right = 2131427406;
            
            // aapt resource value: 0x7f0b004f
            public const int abc_edit_text_inset_bottom_material = 2131427407;
            
            // aapt resource value: 0x7f0b0050
            public const int abc_edit_text_inset_horizontal_material = 2131427408;
            
            // aapt resource value: 0x7f0b0051
            public const int abc_edit_text_inset_top_material = 2131427409;
            
            // aapt resource value: 0x7f0b0052
            public const int abc_floating_window_z = 2131427410;
            
            // aapt resource value: 0x7f0b0053
            public const int abc_list_item_padding_horizontal_material = 2131427411;
            
            // aapt resource value: 0x7f0b0054
            public const int abc_panel_menu_list_width = 2131427412;
            
            // aapt resource value: 0x7f0b0055
            public const int abc_progress_bar_height_material = 2131427413;
            
            // aapt resource value: 0x7f0b0056
            public const int abc_search_view_preferred_height = 2131427414;
            
            // aapt resource value: 0x7f0b0057
            public const int abc_search_view_preferred_width = 2131427415;
            
            // aapt resource value: 0x7f0b0058
            public const int abc_seekbar_track_background_height_material = 2131427416;
            
            // aapt resource value: 0x7f0b0059
            public const int abc_seekbar_track_progress_height_material = 2131427417;
            
            // aapt resource value: 0x7f0b005a
            public const int abc_select_dialog_padding_start_material = 2131427418;
            
            // aapt resource value: 0x7f0b002e
            public const int abc_switch_padding = 2131427374;
            
            // aapt resource value: 0x7f0b005b
            public const int abc_text_size_body_1_material = 2131427419;
            
            // aapt resource value: 0x7f0b005c
            public const int abc_text_size_body_2_material = 2131427420;
            
            // aapt resource value: 0x7f0b005d
            public const int abc_text_size_button_material = 2131427421;
            
            // aapt resource value: 0x7f0b005e
            public const int abc_text_size_caption_material = 2131427422;
            
            // aapt resource value: 0x7f0b005f
            public const int abc_text_size_display_1_material = 2131427423;
            
            // aapt resource value: 0x7f0b0060
            public const int abc_text_size_display_2_material = 2131427424;
            
            // aapt resource value: 0x7f0b0061
            public const int abc_text_size_display_3_material = 2131427425;
            
            // aapt resource value: 0x7f0b0062
            public const int abc_text_size_display_4_material = 2131427426;
            
            // aapt resource value: 0x7f0b0063
            public const int abc_text_size_headline_material = 2131427427;
            
            // aapt resource value: 0x7f0b0064
            public const int abc_text_size_large_material = 2131427428;
            
            // aapt resource value: 0x7f0b0065
            public const int abc_text_size_medium_material = 2131427429;
            
            // aapt resource value: 0x7f0b0066
            public const int abc_text_size_menu_header_material = 2131427430;
            
            // aapt resource value: 0x7f0b0067
            public const int abc_text_size_menu_material = 2131427431;
            
            // aapt resource value: 0x7f0b0068
            public const int abc_text_size_small_material = 2131427432;
            
            // aapt resource value: 0x7f0b0069
            public const int abc_text_size_subhead_material = 2131427433;
            
            // aapt resource value: 0x7f0b0020
            public const int abc_text_size_subtitle_material_toolbar = 2131427360;
            
            // aapt resource value: 0x7f0b006a
            public const int abc_text_size_title_material = 2131427434;
            
            // aapt resource value: 0x7f0b0021
            public const int abc_text_size_title_material_toolbar = 2131427361;
            
            // aapt resource value: 0x7f0b00ff
            public const int app_action_bar_height = 2131427583;
            
            // aapt resource value: 0x7f0b00b0
            public const int app_bar_height = 2131427504;
            
            // aapt resource value: 0x7f0b00bd
            public const int arrow_down_margin_top = 2131427517;
            
            // aapt resource value: 0x7f0b00be
            public const int arrow_size = 2131427518;
            
            // aapt resource value: 0x7f0b00da
            public const int bage_bottom_padding = 2131427546;
            
            // aapt resource value: 0x7f0b00b2
            public const int bank_card_height = 2131427506;
            
            // aapt resource value: 0x7f0b00b3
            public const int bank_card_width = 2131427507;
            
            // aapt resource value: 0x7f0b00a5
            public const int base_margin_eight = 2131427493;
            
            // aapt resource value: 0x7f0b00a9
            public const int base_margin_forty_eight = 2131427497;
            
            // aapt resource value: 0x7f0b00a8
            public const int base_margin_fourteen = 2131427496;
            
            // aapt resource value: 0x7f0b00a6
            public const int base_margin_sixteen = 2131427494;
            
            // aapt resource value: 0x7f0b00a7
            public const int base_margin_twenty_four = 2131427495;
            
            // aapt resource value: 0x7f0b00af
            public const int bill_right_padding = 2131427503;
            
            // aapt resource value: 0x7f0b00ab
            public const int bottom_control_button_elevation = 2131427499;
            
            // aapt resource value: 0x7f0b00b4
            public const int bottom_panel_button_height = 2131427508;
            
            // aapt resource value: 0x7f0b00e8
            public const int card_activity_overlap_heght = 2131427560;
            
            // aapt resource value: 0x7f0b00e2
            public const int card_validation_header_text = 2131427554;
            
            // aapt resource value: 0x7f0b00fb
            public const int card_view_content_padding_bottom = 2131427579;
            
            // aapt resource value: 0x7f0b00fc
            public const int card_view_content_padding_left = 2131427580;
            
            // aapt resource value: 0x7f0b00fd
            public const int card_view_content_padding_right = 2131427581;
            
            // aapt resource value: 0x7f0b00fe
            public const int card_view_content_padding_top = 2131427582;
            
            // aapt resource value: 0x7f0b00f9
            public const int card_view_corner_radius = 2131427577;
            
            // aapt resource value: 0x7f0b00fa
            public const int card_view_elevation = 2131427578;
            
            // aapt resource value: 0x7f0b001a
            public const int cardview_compat_inset_shadow = 2131427354;
            
            // aapt resource value: 0x7f0b001b
            public const int cardview_default_elevation = 2131427355;
            
            // aapt resource value: 0x7f0b001c
            public const int cardview_default_radius = 2131427356;
            
            // aapt resource value: 0x7f0b0000
            public const int com_facebook_auth_dialog_corner_radius = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int com_facebook_auth_dialog_corner_radius_oversized = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int com_facebook_button_corner_radius = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int com_facebook_likeboxcountview_border_radius = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int com_facebook_likeboxcountview_border_width = 2131427332;
            
            // aapt resource value: 0x7f0b0005
            public const int com_facebook_likeboxcountview_caret_height = 2131427333;
            
            // aapt resource value: 0x7f0b0006
            public const int com_facebook_likeboxcountview_caret_width = 2131427334;
            
            // aapt resource value: 0x7f0b0007
            public const int com_facebook_likeboxcountview_text_padding = 2131427335;
            
            // aapt resource value: 0x7f0b0008
            public const int com_facebook_likeboxcountview_text_size = 2131427336;
            
            // aapt resource value: 0x7f0b0009
            public const int com_facebook_likeview_edge_padding = 2131427337;
            
            // aapt resource value: 0x7f0b000a
            public const int com_facebook_likeview_internal_padding = 2131427338;
            
            // aapt resource value: 0x7f0b000b
            public const int com_facebook_likeview_text_size = 2131427339;
            
            // aapt resource value: 0x7f0b000c
            public const int com_facebook_profilepictureview_preset_size_large = 2131427340;
            
            // aapt resource value: 0x7f0b000d
            public const int com_facebook_profilepictureview_preset_size_normal = 2131427341;
            
            // aapt resource value: 0x7f0b000e
            public const int com_facebook_profilepictureview_preset_size_small = 2131427342;
            
            // aapt resource value: 0x7f0b000f
            public const int com_facebook_share_button_compound_drawable_padding = 2131427343;
            
            // aapt resource value: 0x7f0b0010
            public const int com_facebook_share_button_padding_bottom = 2131427344;
            
            // aapt resource value: 0x7f0b0011
            public const int com_facebook_share_button_padding_left = 2131427345;
            
            // aapt resource value: 0x7f0b0012
            public const int com_facebook_share_button_padding_right = 2131427346;
            
            // aapt resource value: 0x7f0b0013
            public const int com_facebook_share_button_padding_top = 2131427347;
            
            // aapt resource value: 0x7f0b0014
            public const int com_facebook_share_button_text_size = 2131427348;
            
            // aapt resource value: 0x7f0b0015
            public const int com_facebook_tooltip_horizontal_padding = 2131427349;
            
            // aapt resource value: 0x7f0b0019
            public const int default_gap = 2131427353;
            
            // aapt resource value: 0x7f0b0087
            public const int design_appbar_elevation = 2131427463;
            
            // aapt resource value: 0x7f0b0088
            public const int design_bottom_navigation_active_item_max_width = 2131427464;
            
            // aapt resource value: 0x7f0b0089
            public const int design_bottom_navigation_active_text_size = 2131427465;
            
            // aapt resource value: 0x7f0b008a
            public const int design_bottom_navigation_elevation = 2131427466;
            
            // aapt resource value: 0x7f0b008b
            public const int design_bottom_navigation_height = 2131427467;
            
            // aapt resource value: 0x7f0b008c
            public const int design_bottom_navigation_item_max_width = 2131427468;
            
            // aapt resource value: 0x7f0b008d
            public const int design_bottom_navigation_item_min_width = 2131427469;
            
            // aapt resource value: 0x7f0b008e
            public const int design_bottom_navigation_margin = 2131427470;
            
            // aapt resource value: 0x7f0b008f
            public const int design_bottom_navigation_shadow_height = 2131427471;
            
            // aapt resource value: 0x7f0b0090
            public const int design_bottom_navigation_text_size = 2131427472;
            
            // aapt resource value: 0x7f0b0091
            public const int design_bottom_sheet_modal_elevation = 2131427473;
            
            // aapt resource value: 0x7f0b0092
            public const int design_bottom_sheet_peek_height_min = 2131427474;
            
            // aapt resource value: 0x7f0b0093
            public const int design_fab_border_width = 2131427475;
            
            // aapt resource value: 0x7f0b0094
            public const int design_fab_elevation = 2131427476;
            
            // aapt resource value: 0x7f0b0095
            public const int design_fab_image_size = 2131427477;
            
            // aapt resource value: 0x7f0b0096
            public const int design_fab_size_mini = 2131427478;
            
            // aapt resource value: 0x7f0b0097
            public const int design_fab_size_normal = 2131427479;
            
            // aapt resource value: 0x7f0b0098
            public const int design_fab_translation_z_pressed = 2131427480;
            
            // aapt resource value: 0x7f0b0099
            public const int design_navigation_elevation = 2131427481;
            
            // aapt resource value: 0x7f0b009a
            public const int design_navigation_icon_padding = 2131427482;
            
            // aapt resource value: 0x7f0b009b
            public const int design_navigation_icon_size = 2131427483;
            
            // aapt resource value: 0x7f0b007f
            public const int design_navigation_max_width = 2131427455;
            
            // aapt resource value: 0x7f0b009c
            public const int design_navigation_padding_bottom = 2131427484;
            
            // aapt resource value: 0x7f0b009d
            public const int design_navigation_separator_vertical_padding = 2131427485;
            
            // aapt resource value: 0x7f0b0080
            public const int design_snackbar_action_inline_max_width = 2131427456;
            
            // aapt resource value: 0x7f0b0081
            public const int design_snackbar_background_corner_radius = 2131427457;
            
            // aapt resource value: 0x7f0b009e
            public const int design_snackbar_elevation = 2131427486;
            
            // aapt resource value: 0x7f0b0082
            public const int design_snackbar_extra_spacing_horizontal = 2131427458;
            
            // aapt resource value: 0x7f0b0083
            public const int design_snackbar_max_width = 2131427459;
            
            // aapt resource value: 0x7f0b0084
            public const int design_snackbar_min_width = 2131427460;
            
            // aapt resource value: 0x7f0b009f
            public const int design_snackbar_padding_horizontal = 2131427487;
            
            // aapt resource value: 0x7f0b00a0
            public const int design_snackbar_padding_vertical = 2131427488;
            
            // aapt resource value: 0x7f0b0085
            public const int design_snackbar_padding_vertical_2lines = 2131427461;
            
            // aapt resource value: 0x7f0b00a1
            public const int design_snackbar_text_size = 2131427489;
            
            // aapt resource value: 0x7f0b00a2
            public const int design_tab_max_width = 2131427490;
            
            // aapt resource value: 0x7f0b0086
            public const int design_tab_scrollable_min_width = 2131427462;
            
            // aapt resource value: 0x7f0b00a3
            public const int design_tab_text_size = 2131427491;
            
            // aapt resource value: 0x7f0b00a4
            public const int design_tab_text_size_2line = 2131427492;
            
            // aapt resource value: 0x7f0b00d1
            public const int dialog_window_margin = 2131427537;
            
            // aapt resource value: 0x7f0b006b
            public const int disabled_alpha_material_dark = 2131427435;
            
            // aapt resource value: 0x7f0b006c
            public const int disabled_alpha_material_light = 2131427436;
            
            // aapt resource value: 0x7f0b00b8
            public const int do_bottom_panel_height = 2131427512;
            
            // aapt resource value: 0x7f0b00ea
            public const int do_hint_button_size = 2131427562;
            
            // aapt resource value: 0x7f0b00e9
            public const int do_hint_description_size = 2131427561;
            
            // aapt resource value: 0x7f0b00b9
            public const int do_item_position_description_max_height = 2131427513;
            
            // aapt resource value: 0x7f0b00bc
            public const int do_success_screen_horizontal_margin = 2131427516;
            
            // aapt resource value: 0x7f0b00bb
            public const int drawable_left_padding_button = 2131427515;
            
            // aapt resource value: 0x7f0b00b7
            public const int gradient_description_container_height = 2131427511;
            
            // aapt resource value: 0x7f0b00c5
            public const int gradient_height = 2131427525;
            
            // aapt resource value: 0x7f0b00b1
            public const int greeting_toolbar_height = 2131427505;
            
            // aapt resource value: 0x7f0b00ed
            public const int header_icon_size = 2131427565;
            
            // aapt resource value: 0x7f0b00ec
            public const int header_text_size = 2131427564;
            
            // aapt resource value: 0x7f0b006d
            public const int highlight_alpha_material_colored = 2131427437;
            
            // aapt resource value: 0x7f0b006e
            public const int highlight_alpha_material_dark = 2131427438;
            
            // aapt resource value: 0x7f0b006f
            public const int highlight_alpha_material_light = 2131427439;
            
            // aapt resource value: 0x7f0b0070
            public const int hint_alpha_material_dark = 2131427440;
            
            // aapt resource value: 0x7f0b0071
            public const int hint_alpha_material_light = 2131427441;
            
            // aapt resource value: 0x7f0b0072
            public const int hint_pressed_alpha_material_dark = 2131427442;
            
            // aapt resource value: 0x7f0b0073
            public const int hint_pressed_alpha_material_light = 2131427443;
            
            // aapt resource value: 0x7f0b00cd
            public const int info_screen_networks_icon_size = 2131427533;
            
            // aapt resource value: 0x7f0b00d5
            public const int input_sum_cell_height = 2131427541;
            
            // aapt resource value: 0x7f0b00d6
            public const int input_sum_input_height = 2131427542;
            
            // aapt resource value: 0x7f0b00d8
            public const int input_sum_instructions_keyboard = 2131427544;
            
            // aapt resource value: 0x7f0b00d7
            public const int input_sum_instructions_text_size = 2131427543;
            
            // aapt resource value: 0x7f0b00db
            public const int input_sum_text = 2131427547;
            
            // aapt resource value: 0x7f0b00dc
            public const int input_sum_text_large = 2131427548;
            
            // aapt resource value: 0x7f0b00f7
            public const int input_text_custom_keyboard = 2131427575;
            
            // aapt resource value: 0x7f0b00d2
            public const int invite_button_height = 2131427538;
            
            // aapt resource value: 0x7f0b00d3
            public const int invite_button_shift = 2131427539;
            
            // aapt resource value: 0x7f0b00d4
            public const int invite_button_shift_direct = 2131427540;
            
            // aapt resource value: 0x7f0b00df
            public const int invite_friend_screen_promo_header_text = 2131427551;
            
            // aapt resource value: 0x7f0b0016
            public const int item_touch_helper_max_drag_scroll_per_frame = 2131427350;
            
            // aapt resource value: 0x7f0b0017
            public const int item_touch_helper_swipe_escape_max_velocity = 2131427351;
            
            // aapt resource value: 0x7f0b0018
            public const int item_touch_helper_swipe_escape_velocity = 2131427352;
            
            // aapt resource value: 0x7f0b00c7
            public const int lp_date_picker_day = 2131427527;
            
            // aapt resource value: 0x7f0b00cb
            public const int lp_date_picker_height = 2131427531;
            
            // aapt resource value: 0x7f0b00c6
            public const int lp_date_picker_item_height = 2131427526;
            
            // aapt resource value: 0x7f0b00c9
            public const int lp_date_picker_month = 2131427529;
            
            // aapt resource value: 0x7f0b00ca
            public const int lp_date_picker_width = 2131427530;
            
            // aapt resource value: 0x7f0b00c8
            public const int lp_date_picker_year = 2131427528;
            
            // aapt resource value: 0x7f0b00ce
            public const int main_screen_card_height = 2131427534;
            
            // aapt resource value: 0x7f0b00eb
            public const int main_screen_offset_for_hint = 2131427563;
            
            // aapt resource value: 0x7f0b00cc
            public const int main_screen_section_column_width = 2131427532;
            
            // aapt resource value: 0x7f0b00de
            public const int main_screen_section_header_text = 2131427550;
            
            // aapt resource value: 0x7f0b00dd
            public const int main_screen_special_card_header_text = 2131427549;
            
            // aapt resource value: 0x7f0b00cf
            public const int main_screen_special_card_height = 2131427535;
            
            // aapt resource value: 0x7f0b00d0
            public const int main_screen_special_card_image_width = 2131427536;
            
            // aapt resource value: 0x7f0b00ba
            public const int material_horizontal_margin = 2131427514;
            
            // aapt resource value: 0x7f0b00b6
            public const int native_forms_item_height = 2131427510;
            
            // aapt resource value: 0x7f0b00ad
            public const int navigation_buttons_block_height = 2131427501;
            
            // aapt resource value: 0x7f0b00ac
            public const int navigation_buttons_block_height_wide = 2131427500;
            
            // aapt resource value: 0x7f0b00ae
            public const int zero_dp = 2131427502;
            
            // aapt resource value: 0x7f0b00aa
            public const int navigation_drawer_width = 2131427498;
            
            // aapt resource value: 0x7f0b0074
            public const int notification_action_icon_size = 2131427444;
            
            // aapt resource value: 0x7f0b0075
            public const int notification_action_text_size = 2131427445;
            
            // aapt resource value: 0x7f0b0076
            public const int notification_big_circle_margin = 2131427446;
            
            // aapt resource value: 0x7f0b002f
            public const int notification_content_margin_start = 2131427375;
            
            // aapt resource value: 0x7f0b0077
            public const int notification_large_icon_height = 2131427447;
            
            // aapt resource value: 0x7f0b0078
            public const int notification_large_icon_width = 2131427448;
            
            // aapt resource value: 0x7f0b0030
            public const int notification_main_column_padding_top = 2131427376;
            
            // aapt resource value: 0x7f0b0031
            public const int notification_media_narrow_margin = 2131427377;
            
            // aapt resource value: 0x7f0b0079
            public const int notification_right_icon_size = 2131427449;
            
            // aapt resource value: 0x7f0b002d
            public const int notification_right_side_padding_top = 2131427373;
            
            // aapt resource value: 0x7f0b007a
            public const int notification_small_icon_background_padding = 2131427450;
            
            // aapt resource value: 0x7f0b007b
            public const int notification_small_icon_size_as_large = 2131427451;
            
            // aapt resource value: 0x7f0b007c
            public const int notification_subtext_size = 2131427452;
            
            // aapt resource value: 0x7f0b007d
            public const int notification_top_pad = 2131427453;
            
            // aapt resource value: 0x7f0b007e
            public const int notification_top_pad_large_text = 2131427454;
            
            // aapt resource value: 0x7f0b00c3
            public const int page_indicator_height = 2131427523;
            
            // aapt resource value: 0x7f0b00f6
            public const int payment_edit_sum_margin_top = 2131427574;
            
            // aapt resource value: 0x7f0b00c1
            public const int payment_icon_padding = 2131427521;
            
            // aapt resource value: 0x7f0b00bf
            public const int payment_list_item_height = 2131427519;
            
            // aapt resource value: 0x7f0b00c0
            public const int payment_list_item_image_size = 2131427520;
            
            // aapt resource value: 0x7f0b00d9
            public const int promo_code_qr_size = 2131427545;
            
            // aapt resource value: 0x7f0b00e1
            public const int promocode_base_size = 2131427553;
            
            // aapt resource value: 0x7f0b00e0
            public const int promocode_larger_size = 2131427552;
            
            // aapt resource value: 0x7f0b00e6
            public const int qr_code_bottom_padding = 2131427558;
            
            // aapt resource value: 0x7f0b00e3
            public const int qr_code_digital_content_padding = 2131427555;
            
            // aapt resource value: 0x7f0b00e4
            public const int qr_code_digital_size = 2131427556;
            
            // aapt resource value: 0x7f0b00ee
            public const int qr_code_loyalty_size = 2131427566;
            
            // aapt resource value: 0x7f0b00e5
            public const int qr_code_padding = 2131427557;
            
            // aapt resource value: 0x7f0b00e7
            public const int qr_code_size = 2131427559;
            
            // aapt resource value: 0x7f0b0100
            public const int radio_button_left_padding = 2131427584;
            
            // aapt resource value: 0x7f0b0101
            public const int radio_button_drawble_left_padding = 2131427585;
            
            // aapt resource value: 0x7f0b00c2
            public const int radius_page_indicator_main_screen_slideshow = 2131427522;
            
            // aapt resource value: 0x7f0b00c4
            public const int small_slide_image_margin = 2131427524;
            
            // aapt resource value: 0x7f0b00f8
            public const int test_text_size = 2131427576;
            
            // aapt resource value: 0x7f0b00f3
            public const int user_info_header_text_height = 2131427571;
            
            // aapt resource value: 0x7f0b00f4
            public const int user_info_header_title_height = 2131427572;
            
            // aapt resource value: 0x7f0b00f2
            public const int user_info_image_border_width = 2131427570;
            
            // aapt resource value: 0x7f0b00f1
            public const int user_info_image_bottom_maring = 2131427569;
            
            // aapt resource value: 0x7f0b00ef
            public const int user_info_image_size = 2131427567;
            
            // aapt resource value: 0x7f0b00f5
            public const int user_info_scrim_trigger = 2131427573;
            
            // aapt resource value: 0x7f0b00f0
            public const int user_info_title_bottom_margin = 2131427568;
            
            // aapt resource value: 0x7f0b00b5
            public const int vertical_padding_native_text_input = 2131427509;
            
            /// <summary>
            /// Dimension entries use type 0x0b in the same scheme. For example 0x7f0b0000 =
            /// 2130706432 + 11 × 65536 = 2131427328, which is
            /// com_facebook_auth_dialog_corner_radius.
            /// </summary>
            static Dimension() {
                // Same runtime ID update as in Color. It runs at most once per type, when the type
                // is first initialized.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// The private constructor blocks instantiation. The class only groups dimension ID
            /// constants.
            /// </summary>
            private Dimension() {
            }
        }
    }
}
#pragma warning restore 1591
