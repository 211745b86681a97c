/*
 * Runs a TCP server for a game client on the device's IPv4 address, port 60000, and sends it
 * 5-byte commands driven by buttons and by incoming EMG RMS data. The Init button starts
 * InitializeHost on a background task. It binds, accepts one client into handler, and reads text
 * until the stream ends, a read fails, or StreamAlive is cleared. Button handlers set bytes in the
 * shared CommandBuffer and pass it to SendCommand, which sends it only while a client is connected
 * and then replaces it with zeros. InvalidateFragment turns RMS samples at or above 0.003 into
 * jump commands, while LockSensor and GeneratePlotModel configure the selected sensors and build
 * one plot per RMS channel.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using DelsysAPI.Pipelines;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;

using DelsysAPI.Transforms;

using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Global;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    public class GameRealTimeDataFragment : BaseRealTimeDataFragment
    {
        readonly object DataTransmitLock = new object();
        #region part of tcp setting in Games
        /// <summary>
        /// Static, so it is shared by every instance of this fragment; OnAttach sets it from the
        /// host activity's package name.
        /// </summary>
        private static string PACKAGE_NAME;

        Button _InitBtn;
        Button _StartBtn;
        TextView _IpTxt;
        Button _MakePitBtn;
        Button _ResetBtn;
        Button _ExitBtn;

        /// <summary>
        /// The accepted client socket. It is null before a client connects and after the receive
        /// loop ends, and SendCommand sends nothing while it is null.
        /// </summary>
        public Socket handler = null;
        /// <summary>
        /// The listening socket; InitializeHost closes any previous one before creating a new one,
        /// so pressing Init again can bind the port afresh.
        /// </summary>
        public Socket listener = null;
        public IPEndPoint localEndPoint;
        /// <summary>
        /// Accumulates received ASCII text across reads until an end tag is found.
        /// </summary>
        public string data = null;

        public ManualResetEvent allDone = new ManualResetEvent(false);
        /// <summary>
        /// Every command is sent as exactly this many bytes. The handlers use byte 0 or byte 1 as a
        /// flag and byte 4 as a value of 1 or 2.
        /// </summary>
        public const int BufferSize = 5;
        /// <summary>
        /// Shared by all command senders; SendCommand replaces it with a zeroed array only after a
        /// send actually goes out.
        /// </summary>
        public byte[] CommandBuffer = new byte[BufferSize];
        #endregion

        /// <summary>
        /// Loop condition of the receive loop in InitializeHost. Exit handlers clear it, and the
        /// loop sees that only after its current blocking Receive returns.
        /// </summary>
        public bool StreamAlive = false;

        public override bool mAvailableFlag { get; set; } = false;
        protected override TopActivity mActivity { get; set; }

        public override string MajorFragmentTag
        {
            get
            {
                return Tag;
            }
        }

        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
           
            // The host activity must be a TopActivity, or this cast throws InvalidCastException.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_game, container, false);

            //use UI Layout
            _IpTxt = view.FindViewById<TextView>(Resource.Id.TCP_Game_IP);
            _StartBtn = view.FindViewById<Button>(Resource.Id.startBtn);

            _InitBtn = view.FindViewById<Button>(Resource.Id.TCP_Init_btn);
            _ResetBtn = view.FindViewById<Button>(Resource.Id.TCP_Reset_btn);
            _MakePitBtn = view.FindViewById<Button>(Resource.Id.TCP_Pit_btn);
            _ExitBtn = view.FindViewById<Button>(Resource.Id.TCP_Exit_Btn);

            //Setting the button function
            _ResetBtn.Click += _ResetBtn_Click;
            _MakePitBtn.Click += _MakePitBtn_Click;
            _ExitBtn.Click += _ExitBtn_Click;
            _StartBtn.Click += _StartBtn_Click;

            _InitBtn.Click += _InitBtn_Click;

            SelfCheck();

            UpdateUI();

            view.SetOnTouchListener(this);
            return view;
        }

        private void _ExitBtn_Click(object sender, EventArgs e)
        {
            // Clearing this first makes the receive loop exit on its next pass, after the exit
            // command (byte 0 = 1, byte 4 = 2) has been sent.
            StreamAlive = false;
            CommandBuffer[4] = 2;
            CommandBuffer[ 0 ] = 1;
            SendCommand(CommandBuffer);
            
            Task.Factory.StartNew(() => {
                //for waiting the reset command to be sent back
                Task.Delay(30).Wait();
                StartListening();
            });
            
            
        }

        private void _MakePitBtn_Click(object sender, EventArgs e)
        {
            // Pit command: byte 1 = 1 with byte 4 = 1.
            CommandBuffer[ 4 ] = 1;
            CommandBuffer[ 1 ] = 1;
            SendCommand(CommandBuffer);
            
        }

        private void _ResetBtn_Click(object sender, EventArgs e)
        {
            // Reset command: byte 1 = 1 with byte 4 = 2, which differs from the pit command only
            // in byte 4.
            CommandBuffer[ 4 ] = 2;
            CommandBuffer[ 1 ] = 1;
            SendCommand(CommandBuffer);
        }

        #region TCP part in games
        /// <summary>
        /// Blocks on Accept and Receive, so it must run off the UI thread; _InitBtn_Click runs it
        /// inside a Task.
        /// </summary>
        public void InitializeHost()
        {
            IPAddress lastIp = null;

            #region refetch the host Ip Adress
            IPHostEntry ipHost = Dns.GetHostEntry(Dns.GetHostName());
            // Every IPv4 entry overwrites lastIp, so when several interfaces have one, the last
            // address in the list is the one used.
            foreach (IPAddress ip in ipHost.AddressList)
            {

                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    Console.WriteLine(ip.ToString());
                    lastIp = ip;
                }
            }
         
            // With no IPv4 address found, the first address that "localhost" resolves to is used
            // instead.
            if (lastIp == null)
            {
                //set defualt localhost
                lastIp = Dns.GetHostEntry("localhost").AddressList[0];
            }
            #endregion
            Console.WriteLine("hosting @ " + lastIp.ToString());
            // The TextView belongs to the UI thread, so the address is posted there rather than
            // set from this background task.
            mActivity.RunOnUiThread(() => { _IpTxt.Text = lastIp.ToString(); });

            //host is ready, connect unity packageName accept data transmit
            localEndPoint = new IPEndPoint(lastIp, 60000);

            // Create a TCP/IP socket.  
            listener?.Close();
            listener = new Socket(lastIp.AddressFamily,
                                    SocketType.Stream, ProtocolType.Tcp);

            // Bind the socket to the local endpoint and listen for incoming connections.  
            try
            {
                listener.Bind(localEndPoint);
                // The backlog allows 10 pending connections, but only one Accept is made per call,
                // so one client is served.
                listener.Listen(10);
                StartListening();

                if (!StreamAlive)
                {
                    StreamAlive = true;
                }

                // Start listening for connections.  
                byte[] buffer = new byte[BufferSize];

                Console.WriteLine("Waiting for a connection...");
                // Blocks until a client connects; nothing can be sent before this, because handler
                // is still null.
                handler = listener.Accept();
                data = null;
                Console.WriteLine("Connection established...");

                #region Receive the response from the Unity host                
                while (StreamAlive)
                {
                    // Reads at most 5 bytes at a time, so longer messages arrive in pieces and are
                    // joined in data. For example, "<EO" followed by "F>" forms the tag only after
                    // both are appended.
                    buffer = new byte[BufferSize];
                    int bytesRecv = 0;
                    try
                    {
                        bytesRecv = handler.Receive(buffer);
                    }
                    catch
                    {
                        // A failed Receive is turned into -1 so it falls through the bytesRecv > 0
                        // check and ends the loop.
                        bytesRecv = -1;
                    }

                    if (bytesRecv > 0)
                    {
                        data += Encoding.ASCII.GetString(buffer, 0, bytesRecv);

                        // Check for end-of-file tag.
                        if (data.IndexOf("<EOF>") > -1)
                        {
                            Console.WriteLine("Text received : {0}", data);
                            byte[] msg = Encoding.ASCII.GetBytes(data);
                            data = "";
                        }
                        else if (data.IndexOf("<ENDCONNECT>") > -1)
                        {
                            break;
                        }

                    }
                    else
                    {
                        // Receive returns 0 when the peer closes the connection, and the catch
                        // above turns errors into -1; both end the loop.
                        break;
                    }
                };

                // Disconnect from the Unity host.
                handler.Shutdown(SocketShutdown.Both);
                handler.Close();
                handler = null;

                #endregion
            }
            catch (System.Exception ex)
            {
                // Any failure, such as Bind failing when the port is already in use, is logged
                // here and ends the host.
                Console.WriteLine(ex.ToString());
            }
        }

        public void StartListening()
        {
        }

        public void clk_MakePit(object sender, EventArgs e)
        {
            // Same bytes as the pit button handler.
            CommandBuffer[4] = 1;
            CommandBuffer[1] = 1;
            SendCommand(CommandBuffer);

        }

        public void clk_ResetPlayer(object sender, EventArgs e)
        {
            // Same bytes as the reset button handler.
            CommandBuffer[4] = 2;
            CommandBuffer[1] = 1;
            SendCommand(CommandBuffer);
        }

        public void clk_ExitGame(object sender, EventArgs e)
        {
            // Same sequence as the exit button handler.
            StreamAlive = false;
            CommandBuffer[4] = 2;
            CommandBuffer[0] = 1;
            SendCommand(CommandBuffer);

            Task.Factory.StartNew(() => {
                //for waiting the reset command to be sent back
                Task.Delay(30).Wait();
                StartListening();
            });
        }

        /// <summary>
        /// Copies the int's four bytes, in the platform's BitConverter byte order, into the first
        /// four slots of a 5-byte array, and leaves byte 4 as zero. For example, 258 on a
        /// little-endian device gives {2,1,0,0,0}.
        /// </summary>
        public void SendCommand(int cmd)
        {
            if (handler == null)
            {
                return;
            }

            byte[] tmp = new byte[BufferSize];
            byte[] t = BitConverter.GetBytes(cmd);
            for (int i = 0; i < t.Length; i++)
            {
                tmp[i] = t[i];
            }
            handler.Send(tmp);
        }

        public void SendCommand(byte[] cmd)
        {
            // Arrays longer than 5 bytes are dropped. Shorter arrays are sent as they are, without
            // padding.
            if (handler == null || cmd.Length > BufferSize)
            {
                return;
            }

           
            handler.Send(cmd);
            // The buffer is reset even when cmd is a different array, so any bytes set on
            // CommandBuffer before this are discarded.
            CommandBuffer = new byte[BufferSize];
        }
        #endregion

        protected override void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            // These flags are what _StartBtn_Click reads to choose between StartPlot and StopPlot.
            mStartFlag = true;
            mRecordAvailableFlag = true;
        }

        protected override void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            mStartFlag = false;
            mRecordAvailableFlag = false;
        }

        #region event function

        private void _InitBtn_Click(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() => {
                InitializeHost();
            });
            
        }

        private void _StartBtn_Click(object sender, EventArgs e)
        {
            // The toggle needs mAvailableFlag; without it, only a toast is shown.
            if (mAvailableFlag)
            {
                if (mStartFlag)
                {
                    StopPlot();
                }
                else
                {
                    StartPlot();
                }
            }
            else
            { 
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.UnableStart), ToastLength.Long).Show();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
        }


        private void MStartButton_Click(object sender, EventArgs e)
        {
            if (mAvailableFlag)
            {
                if (mStartFlag)
                {
                    StopPlot();
                }
                else
                {
                    StartPlot();
                }
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.UnableStart), ToastLength.Long).Show();
            }
        }

        #endregion

        #region over write the orign e vent functionhan
       
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            // Hiding and showing raise the matching events. On show, the state is also rechecked
            // and the UI refreshed, because it may have changed while the fragment was hidden.
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                System.Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
                UpdateUI();
            }
        }


        protected override void AddPlotViewWrapper()
        {

        }

        protected override BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");
            // Puts the first pipeline's Trigno BT manager in EMG mode before its components are
            // configured.
            PipelineController.Instance.PipelineIds[ 0 ].TrignoBtManager.Configuration = new TrignoBTConfig() { EOS = EmgOrSimulate.EMG };
            #region applied the sensor setting
            BTDsConfig emgDsConfig = new BTDsConfig();
            // Counts every component, selected or not, while only the selected ones are configured
            // below.
            emgDsConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[ 0 ].TrignoBtManager.Components.Count;

            var emgList = PipelineController.Instance.PipelineIds[ 0 ].TrignoBtManager.Components.
                Where(x => x.State == SelectionState.Selected).ToList();

            foreach (var somecomp in emgList)
            {
                // A selected component without a configuration stops the whole lock with an
                // exception.
                if (somecomp.SensorConfiguration == null)
                    throw new Exception("No available configuraion");

                // Finds the app's stored settings for this component by matching SensorID to the
                // component Id, and applies its sample mode and GPIO.
                var selectSensor = Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));

                somecomp.SensorConfiguration.SelectSampleMode(selectSensor.SensorMode);

                //check GPIO
                somecomp.SensorConfiguration.SetGPIO(selectSensor.SensorGPIO);
            }
            #endregion
            return emgDsConfig;
        }

        protected override void GeneratePlotModel()
        {
            // Fresh dictionaries are made on each call, so models from an earlier call do not
            // survive.
            ChartType chartType = ChartType.Updateable;
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();
            var emgList = PipelineController.Instance.PipelineIds[ 0 ].TrignoBtManager.Components.
                Where(x => x.State == SelectionState.Selected).ToList().Count;

            // With no selected sensors, a single placeholder model with new Guids is added so the
            // plot area has something to show.
            if (emgList == 0)
            {
                PlotModel tmpModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.None, "No SensorNo RMS", chartType);
                mPlotModelDictionary.Add(tmpModel.ID, tmpModel);
                return;
            }

            // Groups output channels by parent sensor, then orders the groups by each sensor's
            // SensorIndex. First throws if a parent Guid has no entry in SensorList.
            var dataDict = mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid)
                .ToDictionary(t => t.Key, t => t.ToList());

            var cellLists = dataDict.OrderBy(x => Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Key)).SensorIndex)
                .Select(p => p.Value).ToList();

            foreach (var sensorgroup in cellLists)
            {
                var sensorhead = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sensorgroup[0].ParentGuid));

                Dictionary<TrignoChannelTypes, List<TrignoChannel>> keyValuePairs =
                    sensorgroup.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList());
                // Only RMS channels are plotted; a sensor with no RMS channel makes the method
                // throw "Not Supported".
                if (keyValuePairs.ContainsKey(TrignoChannelTypes.RMS))
                {
                    var RMSlist = keyValuePairs[ TrignoChannelTypes.RMS ];
                    for (int i = 0; i < RMSlist.Count; i++)
                    {
                        var format = DataFormat.EMGPosRMS;
                        var isTarget = false;
                        var scale = 1.0f;
                        var suffix = string.Empty;

                        // The format is chosen by the channel's MaxValue within 0.0001. For
                        // example, 0.0055 gives ResultInMeter and 0.012 gives PercentOfMVC, while
                        // 0.011 is 0.001 away from both and keeps EMGPosRMS.
                        if (System.Math.Abs(RMSlist[ i ].MaxValue - (0.0055)) < 0.0001)
                        {
                            format = DataFormat.ResultInMeter;
                        }
                        else if (System.Math.Abs(RMSlist[ i ].MaxValue - (0.012)) < 0.0001)
                        {
                            format = DataFormat.PercentOfMVC;
                        }
                        isTarget = sensorhead.IsTarget;
                        // Every RMS series uses a scale of 1000 and the "RMS" suffix, whatever the
                        // format.
                        scale = 1000.0f;
                        suffix = "RMS";

                        // Each RMS channel gets its own plot model holding a single series, keyed
                        // by a new model Guid.
                        PlotModel pModel = new PlotModel(Guid.NewGuid(), sensorhead.SensorID, format, RMSlist[ i ].ParentName + " " + suffix, chartType);
                        IPlotDataSeries lineTmp = new ObservableSeries(RMSlist[ i ].ChannelGuid, pModel.SensorID, RMSlist[ i ].ChannelName, RMSlist[ i ].ParentName,
                                                                        (float)RMSlist[ i ].Frequency, isTarget, (float)sensorhead.TargetMVC1, sensorhead.MVCRatio, scale);
                        pModel.AddSeries(RMSlist[ i ].ChannelGuid, lineTmp);
                        mPlotModelDictionary.Add(pModel.ID, pModel);
                    }
                }
                else
                {
                    throw new Exception("Not Supported");
                }

            }
        }



        #endregion

        #region control the final target display

        public void MakePlayerJump()
        {
            // Jump command: byte 0 = 1 with byte 4 = 1.
            CommandBuffer[ 4 ] = 1;
            CommandBuffer[ 0 ] = 1;
            SendCommand(CommandBuffer);
        }
        #endregion

        public override void InvalidateFragment(TransformData[] someData)
        {
           // Only the first TransformData is looked at. For example, samples {0.001, 0.004} peak
           // at 0.004, which is at least 0.003, so a jump is sent. A jump is sent on every update
           // that passes the threshold. An empty array, or a first entry with no samples, throws.
           if(someData[0].Data.Max() >= 0.003f)
            {
                MakePlayerJump();
            }

        }
    }
}
