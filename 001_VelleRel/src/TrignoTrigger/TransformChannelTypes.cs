using System;
using System.ComponentModel;
using VelleRel.TrignoAttribute;


namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Description holds display text; the marker attributes group members, e.g. Avanti on RMS, Acc
    /// and Gyro, Quattro on RMS_1 to RMS_4, Acc and Gyro. Values follow declaration order, so
    /// inserting a member shifts later values.
    /// </summary>
    [Serializable]
    public enum TransformChannelTypes
    {
        [Description("EMG")]
        [Dummy]
        EMG,
        /// <summary>
        /// The only member tagged with both Rms and Avanti.
        /// </summary>
        [Description("EMG RMS")]
        [Rms]
        [Avanti]
        RMS,
        [Description("EMG RMS 1")]
        [Quattro]
        RMS_1,
        [Description("EMG RMS 2")]
        [Quattro]
        RMS_2,
        [Description("EMG RMS 3")]
        [Quattro]
        RMS_3,
        [Description("EMG RMS 4")]
        [Quattro]
        RMS_4,
        [Description("Acc-X")]
        [Acc]
        [Avanti]
        [Quattro]
        ACC_X,
        [Description("Acc-Y")]
        [Acc]
        [Avanti]
        [Quattro]
        ACC_Y,
        [Description("Acc-Z")]
        [Acc]
        [Avanti]
        [Quattro]
        ACC_Z,
        [Description("Gyro-X")]
        [Gyro]
        [Avanti]
        [Quattro]
        Gyro_X,
        [Description("Gyro-Y")]
        [Gyro]
        [Avanti]
        [Quattro]
        Gyro_Y,
        [Description("Gyro-Z")]
        [Gyro]
        [Avanti]
        [Quattro]
        Gyro_Z,
        [Description("Mag-X")]
        [Dummy]
        Mag_X,
        [Description("Mag-Y")]
        [Dummy]
        Mag_Y,
        [Description("Mag-Z")]
        [Dummy]
        Mag_Z,
        [Description("Quat-W")]
        [Dummy]
        Quat_W,
        [Description("Quat-X")]
        [Dummy]
        Quat_X,
        [Description("Quat-Y")]
        [Dummy]
        Quat_Y,
        [Description("Quat-Z")]
        [Dummy]
        Quat_Z,
        [Description("Quat-Accuracy")]
        [Dummy]
        Quat_Accuracy
    }  
}
