/*
 * Android fragment with two buttons, each of which checks the sensors selected on the first
 * pipeline's Bluetooth manager. If the check passes, the button rebuilds the global summary
 * template's trigger configuration and pushes an OnsetCyclicDataFragment onto the major fragment
 * container. The left button goes through GoRMS and UpdateRMSTriggerMap and gives each selected
 * sensor its own trigger; the right button goes through GoRMSACC and Update2sensorTriggerMap and
 * lets the first of exactly two sensors trigger both. The shared state is
 * TrignoGlobal.Singleton.Instance._SummaryTemplate, which is replaced wholesale on each successful
 * press. The replacement happens before the transaction is committed, so the new fragment is added
 * only after the template holds the new triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoTrigger;
using TrignoAvantiAndroid.RealTimeFragments;

using DelsysAPI.Components;
using DelsysAPI.Channels;
using DelsysAPI.Pipelines;
using DelsysAPI.Utils;
using DelsysAPI.Transforms;


using VelleRel;
using VelleRel.TrignoTrigger;


namespace TrignoAvantiAndroid.ConfigurationFragments
{

    public class SubCyclicConfigFragment : Android.Support.V4.App.Fragment,IMajorFragment,ISequentialFragment
    {
        private BaseRealTimeDataFragment _NextFragment;

        protected TopActivity mActivity { get; set; }
        public string MajorFragmentTag { get { return this.Tag; } }

        public bool GoNextFlag { get; set; }
        public bool GoPreviousFlag { get; set; }
        public bool GoHomeFlag { get; set; }

        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public Button _LeftBtn;
        public Button _RightBtn;
        //Override Functions
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The hosting activity is cast to TopActivity; attaching this fragment to any other
            // activity type throws InvalidCastException here.
            mActivity = (TopActivity)activity;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager inserts the returned view into
            // the container itself. The handlers are subscribed on the freshly inflated buttons,
            // so every view creation gets exactly one subscription per button.
            View view = inflater.Inflate(Resource.Layout.layout_start_rms, container, false);
            _LeftBtn = view.FindViewById<Button>(Resource.Id.rmsBtn);
            _RightBtn = view.FindViewById<Button>(Resource.Id.rmsaccBtn);
            _LeftBtn.Click += GoRMS;
            _RightBtn.Click += GoRMSACC;
            return view;
        }

        private void GoRMS(object sender, EventArgs e)
        {
            //check input channel count
            var pair = PipelineController.Instance.PipelineIds[0];
            // Only the first pipeline's manager is consulted, and a component counts only when its
            // State is Selected; an empty PipelineIds collection would make the indexer above
            // throw.
            var currentSensor = pair.TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList();
            // The RMS path accepts any number of sensors from one upward; with none selected it
            // shows a notification and leaves the global template untouched.
            if (currentSensor.Count < 1)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.OnsetNotification, ToastLength.Long).Show();
                return;
            }

            // Any with negated equality rejects the whole selection if even one sensor reports a
            // type outside the four accepted codes; the comparison is an exact, case-sensitive
            // string match.
            if (currentSensor.Any(t => !t.Properties.SensorType.Equals("14") &&
                                       !t.Properties.SensorType.Equals("18") &&
                                       !t.Properties.SensorType.Equals("19") &&
                                       !t.Properties.SensorType.Equals("24")))
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.UnSupportedRms, ToastLength.Long).Show();
                return;
            }

            //Update Summary
            UpdateRMSTriggerMap();

            // Add is used rather than Replace, so this fragment stays underneath, and the
            // back-stack entry lets Back pop the data fragment and reveal these buttons again.
            // Commit schedules the transaction rather than running it immediately.
            var nextFragment = new OnsetCyclicDataFragment();
            var transaction = FragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.majorFragmentContainer, nextFragment).AddToBackStack(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag);
            transaction.Commit();
        }

        private void GoRMSACC(object sender, EventArgs e)
        {
            
            //check input channel count
            var pair = PipelineController.Instance.PipelineIds[0];
            var currentSensor = pair.TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList();
            // The RMS+ACC path needs exactly two sensors, because Update2sensorTriggerMap indexes
            // positions 0 and 1 directly; zero, one or three selected sensors all show the same
            // notification.
            if (currentSensor.Count != 2)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.OnsetAccNotification, ToastLength.Long).Show();
                return;
            }

            if (currentSensor.Any(t => !t.Properties.SensorType.Equals("14") &&
                                       !t.Properties.SensorType.Equals("18") &&
                                       !t.Properties.SensorType.Equals("19") &&
                                       !t.Properties.SensorType.Equals("24")))
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.UnSupportedRms, ToastLength.Long).Show();
                return;
            }

            //Update Summary
            Update2sensorTriggerMap();

            // This is the same navigation as GoRMS. It runs only after Update2sensorTriggerMap has
            // filled the template.
            var nextFragment = new OnsetCyclicDataFragment();
            var transaction = FragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.majorFragmentContainer, nextFragment).AddToBackStack(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag);
            transaction.Commit();
        }

        /// <summary>
        /// Builds a template from a trigger type without per-sensor ids or thresholds. All four
        /// supported branches build the same entries and differ only in TriggerType: one
        /// TriggerTemplate per selected sensor with SourceIndex 1..count, all pointing at
        /// TriggerIndex 1, plus a single TrignoTriggerInfo at index 1. It returns false on an empty
        /// selection and throws for any other type.
        /// </summary>
        private bool UpdateTriggerMap(TrignoTriggerType type)
        {
            //check input channel count
            var pair = PipelineController.Instance.PipelineIds[0];
            var currentSensor = pair.TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList();
            int count = currentSensor.Count;

            // This check comes before the global template is replaced, so an empty selection
            // leaves the old configuration intact.
            if(count == 0)
            {
                Toast.MakeText(Android.App.Application.Context, "Select Sensor First", ToastLength.Long).Show();
                return false;
            }

            //Update Summary
            TrignoGlobal.Singleton.Instance._SummaryTemplate = new SummaryTemplate();
            TrignoGlobal.Singleton.Instance._SummaryTemplate._Name = "Summary Name";
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.SummaryType = CyclicSummaryType.Constant;

            if (type == TrignoTriggerType.Magnitude)
            {
                for (int i = 0; i < count; i++)
                {
                    TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
                        new TriggerTemplate {
                        TriggerType = type,
                        SourceChannelType = TransformChannelTypes.Magnitude,
                        TriggerChannelType = TransformChannelTypes.EMG,
                        SourceIndex = i + 1,
                        TriggerIndex = 1,
                    });
                }
                TrignoTriggerInfo tmpTriggerInfo;
                tmpTriggerInfo = new TrignoTriggerInfo { TriggerIndex = 1, TriggerType = type };
                tmpTriggerInfo.TriggerChannelType = TransformChannelTypes.EMG;
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(tmpTriggerInfo);
            }

            else if (type == TrignoTriggerType.TimeMin)
            {
                for (int i = 0; i < count; i++)
                {
                    TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
                        new TriggerTemplate
                        {
                        TriggerType = type,
                        SourceChannelType = TransformChannelTypes.Magnitude,
                        TriggerChannelType = TransformChannelTypes.EMG,
                        SourceIndex = i + 1,
                        TriggerIndex = 1,
                    });
                }
                TrignoTriggerInfo tmpTriggerInfo;
                tmpTriggerInfo = new TrignoTriggerInfo { TriggerIndex = 1, TriggerType = type };
                tmpTriggerInfo.TriggerChannelType = TransformChannelTypes.EMG;
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(tmpTriggerInfo);
            }

            else if (type == TrignoTriggerType.ACCMag)
            {
                for (int i = 0; i < count; i++)
                {
                    TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
                    new TriggerTemplate
                    {
                        TriggerType = type,
                        SourceChannelType = TransformChannelTypes.Magnitude,
                        TriggerChannelType = TransformChannelTypes.EMG,
                        SourceIndex = i + 1,
                        TriggerIndex = 1,
                    });
                }
                TrignoTriggerInfo tmpTriggerInfo;
                tmpTriggerInfo = new TrignoTriggerInfo { TriggerIndex = 1, TriggerType = type };
                tmpTriggerInfo.TriggerChannelType = TransformChannelTypes.EMG;
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(tmpTriggerInfo);

            }

            else if (type == TrignoTriggerType.AccAmp)
            {
                for (int i = 0; i < count; i++)
                {
                    TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
                    new TriggerTemplate
                    {
                        TriggerType = type,
                        SourceChannelType = TransformChannelTypes.Magnitude,
                        TriggerChannelType = TransformChannelTypes.EMG,
                        SourceIndex = i + 1,
                        TriggerIndex = 1,
                    });
                }
                TrignoTriggerInfo tmpTriggerInfo;
                tmpTriggerInfo = new TrignoTriggerInfo { TriggerIndex = 1, TriggerType = type };
                tmpTriggerInfo.TriggerChannelType = TransformChannelTypes.EMG;
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(tmpTriggerInfo);
            }
            else
            {
                // By this point the global template has already been replaced, so the exception
                // leaves behind a fresh template with no triggers rather than the previous one.
                throw new Exception("Not Supported");
            }

            // Each map entry is joined to its info by TriggerIndex; FirstOrDefault yields null
            // when no info matches. With three sensors, for example, this adds three list items
            // with source indexes 1, 2 and 3, all sharing the same info object at index 1.
            foreach (var item in TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap)
            {
                var finalInfoItem = new TriggerListItem
                {
                    InputChannelType = item.SourceChannelType,
                    SourceChannelIndex = item.SourceIndex,
                    TrignoTriggerInfo = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == item.TriggerIndex).FirstOrDefault()
                };
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Add(finalInfoItem);
            }
            return true;
        }

        /// <summary>
        /// Gives every selected sensor its own Magnitude trigger, where sensor k is both source k
        /// and trigger k, each using the RMS threshold from the app settings.
        /// </summary>
        private void UpdateRMSTriggerMap()
        {
            //check channel count
            var pair = PipelineController.Instance.PipelineIds[0];
            // This is a deferred query, so each ToList and OrderBy below re-reads the components'
            // selection states instead of working from one snapshot.
            var currentSensor = pair.TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected);
            int count = currentSensor.ToList().Count;

            // Sensors are sorted by the SensorIndex recorded for them in the global SensorList;
            // First throws InvalidOperationException if a selected component has no entry there
            // with a matching SensorID.
            List<Guid> triggerIds = currentSensor.
                                OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex).
                                Select(t => t.Id).ToList();

            // The same ordering is used so that sensorTypes[i] always describes the sensor whose
            // id is triggerIds[i].
            List<string> sensorTypes = currentSensor.
                                OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex).
                                Select(t => t.Properties.SensorType).ToList();

            // On an empty selection both lists above are empty and nothing is indexed, so
            // returning here is safe and the old template is kept.
            if (count == 0)
            {
                Toast.MakeText(Android.App.Application.Context, "Select Sensor First", ToastLength.Long).Show();
                return;
            }

            //Update Summary
            TrignoGlobal.Singleton.Instance._SummaryTemplate = new SummaryTemplate();
            // The previous template has just been discarded, so the info list and trigger list
            // below start from what this method adds. The name and the Constant summary type are
            // fixed values.
            TrignoGlobal.Singleton.Instance._SummaryTemplate._Name = "Summary Name";
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.SummaryType = CyclicSummaryType.Constant;

            // Example: selected sensors with SensorIndex 5 and 2 sort into triggerIds [idOf2,
            // idOf5]. The loop adds map entries (1→1) and (2→2) and infos with TriggerIndex 1 for
            // idOf2 and 2 for idOf5, both using CyclicThresholdRMS.
            for (int i = 0; i < count; i++)
            {
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
                new TriggerTemplate
                {
                    TriggerType = TrignoTriggerType.Magnitude,
                    SourceChannelType = TransformChannelTypes.Magnitude,
                    TriggerChannelType = TransformChannelTypes.Magnitude,
                    SourceIndex = i + 1,
                    TriggerIndex = i + 1,
                });

                TrignoTriggerInfo tmpTriggerInfo;
                tmpTriggerInfo = new TrignoTriggerInfo
                {
                    TriggerIndex = i + 1,
                    TriggerType = TrignoTriggerType.Magnitude,
                    TriggerSensorID = triggerIds[i],
                    Threshold = TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdRMS,
                    SensorType = sensorTypes[i]
                };
                tmpTriggerInfo.TriggerChannelType = TransformChannelTypes.Magnitude;
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(tmpTriggerInfo);
            }
            // j walks triggerIds and sensorTypes in step with the map, because the map entries
            // were added in that same sorted order. It stays in range as long as the map holds
            // only the entries added above.
            int j = 0;
            foreach (var item in TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap)
            {
                var finalInfoItem = new TriggerListItem
                {
                    InputChannelType = item.SourceChannelType,
                    InputSensorID = triggerIds[j],
                    SourceChannelIndex = item.SourceIndex,
                    TrignoTriggerInfo = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == item.TriggerIndex).FirstOrDefault(),
                    SensorType = sensorTypes[j]
                };
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Add(finalInfoItem);
                j++;
            }

        }

        /// <summary>
        /// Makes the lower-SensorIndex sensor of the pair the single trigger, at index 1 with the
        /// ACC threshold. Both sensors are then listed against that one trigger info.
        /// </summary>
        private void Update2sensorTriggerMap()
        {
            //check channel count
            var pair = PipelineController.Instance.PipelineIds[0];
            var currentSensor = pair.TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected);
            int count = currentSensor.ToList().Count;

            // The ids are ordered by each sensor's SensorIndex, matching the sensor types below.
            List<Guid> triggerIds = currentSensor.
                                OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex).
                                Select(t => t.Id).ToList();

            List<string> sensorTypes = currentSensor.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex)
                                                    .Select(t => t.Properties.SensorType).ToList();
            // triggerIds[1] below needs at least two ids; GoRMSACC guarantees exactly two before
            // calling, and an empty selection returns here before any indexing.
            if (count == 0)
            {
                Toast.MakeText(Android.App.Application.Context, "Select Sensor First", ToastLength.Long).Show();
                return;
            }

            //Update Summary
            TrignoGlobal.Singleton.Instance._SummaryTemplate = new SummaryTemplate();
            TrignoGlobal.Singleton.Instance._SummaryTemplate._Name = "Summary Name";
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.SummaryType = CyclicSummaryType.Constant;

            #region sensor 1
            // Only one TriggerTemplate is added, for source 1 and trigger 1, so the map describes
            // the first sensor alone. The second sensor appears only in the trigger list below.
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(
            new TriggerTemplate
            {
                TriggerType = TrignoTriggerType.Magnitude,
                SourceChannelType = TransformChannelTypes.Magnitude,
                TriggerChannelType = TransformChannelTypes.EMG,
                SourceIndex = 1,
                TriggerIndex = 1,
            });

            TrignoTriggerInfo triggerInfo1;
            // This info carries the first sensor's id and type and CyclicThresholdAcc rather than
            // the RMS threshold. It is the only entry in the info list, so both lookups below
            // resolve to it.
            triggerInfo1 = new TrignoTriggerInfo
            {
                TriggerIndex = 1,
                TriggerType = TrignoTriggerType.Magnitude,
                TriggerSensorID = triggerIds[0],
                Threshold = TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdAcc,
                SensorType = sensorTypes[0]
            };
            triggerInfo1.TriggerChannelType = TransformChannelTypes.EMG;
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(triggerInfo1);
            #endregion

            #region sensor 2
            // The second sensor's Magnitude channel at source index 1 is listed against trigger 1,
            // so it is gated by the first sensor's trigger. It is added first, so it is the first
            // item in _TriggerList.
            var finalInfoItem1 = new TriggerListItem
            {
                InputChannelType = TransformChannelTypes.Magnitude,
                InputSensorID = triggerIds[1],
                SourceChannelIndex = 1,
                TrignoTriggerInfo = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == 1).FirstOrDefault(),
                SensorType = sensorTypes[1]
            };
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Add(finalInfoItem1);
            #endregion

            #region First Ch
            // The first sensor is listed second, with its EMG channel at source index 0, under the
            // same trigger info object as the second sensor.
            var finalInfoItem = new TriggerListItem
            {
                InputChannelType = TransformChannelTypes.EMG,
                InputSensorID = triggerIds[0],
                SourceChannelIndex = 0,
                TrignoTriggerInfo = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == 1).FirstOrDefault(),
                SensorType = sensorTypes[0]
            };
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Add(finalInfoItem);
            #endregion

        }


        //Interface Functions
        public void InvalidateFragment(TransformData[] data)
        {
        }

        public void SelfCheck()
        {
        }

        public void GotoNextFragment(IMajorFragment imf)
        {
        }

        public void GotoPreviousFragment(IMajorFragment imf)
        {
        }

        public void GotoHomePage()
        {
        }
    }
}
