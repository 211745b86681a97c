namespace TrignoAvantiAndroid.ConfigurationFragments
{
    using System;
    using TrignoTrigger = VelleRel.TrignoTrigger;
    /// <summary>
    /// One selectable channel of one sensor; identity fields are set only in the constructor or by
    /// a subclass, while IsSelected stays writable so a picker can toggle it.
    /// </summary>
    public class InterestedChannelInfo
    {
        public string Name { get; protected set; }

        public Guid SensorID { get; protected set; }

        public string SensorType { get; protected set; }

        /// <summary>
        /// the type of data done in this channel.
        /// </summary>
        public TrignoTrigger.TransformChannelTypes ChannelType { get; protected set; }
        /// <summary>
        /// Mutable selection flag; the constructor value is only the starting state.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Sensor Id</param>
        /// <param name="sensorType">sensor type</param>
        /// <param name="name">name of the channel</param>
        /// <param name="type">channel type</param>
        /// <param name="isSelected">selected or not</param>
        public InterestedChannelInfo(
            Guid id,
            string sensorType,
            string name,
            TrignoTrigger.TransformChannelTypes type,
            bool isSelected)
        {
            this.SensorID = id;
            this.SensorType = sensorType;
            this.Name = name;
            this.ChannelType = type;
            this.IsSelected = isSelected;
        }

        /// <summary>
        /// to get displaying text
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // List adapters call ToString for row text, so a null Name shows an empty row.
            return this.Name;
        }
    }
}
