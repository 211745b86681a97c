#pragma warning disable 1591

namespace TrignoAvantiAndroid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public class Id
		{
			
			public const int AccLabel = 2131231316;
			
			public const int AccRangeLabel = 2131231273;
			
			public const int AccSpinner = 2131231317;
			
			public const int Acc_Layout = 2131231315;
			
			public const int AliasName = 2131231250;
			
			public const int AllButton = 2131231202;
			
			public const int BandwidthLabel = 2131231279;
			
			public const int BatteryImage = 2131230982;
			
			public const int BotButton = 2131231201;
			
			public const int BotChart = 2131231198;
			
			public const int ButtonSensorDetail = 2131230984;
			
			public const int CancelButton = 2131231040;
			
			public const int CancelImage = 2131231167;
			
			public const int CancelImageBackground = 2131231166;
			
			public const int CancelSettingButton = 2131231240;
			
			public const int ChannelSpinner = 2131231264;
			
			public const int CheckImage = 2131231067;
			
			public const int CheckImageView = 2131231069;
			
			public const int CountdownTimer = 2131230885;
			
			public const int CustomizedBtn = 2131231054;
			
			public const int CyclicBtn = 2131231052;
			
			public const int DisplayOrientationSwitch = 2131230898;
			
			public const int EMGBtn = 2131231053;
			
			public const int Edit_Layout = 2131231037;
			
			public const int FrameInterval_Layout = 2131231236;
			
			public const int GPIO_Layout1 = 2131231277;
			
			public const int GPIO_Layout2 = 2131231283;
			
			public const int GyroRangeLabel = 2131231275;
			
			public const int IMU_Layout1 = 2131231271;
			
			public const int IdentifyLabel = 2131231300;
			
			public const int Identify_Button = 2131231301;
			
			public const int Identify_Layout2 = 2131231298;
			
			public const int Image = 2131230980;
			
			public const int InfoTextView = 2131231254;
			
			public const int IsClip = 2131231312;
			
			public const int Itemname = 2131230976;
			
			public const int KineticsViewContainer = 2131231086;
			
			public const int LinearLayout4 = 2131231311;
			
			public const int MVCLabel = 2131231256;
			
			public const int MVCLabel2 = 2131231291;
			
			public const int MVCRatioLabel = 2131231118;
			
			public const int MVC_Button = 2131231293;
			
			public const int MVC_Layout2 = 2131231289;
			
			public const int MVCcheckbox = 2131231257;
			
			public const int MVCratio = 2131231119;
			
			public const int MVCvalue = 2131231117;
			
			public const int MVCvaluetext = 2131231292;
			
			public const int MiddleButton = 2131231200;
			
			public const int MiddleLinarlayout = 2131231197;
			
			public const int ModeLabel = 2131231263;
			
			public const int ModeSpinner = 2131231204;
			
			public const int ModeText = 2131231314;
			
			public const int Mode_Layout = 2131231262;
			
			public const int OnOffCountdownSwitch = 2131230887;
			
			public const int PlotViewWrapperContainer = 2131230906;
			
			public const int RangeLabel = 2131231285;
			
			public const int RangeNavigator = 2131231143;
			
			public const int RenameDataSwitch = 2131230872;
			
			public const int RootLayout = 2131230986;
			
			public const int SQCLabel = 2131231296;
			
			public const int SQC_Button = 2131231297;
			
			public const int SQC_Layout2 = 2131231294;
			
			public const int SaveButton = 2131231144;
			
			public const int SaveDataSwitch = 2131230894;
			
			public const int SaveSettingButton = 2131231241;
			
			public const int Scan = 2131231164;
			
			public const int SensorImage = 2131230981;
			
			public const int SensorIndex = 2131231068;
			
			public const int SensorMode = 2131231065;
			
			public const int SensorName = 2131231064;
			
			public const int SensorText = 2131231165;
			
			public const int SessionNameHolder = 2131231026;
			
			public const int ShadowEffectShape = 2131231325;
			
			public const int ShowSummarySwitch = 2131230876;
			
			public const int SignalImage = 2131230983;
			
			public const int Text = 2131230977;
			
			public const int Text1 = 2131230978;
			
			public const int Text2 = 2131230979;
			
			public const int ThresholdLabel = 2131231319;
			
			public const int ThresholdLabel2 = 2131231320;
			
			public const int ThresholdLabel3 = 2131231322;
			
			public const int ThresholdLayout = 2131231318;
			
			public const int Thresholdtext = 2131231321;
			
			public const int TitleTextView = 2131231261;
			
			public const int TopButton = 2131231199;
			
			public const int TopChart = 2131231142;
			
			public const int UploadButton = 2131231041;
			
			public const int aboutLabel = 2131230860;
			
			public const int accspinner = 2131231274;
			
			public const int action0 = 2131231122;
			
			public const int action_bar = 2131230843;
			
			public const int action_bar_activity_content = 2131230721;
			
			public const int action_bar_container = 2131230842;
			
			public const int action_bar_root = 2131230838;
			
			public const int action_bar_spinner = 2131230722;
			
			public const int action_bar_subtitle = 2131230813;
			
			public const int action_bar_title = 2131230812;
			
			public const int action_context_bar = 2131230844;
			
			public const int action_divider = 2131231126;
			
			public const int action_file = 2131231327;
			
			public const int action_menu_divider = 2131230723;
			
			public const int action_menu_presenter = 2131230724;
			
			public const int action_mode_bar = 2131230840;
			
			public const int action_mode_bar_stub = 2131230839;
			
			public const int action_mode_close_button = 2131230814;
			
			public const int action_mvclist = 2131231326;
			
			public const int action_setting = 2131231328;
			
			public const int action_settings = 2131231333;
			
			public const int activity_chooser_view_content = 2131230815;
			
			public const int addBtn = 2131231243;
			
			public const int addText = 2131231206;
			
			public const int alertTitle = 2131230827;
			
			public const int always = 2131230750;
			
			public const int annotationLayout = 2131230954;
			
			public const int app_icon_imageview = 2131231047;
			
			public const int arrow = 2131231180;
			
			public const int arrowColor = 2131230904;
			
			public const int arrowLayout = 2131231181;
			
			public const int auto = 2131230786;
			
			public const int averageLayout = 2131231203;
			
			public const int averagechart = 2131230991;
			
			public const int axisLayout = 2131230951;
			
			public const int background = 2131231233;
			
			public const int ball = 2131230797;
			
			public const int bandwidth1 = 2131231280;
			
			public const int bandwidth2 = 2131231282;
			
			public const int bandwidthHelp = 2131231278;
			
			public const int bandwidthSwitch = 2131231281;
			
			public const int barLayout = 2131231146;
			
			public const int barchart = 2131231190;
			
			public const int battery = 2131230798;
			
			public const int beginning = 2131230747;
			
			public const int bodymapContainer = 2131231323;
			
			public const int bodymapTxt = 2131230938;
			
			public const int bodymapcontainerLinearlayout = 2131230933;
			
			public const int bodymapinfo = 2131230919;
			
			public const int bodymaplabel = 2131230918;
			
			public const int bottom = 2131230762;
			
			public const int bottom_labels = 2131231137;
			
			public const int box = 2131230799;
			
			public const int btnAdd = 2131231195;
			
			public const int btnAdvance = 2131230913;
			
			public const int btnCreate = 2131230932;
			
			public const int btnDialogEmail = 2131231011;
			
			public const int btnDone = 2131230940;
			
			public const int btnFragment4 = 2131231018;
			
			public const int btnImport = 2131231196;
			
			public const int btnNext = 2131230921;
			
			public const int btnSave = 2131230928;
			
			public const int btncleancache = 2131230868;
			
			public const int btncleandata = 2131230865;
			
			public const int button1 = 2131230902;
			
			public const int button2 = 2131231260;
			
			public const int button4 = 2131231259;
			
			public const int buttonLayout = 2131231194;
			
			public const int buttonPanel = 2131230822;
			
			public const int buttonslayout = 2131231163;
			
			public const int cancel = 2131231071;
			
			public const int cancelButton = 2131231267;
			
			public const int cancel_action = 2131231123;
			
			public const int cardLabel = 2131230939;
			
			public const int cardSpinner = 2131230941;
			
			public const int cardView = 2131230943;
			
			public const int category = 2131230778;
			
			public const int center = 2131230763;
			
			public const int centerBtn = 2131231186;
			
			public const int center_horizontal = 2131230764;
			
			public const int center_vertical = 2131230765;
			
			public const int chanListview = 2131231244;
			
			public const int channelSpinner = 2131231239;
			
			public const int channellist = 2131230927;
			
			public const int chartBehaviorLayout = 2131230953;
			
			public const int chartLegendScrollView = 2131230957;
			
			public const int checkArea = 2131231066;
			
			public const int checkbox = 2131230835;
			
			public const int childButton = 2131230964;
			
			public const int childImage = 2131230962;
			
			public const int childTextView = 2131230963;
			
			public const int chronometer = 2131231129;
			
			public const int circle = 2131231178;
			
			public const int circleLayout = 2131231179;
			
			public const int clip_horizontal = 2131230771;
			
			public const int clip_vertical = 2131230772;
			
			public const int collapseActionView = 2131230751;
			
			public const int color = 2131231168;
			
			public const int colorLayout = 2131230965;
			
			public const int compareButton = 2131231080;
			
			public const int configContainer = 2131230907;
			
			public const int container_scroll_view = 2131230859;
			
			public const int content = 2131231138;
			
			public const int contentPanel = 2131230828;
			
			public const int countDown = 2131230969;
			
			public const int createButton = 2131231034;
			
			public const int crop = 2131231227;
			
			public const int cropLayout = 2131231228;
			
			public const int custom = 2131230789;
			
			public const int customPanel = 2131230833;
			
			public const int dataMarkerLayout = 2131230949;
			
			public const int dateTime = 2131230779;
			
			public const int dateTimeCategory = 2131230780;
			
			public const int decor_content_parent = 2131230841;
			
			public const int default_activity_button = 2131230818;
			
			public const int delete = 2131231212;
			
			public const int deleteBtn = 2131231248;
			
			public const int deleteButton = 2131231031;
			
			public const int deleteLayout = 2131231211;
			
			public const int delsys_logo = 2131231048;
			
			public const int description = 2131230996;
			
			public const int design_bottom_sheet = 2131231000;
			
			public const int design_menu_item_action_area = 2131231007;
			
			public const int design_menu_item_action_area_stub = 2131231006;
			
			public const int design_menu_item_text = 2131231005;
			
			public const int design_navigation_view = 2131231004;
			
			public const int dialogTitle = 2131230971;
			
			public const int disableHome = 2131230734;
			
			public const int display_image = 2131230970;
			
			public const int doubleCircle = 2131230800;
			
			public const int downLayout = 2131231145;
			
			public const int downlayout = 2131231189;
			
			public const int drawer_layout = 2131231056;
			
			public const int ecg = 2131230801;
			
			public const int editText = 2131231324;
			
			public const int edit_button = 2131230989;
			
			public const int edit_query = 2131230845;
			
			public const int eightsegment = 2131231013;
			
			public const int end = 2131230748;
			
			public const int end_padder = 2131231132;
			
			public const int enterAlways = 2131230755;
			
			public const int enterAlwaysCollapsed = 2131230756;
			
			public const int excel_export = 2131231332;
			
			public const int exitBtn = 2131231062;
			
			public const int exitUntilCollapsed = 2131230757;
			
			public const int expandArea = 2131231063;
			
			public const int expandListView = 2131231162;
			
			public const int expand_activities_button = 2131230816;
			
			public const int expanded_menu = 2131230834;
			
			public const int export = 2131231329;
			
			public const int favButton = 2131231025;
			
			public const int fileFilterSpinner = 2131231028;
			
			public const int file_picker_image = 2131231019;
			
			public const int filebutton = 2131231024;
			
			public const int filedetail = 2131231021;
			
			public const int filelist = 2131231033;
			
			public const int filename = 2131231020;
			
			public const int filesize = 2131231022;
			
			public const int fill = 2131230773;
			
			public const int fillText = 2131231174;
			
			public const int fill_horizontal = 2131230774;
			
			public const int fill_vertical = 2131230766;
			
			public const int filllayout = 2131231173;
			
			public const int finalLabel = 2131230920;
			
			public const int five = 2131231209;
			
			public const int @fixed = 2131230776;
			
			public const int flip = 2131231231;
			
			public const int flipLayout = 2131231232;
			
			public const int floating = 2131230785;
			
			public const int fourteensegment = 2131231014;
			
			public const int fragment4Container = 2131230929;
			
			public const int fragmentContainer3 = 2131231057;
			
			public const int frameLayout_clipping = 2131231305;
			
			public const int frameLayout_linescore = 2131231306;
			
			public const int frameLayout_snr = 2131231304;
			
			public const int gearBox = 2131230802;
			
			public const int globe = 2131230803;
			
			public const int gone = 2131230783;
			
			public const int gridLineLayout = 2131230946;
			
			public const int gridLinesLayout = 2131231139;
			
			public const int gridview = 2131231090;
			
			public const int gyrospinner = 2131231276;
			
			public const int header = 2131230994;
			
			public const int header_layout = 2131231150;
			
			public const int home = 2131230725;
			
			public const int homeAsUp = 2131230735;
			
			public const int homeButton = 2131230899;
			
			public const int homepage_imageview = 2131231045;
			
			public const int horizontal = 2131230787;
			
			public const int horizontalPulsingBox = 2131230804;
			
			public const int horizontalScroll = 2131230966;
			
			public const int icon = 2131230820;
			
			public const int iconView = 2131230960;
			
			public const int identifyButton = 2131231159;
			
			public const int identifyHelp = 2131231299;
			
			public const int ifRoom = 2131230752;
			
			public const int image = 2131230817;
			
			public const int imageHolder = 2131231084;
			
			public const int imageLayout = 2131231083;
			
			public const int imageView = 2131231085;
			
			public const int imuHelp = 2131231272;
			
			public const int info = 2131231131;
			
			public const int initBtn = 2131231059;
			
			public const int inside = 2131230795;
			
			public const int ipTxt = 2131231058;
			
			public const int item_touch_helper_previous_elevation = 2131230720;
			
			public const int kineticsButton = 2131231081;
			
			public const int label = 2131230961;
			
			public const int labelLayout = 2131231235;
			
			public const int labelThreshold = 2131230879;
			
			public const int labelThresholdACC = 2131230883;
			
			public const int lable1 = 2131231038;
			
			public const int language_spinner = 2131230890;
			
			public const int layout = 2131231234;
			
			public const int layout1 = 2131231017;
			
			public const int layout3 = 2131231191;
			
			public const int left = 2131230767;
			
			public const int leftBtn = 2131231188;
			
			public const int leftLayout = 2131230910;
			
			public const int left_pic = 2131230973;
			
			public const int legendHeader = 2131230956;
			
			public const int legendItemsLayout = 2131230959;
			
			public const int legendLayout = 2131230952;
			
			public const int legendScrollView = 2131230958;
			
			public const int legendViewGroup = 2131230955;
			
			public const int line1 = 2131231127;
			
			public const int line3 = 2131231130;
			
			public const int linearLayout = 2131231151;
			
			public const int linearLayout1 = 2131231252;
			
			public const int linearLayout2 = 2131231303;
			
			public const int linearLayout3 = 2131231253;
			
			public const int linearLayout4 = 2131231255;
			
			public const int linearLayoutlabel = 2131231307;
			
			public const int linearlayoutHorizontal = 2131231051;
			
			public const int linearlayoutVertical = 2131231050;
			
			public const int linechart = 2131230990;
			
			public const int listMode = 2131230731;
			
			public const int list_item = 2131230819;
			
			public const int logarithmic = 2131230781;
			
			public const int mainLayout = 2131231214;
			
			public const int majorFragmentContainer = 2131231055;
			
			public const int makePitBtn = 2131231061;
			
			public const int mapButton = 2131231079;
			
			public const int meanpieLayout = 2131231148;
			
			public const int media_actions = 2131231125;
			
			public const int menu_edit = 2131231336;
			
			public const int menu_preferences = 2131231338;
			
			public const int menu_save = 2131231337;
			
			public const int message = 2131230972;
			
			public const int metricslayout = 2131231149;
			
			public const int metro = 2131230790;
			
			public const int middle = 2131230749;
			
			public const int middleLinearLayout = 2131231258;
			
			public const int mini = 2131230775;
			
			public const int modeHelp = 2131231270;
			
			public const int monthLayout = 2131231087;
			
			public const int month_cell_border = 2131231088;
			
			public const int more_button = 2131231023;
			
			public const int movieTimer = 2131230805;
			
			public const int mr_art = 2131231102;
			
			public const int mr_chooser_list = 2131231091;
			
			public const int mr_chooser_route_desc = 2131231094;
			
			public const int mr_chooser_route_icon = 2131231092;
			
			public const int mr_chooser_route_name = 2131231093;
			
			public const int mr_close = 2131231099;
			
			public const int mr_control_divider = 2131231105;
			
			public const int mr_control_play_pause = 2131231111;
			
			public const int mr_control_subtitle = 2131231114;
			
			public const int mr_control_title = 2131231113;
			
			public const int mr_control_title_container = 2131231112;
			
			public const int mr_custom_control = 2131231100;
			
			public const int mr_default_control = 2131231101;
			
			public const int mr_dialog_area = 2131231096;
			
			public const int mr_expandable_area = 2131231095;
			
			public const int mr_group_expand_collapse = 2131231115;
			
			public const int mr_media_main_control = 2131231103;
			
			public const int mr_name = 2131231098;
			
			public const int mr_playback_control = 2131231104;
			
			public const int mr_title_bar = 2131231097;
			
			public const int mr_volume_control = 2131231106;
			
			public const int mr_volume_group_list = 2131231107;
			
			public const int mr_volume_item_icon = 2131231109;
			
			public const int mr_volume_slider = 2131231110;
			
			public const int multiply = 2131230742;
			
			public const int mvcButton = 2131231116;
			
			public const int mvcHelp = 2131231290;
			
			public const int mvcListView = 2131231313;
			
			public const int mvcSwitch = 2131231121;
			
			public const int mvcplot = 2131231251;
			
			public const int natural = 2131230791;
			
			public const int navigation_header_container = 2131231003;
			
			public const int never = 2131230753;
			
			public const int newfill = 2131231042;
			
			public const int newfillText = 2131231043;
			
			public const int nextBtn = 2131230908;
			
			public const int none = 2131230736;
			
			public const int normal = 2131230732;
			
			public const int numerical = 2131230782;
			
			public const int onDemand = 2131230794;
			
			public const int outline = 2131231171;
			
			public const int outlineText = 2131231172;
			
			public const int outlinelayout = 2131231170;
			
			public const int outside = 2131230796;
			
			public const int packagingtxt = 2131231036;
			
			public const int pager = 2131231242;
			
			public const int parallax = 2131230760;
			
			public const int parentPanel = 2131230824;
			
			public const int path = 2131231218;
			
			public const int pathClick = 2131231219;
			
			public const int pathColors = 2131231135;
			
			public const int pathFrame = 2131231217;
			
			public const int pathLayout = 2131231134;
			
			public const int pdfcontainer = 2131230987;
			
			public const int pdflayout = 2131231141;
			
			public const int peakpieLayout = 2131231147;
			
			public const int percentageLabel = 2131231120;
			
			public const int photo = 2131230995;
			
			public const int piechart1 = 2131231192;
			
			public const int piechart2 = 2131231193;
			
			public const int pin = 2131230761;
			
			public const int pineapple = 2131230792;
			
			public const int ping = 2131231249;
			
			public const int plotButton = 2131231078;
			
			public const int plotModelImage = 2131231082;
			
			public const int plottingContainer = 2131231044;
			
			public const int print = 2131230806;
			
			public const int progressBar = 2131230968;
			
			public const int progressBar1 = 2131231035;
			
			public const int progress_circular = 2131230726;
			
			public const int progress_horizontal = 2131230727;
			
			public const int pulldowntorefresh = 2131231160;
			
			public const int radio = 2131230837;
			
			public const int range1 = 2131231286;
			
			public const int range2 = 2131231288;
			
			public const int rangeHelp = 2131231284;
			
			public const int rangeSwitch = 2131231287;
			
			public const int recordingStarts = 2131230967;
			
			public const int rectLayout = 2131231177;
			
			public const int rectangle = 2131230807;
			
			public const int redo = 2131231075;
			
			public const int redoLayout = 2131231074;
			
			public const int relative3 = 2131231265;
			
			public const int relativeLayout1 = 2131231302;
			
			public const int rename = 2131231331;
			
			public const int reportCard = 2131230993;
			
			public const int resetBtn = 2131231060;
			
			public const int right = 2131230768;
			
			public const int rightBtn = 2131231187;
			
			public const int rightLayout = 2131230923;
			
			public const int rightmost1 = 2131230893;
			
			public const int rightmost2 = 2131230871;
			
			public const int rightmost3 = 2131230897;
			
			public const int rightmost5 = 2131230875;
			
			public const int rightmost6 = 2131230880;
			
			public const int rightmost7 = 2131230884;
			
			public const int rollingBall = 2131230808;
			
			public const int rootButton = 2131231029;
			
			public const int rootLayout = 2131230944;
			
			public const int rootlayer = 2131230905;
			
			public const int rootlayout = 2131230909;
			
			public const int rotate = 2131231229;
			
			public const int rotateLayout = 2131231230;
			
			public const int save = 2131231077;
			
			public const int saveButton = 2131231268;
			
			public const int saveLayout = 2131231076;
			
			public const int save_file = 2131231334;
			
			public const int screen = 2131230743;
			
			public const int scroll = 2131230758;
			
			public const int scrollIndicatorDown = 2131230832;
			
			public const int scrollIndicatorUp = 2131230829;
			
			public const int scrollView = 2131230830;
			
			public const int scrollable = 2131230777;
			
			public const int scrollcontainer = 2131230942;
			
			public const int search_badge = 2131230847;
			
			public const int search_bar = 2131230846;
			
			public const int search_button = 2131230848;
			
			public const int search_close_btn = 2131230853;
			
			public const int search_edit_frame = 2131230849;
			
			public const int search_go_btn = 2131230855;
			
			public const int search_mag_icon = 2131230850;
			
			public const int search_plate = 2131230851;
			
			public const int search_src_text = 2131230852;
			
			public const int search_voice_btn = 2131230856;
			
			public const int select_dialog_listview = 2131230857;
			
			public const int selectedDate = 2131231153;
			
			public const int sensorDetail1 = 2131231155;
			
			public const int sensorHead1 = 2131231154;
			
			public const int sensorHead2 = 2131231156;
			
			public const int sensorLabel = 2131230914;
			
			public const int sensorSpinner = 2131230915;
			
			public const int sensorTxt = 2131230937;
			
			public const int sensorlist = 2131230917;
			
			public const int seriesLayout = 2131230948;
			
			public const int settingButton = 2131231158;
			
			public const int sevensegment = 2131231012;
			
			public const int shapeClick = 2131231222;
			
			public const int shapeColors = 2131231175;
			
			public const int shapeLayout = 2131231220;
			
			public const int shapecolor = 2131231169;
			
			public const int shapelayout = 2131231176;
			
			public const int shapes = 2131231221;
			
			public const int share = 2131231335;
			
			public const int shareButton = 2131231032;
			
			public const int shortcut = 2131230836;
			
			public const int showCustom = 2131230737;
			
			public const int showFile = 2131231027;
			
			public const int showHome = 2131230738;
			
			public const int showTitle = 2131230739;
			
			public const int signalCheckButton = 2131231157;
			
			public const int singleCircle = 2131230809;
			
			public const int sixteensegment = 2131231015;
			
			public const int slicedCircle = 2131230810;
			
			public const int snackbar_action = 2131231002;
			
			public const int snackbar_text = 2131231001;
			
			public const int snap = 2131230759;
			
			public const int sourcechanList = 2131230985;
			
			public const int sourcelabel = 2131230916;
			
			public const int spacer = 2131230823;
			
			public const int spinner1 = 2131231182;
			
			public const int spinner2 = 2131231183;
			
			public const int spinner3 = 2131231184;
			
			public const int spinner4 = 2131231246;
			
			public const int spinner5 = 2131231247;
			
			public const int spinnerText = 2131231185;
			
			public const int split_action_bar = 2131230728;
			
			public const int sqcHelp = 2131231295;
			
			public const int src_atop = 2131230744;
			
			public const int src_in = 2131230745;
			
			public const int src_over = 2131230746;
			
			public const int start = 2131230769;
			
			public const int startBtn = 2131231016;
			
			public const int startButton = 2131231266;
			
			public const int status = 2131230998;
			
			public const int status_bar_latest_event_content = 2131231124;
			
			public const int stripLinesLayout = 2131230947;
			
			public const int subArrow = 2131230903;
			
			public const int subLayout = 2131231213;
			
			public const int subText = 2131231205;
			
			public const int sub_text_seen = 2131230975;
			
			public const int submit_area = 2131230854;
			
			public const int swipeLayout = 2131231161;
			
			public const int syncfusionDefaultCard = 2131230992;
			
			public const int tabMode = 2131230733;
			
			public const int tagsLayout = 2131230997;
			
			public const int technicalIndicatorLayout = 2131230950;
			
			public const int text = 2131231089;
			
			public const int text1 = 2131230900;
			
			public const int text11 = 2131230869;
			
			public const int text13 = 2131230895;
			
			public const int text15 = 2131230873;
			
			public const int text16 = 2131230877;
			
			public const int text17 = 2131230881;
			
			public const int text18 = 2131230889;
			
			public const int text2 = 2131230901;
			
			public const int text5 = 2131230863;
			
			public const int text7 = 2131230866;
			
			public const int text8 = 2131230867;
			
			public const int text9 = 2131230891;
			
			public const int textClick = 2131231216;
			
			public const int textColor = 2131231207;
			
			public const int textLayout = 2131231215;
			
			public const int textSpacerNoButtons = 2131230831;
			
			public const int text_main_seen = 2131230974;
			
			public const int textview1 = 2131231237;
			
			public const int textview_baseline = 2131231309;
			
			public const int textview_linescore = 2131231310;
			
			public const int textview_snr = 2131231308;
			
			public const int thicknessLayout = 2131231208;
			
			public const int thresholdTxt = 2131230936;
			
			public const int thumbLayout = 2131231140;
			
			public const int time = 2131231128;
			
			public const int timerOnOffstatus = 2131230886;
			
			public const int timerinseconds = 2131230888;
			
			public const int title = 2131230821;
			
			public const int titleHelp = 2131231269;
			
			public const int titleLayout = 2131230945;
			
			public const int titleTxt = 2131230988;
			
			public const int title_template = 2131230826;
			
			public const int tomatoSpectrum = 2131230793;
			
			public const int toolbar = 2131230858;
			
			public const int toolbarlayout = 2131231210;
			
			public const int top = 2131230770;
			
			public const int topLayout = 2131231070;
			
			public const int topPanel = 2131230825;
			
			public const int top_labels = 2131231136;
			
			public const int topframelayout = 2131230931;
			
			public const int touch_outside = 2131230999;
			
			public const int transform = 2131231224;
			
			public const int transformClick = 2131231225;
			
			public const int transformLayout = 2131231223;
			
			public const int transform_view = 2131231226;
			
			public const int triggerChannelTxt = 2131230935;
			
			public const int triggerContainer = 2131230930;
			
			public const int triggerLabel = 2131230911;
			
			public const int triggerSpinner = 2131230912;
			
			public const int triggerTitleTxt = 2131231238;
			
			public const int triggerTxt = 2131230934;
			
			public const int triggerchanList = 2131231133;
			
			public const int trigno_setting_imageview = 2131231046;
			
			public const int trigno_summary_imageview = 2131231049;
			
			public const int txtChannel = 2131230926;
			
			public const int txtEmail = 2131231009;
			
			public const int txtFirstName = 2131231008;
			
			public const int txtInfo = 2131230922;
			
			public const int txtPassword = 2131231010;
			
			public const int txtSensor = 2131230924;
			
			public const int txtThreshold = 2131230878;
			
			public const int txtThresholdACC = 2131230882;
			
			public const int txtTriggerType = 2131231245;
			
			public const int txtType = 2131230925;
			
			public const int txtappversion = 2131230861;
			
			public const int txtavailablestorage = 2131230864;
			
			public const int txtdelsysapiversion = 2131230862;
			
			public const int txtdisplayOrientation = 2131230896;
			
			public const int txtfilename = 2131231039;
			
			public const int txtrenamefile = 2131230870;
			
			public const int txtsavedata = 2131230892;
			
			public const int txtshowsummary = 2131230874;
			
			public const int undo = 2131231073;
			
			public const int undoLayout = 2131231072;
			
			public const int up = 2131230729;
			
			public const int upButton = 2131231030;
			
			public const int useLogo = 2131230740;
			
			public const int vertical = 2131230788;
			
			public const int view = 2131231330;
			
			public const int viewPager = 2131231152;
			
			public const int view_offset_helper = 2131230730;
			
			public const int visible = 2131230784;
			
			public const int volume_item_container = 2131231108;
			
			public const int withText = 2131230754;
			
			public const int wrap_content = 2131230741;
			
			public const int zoomingTarget = 2131230811;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Integer
		{
			
			public const int abc_config_activityDefaultDur = 2131361796;
			
			public const int abc_config_activityShortDur = 2131361797;
			
			public const int abc_max_action_buttons = 2131361795;
			
			public const int bottom_sheet_slide_duration = 2131361801;
			
			public const int cancel_button_image_alpha = 2131361798;
			
			public const int design_snackbar_text_max_lines = 2131361800;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131361792;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131361793;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131361794;
			
			public const int status_bar_notification_info_maxnum = 2131361799;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public class Interpolator
		{
			
			// aapt resource value: 0x7f050000
			public const int mr_fast_out_slow_in = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int mr_linear_out_slow_in = 2131034113;
			
			static Interpolator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator()
			{
			}
		}
	}
}
#pragma warning restore 1591
