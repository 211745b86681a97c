/*
 * Holds plot state keyed by sensor Guid: a list of Guid and string pairs, a Guid-to-mode
 * dictionary and a Guid-to-PlotModel dictionary. The constructor creates the first two empty, and
 * the third stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using DelsysPlot.AndroidPlot.Model;

namespace TrignoAvantiAndroid.Util
{
    public class PlotSettings
    {
        public List<KeyValuePair<Guid, string>> _backupPlotDictionary { get; set; }
        public Dictionary<Guid, string> _SensorId_ModeDictionary { get; set; }
        public Dictionary<Guid, PlotModel> ActivePlotModelDictionary { get; set; }

        public PlotSettings()
        {
            _backupPlotDictionary = new List<KeyValuePair<Guid, string>>();
            _SensorId_ModeDictionary = new Dictionary<Guid, string>();
        }
    }
}
