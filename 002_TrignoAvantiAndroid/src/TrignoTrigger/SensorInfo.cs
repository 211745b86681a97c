/*
 * Plain data holder for one sensor's placement: Guid, name and type strings, muscle name, X/Y
 * location and a matrix, with an optional body-map tag.
 */
using TrignoAvantiAndroid.TrignoGraphics;
using System;

namespace TrignoAvantiAndroid.TrignoTrigger
{
    public class SensorInfo
    {
        public int? BodyMapTag { get; set; }
        public SerializableMatrix ImageMatrix { get; set; }
        public float LocationX { get; set; }
        public float LocationY { get; set; }
        public Guid SensorID { get; set; }
        public string MuscleName { get; set; }
        public string SensorName { get; set; }
        public string SensorType { get; set; }
    }
}
