#pragma warning disable 1591

namespace TrignoAvantiAndroid {
	
	
    public partial class Resource {
        public partial class Layout {
            
            // aapt resource value: 0x7f030000
            public const int abc_action_bar_title_item = 2130903040;
            
            // aapt resource value: 0x7f030001
            public const int abc_action_bar_up_container = 2130903041;
            
            // aapt resource value: 0x7f030002
            public const int abc_action_bar_view_list_nav_layout = 2130903042;
            
            // aapt resource value: 0x7f030003
            public const int abc_action_menu_item_layout = 2130903043;
            
            // aapt resource value: 0x7f030004
            public const int abc_action_menu_layout = 2130903044;
            
            // aapt resource value: 0x7f030005
            public const int abc_action_mode_bar = 2130903045;
            
            // aapt resource value: 0x7f030006
            public const int abc_action_mode_close_item_material = 2130903046;
            
            // aapt resource value: 0x7f030007
            public const int abc_activity_chooser_view = 2130903047;
            
            // aapt resource value: 0x7f030008
            public const int abc_activity_chooser_view_list_item = 2130903048;
            
            // aapt resource value: 0x7f030009
            public const int abc_alert_dialog_button_bar_material = 2130903049;
            
            // aapt resource value: 0x7f03000a
            public const int abc_alert_dialog_material = 2130903050;
            
            // aapt resource value: 0x7f03000b
            public const int abc_dialog_title_material = 2130903051;
            
            // aapt resource value: 0x7f03000c
            public const int abc_expanded_menu_layout = 2130903052;
            
            // aapt resource value: 0x7f03000d
            public const int abc_list_menu_item_checkbox = 2130903053;
            
            // aapt resource value: 0x7f03000e
            public const int abc_list_menu_item_icon = 2130903054;
            
            // aapt resource value: 0x7f03000f
            public const int abc_list_menu_item_layout = 2130903055;
            
            // aapt resource value: 0x7f030010
            public const int abc_list_menu_item_radio = 2130903056;
            
            // aapt resource value: 0x7f030011
            public const int abc_popup_menu_item_layout = 2130903057;
            
            // aapt resource value: 0x7f030012
            public const int abc_screen_content_include = 2130903058;
            
            // aapt resource value: 0x7f030013
            public const int abc_screen_simple = 2130903059;
            
            // aapt resource value: 0x7f030014
            public const int abc_screen_simple_overlay_action_mode = 2130903060;
            
            // aapt resource value: 0x7f030015
            public const int abc_screen_toolbar = 2130903061;
            
            // aapt resource value: 0x7f030016
            public const int abc_search_dropdown_item_icons_2line = 2130903062;
            
            // aapt resource value: 0x7f030017
            public const int abc_search_view = 2130903063;
            
            // aapt resource value: 0x7f030018
            public const int abc_select_dialog_material = 2130903064;
            
            // aapt resource value: 0x7f030019
            public const int AppSettingActivity = 2130903065;
            
            // aapt resource value: 0x7f03001a
            public const int AppSettingFragment = 2130903066;
            
            // aapt resource value: 0x7f03001b
            public const int AppSettingFragment2 = 2130903067;
            
            // aapt resource value: 0x7f03001c
            public const int AppSettingListView = 2130903068;
            
            // aapt resource value: 0x7f03001d
            public const int arrow_layout = 2130903069;
            
            // aapt resource value: 0x7f03001e
            public const int BarPlotFragment = 2130903070;
            
            // aapt resource value: 0x7f03001f
            public const int BaseConfigFragment = 2130903071;
            
            // aapt resource value: 0x7f030020
            public const int BodyColumnLayout = 2130903072;
            
            // aapt resource value: 0x7f030021
            public const int BodyConfigLayout = 2130903073;
            
            // aapt resource value: 0x7f030022
            public const int BodyConfigLayout2 = 2130903074;
            
            // aapt resource value: 0x7f030023
            public const int BodyMapFragment = 2130903075;
            
            // aapt resource value: 0x7f030024
            public const int BodyPreloadLayout = 2130903076;
            
            // aapt resource value: 0x7f030025
            public const int BodyPreloadLayout2 = 2130903077;
            
            // aapt resource value: 0x7f030026
            public const int CardFinalLayout = 2130903078;
            
            // aapt resource value: 0x7f030027
            public const int CardLayout = 2130903079;
            
            // aapt resource value: 0x7f030028
            public const int CardStepLayout = 2130903080;
            
            // aapt resource value: 0x7f030029
            public const int CardThresholdLayout = 2130903081;
            
            // aapt resource value: 0x7f03002a
            public const int CardViewHolder = 2130903082;
            
            // aapt resource value: 0x7f03002b
            public const int chart_layout = 2130903083;
            
            // aapt resource value: 0x7f03002c
            public const int chart_legend = 2130903084;
            
            // aapt resource value: 0x7f03002d
            public const int chart_legend_item = 2130903085;
            
            // aapt resource value: 0x7f03002e
            public const int ChildRow = 2130903086;
            
            // aapt resource value: 0x7f03002f
            public const int circulargauge_layout = 2130903087;
            
            // aapt resource value: 0x7f030030
            public const int colors_layout = 2130903088;
            
            // aapt resource value: 0x7f030031
            public const int CountDownFragment = 2130903089;
            
            // aapt resource value: 0x7f030032
            public const int custom_alert_dialog_box = 2130903090;
            
            // aapt resource value: 0x7f030033
            public const int Custom_Spinner = 2130903091;
            
            // aapt resource value: 0x7f030034
            public const int CustomizedView = 2130903092;
            
            // aapt resource value: 0x7f030035
            public const int CustomizedView1 = 2130903093;
            
            // aapt resource value: 0x7f030036
            public const int CustomMenuItem = 2130903094;
            
            // aapt resource value: 0x7f030037
            public const int CustomSensorItem = 2130903095;
            
            // aapt resource value: 0x7f030038
            public const int CustomTriggerLayout = 2130903096;
            
            // aapt resource value: 0x7f030039
            public const int CyclicConfigFragment = 2130903097;
            
            // aapt resource value: 0x7f03003a
            public const int CyclicSummaryActivityLayout = 2130903098;
            
            // aapt resource value: 0x7f03003b
            public const int DefaultCardView = 2130903099;
            
            // aapt resource value: 0x7f03003c
            public const int design_bottom_sheet_dialog = 2130903100;
            
            // aapt resource value: 0x7f03003d
            public const int design_layout_snackbar = 2130903101;
            
            // aapt resource value: 0x7f03003e
            public const int design_layout_snackbar_include = 2130903102;
            
            // aapt resource value: 0x7f03003f
            public const int design_layout_tab_icon = 2130903103;
            
            // aapt resource value: 0x7f030040
            public const int design_layout_tab_text = 2130903104;
            
            // aapt resource value: 0x7f030041
            public const int design_menu_item_action_area = 2130903105;
            
            // aapt resource value: 0x7f030042
            public const int design_navigation_item = 2130903106;
            
            // aapt resource value: 0x7f030043
            public const int design_navigation_item_header = 2130903107;
            
            // aapt resource value: 0x7f030044
            public const int design_navigation_item_separator = 2130903108;
            
            // aapt resource value: 0x7f030045
            public const int design_navigation_item_subheader = 2130903109;
            
            // aapt resource value: 0x7f030046
            public const int design_navigation_menu = 2130903110;
            
            // aapt resource value: 0x7f030047
            public const int design_navigation_menu_item = 2130903111;
            
            // aapt resource value: 0x7f030048
            public const int dialog_sign_up = 2130903112;
            
            // aapt resource value: 0x7f030049
            public const int digitalgauge_layout = 2130903113;
            
            // aapt resource value: 0x7f03004a
            public const int emptylayout = 2130903114;
            
            // aapt resource value: 0x7f03004b
            public const int ExpandableChildFragment = 2130903115;
            
            // aapt resource value: 0x7f03004c
            public const int ExpandableFragment = 2130903116;
            
            // aapt resource value: 0x7f03004d
            public const int file_picker_list_item = 2130903117;
            
            // aapt resource value: 0x7f03004e
            public const int FileActivityLayout = 2130903118;
            
            // aapt resource value: 0x7f03004f
            public const int FileBrowserActivityLayout = 2130903119;
            
            // aapt resource value: 0x7f030050
            public const int FileBrowserFragment = 2130903120;
            
            // aapt resource value: 0x7f030051
            public const int FilePackagingDialog = 2130903121;
            
            // aapt resource value: 0x7f030052
            public const int FileSystemFragment = 2130903122;
            
            // aapt resource value: 0x7f030053
            public const int fill_stroke_layout = 2130903123;
            
            // aapt resource value: 0x7f030054
            public const int FirstActivityLayout2 = 2130903124;
            
            // aapt resource value: 0x7f030055
            public const int GameRealtimeFragment = 2130903125;
            
            // aapt resource value: 0x7f030056
            public const int GroupRow = 2130903126;
            
            // aapt resource value: 0x7f030057
            public const int GroupRow_2_Style = 2130903127;
            
            // aapt resource value: 0x7f030058
            public const int GroupRow_Text_Style = 2130903128;
            
            // aapt resource value: 0x7f030059
            public const int headertoolbar_layout = 2130903129;
            
            // aapt resource value: 0x7f03005a
            public const int HomepageFragment = 2130903130;
            
            // aapt resource value: 0x7f03005b
            public const int imageeditor_layout = 2130903131;
            
            // aapt resource value: 0x7f03005c
            public const int KineticsFragment = 2130903132;
            
            // aapt resource value: 0x7f03005d
            public const int layout_carousel = 2130903133;
            
            // aapt resource value: 0x7f03005e
            public const int layout_maps = 2130903134;
            
            // aapt resource value: 0x7f03005f
            public const int LinePlotFragment = 2130903135;
            
            // aapt resource value: 0x7f030060
            public const int Main = 2130903136;
            
            // aapt resource value: 0x7f030061
            public const int month_tile = 2130903137;
            
            // aapt resource value: 0x7f030062
            public const int month_view = 2130903138;
            
            // aapt resource value: 0x7f030063
            public const int mr_chooser_dialog = 2130903139;
            
            // aapt resource value: 0x7f030064
            public const int mr_chooser_list_item = 2130903140;
            
            // aapt resource value: 0x7f030065
            public const int mr_controller_material_dialog_b = 2130903141;
            
            // aapt resource value: 0x7f030066
            public const int mr_controller_volume_item = 2130903142;
            
            // aapt resource value: 0x7f030067
            public const int mr_playback_control = 2130903143;
            
            // aapt resource value: 0x7f030068
            public const int mr_volume_control = 2130903144;
            
            // aapt resource value: 0x7f030069
            public const int MVCListItem = 2130903145;
            
            // aapt resource value: 0x7f03006a
            public const int notification_media_action = 2130903146;
            
            // aapt resource value: 0x7f03006b
            public const int notification_media_cancel_action = 2130903147;
            
            // aapt resource value: 0x7f03006c
            public const int notification_template_big_media = 2130903148;
            
            // aapt resource value: 0x7f03006d
            public const int notification_template_big_media_narrow = 2130903149;
            
            // aapt resource value: 0x7f03006e
            public const int notification_template_lines = 2130903150;
            
            // aapt resource value: 0x7f03006f
            public const int notification_template_media = 2130903151;
            
            // aapt resource value: 0x7f030070
            public const int notification_template_part_chronometer = 2130903152;
            
            // aapt resource value: 0x7f030071
            public const int notification_template_part_time = 2130903153;
            
            // aapt resource value: 0x7f030072
            public const int OneTriggerContainer = 2130903154;
            
            // aapt resource value: 0x7f030073
            public const int path_layout = 2130903155;
            
            // aapt resource value: 0x7f030074
            public const int range_navigator_layout = 2130903156;
            
            // aapt resource value: 0x7f030075
            public const int RangeViewerDialog = 2130903157;
            
            // aapt resource value: 0x7f030076
            public const int RangeViewerDialog2 = 2130903158;
            
            // aapt resource value: 0x7f030077
            public const int RangeViewerLayout = 2130903159;
            
            // aapt resource value: 0x7f030078
            public const int RealtimeLayout = 2130903160;
            
            // aapt resource value: 0x7f030079
            public const int ReportActivity = 2130903161;
            
            // aapt resource value: 0x7f03007a
            public const int rmsRealTimeLayout = 2130903162;
            
            // aapt resource value: 0x7f03007b
            public const int rmsRealTimeLayoutHorizontal = 2130903163;
            
            // aapt resource value: 0x7f03007c
            public const int rmsRealtimeNoPipeLayout = 2130903164;
            
            // aapt resource value: 0x7f03007d
            public const int schedule_header = 2130903165;
            
            // aapt resource value: 0x7f03007e
            public const int schedule_layout = 2130903166;
            
            // aapt resource value: 0x7f03007f
            public const int ScrollViewer = 2130903167;
            
            // aapt resource value: 0x7f030080
            public const int select_dialog_item_material = 2130903168;
            
            // aapt resource value: 0x7f030081
            public const int select_dialog_multichoice_material = 2130903169;
            
            // aapt resource value: 0x7f030082
            public const int select_dialog_singlechoice_material = 2130903170;
            
            // aapt resource value: 0x7f030083
            public const int SelectColorDialog = 2130903171;
            
            // aapt resource value: 0x7f030084
            public const int selection_popup = 2130903172;
            
            // aapt resource value: 0x7f030085
            public const int SensorDetail = 2130903173;
            
            // aapt resource value: 0x7f030086
            public const int SensorDetail2 = 2130903174;
            
            // aapt resource value: 0x7f030087
            public const int SensorListFragment = 2130903175;
            
            // aapt resource value: 0x7f030088
            public const int SensorToDragLayout = 2130903176;
            
            // aapt resource value: 0x7f030089
            public const int sfautocomplete_layout = 2130903177;
            
            // aapt resource value: 0x7f03008a
            public const int shape_colors_layout = 2130903178;
            
            // aapt resource value: 0x7f03008b
            public const int shapes_layout = 2130903179;
            
            // aapt resource value: 0x7f03008c
            public const int SourceListItem = 2130903180;
            
            // aapt resource value: 0x7f03008d
            public const int Spinner_item = 2130903181;
            
            // aapt resource value: 0x7f03008e
            public const int spinner_text_layout = 2130903182;
            
            // aapt resource value: 0x7f03008f
            public const int SubCyclicConfigFragment = 2130903183;
            
            // aapt resource value: 0x7f030090
            public const int SubCyclicConfigFragment2 = 2130903184;
            
            // aapt resource value: 0x7f030091
            public const int summary_picker_list_item = 2130903185;
            
            // aapt resource value: 0x7f030092
            public const int SummaryActivityLayout = 2130903186;
            
            // aapt resource value: 0x7f030093
            public const int SummaryArchiveFragment = 2130903187;
            
            // aapt resource value: 0x7f030094
            public const int SunburstChart_Legend = 2130903188;
            
            // aapt resource value: 0x7f030095
            public const int SunburstChart_Legend_Item = 2130903189;
            
            // aapt resource value: 0x7f030096
            public const int support_simple_spinner_dropdown_item = 2130903190;
            
            // aapt resource value: 0x7f030097
            public const int SyncfusionRealTimeActivity = 2130903191;
            
            // aapt resource value: 0x7f030098
            public const int SyncRealTimeFragment = 2130903192;
            
            // aapt resource value: 0x7f030099
            public const int SyncRealTimeFragmentHorizontal = 2130903193;
            
            // aapt resource value: 0x7f03009a
            public const int text_layout = 2130903194;
            
            // aapt resource value: 0x7f03009b
            public const int thickness_layout = 2130903195;
            
            // aapt resource value: 0x7f03009c
            public const int toolbar_layout = 2130903196;
            
            // aapt resource value: 0x7f03009d
            public const int transforms_layout = 2130903197;
            
            // aapt resource value: 0x7f03009e
            public const int treemap_layout = 2130903198;
            
            // aapt resource value: 0x7f03009f
            public const int TriggerAdvanceDialog = 2130903199;
            
            // aapt resource value: 0x7f0300a0
            public const int TriggerCardDialog = 2130903200;
            
            // aapt resource value: 0x7f0300a1
            public const int TriggerListContainer = 2130903201;
            
            // aapt resource value: 0x7f0300a2
            public const int TriggerListItem = 2130903202;
            
            // aapt resource value: 0x7f0300a3
            public const int TriggerPairListItem = 2130903203;
            
            // aapt resource value: 0x7f0300a4
            public const int TrignoBTIdentifyDialog = 2130903204;
            
            // aapt resource value: 0x7f0300a5
            public const int TrignoBTMVCDialog = 2130903205;
            
            // aapt resource value: 0x7f0300a6
            public const int TrignoBTMVCDialog2 = 2130903206;
            
            // aapt resource value: 0x7f0300a7
            public const int TrignoBTSettingSimpleDialog = 2130903207;
            
            // aapt resource value: 0x7f0300a8
            public const int TrignoBTSQDialog = 2130903208;
            
            // aapt resource value: 0x7f0300a9
            public const int TrignoMVCListDialog = 2130903209;
            
            // aapt resource value: 0x7f0300aa
            public const int TrignoSettingDialog = 2130903210;
            
            // aapt resource value: 0x7f0300ab
            public const int user_input_dialog_box = 2130903211;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Menu {
            
            // aapt resource value: 0x7f0e0000
            public const int action_menu = 2131623936;
            
            // aapt resource value: 0x7f0e0001
            public const int avanti_menu = 2131623937;
            
            // aapt resource value: 0x7f0e0002
            public const int directory_popup_menu = 2131623938;
            
            // aapt resource value: 0x7f0e0003
            public const int file_popup_menu = 2131623939;
            
            // aapt resource value: 0x7f0e0004
            public const int menu_sf_maps = 2131623940;
            
            // aapt resource value: 0x7f0e0005
            public const int summary_menu = 2131623941;
            
            // aapt resource value: 0x7f0e0006
            public const int summary_popup_menu = 2131623942;
            
            // aapt resource value: 0x7f0e0007
            public const int top_menus = 2131623943;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public partial class String {
            
            // aapt resource value: 0x7f0900e1
            public const int ACC_X = 2131296481;
            
            // aapt resource value: 0x7f0900e2
            public const int ACC_Y = 2131296482;
            
            // aapt resource value: 0x7f0900e3
            public const int ACC_Z = 2131296483;
            
            // aapt resource value: 0x7f0900d0
            public const int Alias_name = 2131296464;
            
            // aapt resource value: 0x7f090027
            public const int ApplicationName = 2131296295;
            
            // aapt resource value: 0x7f0900c8
            public const int Bandwidth = 2131296456;
            
            // aapt resource value: 0x7f09009d
            public const int BandwidthButton_HelpDialogBox_title = 2131296413;
            
            // aapt resource value: 0x7f09009c
            public const int BandwidthButton_help = 2131296412;
            
            // aapt resource value: 0x7f090086
            public const int BarTitleView_help = 2131296390;
            
            // aapt resource value: 0x7f090077
            public const int Bluetooth_unsupported = 2131296375;
            
            // aapt resource value: 0x7f090061
            public const int Cancel = 2131296353;
            
            // aapt resource value: 0x7f0900cd
            public const int Channels = 2131296461;
            
            // aapt resource value: 0x7f0900d1
            public const int Click_to_play = 2131296465;
            
            // aapt resource value: 0x7f09007f
            public const int CompareButton_help = 2131296383;
            
            // aapt resource value: 0x7f090135
            public const int Corrupt_File = 2131296565;
            
            // aapt resource value: 0x7f090138
            public const int CountdownTimer = 2131296568;
            
            // aapt resource value: 0x7f090060
            public const int Create = 2131296352;
            
            // aapt resource value: 0x7f09008d
            public const int DefaultHelp = 2131296397;
            
            // aapt resource value: 0x7f090064
            public const int Delete = 2131296356;
            
            // aapt resource value: 0x7f0900ac
            public const int Disabled = 2131296428;
            
            // aapt resource value: 0x7f090062
            public const int Discard = 2131296354;
            
            // aapt resource value: 0x7f090063
            public const int Dismiss = 2131296355;
            
            // aapt resource value: 0x7f090132
            public const int DismissDialog = 2131296562;
            
            // aapt resource value: 0x7f090081
            public const int DummyButton_help = 2131296385;
            
            // aapt resource value: 0x7f0900e0
            public const int EMG_RMS = 2131296480;
            
            // aapt resource value: 0x7f09004a
            public const int EW4_Axis_Background_Grey = 2131296330;
            
            // aapt resource value: 0x7f090097
            public const int EditButton_HelpDialogBox_Title = 2131296407;
            
            // aapt resource value: 0x7f090096
            public const int EditButton_help = 2131296406;
            
            // aapt resource value: 0x7f0900d9
            public const int Edit_trigger = 2131296473;
            
            // aapt resource value: 0x7f090078
            public const int Enable_ble = 2131296376;
            
            // aapt resource value: 0x7f0900ad
            public const int Enabled = 2131296429;
            
            // aapt resource value: 0x7f090075
            public const int Export = 2131296373;
            
            // aapt resource value: 0x7f090072
            public const int Favorite = 2131296370;
            
            // aapt resource value: 0x7f090080
            public const int FileBrowserButton_help = 2131296384;
            
            // aapt resource value: 0x7f090055
            public const int FileName = 2131296341;
            
            // aapt resource value: 0x7f090065
            public const int File_discarded = 2131296357;
            
            // aapt resource value: 0x7f090068
            public const int File_empty = 2131296360;
            
            // aapt resource value: 0x7f09006c
            public const int File_rename_failed = 2131296364;
            
            // aapt resource value: 0x7f09006e
            public const int File_rename_success = 2131296366;
            
            // aapt resource value: 0x7f090067
            public const int File_unsupported = 2131296359;
            
            // aapt resource value: 0x7f090129
            public const int FirmwareVersion = 2131296553;
            
            // aapt resource value: 0x7f090087
            public const int FlipButton_help = 2131296391;
            
            // aapt resource value: 0x7f0900e4
            public const int GYRO_X = 2131296484;
            
            // aapt resource value: 0x7f0900e5
            public const int GYRO_Y = 2131296485;
            
            // aapt resource value: 0x7f0900e6
            public const int GYRO_Z = 2131296486;
            
            // aapt resource value: 0x7f090089
            public const int Go_online = 2131296393;
            
            // aapt resource value: 0x7f090083
            public const int HamburgerButton_help = 2131296387;
            
            // aapt resource value: 0x7f090026
            public const int Hello = 2131296294;
            
            // aapt resource value: 0x7f09007b
            public const int Homepage_first = 2131296379;
            
            // aapt resource value: 0x7f09009b
            public const int IMUButton_HelpDialogBox_title = 2131296411;
            
            // aapt resource value: 0x7f09009a
            public const int IMUButton_help = 2131296410;
            
            // aapt resource value: 0x7f090054
            public const int IMU_Mode_Missing = 2131296340;
            
            // aapt resource value: 0x7f0900a4
            public const int IdentifyButton_HelpDialogBox_title = 2131296420;
            
            // aapt resource value: 0x7f0900a3
            public const int IdentifyButton_help = 2131296419;
            
            // aapt resource value: 0x7f090134
            public const int Import_Summary_Template = 2131296564;
            
            // aapt resource value: 0x7f090069
            public const int Invalidname = 2131296361;
            
            // aapt resource value: 0x7f09007e
            public const int KinematicsButton_help = 2131296382;
            
            // aapt resource value: 0x7f0900c9
            public const int Language = 2131296457;
            
            // aapt resource value: 0x7f0900e7
            public const int MAG_X = 2131296487;
            
            // aapt resource value: 0x7f0900e8
            public const int MAG_Y = 2131296488;
            
            // aapt resource value: 0x7f0900e9
            public const int MAG_Z = 2131296489;
            
            // aapt resource value: 0x7f0900a0
            public const int MVCButton_HelpDialogBox_title = 2131296416;
            
            // aapt resource value: 0x7f09008c
            public const int MVCButton_help = 2131296396;
            
            // aapt resource value: 0x7f090052
            public const int MVC_Collect = 2131296338;
            
            // aapt resource value: 0x7f0900be
            public const int MVC_Finish = 2131296446;
            
            // aapt resource value: 0x7f090051
            public const int MVC_Idle = 2131296337;
            
            // aapt resource value: 0x7f090125
            public const int ManuName = 2131296549;
            
            // aapt resource value: 0x7f09007d
            public const int MapButton_help = 2131296381;
            
            // aapt resource value: 0x7f090099
            public const int ModeButton_HelpDialogBox_title = 2131296409;
            
            // aapt resource value: 0x7f090098
            public const int ModeButton_help = 2131296408;
            
            // aapt resource value: 0x7f090126
            public const int ModelName = 2131296550;
            
            // aapt resource value: 0x7f09005d
            public const int Newfolder = 2131296349;
            
            // aapt resource value: 0x7f090029
            public const int No_Appointments = 2131296297;
            
            // aapt resource value: 0x7f090059
            public const int No_sensor_connected = 2131296345;
            
            // aapt resource value: 0x7f090130
            public const int Pair = 2131296560;
            
            // aapt resource value: 0x7f09007c
            public const int PlotButton_help = 2131296380;
            
            // aapt resource value: 0x7f09012b
            public const int PowerOnCount = 2131296555;
            
            // aapt resource value: 0x7f09012c
            public const int PowerOnTimeSeconds = 2131296556;
            
            // aapt resource value: 0x7f090056
            public const int Press_again = 2131296342;
            
            // aapt resource value: 0x7f09006a
            public const int Problem_retrieving = 2131296362;
            
            // aapt resource value: 0x7f090053
            public const int RMS_Mode_Missing = 2131296339;
            
            // aapt resource value: 0x7f090131
            public const int RMS_not_found = 2131296561;
            
            // aapt resource value: 0x7f09009f
            public const int RangeButton_HelpDialogBox_title = 2131296415;
            
            // aapt resource value: 0x7f09009e
            public const int RangeButton_help = 2131296414;
            
            // aapt resource value: 0x7f090137
            public const int RecordingStartsIn = 2131296567;
            
            // aapt resource value: 0x7f090074
            public const int Rename = 2131296372;
            
            // aapt resource value: 0x7f0900ce
            public const int Restart = 2131296462;
            
            // aapt resource value: 0x7f0900a2
            public const int SQCButton_HelpDialogBox_title = 2131296418;
            
            // aapt resource value: 0x7f0900a1
            public const int SQCButton_help = 2131296417;
            
            // aapt resource value: 0x7f09005f
            public const int Save = 2131296351;
            
            // aapt resource value: 0x7f09005b
            public const int Savedfile = 2131296347;
            
            // aapt resource value: 0x7f09005c
            public const int Savefile = 2131296348;
            
            // aapt resource value: 0x7f09012f
            public const int Scan = 2131296559;
            
            // aapt resource value: 0x7f090057
            public const int Select_sensor = 2131296343;
            
            // aapt resource value: 0x7f090088
            public const int SensorDragView_help = 2131296392;
            
            // aapt resource value: 0x7f090084
            public const int SensorInfoArea_help = 2131296388;
            
            // aapt resource value: 0x7f090128
            public const int SensorType = 2131296552;
            
            // aapt resource value: 0x7f090124
            public const int Sensor_Info = 2131296548;
            
            // aapt resource value: 0x7f090079
            public const int Sensor_lost_connection = 2131296377;
            
            // aapt resource value: 0x7f090127
            public const int SerialNumber = 2131296551;
            
            // aapt resource value: 0x7f09006b
            public const int Session_rename_failed = 2131296363;
            
            // aapt resource value: 0x7f09006d
            public const int Session_rename_success = 2131296365;
            
            // aapt resource value: 0x7f090076
            public const int Sessions = 2131296374;
            
            // aapt resource value: 0x7f090082
            public const int SettingsButton_help = 2131296386;
            
            // aapt resource value: 0x7f090133
            public const int Share = 2131296563;
            
            // aapt resource value: 0x7f09004b
            public const int Source = 2131296331;
            
            // aapt resource value: 0x7f090085
            public const int SourceButton_help = 2131296389;
            
            // aapt resource value: 0x7f090058
            public const int Start_datastreaming = 2131296344;
            
            // aapt resource value: 0x7f09007a
            public const int Stop_task = 2131296378;
            
            // aapt resource value: 0x7f09005e
            public const int Submit = 2131296350;
            
            // aapt resource value: 0x7f09008e
            public const int TapAnywhere = 2131296398;
            
            // aapt resource value: 0x7f0900da
            public const int Trigger_setup = 2131296474;
            
            // aapt resource value: 0x7f0900cf
            public const int Trigno_Summary = 2131296463;
            
            // aapt resource value: 0x7f09008b
            public const int UserManualLink = 2131296395;
            
            // aapt resource value: 0x7f09012a
            public const int Vbatt = 2131296554;
            
            // aapt resource value: 0x7f090073
            public const int View = 2131296371;
            
            // aapt resource value: 0x7f09000f
            public const int abc_action_bar_home_description = 2131296271;
            
            // aapt resource value: 0x7f090010
            public const int abc_action_bar_home_description_format = 2131296272;
            
            // aapt resource value: 0x7f090011
            public const int abc_action_bar_home_subtitle_description_format = 2131296273;
            
            // aapt resource value: 0x7f090012
            public const int abc_action_bar_up_description = 2131296274;
            
            // aapt resource value: 0x7f090013
            public const int abc_action_menu_overflow_description = 2131296275;
            
            // aapt resource value: 0x7f090014
            public const int abc_action_mode_done = 2131296276;
            
            // aapt resource value: 0x7f090015
            public const int abc_activity_chooser_view_see_all = 2131296277;
            
            // aapt resource value: 0x7f090016
            public const int abc_activitychooserview_choose_application = 2131296278;
            
            // aapt resource value: 0x7f090017
            public const int abc_capital_off = 2131296279;
            
            // aapt resource value: 0x7f090018
            public const int abc_capital_on = 2131296280;
            
            // aapt resource value: 0x7f090019
            public const int abc_search_hint = 2131296281;
            
            // aapt resource value: 0x7f09001a
            public const int abc_searchview_description_clear = 2131296282;
            
            // aapt resource value: 0x7f09001b
            public const int abc_searchview_description_query = 2131296283;
            
            // aapt resource value: 0x7f09001c
            public const int abc_searchview_description_search = 2131296284;
            
            // aapt resource value: 0x7f09001d
            public const int abc_searchview_description_submit = 2131296285;
            
            // aapt resource value: 0x7f09001e
            public const int abc_searchview_description_voice = 2131296286;
            
            // aapt resource value: 0x7f09001f
            public const int abc_shareactionprovider_share_with = 2131296287;
            
            // aapt resource value: 0x7f090020
            public const int abc_shareactionprovider_share_with_application = 2131296288;
            
            // aapt resource value: 0x7f090021
            public const int abc_toolbar_collapse_description = 2131296289;
            
            // aapt resource value: 0x7f0900a5
            public const int about = 2131296421;
            
            // aapt resource value: 0x7f090107
            public const int acc_plot_axis_label = 2131296519;
            
            // aapt resource value: 0x7f090091
            public const int acc_range = 2131296401;
            
            // aapt resource value: 0x7f09011c
            public const int acc_threshold = 2131296540;
            
            // aapt resource value: 0x7f0900ec
            public const int acc_unit = 2131296492;
            
            // aapt resource value: 0x7f090035
            public const int action_settings = 2131296309;
            
            // aapt resource value: 0x7f09002a
            public const int all_day = 2131296298;
            
            // aapt resource value: 0x7f090119
            public const int always_rename_file = 2131296537;
            
            // aapt resource value: 0x7f090033
            public const int app_name = 2131296307;
            
            // aapt resource value: 0x7f090118
            public const int app_setting_tag = 2131296536;
            
            // aapt resource value: 0x7f090023
            public const int appbar_scrolling_view_behavior = 2131296291;
            
            // aapt resource value: 0x7f090050
            public const int barplot_title = 2131296336;
            
            // aapt resource value: 0x7f0900c2
            public const int baseline_noise = 2131296450;
            
            // aapt resource value: 0x7f090101
            public const int bodymap = 2131296513;
            
            // aapt resource value: 0x7f090102
            public const int bodymap_info = 2131296514;
            
            // aapt resource value: 0x7f090024
            public const int bottom_sheet_behavior = 2131296292;
            
            // aapt resource value: 0x7f0900a8
            public const int cache = 2131296424;
            
            // aapt resource value: 0x7f09003c
            public const int cancel = 2131296316;
            
            // aapt resource value: 0x7f090025
            public const int character_counter_pattern = 2131296293;
            
            // aapt resource value: 0x7f0900a7
            public const int clear_all_data = 2131296423;
            
            // aapt resource value: 0x7f0900a9
            public const int clear_cache = 2131296425;
            
            // aapt resource value: 0x7f0900c4
            public const int clipped = 2131296452;
            
            // aapt resource value: 0x7f09004d
            public const int closeDrawer = 2131296333;
            
            // aapt resource value: 0x7f0900b3
            public const int confirm_delete = 2131296435;
            
            // aapt resource value: 0x7f0900aa
            public const int current_session = 2131296426;
            
            // aapt resource value: 0x7f090103
            public const int current_status = 2131296515;
            
            // aapt resource value: 0x7f090094
            public const int current_value = 2131296404;
            
            // aapt resource value: 0x7f0900d6
            public const int customized_tag = 2131296470;
            
            // aapt resource value: 0x7f090109
            public const int cycle_mean = 2131296521;
            
            // aapt resource value: 0x7f09010a
            public const int cycle_peak = 2131296522;
            
            // aapt resource value: 0x7f09010c
            public const int cyclic_sumamry_tag = 2131296524;
            
            // aapt resource value: 0x7f0900d3
            public const int cyclic_tag = 2131296467;
            
            // aapt resource value: 0x7f0900ca
            public const int dark_theme = 2131296458;
            
            // aapt resource value: 0x7f0900a6
            public const int data_storage = 2131296422;
            
            // aapt resource value: 0x7f0900b4
            public const int delete_message = 2131296436;
            
            // aapt resource value: 0x7f0900b5
            public const int delete_message2 = 2131296437;
            
            // aapt resource value: 0x7f09006f
            public const int delete_message_file = 2131296367;
            
            // aapt resource value: 0x7f0900c5
            public const int done = 2131296453;
            
            // aapt resource value: 0x7f0900d5
            public const int emg_rms_acc_tag = 2131296469;
            
            // aapt resource value: 0x7f0900d4
            public const int emg_rms_tag = 2131296468;
            
            // aapt resource value: 0x7f09012e
            public const int error_sensorinfo = 2131296558;
            
            // aapt resource value: 0x7f09011f
            public const int export_to_excel = 2131296543;
            
            // aapt resource value: 0x7f09003f
            public const int fill = 2131296319;
            
            // aapt resource value: 0x7f090104
            public const int go_tag = 2131296516;
            
            // aapt resource value: 0x7f0900b7
            public const int got_it = 2131296439;
            
            // aapt resource value: 0x7f090108
            public const int gyro_plot_axis_label = 2131296520;
            
            // aapt resource value: 0x7f090092
            public const int gyro_range = 2131296402;
            
            // aapt resource value: 0x7f0900ed
            public const int gyro_unit = 2131296493;
            
            // aapt resource value: 0x7f090034
            public const int hello_world = 2131296308;
            
            // aapt resource value: 0x7f09011e
            public const int hide_pdf = 2131296542;
            
            // aapt resource value: 0x7f09004e
            public const int homepage_title = 2131296334;
            
            // aapt resource value: 0x7f090095
            public const int identify = 2131296405;
            
            // aapt resource value: 0x7f0900de
            public const int impact_threshold = 2131296478;
            
            // aapt resource value: 0x7f0900ea
            public const int input_trigger_threshold = 2131296490;
            
            // aapt resource value: 0x7f0900f1
            public const int interested_channel = 2131296497;
            
            // aapt resource value: 0x7f090105
            public const int interested_channel_list = 2131296517;
            
            // aapt resource value: 0x7f090120
            public const int invalidFile = 2131296544;
            
            // aapt resource value: 0x7f0900cb
            public const int lang_prompt = 2131296459;
            
            // aapt resource value: 0x7f09010d
            public const int latest_summary_tag = 2131296525;
            
            // aapt resource value: 0x7f090028
            public const int library_name = 2131296296;
            
            // aapt resource value: 0x7f0900b2
            public const int light_theme = 2131296434;
            
            // aapt resource value: 0x7f09004f
            public const int lineplot_title = 2131296335;
            
            // aapt resource value: 0x7f0900c3
            public const int linescore = 2131296451;
            
            // aapt resource value: 0x7f090115
            public const int mean_emg_rms = 2131296533;
            
            // aapt resource value: 0x7f090113
            public const int mean_ratio_tag = 2131296531;
            
            // aapt resource value: 0x7f090090
            public const int mode = 2131296400;
            
            // aapt resource value: 0x7f09005a
            public const int mode_prompt = 2131296346;
            
            // aapt resource value: 0x7f090000
            public const int mr_button_content_description = 2131296256;
            
            // aapt resource value: 0x7f090001
            public const int mr_chooser_searching = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int mr_chooser_title = 2131296258;
            
            // aapt resource value: 0x7f090003
            public const int mr_controller_casting_screen = 2131296259;
            
            // aapt resource value: 0x7f090004
            public const int mr_controller_close_description = 2131296260;
            
            // aapt resource value: 0x7f090005
            public const int mr_controller_collapse_group = 2131296261;
            
            // aapt resource value: 0x7f090006
            public const int mr_controller_disconnect = 2131296262;
            
            // aapt resource value: 0x7f090007
            public const int mr_controller_expand_group = 2131296263;
            
            // aapt resource value: 0x7f090008
            public const int mr_controller_no_info_available = 2131296264;
            
            // aapt resource value: 0x7f090009
            public const int mr_controller_no_media_selected = 2131296265;
            
            // aapt resource value: 0x7f09000a
            public const int mr_controller_pause = 2131296266;
            
            // aapt resource value: 0x7f09000b
            public const int mr_controller_play = 2131296267;
            
            // aapt resource value: 0x7f09000c
            public const int mr_controller_stop = 2131296268;
            
            // aapt resource value: 0x7f09000d
            public const int mr_system_route_name = 2131296269;
            
            // aapt resource value: 0x7f09000e
            public const int mr_user_route_category_name = 2131296270;
            
            // aapt resource value: 0x7f0900eb
            public const int mv_unit = 2131296491;
            
            // aapt resource value: 0x7f090139
            public const int mvcNotSupported = 2131296569;
            
            // aapt resource value: 0x7f0900bf
            public const int mvc_equals = 2131296447;
            
            // aapt resource value: 0x7f0900c0
            public const int mvc_settings = 2131296448;
            
            // aapt resource value: 0x7f0900d7
            public const int new_summary_template = 2131296471;
            
            // aapt resource value: 0x7f090123
            public const int no_application_found = 2131296547;
            
            // aapt resource value: 0x7f09003b
            public const int ok = 2131296315;
            
            // aapt resource value: 0x7f09008a
            public const int online_manual = 2131296394;
            
            // aapt resource value: 0x7f09004c
            public const int openDrawer = 2131296332;
            
            // aapt resource value: 0x7f0900af
            public const int orientation_type = 2131296431;
            
            // aapt resource value: 0x7f09003e
            public const int outline = 2131296318;
            
            // aapt resource value: 0x7f0900b9
            public const int packaging = 2131296441;
            
            // aapt resource value: 0x7f090066
            public const int pdf_fail = 2131296358;
            
            // aapt resource value: 0x7f090114
            public const int peak_emg_rms = 2131296532;
            
            // aapt resource value: 0x7f090112
            public const int peak_ratio_tag = 2131296530;
            
            // aapt resource value: 0x7f0900bd
            public const int percentage_symbol = 2131296445;
            
            // aapt resource value: 0x7f0900b6
            public const int ping = 2131296438;
            
            // aapt resource value: 0x7f0900bb
            public const int pull_down_to_refresh = 2131296443;
            
            // aapt resource value: 0x7f090041
            public const int q = 2131296321;
            
            // aapt resource value: 0x7f090040
            public const int quarter = 2131296320;
            
            // aapt resource value: 0x7f090093
            public const int range = 2131296403;
            
            // aapt resource value: 0x7f0900bc
            public const int ratio = 2131296444;
            
            // aapt resource value: 0x7f0900ae
            public const int rename_data_files = 2131296430;
            
            // aapt resource value: 0x7f090070
            public const int rename_file = 2131296368;
            
            // aapt resource value: 0x7f090071
            public const int rename_session = 2131296369;
            
            // aapt resource value: 0x7f090039
            public const int reset = 2131296313;
            
            // aapt resource value: 0x7f0900cc
            public const int restart_app = 2131296460;
            
            // aapt resource value: 0x7f090106
            public const int rms_plot_axis_label = 2131296518;
            
            // aapt resource value: 0x7f0900d2
            public const int rms_tag = 2131296466;
            
            // aapt resource value: 0x7f09011b
            public const int rms_threshold = 2131296539;
            
            // aapt resource value: 0x7f0900f3
            public const int run_tag = 2131296499;
            
            // aapt resource value: 0x7f09003a
            public const int save = 2131296314;
            
            // aapt resource value: 0x7f0900ba
            public const int save_as = 2131296442;
            
            // aapt resource value: 0x7f0900ab
            public const int save_data = 2131296427;
            
            // aapt resource value: 0x7f0900fa
            public const int save_summary_template = 2131296506;
            
            // aapt resource value: 0x7f09003d
            public const int saving = 2131296317;
            
            // aapt resource value: 0x7f0900c7
            public const int scanning_sensors = 2131296455;
            
            // aapt resource value: 0x7f0900df
            public const int select_trigger_channel = 2131296479;
            
            // aapt resource value: 0x7f0900db
            public const int select_trigger_sensor = 2131296475;
            
            // aapt resource value: 0x7f0900dc
            public const int select_trigger_type = 2131296476;
            
            // aapt resource value: 0x7f09012d
            public const int sensor_id = 2131296557;
            
            // aapt resource value: 0x7f09008f
            public const int sensor_settings = 2131296399;
            
            // aapt resource value: 0x7f0900ef
            public const int sensor_tag = 2131296495;
            
            // aapt resource value: 0x7f090049
            public const int sfcalendar_inlineviewnoappointmenttext = 2131296329;
            
            // aapt resource value: 0x7f090047
            public const int sfchart_close_label = 2131296327;
            
            // aapt resource value: 0x7f090044
            public const int sfchart_high_label = 2131296324;
            
            // aapt resource value: 0x7f090045
            public const int sfchart_low_label = 2131296325;
            
            // aapt resource value: 0x7f090046
            public const int sfchart_open_label = 2131296326;
            
            // aapt resource value: 0x7f090048
            public const int sfchart_others_label = 2131296328;
            
            // aapt resource value: 0x7f090036
            public const int sfkanban_itemscount_label = 2131296310;
            
            // aapt resource value: 0x7f090038
            public const int sfkanban_max_label = 2131296312;
            
            // aapt resource value: 0x7f090037
            public const int sfkanban_min_label = 2131296311;
            
            // aapt resource value: 0x7f09002b
            public const int sfpdfviewer_copy = 2131296299;
            
            // aapt resource value: 0x7f09002c
            public const int sfpdfviewer_highlight = 2131296300;
            
            // aapt resource value: 0x7f090032
            public const int sfpdfviewer_hyperlink_cancel = 2131296306;
            
            // aapt resource value: 0x7f090030
            public const int sfpdfviewer_hyperlink_message = 2131296304;
            
            // aapt resource value: 0x7f090031
            public const int sfpdfviewer_hyperlink_open = 2131296305;
            
            // aapt resource value: 0x7f09002f
            public const int sfpdfviewer_hyperlink_title = 2131296303;
            
            // aapt resource value: 0x7f09002e
            public const int sfpdfviewer_strikethrough = 2131296302;
            
            // aapt resource value: 0x7f09002d
            public const int sfpdfviewer_underline = 2131296301;
            
            // aapt resource value: 0x7f090122
            public const int show_files = 2131296546;
            
            // aapt resource value: 0x7f09011d
            public const int show_pdf = 2131296541;
            
            // aapt resource value: 0x7f09011a
            public const int show_summary = 2131296538;
            
            // aapt resource value: 0x7f090121
            public const int shpf_extension = 2131296545;
            
            // aapt resource value: 0x7f0900c1
            public const int snr = 2131296449;
            
            // aapt resource value: 0x7f0900c6
            public const int start = 2131296454;
            
            // aapt resource value: 0x7f0900f2
            public const int status = 2131296498;
            
            // aapt resource value: 0x7f090022
            public const int status_bar_notification_info_overflow = 2131296290;
            
            // aapt resource value: 0x7f09010e
            public const int step1_tag = 2131296526;
            
            // aapt resource value: 0x7f09010f
            public const int step2_tag = 2131296527;
            
            // aapt resource value: 0x7f090110
            public const int step3_tag = 2131296528;
            
            // aapt resource value: 0x7f090111
            public const int step4_tag = 2131296529;
            
            // aapt resource value: 0x7f09010b
            public const int summary_tag = 2131296523;
            
            // aapt resource value: 0x7f0900d8
            public const int summary_template = 2131296472;
            
            // aapt resource value: 0x7f0900fc
            public const int summary_template_hint = 2131296508;
            
            // aapt resource value: 0x7f0900b1
            public const int theme = 2131296433;
            
            // aapt resource value: 0x7f0900dd
            public const int threshold_tag = 2131296477;
            
            // aapt resource value: 0x7f0900ff
            public const int trigger_channel_tag = 2131296511;
            
            // aapt resource value: 0x7f0900ee
            public const int trigger_detail = 2131296494;
            
            // aapt resource value: 0x7f090100
            public const int trigger_sensor_tag = 2131296512;
            
            // aapt resource value: 0x7f0900fe
            public const int trigger_type_tag = 2131296510;
            
            // aapt resource value: 0x7f0900f0
            public const int type_tag = 2131296496;
            
            // aapt resource value: 0x7f0900b8
            public const int upload = 2131296440;
            
            // aapt resource value: 0x7f0900b0
            public const int view_data = 2131296432;
            
            // aapt resource value: 0x7f090043
            public const int w = 2131296323;
            
            // aapt resource value: 0x7f0900f9
            public const int warning_channel_missing = 2131296505;
            
            // aapt resource value: 0x7f0900f6
            public const int warning_edit_trigger = 2131296502;
            
            // aapt resource value: 0x7f090117
            public const int warning_not_support_sensor = 2131296535;
            
            // aapt resource value: 0x7f090136
            public const int warning_not_support_sensor_2 = 2131296566;
            
            // aapt resource value: 0x7f0900f7
            public const int warning_ready = 2131296503;
            
            // aapt resource value: 0x7f0900f4
            public const int warning_readytogo = 2131296500;
            
            // aapt resource value: 0x7f0900fd
            public const int warning_save_summary_template = 2131296509;
            
            // aapt resource value: 0x7f0900fb
            public const int warning_select_channel = 2131296507;
            
            // aapt resource value: 0x7f090116
            public const int warning_select_two_sensor = 2131296534;
            
            // aapt resource value: 0x7f0900f8
            public const int warning_sensor_missing = 2131296504;
            
            // aapt resource value: 0x7f0900f5
            public const int warning_trigger_ready = 2131296501;
            
            // aapt resource value: 0x7f090042
            public const int week = 2131296322;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
