#pragma warning disable 1591

namespace Velrilin.Design.TurboViewer {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public class Animator {
			
			// aapt resource value: 0x7f040000
			public const int slide_in_left_enter = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int slide_in_left_exit = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int slide_in_right_enter = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int slide_in_right_exit = 2130968579;
			
			static Animator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animator() {
			}
		}
		
		public class Array {
			
			// aapt resource value: 0x7f070002
			public const int scaleArray = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int scaleValues = 2131165187;
			
			// aapt resource value: 0x7f070000
			public const int soundArray = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int soundValues = 2131165185;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010005
			public const int GroupItemTemplate = 2130771973;
			
			// aapt resource value: 0x7f010000
			public const int MvxBind = 2130771968;
			
			// aapt resource value: 0x7f010004
			public const int MvxDropDownItemTemplate = 2130771972;
			
			// aapt resource value: 0x7f010003
			public const int MvxItemTemplate = 2130771971;
			
			// aapt resource value: 0x7f010001
			public const int MvxLang = 2130771969;
			
			// aapt resource value: 0x7f010006
			public const int MvxSource = 2130771974;
			
			// aapt resource value: 0x7f010002
			public const int MvxTemplate = 2130771970;
			
			// aapt resource value: 0x7f010009
			public const int centered = 2130771977;
			
			// aapt resource value: 0x7f01000d
			public const int fillColor = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int pageColor = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int radius = 2130771983;
			
			// aapt resource value: 0x7f01000a
			public const int selectedColor = 2130771978;
			
			// aapt resource value: 0x7f010010
			public const int snap = 2130771984;
			
			// aapt resource value: 0x7f010011
			public const int strokeColor = 2130771985;
			
			// aapt resource value: 0x7f01000b
			public const int strokeWidth = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int unselectedColor = 2130771980;
			
			// aapt resource value: 0x7f010007
			public const int vpiCirclePageIndicatorStyle = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int vpiTabPageIndicatorStyle = 2130771976;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f090001
			public const int default_circle_indicator_centered = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int default_circle_indicator_snap = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int default_line_indicator_centered = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int default_title_indicator_selected_bold = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int default_underline_indicator_fades = 2131296261;
			
			// aapt resource value: 0x7f090000
			public const int is_tablet = 2131296256;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f080003
			public const int childpopoverbackgroundcolor = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int darkgray = 2131230724;
			
			// aapt resource value: 0x7f080010
			public const int default_circle_indicator_fill_color = 2131230736;
			
			// aapt resource value: 0x7f080011
			public const int default_circle_indicator_page_color = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int default_circle_indicator_stroke_color = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int default_line_indicator_selected_color = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int default_line_indicator_unselected_color = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int default_title_indicator_footer_color = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int default_title_indicator_selected_color = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int default_title_indicator_text_color = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int default_underline_indicator_selected_color = 2131230744;
			
			// aapt resource value: 0x7f080007
			public const int filenamecolor = 2131230727;
			
			// aapt resource value: 0x7f080002
			public const int popoverbackgroundcolor = 2131230722;
			
			// aapt resource value: 0x7f080000
			public const int popoverbordercolor = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int popovertoolbarcolor = 2131230721;
			
			// aapt resource value: 0x7f080006
			public const int transparent = 2131230726;
			
			// aapt resource value: 0x7f080008
			public const int vpi__background_holo_dark = 2131230728;
			
			// aapt resource value: 0x7f080009
			public const int vpi__background_holo_light = 2131230729;
			
			// aapt resource value: 0x7f08000c
			public const int vpi__bright_foreground_disabled_holo_dark = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int vpi__bright_foreground_disabled_holo_light = 2131230733;
			
			// aapt resource value: 0x7f08000a
			public const int vpi__bright_foreground_holo_dark = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int vpi__bright_foreground_holo_light = 2131230731;
			
			// aapt resource value: 0x7f08000e
			public const int vpi__bright_foreground_inverse_holo_dark = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int vpi__bright_foreground_inverse_holo_light = 2131230735;
			
			// aapt resource value: 0x7f080019
			public const int vpi__dark_theme = 2131230745;
			
			// aapt resource value: 0x7f08001a
			public const int vpi__light_theme = 2131230746;
			
			// aapt resource value: 0x7f080005
			public const int yellow = 2131230725;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f0a0015
			public const int BigHeaderTextSize = 2131361813;
			
			// aapt resource value: 0x7f0a0016
			public const int HeaderTextSize = 2131361814;
			
			// aapt resource value: 0x7f0a0018
			public const int NormalTextSize = 2131361816;
			
			// aapt resource value: 0x7f0a001a
			public const int SmallTextSize = 2131361818;
			
			// aapt resource value: 0x7f0a0017
			public const int TitleTextSize = 2131361815;
			
			// aapt resource value: 0x7f0a0009
			public const int arrowButtonHeight = 2131361801;
			
			// aapt resource value: 0x7f0a0013
			public const int backgroundButtonWidth = 2131361811;
			
			// aapt resource value: 0x7f0a0005
			public const int checkBoxFileHeight = 2131361797;
			
			// aapt resource value: 0x7f0a0004
			public const int checkBoxFileWidth = 2131361796;
			
			// aapt resource value: 0x7f0a0003
			public const int colorPickerHeight = 2131361795;
			
			// aapt resource value: 0x7f0a0002
			public const int colorPickerWidth = 2131361794;
			
			// aapt resource value: 0x7f0a001d
			public const int default_circle_indicator_radius = 2131361821;
			
			// aapt resource value: 0x7f0a001e
			public const int default_circle_indicator_stroke_width = 2131361822;
			
			// aapt resource value: 0x7f0a0020
			public const int default_line_indicator_gap_width = 2131361824;
			
			// aapt resource value: 0x7f0a001f
			public const int default_line_indicator_line_width = 2131361823;
			
			// aapt resource value: 0x7f0a0021
			public const int default_line_indicator_stroke_width = 2131361825;
			
			// aapt resource value: 0x7f0a0022
			public const int default_title_indicator_clip_padding = 2131361826;
			
			// aapt resource value: 0x7f0a0024
			public const int default_title_indicator_footer_indicator_height = 2131361828;
			
			// aapt resource value: 0x7f0a0025
			public const int default_title_indicator_footer_indicator_underline_padding = 2131361829;
			
			// aapt resource value: 0x7f0a0023
			public const int default_title_indicator_footer_line_height = 2131361827;
			
			// aapt resource value: 0x7f0a0026
			public const int default_title_indicator_footer_padding = 2131361830;
			
			// aapt resource value: 0x7f0a0027
			public const int default_title_indicator_text_size = 2131361831;
			
			// aapt resource value: 0x7f0a0028
			public const int default_title_indicator_title_padding = 2131361832;
			
			// aapt resource value: 0x7f0a0029
			public const int default_title_indicator_top_padding = 2131361833;
			
			// aapt resource value: 0x7f0a0000
			public const int fileItemHeight = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int fileItemWidth = 2131361793;
			
			// aapt resource value: 0x7f0a0014
			public const int listItemIconWidth = 2131361812;
			
			// aapt resource value: 0x7f0a000e
			public const int menuButtonSize = 2131361806;
			
			// aapt resource value: 0x7f0a000f
			public const int menuWidth = 2131361807;
			
			// aapt resource value: 0x7f0a001b
			public const int popoverWidth = 2131361819;
			
			// aapt resource value: 0x7f0a0012
			public const int renderButtonWidth = 2131361810;
			
			// aapt resource value: 0x7f0a0007
			public const int stickerHeight = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int stickerHeight2 = 2131361800;
			
			// aapt resource value: 0x7f0a0006
			public const int stickerWidth = 2131361798;
			
			// aapt resource value: 0x7f0a001c
			public const int switchButtonWidth = 2131361820;
			
			// aapt resource value: 0x7f0a0019
			public const int tabTitle_text_button_height = 2131361817;
			
			// aapt resource value: 0x7f0a000a
			public const int thumbnailSize = 2131361802;
			
			// aapt resource value: 0x7f0a000c
			public const int titleButtonHeight = 2131361804;
			
			// aapt resource value: 0x7f0a000d
			public const int titleButtonPlace = 2131361805;
			
			// aapt resource value: 0x7f0a000b
			public const int titleButtonSize = 2131361803;
			
			// aapt resource value: 0x7f0a0010
			public const int toolbarButtonSize = 2131361808;
			
			// aapt resource value: 0x7f0a0011
			public const int toolbarLargeButtonSize = 2131361809;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int arrow_0 = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int arrow_0_right = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int arrow_1 = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int arrow_10 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int arrow_10_right = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int arrow_11 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int arrow_11_right = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int arrow_12 = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int arrow_12_right = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int arrow_13 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int arrow_13_right = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int arrow_1_right = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int arrow_2 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int arrow_2_right = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int arrow_3 = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int arrow_3_right = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int arrow_4 = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int arrow_4_right = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int arrow_5 = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int arrow_5_right = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int arrow_6 = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int arrow_6_right = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int arrow_7 = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int arrow_7_right = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int arrow_8 = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int arrow_8_right = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int arrow_9 = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int arrow_9_right = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int bar_44_bot = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int bar_44_top = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int bar_44_top_bl = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int bar_44_topmost_bl = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int bg_color_0 = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int bg_color_1 = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int bg_color_2 = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int bg_color_3 = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int bg_color_4 = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int bg_color_5 = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int box_icon = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int btn30_black_9 = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int btn30_disable_9 = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int btn30_green_9 = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int btn42_orange = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int btn76_gray = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int btn76_yello = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int btn76_yello_hl = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int btn_gray_81_28_hl = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int button44_bg = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int button_toggle_bg3 = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int button_toolbar_bg = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int buy_feature = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int buy_feature_drw = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int carbon_bg = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int cell_bg_gray = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int cell_bg_hilight = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int cell_bg_hilight2 = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int close = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int common_button_yellow_selection = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int contacts_icon = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int default_landscape = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int default_portrait = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int dialog_title_black_bg = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int document_dgn_320 = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int document_dgn_64 = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int document_dwg_320 = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int document_dwg_64 = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int document_dwg_markup_320 = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int document_dwg_markup_64 = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int document_dxf_320 = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int document_dxf_64 = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int document_empty_64 = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int document_jpg_320 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int document_jpg_64 = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int document_other_320 = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int document_other_64 = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int document_pdf_320 = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int document_pdf_64 = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int document_shx_320 = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int document_shx_64 = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int document_tap_320 = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int document_tap_64 = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int document_zip_320 = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int document_zip_64 = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int dropbox_icon = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int edit = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int edit_done = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int edit_drw = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int feature_locked = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int feature_unlocked = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int file_copy = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int file_copy_dis = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int file_copy_drw = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int file_cut = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int file_cut_dis = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int file_cut_drw = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int file_delete = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int file_delete_dis = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int file_delete_drw = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int file_folder = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int file_folder_dis = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int file_folder_drw = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int file_paste = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int file_paste_dis = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int file_paste_drw = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int file_rename = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int file_rename_dis = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int file_rename_drw = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int file_selectall = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int file_selectall_dis = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int file_selectall_drw = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int fileListItemImageBackground = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int FileProgressBarBackground = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int fill_0 = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int fill_1 = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int fill_2 = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int fill_3 = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int fill_4 = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int fill_5 = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int folder_blue = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int folder_up = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int folder_up_dis = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int folder_up_drw = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int ftp_icon = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int gradient_background_480 = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int gradient_background_480_top = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int gradient_green = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int gradient_orange = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int group = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int group_collaps = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int group_collaps_drw = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int group_expand = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int group_expand_drw = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int groups = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int groups_drw = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int groups_highlight = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int handle_remove = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int HelpIcon = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int hidenline = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int hidenline_xray = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int ic_action_remove = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int Icon = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int Icon_50 = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int IM_empty_person = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int IMSIlogo = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int layers_invert = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int layers_invert_button = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int layers_layer_checkbox = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int layers_layer_invisible_default = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int layers_layer_invisible_hl = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int layers_layer_visible_default = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int layers_layer_visible_hl = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int layers_markup_check = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int layers_markup_off = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int layers_markup_on = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int layers_off = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int layers_off_button = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int layers_on = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int layers_on_button = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int line_0 = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int line_1 = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int line_2 = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int line_3 = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int listGroupItemBackground = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int listGroupItemNormal = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int listGroupItemPressed = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int listItemBackground = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int listItemNormal = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int listItemPressed = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int mail_icon = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int menu_auto = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int menu_auto_default = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int menu_auto_hl = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int menu_backgrownd = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int menu_backgrownd_b = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int menu_backgrownd_hor_b = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int menu_backgrownd_hor_t = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int menu_backgrownd_r = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int menu_backgrownd_r_b = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int menu_backgrownd_r_t = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int menu_backgrownd_t = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int menu_bim = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int menu_bim_default = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int menu_bim_hl = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int menu_calling = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int menu_calling_default = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int menu_calling_hl = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int menu_circle = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int menu_circle_default = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int menu_circle_hl = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int menu_cloud = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int menu_cloud_default = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int menu_cloud_hl = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int menu_common_btn_52x52 = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int menu_common_btn_52x52_default = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int menu_common_btn_52x52_hl = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int menu_common_btn_58x58 = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int menu_common_btn_58x58_default = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int menu_common_btn_58x58_hl = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int menu_common_button_gray_81x28 = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int menu_common_button_gray_81x28_default = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int menu_common_button_gray_81x28_hl = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int menu_common_roll = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int menu_dim_ang = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int menu_dim_ang_default = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int menu_dim_ang_hl = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int menu_dim_lin = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int menu_dim_lin_default = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int menu_dim_lin_hl = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int menu_dimension = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int menu_dimension_default = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int menu_dimension_hl = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int menu_fullscreen = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int menu_fullscreen_52 = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int menu_fullscreen_default = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int menu_fullscreen_hl = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int menu_fullscreen_off = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int menu_fullscreen_off_52 = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int menu_fullscreen_off_default = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int menu_fullscreen_off_hl = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int menu_geo = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int menu_geo_default = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int menu_geo_hl = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int menu_go = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int menu_go_default = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int menu_help = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int menu_help_52 = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int menu_help_default = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int menu_help_hl = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int menu_layers = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int menu_layers_default = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int menu_layers_hl = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int menu_layouts = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int menu_layouts_default = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int menu_layouts_hl = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int menu_leader = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int menu_leader_default = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int menu_leader_hl = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int menu_line = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int menu_line_default = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public const int menu_line_hl = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int menu_mail = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public const int menu_mail_default = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public const int menu_mail_hl = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public const int menu_marker = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public const int menu_marker_default = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public const int menu_marker_hl = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public const int menu_markup = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public const int menu_markup_default = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public const int menu_markup_hl = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public const int menu_navigator_hl = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public const int menu_navigator_matching = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public const int menu_navigator_matching_default = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public const int menu_navigator_off = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public const int menu_navigator_off_default = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public const int menu_navigator_on = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public const int menu_navigator_on_default = 2130837759;
			
			// aapt resource value: 0x7f020100
			public const int menu_notes = 2130837760;
			
			// aapt resource value: 0x7f020101
			public const int menu_notes_default = 2130837761;
			
			// aapt resource value: 0x7f020102
			public const int menu_notes_hl = 2130837762;
			
			// aapt resource value: 0x7f020103
			public const int menu_open = 2130837763;
			
			// aapt resource value: 0x7f020104
			public const int menu_open_52 = 2130837764;
			
			// aapt resource value: 0x7f020105
			public const int menu_open_default = 2130837765;
			
			// aapt resource value: 0x7f020106
			public const int menu_open_hl = 2130837766;
			
			// aapt resource value: 0x7f020107
			public const int menu_options = 2130837767;
			
			// aapt resource value: 0x7f020108
			public const int menu_options_default = 2130837768;
			
			// aapt resource value: 0x7f020109
			public const int menu_options_hl = 2130837769;
			
			// aapt resource value: 0x7f02010a
			public const int menu_place = 2130837770;
			
			// aapt resource value: 0x7f02010b
			public const int menu_place_default = 2130837771;
			
			// aapt resource value: 0x7f02010c
			public const int menu_place_hl = 2130837772;
			
			// aapt resource value: 0x7f02010d
			public const int menu_property = 2130837773;
			
			// aapt resource value: 0x7f02010e
			public const int menu_property_default = 2130837774;
			
			// aapt resource value: 0x7f02010f
			public const int menu_property_hl = 2130837775;
			
			// aapt resource value: 0x7f020110
			public const int menu_rect = 2130837776;
			
			// aapt resource value: 0x7f020111
			public const int menu_rect_default = 2130837777;
			
			// aapt resource value: 0x7f020112
			public const int menu_rect_hl = 2130837778;
			
			// aapt resource value: 0x7f020113
			public const int menu_redo = 2130837779;
			
			// aapt resource value: 0x7f020114
			public const int menu_redo_default = 2130837780;
			
			// aapt resource value: 0x7f020115
			public const int menu_redo_hl = 2130837781;
			
			// aapt resource value: 0x7f020116
			public const int menu_renders = 2130837782;
			
			// aapt resource value: 0x7f020117
			public const int menu_renders_default = 2130837783;
			
			// aapt resource value: 0x7f020118
			public const int menu_renders_hl = 2130837784;
			
			// aapt resource value: 0x7f020119
			public const int menu_save = 2130837785;
			
			// aapt resource value: 0x7f02011a
			public const int menu_save_default = 2130837786;
			
			// aapt resource value: 0x7f02011b
			public const int menu_save_hl = 2130837787;
			
			// aapt resource value: 0x7f02011c
			public const int menu_section = 2130837788;
			
			// aapt resource value: 0x7f02011d
			public const int menu_section_default = 2130837789;
			
			// aapt resource value: 0x7f02011e
			public const int menu_section_edit = 2130837790;
			
			// aapt resource value: 0x7f02011f
			public const int menu_section_edit_default = 2130837791;
			
			// aapt resource value: 0x7f020120
			public const int menu_section_edit_hl = 2130837792;
			
			// aapt resource value: 0x7f020121
			public const int menu_section_flip = 2130837793;
			
			// aapt resource value: 0x7f020122
			public const int menu_section_flip_default = 2130837794;
			
			// aapt resource value: 0x7f020123
			public const int menu_section_flip_hl = 2130837795;
			
			// aapt resource value: 0x7f020124
			public const int menu_section_hl = 2130837796;
			
			// aapt resource value: 0x7f020125
			public const int menu_section_plane = 2130837797;
			
			// aapt resource value: 0x7f020126
			public const int menu_section_plane_default = 2130837798;
			
			// aapt resource value: 0x7f020127
			public const int menu_section_plane_hl = 2130837799;
			
			// aapt resource value: 0x7f020128
			public const int menu_section_xy = 2130837800;
			
			// aapt resource value: 0x7f020129
			public const int menu_section_xy_default = 2130837801;
			
			// aapt resource value: 0x7f02012a
			public const int menu_section_xy_hl = 2130837802;
			
			// aapt resource value: 0x7f02012b
			public const int menu_section_xz = 2130837803;
			
			// aapt resource value: 0x7f02012c
			public const int menu_section_xz_default = 2130837804;
			
			// aapt resource value: 0x7f02012d
			public const int menu_section_xz_hl = 2130837805;
			
			// aapt resource value: 0x7f02012e
			public const int menu_section_yz = 2130837806;
			
			// aapt resource value: 0x7f02012f
			public const int menu_section_yz_default = 2130837807;
			
			// aapt resource value: 0x7f020130
			public const int menu_section_yz_hl = 2130837808;
			
			// aapt resource value: 0x7f020131
			public const int menu_share = 2130837809;
			
			// aapt resource value: 0x7f020132
			public const int menu_share_default = 2130837810;
			
			// aapt resource value: 0x7f020133
			public const int menu_share_hl = 2130837811;
			
			// aapt resource value: 0x7f020134
			public const int menu_snapshot = 2130837812;
			
			// aapt resource value: 0x7f020135
			public const int menu_snapshot_default = 2130837813;
			
			// aapt resource value: 0x7f020136
			public const int menu_snapshot_hl = 2130837814;
			
			// aapt resource value: 0x7f020137
			public const int menu_square = 2130837815;
			
			// aapt resource value: 0x7f020138
			public const int menu_square_default = 2130837816;
			
			// aapt resource value: 0x7f020139
			public const int menu_square_hl = 2130837817;
			
			// aapt resource value: 0x7f02013a
			public const int menu_text = 2130837818;
			
			// aapt resource value: 0x7f02013b
			public const int menu_text_default = 2130837819;
			
			// aapt resource value: 0x7f02013c
			public const int menu_text_hl = 2130837820;
			
			// aapt resource value: 0x7f02013d
			public const int menu_toolset = 2130837821;
			
			// aapt resource value: 0x7f02013e
			public const int menu_toolset3 = 2130837822;
			
			// aapt resource value: 0x7f02013f
			public const int menu_toolset3_default = 2130837823;
			
			// aapt resource value: 0x7f020140
			public const int menu_toolset3_hl = 2130837824;
			
			// aapt resource value: 0x7f020141
			public const int menu_toolset4 = 2130837825;
			
			// aapt resource value: 0x7f020142
			public const int menu_toolset4_default = 2130837826;
			
			// aapt resource value: 0x7f020143
			public const int menu_toolset4_hl = 2130837827;
			
			// aapt resource value: 0x7f020144
			public const int menu_toolset_default = 2130837828;
			
			// aapt resource value: 0x7f020145
			public const int menu_undo = 2130837829;
			
			// aapt resource value: 0x7f020146
			public const int menu_undo_default = 2130837830;
			
			// aapt resource value: 0x7f020147
			public const int menu_undo_hl = 2130837831;
			
			// aapt resource value: 0x7f020148
			public const int menu_views = 2130837832;
			
			// aapt resource value: 0x7f020149
			public const int menu_views_default = 2130837833;
			
			// aapt resource value: 0x7f02014a
			public const int menu_views_hl = 2130837834;
			
			// aapt resource value: 0x7f02014b
			public const int open_in = 2130837835;
			
			// aapt resource value: 0x7f02014c
			public const int open_in_drw = 2130837836;
			
			// aapt resource value: 0x7f02014d
			public const int popoverborder = 2130837837;
			
			// aapt resource value: 0x7f02014e
			public const int PopoverBorder_xml = 2130837838;
			
			// aapt resource value: 0x7f02014f
			public const int properties_arrow_0 = 2130837839;
			
			// aapt resource value: 0x7f020150
			public const int properties_arrow_0_right = 2130837840;
			
			// aapt resource value: 0x7f020151
			public const int properties_arrow_1 = 2130837841;
			
			// aapt resource value: 0x7f020152
			public const int properties_arrow_10 = 2130837842;
			
			// aapt resource value: 0x7f020153
			public const int properties_arrow_10_right = 2130837843;
			
			// aapt resource value: 0x7f020154
			public const int properties_arrow_11 = 2130837844;
			
			// aapt resource value: 0x7f020155
			public const int properties_arrow_11_right = 2130837845;
			
			// aapt resource value: 0x7f020156
			public const int properties_arrow_12 = 2130837846;
			
			// aapt resource value: 0x7f020157
			public const int properties_arrow_12_right = 2130837847;
			
			// aapt resource value: 0x7f020158
			public const int properties_arrow_13 = 2130837848;
			
			// aapt resource value: 0x7f020159
			public const int properties_arrow_13_right = 2130837849;
			
			// aapt resource value: 0x7f02015a
			public const int properties_arrow_1_right = 2130837850;
			
			// aapt resource value: 0x7f02015b
			public const int properties_arrow_2 = 2130837851;
			
			// aapt resource value: 0x7f02015c
			public const int properties_arrow_2_right = 2130837852;
			
			// aapt resource value: 0x7f02015d
			public const int properties_arrow_3 = 2130837853;
			
			// aapt resource value: 0x7f02015e
			public const int properties_arrow_3_right = 2130837854;
			
			// aapt resource value: 0x7f02015f
			public const int properties_arrow_4 = 2130837855;
			
			// aapt resource value: 0x7f020160
			public const int properties_arrow_4_right = 2130837856;
			
			// aapt resource value: 0x7f020161
			public const int properties_arrow_5 = 2130837857;
			
			// aapt resource value: 0x7f020162
			public const int properties_arrow_5_right = 2130837858;
			
			// aapt resource value: 0x7f020163
			public const int properties_arrow_6 = 2130837859;
			
			// aapt resource value: 0x7f020164
			public const int properties_arrow_6_right = 2130837860;
			
			// aapt resource value: 0x7f020165
			public const int properties_arrow_7 = 2130837861;
			
			// aapt resource value: 0x7f020166
			public const int properties_arrow_7_right = 2130837862;
			
			// aapt resource value: 0x7f020167
			public const int properties_arrow_8 = 2130837863;
			
			// aapt resource value: 0x7f020168
			public const int properties_arrow_8_right = 2130837864;
			
			// aapt resource value: 0x7f020169
			public const int properties_arrow_9 = 2130837865;
			
			// aapt resource value: 0x7f02016a
			public const int properties_arrow_9_right = 2130837866;
			
			// aapt resource value: 0x7f02016b
			public const int properties_fill_0 = 2130837867;
			
			// aapt resource value: 0x7f02016c
			public const int properties_fill_1 = 2130837868;
			
			// aapt resource value: 0x7f02016d
			public const int properties_fill_2 = 2130837869;
			
			// aapt resource value: 0x7f02016e
			public const int properties_fill_3 = 2130837870;
			
			// aapt resource value: 0x7f02016f
			public const int properties_fill_4 = 2130837871;
			
			// aapt resource value: 0x7f020170
			public const int properties_fill_5 = 2130837872;
			
			// aapt resource value: 0x7f020171
			public const int properties_line_dashdotted = 2130837873;
			
			// aapt resource value: 0x7f020172
			public const int properties_line_dashed = 2130837874;
			
			// aapt resource value: 0x7f020173
			public const int properties_line_solid = 2130837875;
			
			// aapt resource value: 0x7f020174
			public const int reconnect = 2130837876;
			
			// aapt resource value: 0x7f020175
			public const int rectangle_shape = 2130837877;
			
			// aapt resource value: 0x7f020176
			public const int render = 2130837878;
			
			// aapt resource value: 0x7f020177
			public const int render_btn_wireframe = 2130837879;
			
			// aapt resource value: 0x7f020178
			public const int render_wf = 2130837880;
			
			// aapt resource value: 0x7f020179
			public const int render_xml_toolbarbtn = 2130837881;
			
			// aapt resource value: 0x7f02017a
			public const int render_xml_wireframe = 2130837882;
			
			// aapt resource value: 0x7f02017b
			public const int roll_updown = 2130837883;
			
			// aapt resource value: 0x7f02017c
			public const int roll_updown_drw = 2130837884;
			
			// aapt resource value: 0x7f02017d
			public const int round_shape_left = 2130837885;
			
			// aapt resource value: 0x7f02017e
			public const int round_shape_right = 2130837886;
			
			// aapt resource value: 0x7f02017f
			public const int search = 2130837887;
			
			// aapt resource value: 0x7f020180
			public const int search_drw = 2130837888;
			
			// aapt resource value: 0x7f020181
			public const int seek_left_green_9 = 2130837889;
			
			// aapt resource value: 0x7f020182
			public const int seek_right_9 = 2130837890;
			
			// aapt resource value: 0x7f020183
			public const int seek_thumb_gray_2 = 2130837891;
			
			// aapt resource value: 0x7f020184
			public const int seek_thumb_green_2 = 2130837892;
			
			// aapt resource value: 0x7f020185
			public const int seekbar_progress = 2130837893;
			
			// aapt resource value: 0x7f020186
			public const int seekbar_thumb = 2130837894;
			
			// aapt resource value: 0x7f020187
			public const int setupcm_button_nexttime = 2130837895;
			
			// aapt resource value: 0x7f020188
			public const int setupcm_button_now = 2130837896;
			
			// aapt resource value: 0x7f020189
			public const int skype_icon = 2130837897;
			
			// aapt resource value: 0x7f02018a
			public const int sort_assign_ascending = 2130837898;
			
			// aapt resource value: 0x7f02018b
			public const int sort_assign_ascending_highlight = 2130837899;
			
			// aapt resource value: 0x7f02018c
			public const int sort_assign_descending = 2130837900;
			
			// aapt resource value: 0x7f02018d
			public const int sort_assign_descending_highlight = 2130837901;
			
			// aapt resource value: 0x7f02018e
			public const int sort_assign_drw = 2130837902;
			
			// aapt resource value: 0x7f02018f
			public const int sort_date_ascending = 2130837903;
			
			// aapt resource value: 0x7f020190
			public const int sort_date_ascending_highlight = 2130837904;
			
			// aapt resource value: 0x7f020191
			public const int sort_date_descending = 2130837905;
			
			// aapt resource value: 0x7f020192
			public const int sort_date_descending_highlight = 2130837906;
			
			// aapt resource value: 0x7f020193
			public const int sort_date_drw = 2130837907;
			
			// aapt resource value: 0x7f020194
			public const int sort_name_ascending = 2130837908;
			
			// aapt resource value: 0x7f020195
			public const int sort_name_ascending_highlight = 2130837909;
			
			// aapt resource value: 0x7f020196
			public const int sort_name_descending = 2130837910;
			
			// aapt resource value: 0x7f020197
			public const int sort_name_descending_highlight = 2130837911;
			
			// aapt resource value: 0x7f020198
			public const int sort_name_drw = 2130837912;
			
			// aapt resource value: 0x7f020199
			public const int sort_size_ascending = 2130837913;
			
			// aapt resource value: 0x7f02019a
			public const int sort_size_ascending_highlight = 2130837914;
			
			// aapt resource value: 0x7f02019b
			public const int sort_size_descending = 2130837915;
			
			// aapt resource value: 0x7f02019c
			public const int sort_size_descending_highlight = 2130837916;
			
			// aapt resource value: 0x7f02019d
			public const int sort_size_drw = 2130837917;
			
			// aapt resource value: 0x7f02019e
			public const int sort_status_ascending = 2130837918;
			
			// aapt resource value: 0x7f02019f
			public const int sort_status_ascending_highlight = 2130837919;
			
			// aapt resource value: 0x7f0201a0
			public const int sort_status_descending = 2130837920;
			
			// aapt resource value: 0x7f0201a1
			public const int sort_status_descending_highlight = 2130837921;
			
			// aapt resource value: 0x7f0201a2
			public const int sort_status_drw = 2130837922;
			
			// aapt resource value: 0x7f0201a3
			public const int sticker_pro = 2130837923;
			
			// aapt resource value: 0x7f0201a4
			public const int sticker_x = 2130837924;
			
			// aapt resource value: 0x7f0201a5
			public const int tab_fill = 2130837925;
			
			// aapt resource value: 0x7f0201a6
			public const int tab_line = 2130837926;
			
			// aapt resource value: 0x7f0201a7
			public const int tab_text = 2130837927;
			
			// aapt resource value: 0x7f0201a8
			public const int tab_units = 2130837928;
			
			// aapt resource value: 0x7f0201a9
			public const int tabbar = 2130837929;
			
			// aapt resource value: 0x7f0201aa
			public const int tb_btn42_bg_t = 2130837930;
			
			// aapt resource value: 0x7f0201ab
			public const int tb_btn44_bg_gray_9 = 2130837931;
			
			// aapt resource value: 0x7f0201ac
			public const int tb_btn44_bg_green_9 = 2130837932;
			
			// aapt resource value: 0x7f0201ad
			public const int tb_btn44_bg_orange = 2130837933;
			
			// aapt resource value: 0x7f0201ae
			public const int title = 2130837934;
			
			// aapt resource value: 0x7f0201af
			public const int title_hl = 2130837935;
			
			// aapt resource value: 0x7f0201b0
			public const int toggle_button = 2130837936;
			
			// aapt resource value: 0x7f0201b1
			public const int turboviewer_icon_50x50 = 2130837937;
			
			// aapt resource value: 0x7f0201b2
			public const int turboviewer_icon_72x72 = 2130837938;
			
			// aapt resource value: 0x7f0201b3
			public const int turboviewer_portrait = 2130837939;
			
			// aapt resource value: 0x7f0201b4
			public const int turboviewer_pro_icon_50x50 = 2130837940;
			
			// aapt resource value: 0x7f0201b5
			public const int turboviewer_pro_icon_72x72 = 2130837941;
			
			// aapt resource value: 0x7f0201b6
			public const int turboviewerx_icon_72x72 = 2130837942;
			
			// aapt resource value: 0x7f0201b7
			public const int view_b = 2130837943;
			
			// aapt resource value: 0x7f0201b8
			public const int view_b_button = 2130837944;
			
			// aapt resource value: 0x7f0201b9
			public const int view_bk = 2130837945;
			
			// aapt resource value: 0x7f0201ba
			public const int view_bk_button = 2130837946;
			
			// aapt resource value: 0x7f0201bb
			public const int view_f = 2130837947;
			
			// aapt resource value: 0x7f0201bc
			public const int view_f_button = 2130837948;
			
			// aapt resource value: 0x7f0201bd
			public const int view_iso_ne = 2130837949;
			
			// aapt resource value: 0x7f0201be
			public const int view_iso_ne_button = 2130837950;
			
			// aapt resource value: 0x7f0201bf
			public const int view_iso_nv = 2130837951;
			
			// aapt resource value: 0x7f0201c0
			public const int view_iso_nv_button = 2130837952;
			
			// aapt resource value: 0x7f0201c1
			public const int view_iso_se = 2130837953;
			
			// aapt resource value: 0x7f0201c2
			public const int view_iso_se_button = 2130837954;
			
			// aapt resource value: 0x7f0201c3
			public const int view_iso_sv = 2130837955;
			
			// aapt resource value: 0x7f0201c4
			public const int view_iso_sv_button = 2130837956;
			
			// aapt resource value: 0x7f0201c5
			public const int view_l = 2130837957;
			
			// aapt resource value: 0x7f0201c6
			public const int view_l_button = 2130837958;
			
			// aapt resource value: 0x7f0201c7
			public const int view_r = 2130837959;
			
			// aapt resource value: 0x7f0201c8
			public const int view_r_button = 2130837960;
			
			// aapt resource value: 0x7f0201c9
			public const int view_t = 2130837961;
			
			// aapt resource value: 0x7f0201ca
			public const int view_t_button = 2130837962;
			
			// aapt resource value: 0x7f0201cb
			public const int vpi__tab_indicator = 2130837963;
			
			// aapt resource value: 0x7f0201cc
			public const int vpi__tab_selected_focused_holo = 2130837964;
			
			// aapt resource value: 0x7f0201cd
			public const int vpi__tab_selected_holo = 2130837965;
			
			// aapt resource value: 0x7f0201ce
			public const int vpi__tab_selected_pressed_holo = 2130837966;
			
			// aapt resource value: 0x7f0201cf
			public const int vpi__tab_unselected_focused_holo = 2130837967;
			
			// aapt resource value: 0x7f0201d0
			public const int vpi__tab_unselected_holo = 2130837968;
			
			// aapt resource value: 0x7f0201d1
			public const int vpi__tab_unselected_pressed_holo = 2130837969;
			
			// aapt resource value: 0x7f0201d2
			public const int webdav_icon = 2130837970;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f0c00c5
			public const int AddAngle = 2131493061;
			
			// aapt resource value: 0x7f0c0017
			public const int AddAutoShape = 2131492887;
			
			// aapt resource value: 0x7f0c00c1
			public const int AddCircle = 2131493057;
			
			// aapt resource value: 0x7f0c0018
			public const int AddCloud = 2131492888;
			
			// aapt resource value: 0x7f0c00c4
			public const int AddDimension = 2131493060;
			
			// aapt resource value: 0x7f0c00c7
			public const int AddHighlighter = 2131493063;
			
			// aapt resource value: 0x7f0c0019
			public const int AddLeader = 2131492889;
			
			// aapt resource value: 0x7f0c00c0
			public const int AddLine = 2131493056;
			
			// aapt resource value: 0x7f0c00c6
			public const int AddPerimeter = 2131493062;
			
			// aapt resource value: 0x7f0c00c2
			public const int AddRectangle = 2131493058;
			
			// aapt resource value: 0x7f0c00c9
			public const int AddSectionEdit = 2131493065;
			
			// aapt resource value: 0x7f0c00cd
			public const int AddSectionPlane = 2131493069;
			
			// aapt resource value: 0x7f0c00c8
			public const int AddSectionShow = 2131493064;
			
			// aapt resource value: 0x7f0c00ca
			public const int AddSectionXY = 2131493066;
			
			// aapt resource value: 0x7f0c00cc
			public const int AddSectionXZ = 2131493068;
			
			// aapt resource value: 0x7f0c00cb
			public const int AddSectionYZ = 2131493067;
			
			// aapt resource value: 0x7f0c00c3
			public const int AddText = 2131493059;
			
			// aapt resource value: 0x7f0c0027
			public const int BrowserFragmentFrame = 2131492903;
			
			// aapt resource value: 0x7f0c0082
			public const int ChildFrame = 2131492994;
			
			// aapt resource value: 0x7f0c0054
			public const int ComingSoonStringId = 2131492948;
			
			// aapt resource value: 0x7f0c007b
			public const int ControlPlaceholderFrame = 2131492987;
			
			// aapt resource value: 0x7f0c0009
			public const int DrawingView = 2131492873;
			
			// aapt resource value: 0x7f0c0035
			public const int EditToolbar = 2131492917;
			
			// aapt resource value: 0x7f0c0039
			public const int ExpandCollapseButton = 2131492921;
			
			// aapt resource value: 0x7f0c0001
			public const int ExportLayout = 2131492865;
			
			// aapt resource value: 0x7f0c0038
			public const int FullscreenFragmentFrame = 2131492920;
			
			// aapt resource value: 0x7f0c00a1
			public const int HiddenLine = 2131493025;
			
			// aapt resource value: 0x7f0c0056
			public const int InfoAdvertTextId = 2131492950;
			
			// aapt resource value: 0x7f0c004b
			public const int InfoLinkButtonId = 2131492939;
			
			// aapt resource value: 0x7f0c001d
			public const int LeftPopoverFrame = 2131492893;
			
			// aapt resource value: 0x7f0c0014
			public const int LeftToolbarLayout = 2131492884;
			
			// aapt resource value: 0x7f0c0036
			public const int ListView = 2131492918;
			
			// aapt resource value: 0x7f0c006e
			public const int LogoId = 2131492974;
			
			// aapt resource value: 0x7f0c0055
			public const int MoreStringId = 2131492949;
			
			// aapt resource value: 0x7f0c0000
			public const int MvxBindingTagUnique = 2131492864;
			
			// aapt resource value: 0x7f0c0008
			public const int Navigator = 2131492872;
			
			// aapt resource value: 0x7f0c0032
			public const int ParentFM = 2131492914;
			
			// aapt resource value: 0x7f0c0081
			public const int PopoverChildFrame = 2131492993;
			
			// aapt resource value: 0x7f0c0083
			public const int PreviewControl = 2131492995;
			
			// aapt resource value: 0x7f0c0026
			public const int RightPopoverFrame = 2131492902;
			
			// aapt resource value: 0x7f0c001e
			public const int RightToolbarLayout = 2131492894;
			
			// aapt resource value: 0x7f0c00a2
			public const int Shaded = 2131493026;
			
			// aapt resource value: 0x7f0c0057
			public const int SignUpButton = 2131492951;
			
			// aapt resource value: 0x7f0c0070
			public const int TextView01 = 2131492976;
			
			// aapt resource value: 0x7f0c004e
			public const int UpgradeStringId = 2131492942;
			
			// aapt resource value: 0x7f0c0048
			public const int VersionStringId = 2131492936;
			
			// aapt resource value: 0x7f0c0013
			public const int WebBanner = 2131492883;
			
			// aapt resource value: 0x7f0c00a0
			public const int WireFrame = 2131493024;
			
			// aapt resource value: 0x7f0c007d
			public const int background = 2131492989;
			
			// aapt resource value: 0x7f0c00a9
			public const int backgroundBeige = 2131493033;
			
			// aapt resource value: 0x7f0c00ad
			public const int backgroundBlack = 2131493037;
			
			// aapt resource value: 0x7f0c00ac
			public const int backgroundBlue = 2131493036;
			
			// aapt resource value: 0x7f0c00ab
			public const int backgroundDarkBlue = 2131493035;
			
			// aapt resource value: 0x7f0c00aa
			public const int backgroundGray = 2131493034;
			
			// aapt resource value: 0x7f0c00a8
			public const int backgroundWhite = 2131493032;
			
			// aapt resource value: 0x7f0c006c
			public const int bottomLayout = 2131492972;
			
			// aapt resource value: 0x7f0c0052
			public const int button1 = 2131492946;
			
			// aapt resource value: 0x7f0c0022
			public const int button10 = 2131492898;
			
			// aapt resource value: 0x7f0c0023
			public const int button11 = 2131492899;
			
			// aapt resource value: 0x7f0c0024
			public const int button12 = 2131492900;
			
			// aapt resource value: 0x7f0c0025
			public const int button13 = 2131492901;
			
			// aapt resource value: 0x7f0c002b
			public const int button14 = 2131492907;
			
			// aapt resource value: 0x7f0c002c
			public const int button15 = 2131492908;
			
			// aapt resource value: 0x7f0c002d
			public const int button16 = 2131492909;
			
			// aapt resource value: 0x7f0c002e
			public const int button17 = 2131492910;
			
			// aapt resource value: 0x7f0c002f
			public const int button18 = 2131492911;
			
			// aapt resource value: 0x7f0c0030
			public const int button19 = 2131492912;
			
			// aapt resource value: 0x7f0c0033
			public const int button2 = 2131492915;
			
			// aapt resource value: 0x7f0c0034
			public const int button3 = 2131492916;
			
			// aapt resource value: 0x7f0c001a
			public const int button4 = 2131492890;
			
			// aapt resource value: 0x7f0c001b
			public const int button5 = 2131492891;
			
			// aapt resource value: 0x7f0c001c
			public const int button6 = 2131492892;
			
			// aapt resource value: 0x7f0c0020
			public const int button8 = 2131492896;
			
			// aapt resource value: 0x7f0c0021
			public const int button9 = 2131492897;
			
			// aapt resource value: 0x7f0c000e
			public const int buttonFullScreen = 2131492878;
			
			// aapt resource value: 0x7f0c0031
			public const int buttonInfo = 2131492913;
			
			// aapt resource value: 0x7f0c000c
			public const int buttonLoadFile = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int buttonShowInfo = 2131492877;
			
			// aapt resource value: 0x7f0c0037
			public const int centerFragmentFrame = 2131492919;
			
			// aapt resource value: 0x7f0c0080
			public const int checkBox1 = 2131492992;
			
			// aapt resource value: 0x7f0c0085
			public const int colorPicker1 = 2131492997;
			
			// aapt resource value: 0x7f0c0004
			public const int editText1 = 2131492868;
			
			// aapt resource value: 0x7f0c009f
			public const int editText2 = 2131493023;
			
			// aapt resource value: 0x7f0c007c
			public const int @file = 2131492988;
			
			// aapt resource value: 0x7f0c007f
			public const int fileInfo = 2131492991;
			
			// aapt resource value: 0x7f0c007e
			public const int fileName = 2131492990;
			
			// aapt resource value: 0x7f0c0049
			public const int frameLayout1 = 2131492937;
			
			// aapt resource value: 0x7f0c0065
			public const int frameLayout10 = 2131492965;
			
			// aapt resource value: 0x7f0c0071
			public const int frameLayout11 = 2131492977;
			
			// aapt resource value: 0x7f0c0015
			public const int frameLayout2 = 2131492885;
			
			// aapt resource value: 0x7f0c0029
			public const int frameLayout3 = 2131492905;
			
			// aapt resource value: 0x7f0c0051
			public const int frameLayout4 = 2131492945;
			
			// aapt resource value: 0x7f0c0074
			public const int frameLayout5 = 2131492980;
			
			// aapt resource value: 0x7f0c0072
			public const int frameLayout6 = 2131492978;
			
			// aapt resource value: 0x7f0c005d
			public const int frameLayout7 = 2131492957;
			
			// aapt resource value: 0x7f0c0062
			public const int frameLayout8 = 2131492962;
			
			// aapt resource value: 0x7f0c0063
			public const int frameLayout9 = 2131492963;
			
			// aapt resource value: 0x7f0c0045
			public const int imageButtonClose = 2131492933;
			
			// aapt resource value: 0x7f0c003c
			public const int imageFeatureState = 2131492924;
			
			// aapt resource value: 0x7f0c003a
			public const int imageProduct = 2131492922;
			
			// aapt resource value: 0x7f0c006a
			public const int imageView1 = 2131492970;
			
			// aapt resource value: 0x7f0c0010
			public const int include1 = 2131492880;
			
			// aapt resource value: 0x7f0c00be
			public const int indicator = 2131493054;
			
			// aapt resource value: 0x7f0c0047
			public const int infoWndId = 2131492935;
			
			// aapt resource value: 0x7f0c0007
			public const int itemContact = 2131492871;
			
			// aapt resource value: 0x7f0c0076
			public const int itemLayout = 2131492982;
			
			// aapt resource value: 0x7f0c0079
			public const int layers_invert_button = 2131492985;
			
			// aapt resource value: 0x7f0c0078
			public const int layers_off_button = 2131492984;
			
			// aapt resource value: 0x7f0c0077
			public const int layers_on_button = 2131492983;
			
			// aapt resource value: 0x7f0c0003
			public const int linearLayout1 = 2131492867;
			
			// aapt resource value: 0x7f0c000a
			public const int linearLayout10 = 2131492874;
			
			// aapt resource value: 0x7f0c004a
			public const int linearLayout11 = 2131492938;
			
			// aapt resource value: 0x7f0c0058
			public const int linearLayout12 = 2131492952;
			
			// aapt resource value: 0x7f0c005c
			public const int linearLayout13 = 2131492956;
			
			// aapt resource value: 0x7f0c005f
			public const int linearLayout14 = 2131492959;
			
			// aapt resource value: 0x7f0c0061
			public const int linearLayout15 = 2131492961;
			
			// aapt resource value: 0x7f0c005e
			public const int linearLayout16 = 2131492958;
			
			// aapt resource value: 0x7f0c0069
			public const int linearLayout17 = 2131492969;
			
			// aapt resource value: 0x7f0c005b
			public const int linearLayout18 = 2131492955;
			
			// aapt resource value: 0x7f0c0067
			public const int linearLayout19 = 2131492967;
			
			// aapt resource value: 0x7f0c0005
			public const int linearLayout2 = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int linearLayout3 = 2131492870;
			
			// aapt resource value: 0x7f0c000f
			public const int linearLayout4 = 2131492879;
			
			// aapt resource value: 0x7f0c0028
			public const int linearLayout5 = 2131492904;
			
			// aapt resource value: 0x7f0c0016
			public const int linearLayout6 = 2131492886;
			
			// aapt resource value: 0x7f0c001f
			public const int linearLayout7 = 2131492895;
			
			// aapt resource value: 0x7f0c002a
			public const int linearLayout8 = 2131492906;
			
			// aapt resource value: 0x7f0c000b
			public const int linearLayout9 = 2131492875;
			
			// aapt resource value: 0x7f0c0046
			public const int listProducts = 2131492934;
			
			// aapt resource value: 0x7f0c0086
			public const int mvx_MvxGridView1 = 2131492998;
			
			// aapt resource value: 0x7f0c0050
			public const int mvx_MvxImageView1 = 2131492944;
			
			// aapt resource value: 0x7f0c0053
			public const int mvx_MvxImageView2 = 2131492947;
			
			// aapt resource value: 0x7f0c0073
			public const int mvx_MvxImageView3 = 2131492979;
			
			// aapt resource value: 0x7f0c0075
			public const int mvx_MvxImageView4 = 2131492981;
			
			// aapt resource value: 0x7f0c0064
			public const int mvx_MvxImageView5 = 2131492964;
			
			// aapt resource value: 0x7f0c0066
			public const int mvx_MvxImageView6 = 2131492966;
			
			// aapt resource value: 0x7f0c0088
			public const int mvx_MvxListView3 = 2131493000;
			
			// aapt resource value: 0x7f0c0089
			public const int mvx_MvxListView4 = 2131493001;
			
			// aapt resource value: 0x7f0c008a
			public const int mvx_MvxListView5 = 2131493002;
			
			// aapt resource value: 0x7f0c00b1
			public const int pager = 2131493041;
			
			// aapt resource value: 0x7f0c00b0
			public const int proSticker = 2131493040;
			
			// aapt resource value: 0x7f0c00bd
			public const int progressBar1 = 2131493053;
			
			// aapt resource value: 0x7f0c0044
			public const int relativeLayout1 = 2131492932;
			
			// aapt resource value: 0x7f0c0099
			public const int relativeLayout10 = 2131493017;
			
			// aapt resource value: 0x7f0c009b
			public const int relativeLayout11 = 2131493019;
			
			// aapt resource value: 0x7f0c009d
			public const int relativeLayout12 = 2131493021;
			
			// aapt resource value: 0x7f0c0012
			public const int relativeLayout2 = 2131492882;
			
			// aapt resource value: 0x7f0c006f
			public const int relativeLayout3 = 2131492975;
			
			// aapt resource value: 0x7f0c005a
			public const int relativeLayout4 = 2131492954;
			
			// aapt resource value: 0x7f0c008f
			public const int relativeLayout5 = 2131493007;
			
			// aapt resource value: 0x7f0c0091
			public const int relativeLayout6 = 2131493009;
			
			// aapt resource value: 0x7f0c0093
			public const int relativeLayout7 = 2131493011;
			
			// aapt resource value: 0x7f0c0095
			public const int relativeLayout8 = 2131493013;
			
			// aapt resource value: 0x7f0c0097
			public const int relativeLayout9 = 2131493015;
			
			// aapt resource value: 0x7f0c00a3
			public const int scrollView1 = 2131493027;
			
			// aapt resource value: 0x7f0c0087
			public const int seekBar1 = 2131492999;
			
			// aapt resource value: 0x7f0c00a6
			public const int seekBar2 = 2131493030;
			
			// aapt resource value: 0x7f0c00bf
			public const int seekBar3 = 2131493055;
			
			// aapt resource value: 0x7f0c004f
			public const int splashHolder = 2131492943;
			
			// aapt resource value: 0x7f0c004d
			public const int stickerLayout = 2131492941;
			
			// aapt resource value: 0x7f0c0084
			public const int tabControlFrame = 2131492996;
			
			// aapt resource value: 0x7f0c003b
			public const int textPrice = 2131492923;
			
			// aapt resource value: 0x7f0c003e
			public const int textProductDesc = 2131492926;
			
			// aapt resource value: 0x7f0c003f
			public const int textProductDesc1 = 2131492927;
			
			// aapt resource value: 0x7f0c0040
			public const int textProductDesc2 = 2131492928;
			
			// aapt resource value: 0x7f0c0041
			public const int textProductDesc3 = 2131492929;
			
			// aapt resource value: 0x7f0c0042
			public const int textProductDesc4 = 2131492930;
			
			// aapt resource value: 0x7f0c0043
			public const int textProductDesc5 = 2131492931;
			
			// aapt resource value: 0x7f0c003d
			public const int textProductName = 2131492925;
			
			// aapt resource value: 0x7f0c004c
			public const int textView1 = 2131492940;
			
			// aapt resource value: 0x7f0c009c
			public const int textView10 = 2131493020;
			
			// aapt resource value: 0x7f0c0059
			public const int textView2 = 2131492953;
			
			// aapt resource value: 0x7f0c0060
			public const int textView3 = 2131492960;
			
			// aapt resource value: 0x7f0c006b
			public const int textView4 = 2131492971;
			
			// aapt resource value: 0x7f0c008b
			public const int textView5 = 2131493003;
			
			// aapt resource value: 0x7f0c008d
			public const int textView6 = 2131493005;
			
			// aapt resource value: 0x7f0c0090
			public const int textView7 = 2131493008;
			
			// aapt resource value: 0x7f0c0094
			public const int textView8 = 2131493012;
			
			// aapt resource value: 0x7f0c0098
			public const int textView9 = 2131493016;
			
			// aapt resource value: 0x7f0c00a4
			public const int toggleButton1 = 2131493028;
			
			// aapt resource value: 0x7f0c00a5
			public const int toggleButton2 = 2131493029;
			
			// aapt resource value: 0x7f0c00a7
			public const int toggleButton3 = 2131493031;
			
			// aapt resource value: 0x7f0c008c
			public const int toggleButton4 = 2131493004;
			
			// aapt resource value: 0x7f0c008e
			public const int toggleButton5 = 2131493006;
			
			// aapt resource value: 0x7f0c0092
			public const int toggleButton6 = 2131493010;
			
			// aapt resource value: 0x7f0c0096
			public const int toggleButton7 = 2131493014;
			
			// aapt resource value: 0x7f0c009a
			public const int toggleButton8 = 2131493018;
			
			// aapt resource value: 0x7f0c009e
			public const int toggleButton9 = 2131493022;
			
			// aapt resource value: 0x7f0c0011
			public const int topRightFragmentFrame = 2131492881;
			
			// aapt resource value: 0x7f0c006d
			public const int view1 = 2131492973;
			
			// aapt resource value: 0x7f0c0068
			public const int view2 = 2131492968;
			
			// aapt resource value: 0x7f0c007a
			public const int views_grid = 2131492986;
			
			// aapt resource value: 0x7f0c00b8
			public const int views_isobutton_b = 2131493048;
			
			// aapt resource value: 0x7f0c00b6
			public const int views_isobutton_bk = 2131493046;
			
			// aapt resource value: 0x7f0c00b4
			public const int views_isobutton_f = 2131493044;
			
			// aapt resource value: 0x7f0c00b7
			public const int views_isobutton_l = 2131493047;
			
			// aapt resource value: 0x7f0c00bc
			public const int views_isobutton_ne = 2131493052;
			
			// aapt resource value: 0x7f0c00bb
			public const int views_isobutton_nv = 2131493051;
			
			// aapt resource value: 0x7f0c00b5
			public const int views_isobutton_r = 2131493045;
			
			// aapt resource value: 0x7f0c00b9
			public const int views_isobutton_se = 2131493049;
			
			// aapt resource value: 0x7f0c00ba
			public const int views_isobutton_sv = 2131493050;
			
			// aapt resource value: 0x7f0c00b3
			public const int views_isobutton_t = 2131493043;
			
			// aapt resource value: 0x7f0c00af
			public const int views_perspective_toggle = 2131493039;
			
			// aapt resource value: 0x7f0c00ae
			public const int views_perspectivetextview = 2131493038;
			
			// aapt resource value: 0x7f0c00b2
			public const int views_precision_edittext = 2131493042;
			
			// aapt resource value: 0x7f0c0002
			public const int webView = 2131492866;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f0b0002
			public const int bottomPopoverEmptyFrameWeight = 2131427330;
			
			// aapt resource value: 0x7f0b0000
			public const int bottomToolbarEmptyFrameWeight = 2131427328;
			
			// aapt resource value: 0x7f0b0009
			public const int default_circle_indicator_orientation = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int default_title_indicator_footer_indicator_style = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int default_title_indicator_line_position = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int default_underline_indicator_fade_delay = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int default_underline_indicator_fade_length = 2131427341;
			
			// aapt resource value: 0x7f0b0005
			public const int popoverFrameWeight = 2131427333;
			
			// aapt resource value: 0x7f0b0003
			public const int popoverPlaceWeight = 2131427331;
			
			// aapt resource value: 0x7f0b0007
			public const int progressBarWeight = 2131427335;
			
			// aapt resource value: 0x7f0b0001
			public const int toolbarFrameWeight = 2131427329;
			
			// aapt resource value: 0x7f0b0006
			public const int topLeftButtonToolbarWeight = 2131427334;
			
			// aapt resource value: 0x7f0b0004
			public const int topPopoverEmptyFrameWeight = 2131427332;
			
			// aapt resource value: 0x7f0b0008
			public const int topRightButtonToolbarWeight = 2131427336;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AddressBook = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int CloudFileManager = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int CloudSettings = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int CMRequestaccess = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int CommonStringItem = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int ContactItem = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int DirectoryNavigator = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int DocumentViewer = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int DocumentViewerPro = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int DocumentViewerX = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int Export = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int FileManagerView = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int Group = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int GroupItem = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int iapitem = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int iapitem_pro = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int iaplist = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int Info = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int Info_phone = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int LayerItem = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int Layers = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int LayersHorz = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int LayoutDialogItemsTab = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int LayoutDialogUnitsTab = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int Layouts = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int ListFileItem = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int ListImageItem = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int ListItem = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int MissingDialog = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int MyFragment = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int Navigation = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int NavigationBottomBar = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int NavigationTopBar = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int PeopleGroup = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int PhoneDocumentViewer = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int PopoverTemplate = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int PopoverTemplate_wrap_content = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int PopupTitle = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int PreviewFileItem = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int Progressbar = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int Properties = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int PropertiesFillTab = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int PropertiesFillTab_phone = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int PropertiesLineTab = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int PropertiesLineTab_phone = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int PropertiesTextTab = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int PropertiesTextTab_phone = 2130903086;
			
			// aapt resource value: 0x7f030041
			public const int RemoveViewsFromListOrFavoritesDialog = 2130903105;
			
			// aapt resource value: 0x7f03002f
			public const int Render = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int RenderHorz = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int ReplaceMarkupDialog = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int SettingsDialog = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int SettingsDialogCalibrateTab = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int SettingsDialogGeoWalkTab = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int SettingsDialogGesturesTab = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int SettingsDialogQualityTab = 2130903094;
			
			// aapt resource value: 0x7f030042
			public const int SettingsDialogTemplate = 2130903106;
			
			// aapt resource value: 0x7f030037
			public const int SettingsDialogWarningsTab = 2130903095;
			
			// aapt resource value: 0x7f030043
			public const int ShowArchiveMessage = 2130903107;
			
			// aapt resource value: 0x7f030038
			public const int Splash = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int SplashStickers = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int TabControl = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int TaskDialog = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int ViewDialogIsoTab = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int ViewDialogPerspectiveTab = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int Views = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int ViewsHorz = 2130903103;
			
			// aapt resource value: 0x7f030044
			public const int velrilin_ctr_save_view_dialog = 2130903108;
			
			// aapt resource value: 0x7f030040
			public const int WebBanner = 2130903104;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f060000
			public const int Alarm_Robo = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int Alarm_Simple = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int Click_Robo = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int Click_Simple = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int Ding_Robo = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int Ding_Simple = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int Flyout_Robo = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int Flyout_Simple = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int Notify_Robo = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int Notify_Simple = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int Start_TurboReview_Robo = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int Start_TurboReview_Simple = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int Start_TurboSite_Robo = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int Start_TurboSite_Simple = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int Start_TurboViewer_Robo = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int Start_TurboViewer_Simple = 2131099663;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f0d0000
			public const int AnimateButtonText = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int StopAnimationButtonText = 2131558401;
			
			// aapt resource value: 0x7f0d00a5
			public const int VersionScreen = 2131558565;
			
			// aapt resource value: 0x7f0d0002
			public const int black = 2131558402;
			
			// aapt resource value: 0x7f0d0003
			public const int blue = 2131558403;
			
			// aapt resource value: 0x7f0d0004
			public const int extract_already = 2131558404;
			
			// aapt resource value: 0x7f0d0005
			public const int extract_overwrite = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int extract_replace_markup_info = 2131558406;
			
			// aapt resource value: 0x7f0d0007
			public const int extract_save_as = 2131558407;
			
			// aapt resource value: 0x7f0d0008
			public const int info_About = 2131558408;
			
			// aapt resource value: 0x7f0d0009
			public const int info_AdvertWords = 2131558409;
			
			// aapt resource value: 0x7f0d000a
			public const int info_ComingSoonString = 2131558410;
			
			// aapt resource value: 0x7f0d000b
			public const int info_CopyrightText = 2131558411;
			
			// aapt resource value: 0x7f0d000c
			public const int info_HelpString = 2131558412;
			
			// aapt resource value: 0x7f0d000d
			public const int info_More = 2131558413;
			
			// aapt resource value: 0x7f0d000e
			public const int info_MostPopularString = 2131558414;
			
			// aapt resource value: 0x7f0d000f
			public const int info_SignUp = 2131558415;
			
			// aapt resource value: 0x7f0d0010
			public const int info_Upgrade = 2131558416;
			
			// aapt resource value: 0x7f0d0011
			public const int info_welcome = 2131558417;
			
			// aapt resource value: 0x7f0d0012
			public const int layers_dialog_title = 2131558418;
			
			// aapt resource value: 0x7f0d0013
			public const int layouts_dialog_title = 2131558419;
			
			// aapt resource value: 0x7f0d0014
			public const int layouts_units = 2131558420;
			
			// aapt resource value: 0x7f0d0015
			public const int missing_AddText = 2131558421;
			
			// aapt resource value: 0x7f0d0016
			public const int missing_MissingFonts = 2131558422;
			
			// aapt resource value: 0x7f0d0017
			public const int missing_MissingTextures = 2131558423;
			
			// aapt resource value: 0x7f0d0018
			public const int missing_MissingxRefs = 2131558424;
			
			// aapt resource value: 0x7f0d0019
			public const int missing_ShowAgain = 2131558425;
			
			// aapt resource value: 0x7f0d001a
			public const int preferences_DefaultMarkupScale = 2131558426;
			
			// aapt resource value: 0x7f0d001b
			public const int progress_loading = 2131558427;
			
			// aapt resource value: 0x7f0d001c
			public const int progress_rendering = 2131558428;
			
			// aapt resource value: 0x7f0d001d
			public const int progress_vectorizing = 2131558429;
			
			// aapt resource value: 0x7f0d001e
			public const int properties = 2131558430;
			
			// aapt resource value: 0x7f0d001f
			public const int properties_angular_units = 2131558431;
			
			// aapt resource value: 0x7f0d0020
			public const int properties_appendunits = 2131558432;
			
			// aapt resource value: 0x7f0d0021
			public const int properties_appendunits_label = 2131558433;
			
			// aapt resource value: 0x7f0d0022
			public const int properties_fillcolor = 2131558434;
			
			// aapt resource value: 0x7f0d0023
			public const int properties_fillpattern = 2131558435;
			
			// aapt resource value: 0x7f0d0024
			public const int properties_filltransparency = 2131558436;
			
			// aapt resource value: 0x7f0d0025
			public const int properties_format = 2131558437;
			
			// aapt resource value: 0x7f0d0026
			public const int properties_linear_units = 2131558438;
			
			// aapt resource value: 0x7f0d0027
			public const int properties_linecolor = 2131558439;
			
			// aapt resource value: 0x7f0d0028
			public const int properties_linestyle = 2131558440;
			
			// aapt resource value: 0x7f0d0029
			public const int properties_precision = 2131558441;
			
			// aapt resource value: 0x7f0d002a
			public const int properties_texttab_notes = 2131558442;
			
			// aapt resource value: 0x7f0d002b
			public const int properties_texttab_title = 2131558443;
			
			// aapt resource value: 0x7f0d002c
			public const int quality_high = 2131558444;
			
			// aapt resource value: 0x7f0d002d
			public const int quality_low = 2131558445;
			
			// aapt resource value: 0x7f0d002e
			public const int quality_medium = 2131558446;
			
			// aapt resource value: 0x7f0d002f
			public const int render_dialog_title = 2131558447;
			
			// aapt resource value: 0x7f0d0030
			public const int renders_defaultlights = 2131558448;
			
			// aapt resource value: 0x7f0d0031
			public const int renders_edgefactor = 2131558449;
			
			// aapt resource value: 0x7f0d0032
			public const int renders_forcetwosided = 2131558450;
			
			// aapt resource value: 0x7f0d0033
			public const int renders_grayscale = 2131558451;
			
			// aapt resource value: 0x7f0d0034
			public const int renders_lighting = 2131558452;
			
			// aapt resource value: 0x7f0d0035
			public const int renders_materials = 2131558453;
			
			// aapt resource value: 0x7f0d0036
			public const int renders_xrayfactor = 2131558454;
			
			// aapt resource value: 0x7f0d0037
			public const int settings_Advanced = 2131558455;
			
			// aapt resource value: 0x7f0d0038
			public const int settings_AdvancedTitle = 2131558456;
			
			// aapt resource value: 0x7f0d0039
			public const int settings_Custom = 2131558457;
			
			// aapt resource value: 0x7f0d003a
			public const int settings_GPS = 2131558458;
			
			// aapt resource value: 0x7f0d003b
			public const int settings_GPS_accuracy_description = 2131558459;
			
			// aapt resource value: 0x7f0d003c
			public const int settings_GPS_description = 2131558460;
			
			// aapt resource value: 0x7f0d003d
			public const int settings_LargePerson = 2131558461;
			
			// aapt resource value: 0x7f0d003e
			public const int settings_MediumPerson = 2131558462;
			
			// aapt resource value: 0x7f0d003f
			public const int settings_Predefined = 2131558463;
			
			// aapt resource value: 0x7f0d0040
			public const int settings_PredefinedTitle = 2131558464;
			
			// aapt resource value: 0x7f0d0041
			public const int settings_SPS = 2131558465;
			
			// aapt resource value: 0x7f0d0042
			public const int settings_SPS_accuracy_description = 2131558466;
			
			// aapt resource value: 0x7f0d0043
			public const int settings_SPS_description = 2131558467;
			
			// aapt resource value: 0x7f0d0044
			public const int settings_Sensitivity = 2131558468;
			
			// aapt resource value: 0x7f0d0045
			public const int settings_SmallPerson = 2131558469;
			
			// aapt resource value: 0x7f0d0046
			public const int settings_StartAdaptation = 2131558470;
			
			// aapt resource value: 0x7f0d0047
			public const int settings_StopAdaptation = 2131558471;
			
			// aapt resource value: 0x7f0d0048
			public const int settings_deletingGeometryWarning = 2131558472;
			
			// aapt resource value: 0x7f0d0049
			public const int settings_deletingGeometryWarning_description = 2131558473;
			
			// aapt resource value: 0x7f0d004a
			public const int settings_dialog_title = 2131558474;
			
			// aapt resource value: 0x7f0d004b
			public const int settings_fileConversionWarning = 2131558475;
			
			// aapt resource value: 0x7f0d004c
			public const int settings_fileConversionWarning_description = 2131558476;
			
			// aapt resource value: 0x7f0d004d
			public const int settings_freeTransform = 2131558477;
			
			// aapt resource value: 0x7f0d004e
			public const int settings_freeTransformDescription = 2131558478;
			
			// aapt resource value: 0x7f0d004f
			public const int settings_geowalk = 2131558479;
			
			// aapt resource value: 0x7f0d0050
			public const int settings_lowMemoryWarning = 2131558480;
			
			// aapt resource value: 0x7f0d0051
			public const int settings_lowMemoryWarning_description = 2131558481;
			
			// aapt resource value: 0x7f0d0052
			public const int settings_missingComponentsWarning = 2131558482;
			
			// aapt resource value: 0x7f0d0053
			public const int settings_missingComponentsWarning_description = 2131558483;
			
			// aapt resource value: 0x7f0d0054
			public const int settings_navigationMode = 2131558484;
			
			// aapt resource value: 0x7f0d0055
			public const int settings_navigationModeDescription = 2131558485;
			
			// aapt resource value: 0x7f0d0056
			public const int settings_photoresolution = 2131558486;
			
			// aapt resource value: 0x7f0d0057
			public const int settings_quality = 2131558487;
			
			// aapt resource value: 0x7f0d0058
			public const int settings_tuneorientation_text = 2131558488;
			
			// aapt resource value: 0x7f0d0059
			public const int settings_tuneposition_text = 2131558489;
			
			// aapt resource value: 0x7f0d005a
			public const int settings_videoresolution = 2131558490;
			
			// aapt resource value: 0x7f0d005b
			public const int tabTitle_calibrate = 2131558491;
			
			// aapt resource value: 0x7f0d005c
			public const int tabTitle_fill = 2131558492;
			
			// aapt resource value: 0x7f0d005d
			public const int tabTitle_geowalk = 2131558493;
			
			// aapt resource value: 0x7f0d005e
			public const int tabTitle_gestures = 2131558494;
			
			// aapt resource value: 0x7f0d005f
			public const int tabTitle_line = 2131558495;
			
			// aapt resource value: 0x7f0d0060
			public const int tabTitle_perspective = 2131558496;
			
			// aapt resource value: 0x7f0d0061
			public const int tabTitle_quality = 2131558497;
			
			// aapt resource value: 0x7f0d0062
			public const int tabTitle_text = 2131558498;
			
			// aapt resource value: 0x7f0d0063
			public const int tabTitle_text_EditEntety_notes = 2131558499;
			
			// aapt resource value: 0x7f0d0064
			public const int tabTitle_text_EditEntety_title = 2131558500;
			
			// aapt resource value: 0x7f0d0065
			public const int tabTitle_text_clip_geometry = 2131558501;
			
			// aapt resource value: 0x7f0d0066
			public const int tabTitle_text_face_me = 2131558502;
			
			// aapt resource value: 0x7f0d0067
			public const int tabTitle_text_fixed_size = 2131558503;
			
			// aapt resource value: 0x7f0d0068
			public const int tabTitle_text_height = 2131558504;
			
			// aapt resource value: 0x7f0d0069
			public const int tabTitle_text_notes = 2131558505;
			
			// aapt resource value: 0x7f0d006a
			public const int tabTitle_text_title = 2131558506;
			
			// aapt resource value: 0x7f0d006b
			public const int tabTitle_units = 2131558507;
			
			// aapt resource value: 0x7f0d006c
			public const int tabTitle_views = 2131558508;
			
			// aapt resource value: 0x7f0d006d
			public const int tabTitle_warnings = 2131558509;
			
			// aapt resource value: 0x7f0d006e
			public const int textInput_accept = 2131558510;
			
			// aapt resource value: 0x7f0d006f
			public const int textInput_dialog_title = 2131558511;
			
			// aapt resource value: 0x7f0d0070
			public const int text_3d_shade = 2131558512;
			
			// aapt resource value: 0x7f0d0071
			public const int text_address_book = 2131558513;
			
			// aapt resource value: 0x7f0d0072
			public const int text_all = 2131558514;
			
			// aapt resource value: 0x7f0d0073
			public const int text_back = 2131558515;
			
			// aapt resource value: 0x7f0d0074
			public const int text_cancel = 2131558516;
			
			// aapt resource value: 0x7f0d0075
			public const int text_current_directory = 2131558517;
			
			// aapt resource value: 0x7f0d0076
			public const int text_date = 2131558518;
			
			// aapt resource value: 0x7f0d0077
			public const int text_directory = 2131558519;
			
			// aapt resource value: 0x7f0d0078
			public const int text_do_this = 2131558520;
			
			// aapt resource value: 0x7f0d0079
			public const int text_done = 2131558521;
			
			// aapt resource value: 0x7f0d007a
			public const int text_edit_group = 2131558522;
			
			// aapt resource value: 0x7f0d007b
			public const int text_file_title = 2131558523;
			
			// aapt resource value: 0x7f0d007c
			public const int text_geonudge = 2131558524;
			
			// aapt resource value: 0x7f0d007d
			public const int text_group = 2131558525;
			
			// aapt resource value: 0x7f0d007e
			public const int text_home = 2131558526;
			
			// aapt resource value: 0x7f0d007f
			public const int text_it_is = 2131558527;
			
			// aapt resource value: 0x7f0d0080
			public const int text_layers_on = 2131558528;
			
			// aapt resource value: 0x7f0d0081
			public const int text_loadedfilename = 2131558529;
			
			// aapt resource value: 0x7f0d0082
			public const int text_name = 2131558530;
			
			// aapt resource value: 0x7f0d0083
			public const int text_name_long = 2131558531;
			
			// aapt resource value: 0x7f0d0084
			public const int text_name_long_2 = 2131558532;
			
			// aapt resource value: 0x7f0d0085
			public const int text_new = 2131558533;
			
			// aapt resource value: 0x7f0d0086
			public const int text_new_name = 2131558534;
			
			// aapt resource value: 0x7f0d0087
			public const int text_next = 2131558535;
			
			// aapt resource value: 0x7f0d0088
			public const int text_no_banners = 2131558536;
			
			// aapt resource value: 0x7f0d0089
			public const int text_open_20 = 2131558537;
			
			// aapt resource value: 0x7f0d008a
			public const int text_parent_directory = 2131558538;
			
			// aapt resource value: 0x7f0d008b
			public const int text_perspective_views = 2131558539;
			
			// aapt resource value: 0x7f0d008c
			public const int text_price = 2131558540;
			
			// aapt resource value: 0x7f0d008d
			public const int text_set_up = 2131558541;
			
			// aapt resource value: 0x7f0d008e
			public const int text_set_up_2 = 2131558542;
			
			// aapt resource value: 0x7f0d008f
			public const int text_size = 2131558543;
			
			// aapt resource value: 0x7f0d0090
			public const int text_size_2 = 2131558544;
			
			// aapt resource value: 0x7f0d0091
			public const int text_the_first = 2131558545;
			
			// aapt resource value: 0x7f0d0092
			public const int text_the_second = 2131558546;
			
			// aapt resource value: 0x7f0d0093
			public const int text_turboviewer_pro = 2131558547;
			
			// aapt resource value: 0x7f0d0094
			public const int text_turboviewer_upgrade = 2131558548;
			
			// aapt resource value: 0x7f0d0095
			public const int text_turboviewer_x = 2131558549;
			
			// aapt resource value: 0x7f0d0096
			public const int text_view_layouts = 2131558550;
			
			// aapt resource value: 0x7f0d0097
			public const int text_x = 2131558551;
			
			// aapt resource value: 0x7f0d0098
			public const int toggleButton_Off = 2131558552;
			
			// aapt resource value: 0x7f0d0099
			public const int toggleButton_On = 2131558553;
			
			// aapt resource value: 0x7f0d009a
			public const int unsupported_file_format = 2131558554;
			
			// aapt resource value: 0x7f0d009b
			public const int unsupported_sourcefile_format = 2131558555;
			
			// aapt resource value: 0x7f0d009c
			public const int views_dialog_title = 2131558556;
			
			// aapt resource value: 0x7f0d009d
			public const int views_lens_length = 2131558557;
			
			// aapt resource value: 0x7f0d009e
			public const int views_lense_28 = 2131558558;
			
			// aapt resource value: 0x7f0d009f
			public const int views_lense_35 = 2131558559;
			
			// aapt resource value: 0x7f0d00a0
			public const int views_lense_48 = 2131558560;
			
			// aapt resource value: 0x7f0d00a1
			public const int views_lense_50 = 2131558561;
			
			// aapt resource value: 0x7f0d00a2
			public const int views_lense_75 = 2131558562;
			
			// aapt resource value: 0x7f0d00a3
			public const int views_mm = 2131558563;
			
			// aapt resource value: 0x7f0d00a4
			public const int views_perspective = 2131558564;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f0e0000
			public const int BaseTheme = 2131623936;
			
			// aapt resource value: 0x7f0e0002
			public const int DocumentViewerTheme = 2131623938;
			
			// aapt resource value: 0x7f0e0001
			public const int FileManagerTheme = 2131623937;
			
			// aapt resource value: 0x7f0e0005
			public const int TextAppearance_TabPageIndicator = 2131623941;
			
			// aapt resource value: 0x7f0e0007
			public const int Theme_PageIndicatorDefaults = 2131623943;
			
			// aapt resource value: 0x7f0e0003
			public const int Widget = 2131623939;
			
			// aapt resource value: 0x7f0e0006
			public const int Widget_IconPageIndicator = 2131623942;
			
			// aapt resource value: 0x7f0e0004
			public const int Widget_TabPageIndicator = 2131623940;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f050000
			public const int Preferences_turbosite = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int Preferences_turboviewer = 2131034113;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		public class Styleable {
			
			public static int[] CirclePageIndicator = new int[] {
					16842948,
					16842964,
					2130771977,
					2130771979,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985};
			
			// aapt resource value: 1
			public const int CirclePageIndicator_android_background = 1;
			
			// aapt resource value: 0
			public const int CirclePageIndicator_android_orientation = 0;
			
			// aapt resource value: 2
			public const int CirclePageIndicator_centered = 2;
			
			// aapt resource value: 4
			public const int CirclePageIndicator_fillColor = 4;
			
			// aapt resource value: 5
			public const int CirclePageIndicator_pageColor = 5;
			
			// aapt resource value: 6
			public const int CirclePageIndicator_radius = 6;
			
			// aapt resource value: 7
			public const int CirclePageIndicator_snap = 7;
			
			// aapt resource value: 8
			public const int CirclePageIndicator_strokeColor = 8;
			
			// aapt resource value: 3
			public const int CirclePageIndicator_strokeWidth = 3;
			
			public static int[] MvxBinding = new int[] {
					2130771968,
					2130771969};
			
			// aapt resource value: 0
			public const int MvxBinding_MvxBind = 0;
			
			// aapt resource value: 1
			public const int MvxBinding_MvxLang = 1;
			
			public static int[] MvxControl = new int[] {
					2130771970};
			
			// aapt resource value: 0
			public const int MvxControl_MvxTemplate = 0;
			
			public static int[] MvxImageView = new int[] {
					2130771974};
			
			// aapt resource value: 0
			public const int MvxImageView_MvxSource = 0;
			
			public static int[] MvxListView = new int[] {
					2130771971,
					2130771972,
					2130771973};
			
			// aapt resource value: 2
			public const int MvxListView_GroupItemTemplate = 2;
			
			// aapt resource value: 1
			public const int MvxListView_MvxDropDownItemTemplate = 1;
			
			// aapt resource value: 0
			public const int MvxListView_MvxItemTemplate = 0;
			
			public static int[] ViewPagerIndicator = new int[] {
					2130771975,
					2130771976};
			
			// aapt resource value: 0
			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;
			
			// aapt resource value: 1
			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
