using System;
using System.Threading.Tasks;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// The selection steps TopActivity asks of every activity, done as FirstActivity does them.
    /// </summary>
    public partial class MainActivity
    {
        /// <summary>
        /// Leaves only the sensor with this id selected. Each sensor's selection before the call is
        /// kept in IsPreviousSelected, so RelinkSensor can put it back.
        /// </summary>
        public override async Task DelectOtherComponents(Guid id)
        {
            foreach (SensorItem item in Singleton.Instance.SensorList)
            {
                item.IsPreviousSelected = item.IsSelected;
                bool wanted = item.SensorID == id;
                if (item.IsSelected != wanted)
                {
                    bool result = wanted
                        ? await mComponentManager.SelectComponentAsync(item.Sensor)
                        : await mComponentManager.DeselectComponentAsync(item.Sensor);
                    if (!result)
                    {
                        throw new Exception("Sensor selection failed");
                    }
                    item.IsSelected = wanted;
                }
            }
        }

        /// <summary>
        /// Selects again the sensors that were selected before DelectOtherComponents and
        /// deselects the others. Sensors already in that state, or whose call fails, are left alone.
        /// </summary>
        public override async void RelinkSensor()
        {
            foreach (SensorItem item in Singleton.Instance.SensorList)
            {
                if (item.IsSelected != item.IsPreviousSelected)
                {
                    bool result = item.IsPreviousSelected
                        ? await mComponentManager.SelectComponentAsync(item.Sensor)
                        : await mComponentManager.DeselectComponentAsync(item.Sensor);
                    if (!result)
                    {
                        continue;
                    }
                    item.IsSelected = item.IsPreviousSelected;
                }
            }
        }
    }
}
