// Stand-in for the sensor SDK's DelsysAPI.Configurations.DataSource.BTDsConfig: a pipeline's input configuration.
namespace DelsysAPI.Configurations.DataSource
{
    public partial class BTDsConfig
    {
        /// <summary>Number of sensors the data source holds.</summary>
        public int NumberOfSensors { get; set; }
    }
}
