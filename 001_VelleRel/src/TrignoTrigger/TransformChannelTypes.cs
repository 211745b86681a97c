using System;
using System.ComponentModel;
using VelleRel.TrignoAttribute;


namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Description holds display text; the marker attributes group members, e.g. Avanti on RMS, Acc
    /// and Gyro, Quattro on RMS_1 to RMS_4, Acc and Gyro. Values follow declaration order, so
    /// inserting a member shifts later values.
    /// DoubleMini marks RMS_1, RMS_2, Acc and Gyro; FSR and AnalogAdapter mark their four RMS
    /// channels, Acc and Gyro.
    /// A member given the name of another ("Rms = RMS") is another spelling the screens use for the
    /// same channel. It carries no attributes, so lists see each channel once; look-ups by value
    /// find the channel's own attributes. Each spelling sits next to its channel so the values stay
    /// in ascending order, and the channel itself sits at the place where the runtime's search over
    /// those values lands, so ToString() (and with it the Description and marker look-ups) gives the
    /// channel's own name. Add spellings with that in mind.
    /// </summary>
    [Serializable]
    public enum TransformChannelTypes
    {
        Emg = EMG,
        [Description("EMG")]
        [Dummy]
        EMG = 0,
        EMG_RAW = EMG,
        OriginalEMG = EMG,
        Rms = RMS,
        EMGRMS = RMS,
        EMG_RMS = RMS,
        Magnitude = RMS,
        RmsAccAxis = RMS,
        /// <summary>
        /// The only member tagged with both Rms and Avanti.
        /// </summary>
        [Description("EMG RMS")]
        [Rms]
        [Avanti]
        RMS = EMG + 1,
        EMGRMSA = RMS_1,
        [Description("EMG RMS 1")]
        [Quattro]
        [DoubleMini]
        RMS_1 = RMS + 1,
        EMG_RMS1 = RMS_1,
        EMGRMSB = RMS_2,
        [Description("EMG RMS 2")]
        [Quattro]
        [DoubleMini]
        RMS_2 = RMS_1 + 1,
        EMG_RMS2 = RMS_2,
        [Description("EMG RMS 3")]
        [Quattro]
        RMS_3,
        EMGRMSC = RMS_3,
        EMG_RMS3 = RMS_3,
        [Description("EMG RMS 4")]
        [Quattro]
        RMS_4,
        EMGRMSD = RMS_4,
        EMG_RMS4 = RMS_4,
        AccX = ACC_X,
        OriginalAccX = ACC_X,
        [Description("Acc-X")]
        [Acc]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        ACC_X = RMS_4 + 1,
        XLinearAccel = ACC_X,
        ACC = ACC_X,
        AccY = ACC_Y,
        OriginalAccY = ACC_Y,
        [Description("Acc-Y")]
        [Acc]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        ACC_Y = ACC_X + 1,
        YLinearAccel = ACC_Y,
        AccZ = ACC_Z,
        OriginalAccZ = ACC_Z,
        ZLinearAccel = ACC_Z,
        [Description("Acc-Z")]
        [Acc]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        ACC_Z = ACC_Y + 1,
        GyroX = Gyro_X,
        [Description("Gyro-X")]
        [Gyro]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        Gyro_X = ACC_Z + 1,
        XAngularVelocity = Gyro_X,
        GYRO = Gyro_X,
        [Description("Gyro-Y")]
        [Gyro]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        Gyro_Y,
        GyroY = Gyro_Y,
        [Description("Gyro-Z")]
        [Gyro]
        [Avanti]
        [Quattro]
        [DoubleMini]
        [FSR]
        [AnalogAdapter]
        Gyro_Z,
        GyroZ = Gyro_Z,
        MagX = Mag_X,
        [Description("Mag-X")]
        [Dummy]
        Mag_X = Gyro_Z + 1,
        MAG = Mag_X,
        [Description("Mag-Y")]
        [Dummy]
        Mag_Y,
        MagY = Mag_Y,
        MagZ = Mag_Z,
        [Description("Mag-Z")]
        [Dummy]
        Mag_Z = Mag_Y + 1,
        QuatW = Quat_W,
        [Description("Quat-W")]
        [Dummy]
        Quat_W = Mag_Z + 1,
        [Description("Quat-X")]
        [Dummy]
        Quat_X,
        QuatX = Quat_X,
        [Description("Quat-Y")]
        [Dummy]
        Quat_Y,
        QuatY = Quat_Y,
        [Description("Quat-Z")]
        [Dummy]
        Quat_Z,
        QuatZ = Quat_Z,
        QuatAccuracy = Quat_Accuracy,
        [Description("Quat-Accuracy")]
        [Dummy]
        Quat_Accuracy = Quat_Z + 1,
        FSRA = FSR_RMS1,
        [Description("FSR RMS 1")]
        [FSR]
        FSR_RMS1 = Quat_Accuracy + 1,
        [Description("FSR RMS 2")]
        [FSR]
        FSR_RMS2,
        FSRB = FSR_RMS2,
        [Description("FSR RMS 3")]
        [FSR]
        FSR_RMS3,
        FSRC = FSR_RMS3,
        [Description("FSR RMS 4")]
        [FSR]
        FSR_RMS4,
        FSRD = FSR_RMS4,
        AnalogA = ANALOG_RMS1,
        [Description("Analog RMS 1")]
        [AnalogAdapter]
        ANALOG_RMS1 = FSR_RMS4 + 1,
        AnalogB = ANALOG_RMS2,
        [Description("Analog RMS 2")]
        [AnalogAdapter]
        ANALOG_RMS2 = ANALOG_RMS1 + 1,
        [Description("Analog RMS 3")]
        [AnalogAdapter]
        ANALOG_RMS3,
        AnalogC = ANALOG_RMS3,
        [Description("Analog RMS 4")]
        [AnalogAdapter]
        ANALOG_RMS4,
        AnalogD = ANALOG_RMS4,
        Rect,
        EMGAuxChannelType,
        TriggerChannelType
    }  
}
