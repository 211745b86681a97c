/*
 * Builds arrays of physical channel descriptors for three sensor families, and lists transform
 * classes found by reflection in the Delsys API. Each Get…PhysicalChannel method walks the
 * config's available channels in order and adds one entry for each multiplexed slot. It then hands
 * the same running index, by ref, to AddMotionChannels, which appends the enabled motion channels
 * through AddChannel. The final index must equal the caller's count, or the method throws.
 * GetTransformInfo works on its own, filtering API types by namespace and by the two name lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DelsysAPI.Configurations.Component;
using VelleRel.TrignoTransform;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.TrignoTransform
{
    /// <summary>
    /// Builds the physical channel lists of a sensor for the transforms
    /// and lists the transforms that can be applied.
    /// </summary>
    public static class TransformHelper
    {
        /// <summary>
        /// Type names in the transforms namespace that GetTransformInfo skips even when they would
        /// otherwise match.
        /// </summary>
        private static readonly string[] ignoredTransforms = new string[]
        {
            "NamespaceDoc",
            "TransformData",
            "Transform",
            "TransformManager",
            "TransformManager+<>c__DisplayClass6_0",
            "<>c__DisplayClass6_0",
            "TransformDumbOffset"
        };

        /// <summary>
        /// GetTransformInfo reports only types whose simple name appears here.
        /// </summary>
        private static readonly string[] availableTransforms = new string[] { "TransformOverThreshold" };

        /// <summary>
        /// Example: one available channel with operation type 0 and multiplex 2, plus the
        /// accelerometer, gives "EMG 3", "EMG 3", "Acc 3.X", "Acc 3.Y" and "Acc 3.Z" for
        /// sensorIndex 3, so count must be 5.
        /// </summary>
        public static TrignoPhysicalChannel[] GetAvantiPhysicalChannel(BTCompConfig someconfig, string name, int sensorIndex, int count)
        {
            // The array is sized from the caller's count. If the config yields more entries, the
            // write past the end throws IndexOutOfRangeException before the final check is
            // reached.
            TrignoPhysicalChannel[] channels = new TrignoPhysicalChannel[count];
            // The running slot position is also used as each entry's id, so ids run 0..count-1 in
            // insertion order.
            int index = 0;

            // An unavailable component returns null rather than an empty array, so callers must
            // check the result.
            if (!someconfig.IsComponentAvailable())
            {
                return null;
            }

            for (int channel = 0; channel < someconfig.NumChannels; channel++)
            {
                // A skipped channel takes no slot and does not advance index.
                if (!someconfig.IsChannelAvailable(channel))
                {
                    continue;
                }

                string label;
                TransformChannelTypes channelType;
                // Only operation types 0 and 2 are mapped. Any other type on an available channel
                // throws.
                switch (someconfig.GetChanOperationType(channel))
                {
                    case 0:
                        label = "EMG";
                        channelType = TransformChannelTypes.EMG;
                        break;
                    case 2:
                        label = "EMG RMS";
                        channelType = TransformChannelTypes.EMGRMS;
                        break;
                    default:
                        throw new Exception("Not Supported");
                }

                // A channel with multiplex 2 yields two entries with the same label and type but
                // consecutive ids.
                for (int i = 0; i < someconfig.GetChanMultiplex(channel); i++)
                {
                    channels[index] = new TrignoPhysicalChannel(index, label + " " + sensorIndex, channelType);
                    index++;
                }
            }

            // Motion channels always follow all EMG entries.
            AddMotionChannels(someconfig, sensorIndex, channels, ref index);

            // This check catches configs that yield fewer entries than count, which would
            // otherwise leave null slots in the array.
            if (index != count)
            {
                throw new Exception("Channel Not Match");
            }
            return channels;
        }

        /// <summary>
        /// Every available channel must use operation type 2, and its position 0 to 3 selects the
        /// RMS type A to D.
        /// </summary>
        public static TrignoPhysicalChannel[] GetQuattroPhysicalChannel(BTCompConfig someconfig, string name, int sensorIndex, int count, string sensorType)
        {
            TrignoPhysicalChannel[] channels = new TrignoPhysicalChannel[count];
            int index = 0;

            if (!someconfig.IsComponentAvailable())
            {
                return null;
            }

            for (int channel = 0; channel < someconfig.NumChannels; channel++)
            {
                if (!someconfig.IsChannelAvailable(channel))
                {
                    continue;
                }

                // Any available channel in another operation type throws before any entry is added
                // for it.
                if (someconfig.GetChanOperationType(channel) != 2)
                {
                    throw new Exception("Not Supported");
                }

                TransformChannelTypes channelType;
                // Channels at position 4 or higher throw, so only the first four positions can be
                // available.
                switch (channel)
                {
                    case 0:
                        channelType = TransformChannelTypes.EMGRMSA;
                        break;
                    case 1:
                        channelType = TransformChannelTypes.EMGRMSB;
                        break;
                    case 2:
                        channelType = TransformChannelTypes.EMGRMSC;
                        break;
                    case 3:
                        channelType = TransformChannelTypes.EMGRMSD;
                        break;
                    default:
                        throw new Exception("Not supported");
                }

                for (int i = 0; i < someconfig.GetChanMultiplex(channel); i++)
                {
                    // 'A' + channel is an int code point, so channel 2 gives 'C' and the label
                    // "EMG.C RMS 4" for sensorIndex 4.
                    char letter = Convert.ToChar('A' + channel);
                    string label = "EMG." + letter.ToString() + " RMS " + sensorIndex;
                    channels[index] = new TrignoPhysicalChannel(index, label, channelType);
                    index++;
                }
            }

            AddMotionChannels(someconfig, sensorIndex, channels, ref index);

            if (index != count)
            {
                throw new Exception("Channel Not Match");
            }
            return channels;
        }

        /// <summary>
        /// The same walk as the Quattro method, but there is no operation-type check, and
        /// sensorType picks the FSR or Analog channel types and label prefix.
        /// </summary>
        public static TrignoPhysicalChannel[] GetFSRAnalogPhysicalChannel(BTCompConfig someconfig, string name, int sensorIndex, int count, string sensorType)
        {
            TrignoPhysicalChannel[] channels = new TrignoPhysicalChannel[count];
            // Sensor type "20" selects FSR; every other value selects Analog. A null sensorType
            // throws NullReferenceException here, even when the component is unavailable.
            bool isFsr = sensorType.Equals("20");
            string prefix = isFsr ? "FSR" : "Analog";
            int index = 0;

            if (!someconfig.IsComponentAvailable())
            {
                return null;
            }

            for (int channel = 0; channel < someconfig.NumChannels; channel++)
            {
                if (!someconfig.IsChannelAvailable(channel))
                {
                    continue;
                }

                TransformChannelTypes channelType;
                if (isFsr)
                {
                    switch (channel)
                    {
                        case 0:
                            channelType = TransformChannelTypes.FSRA;
                            break;
                        case 1:
                            channelType = TransformChannelTypes.FSRB;
                            break;
                        case 2:
                            channelType = TransformChannelTypes.FSRC;
                            break;
                        case 3:
                            channelType = TransformChannelTypes.FSRD;
                            break;
                        default:
                            throw new Exception("Not supported");
                    }
                }
                else
                {
                    switch (channel)
                    {
                        case 0:
                            channelType = TransformChannelTypes.AnalogA;
                            break;
                        case 1:
                            channelType = TransformChannelTypes.AnalogB;
                            break;
                        case 2:
                            channelType = TransformChannelTypes.AnalogC;
                            break;
                        case 3:
                            channelType = TransformChannelTypes.AnalogD;
                            break;
                        default:
                            throw new Exception("Not supported");
                    }
                }

                for (int i = 0; i < someconfig.GetChanMultiplex(channel); i++)
                {
                    char letter = Convert.ToChar('A' + channel);
                    // Both prefixes carry " RMS". For example, FSR channel 1 of sensor 2 is
                    // labelled "FSR.B RMS 2".
                    string label = prefix + "." + letter.ToString() + " RMS " + sensorIndex;
                    channels[index] = new TrignoPhysicalChannel(index, label, channelType);
                    index++;
                }
            }

            AddMotionChannels(someconfig, sensorIndex, channels, ref index);

            if (index != count)
            {
                throw new Exception("Channel Not Match");
            }
            return channels;
        }

        /// <summary>
        /// Lists the transforms of the API that are offered, keyed by their full class name
        /// </summary>
        public static Dictionary<string, TransformInfo> GetTransformInfo()
        {
            // The assembly is loaded by its simple name. If it cannot be found, Load throws and no
            // result is returned.
            Assembly api = Assembly.Load("DelsysAPI");
            Dictionary<string, TransformInfo> result = new Dictionary<string, TransformInfo>();

            foreach (TypeInfo type in api.DefinedTypes)
            {
                // A type is kept only if it is in the transforms namespace, is not in the ignore
                // list, and is in the allowed list.
                if (type.Namespace != "DelsysAPI.Transforms"
                    || ignoredTransforms.Contains(type.Name)
                    || !availableTransforms.Contains(type.Name))
                {
                    continue;
                }

                TransformInfo info = new TransformInfo();
                // ToString on a type gives its namespace-qualified name, for example
                // "DelsysAPI.Transforms.TransformOverThreshold". That name serves as both
                // ClassName and the dictionary key.
                info.ClassName = type.ToString();
                info.ClassType = type;

                // DeclaredFields covers private and static fields declared on the type itself, but
                // not inherited ones.
                foreach (FieldInfo field in type.DeclaredFields)
                {
                    info.Fields.Add(field.Name, field.FieldType);
                }

                // Only the first declared constructor is recorded. First throws
                // InvalidOperationException if the type declares none.
                ConstructorInfo constructor = type.DeclaredConstructors.First();
                foreach (ParameterInfo parameter in constructor.GetParameters())
                {
                    info.ConstructorValues.Add(parameter.Name, parameter.ParameterType);
                }

                // Add throws ArgumentException if two kept types share a full name.
                result.Add(type.ToString(), info);
            }
            return result;
        }

        /// <summary>
        /// Appends the accelerometer, gyroscope, magnetometer and orientation channels that are enabled
        /// </summary>
        private static void AddMotionChannels(BTCompConfig someconfig, int sensorIndex, TrignoPhysicalChannel[] channels, ref int index)
        {
            // The fixed order is accelerometer, gyroscope, magnetometer, then orientation, adding
            // 3, 3, 3 and 5 entries. With everything enabled that is 14 entries after the EMG, FSR
            // or Analog ones.
            if (someconfig.IsAccEnabled)
            {
                AddChannel(channels, ref index, "Acc " + sensorIndex + ".X", TransformChannelTypes.AccX);
                AddChannel(channels, ref index, "Acc " + sensorIndex + ".Y", TransformChannelTypes.AccY);
                AddChannel(channels, ref index, "Acc " + sensorIndex + ".Z", TransformChannelTypes.AccZ);
            }
            if (someconfig.IsGyroEnabled)
            {
                AddChannel(channels, ref index, "Gyro " + sensorIndex + ".X", TransformChannelTypes.GyroX);
                AddChannel(channels, ref index, "Gyro " + sensorIndex + ".Y", TransformChannelTypes.GyroY);
                AddChannel(channels, ref index, "Gyro " + sensorIndex + ".Z", TransformChannelTypes.GyroZ);
            }
            if (someconfig.IsMagEnabled)
            {
                AddChannel(channels, ref index, "Mag " + sensorIndex + ".X", TransformChannelTypes.MagX);
                AddChannel(channels, ref index, "Mag " + sensorIndex + ".Y", TransformChannelTypes.MagY);
                AddChannel(channels, ref index, "Mag " + sensorIndex + ".Z", TransformChannelTypes.MagZ);
            }
            if (someconfig.IsOrientationEnabled)
            {
                // Orientation adds four quaternion components plus an accuracy entry.
                AddChannel(channels, ref index, "Quat " + sensorIndex + ".W", TransformChannelTypes.QuatW);
                AddChannel(channels, ref index, "Quat " + sensorIndex + ".X", TransformChannelTypes.QuatX);
                AddChannel(channels, ref index, "Quat " + sensorIndex + ".Y", TransformChannelTypes.QuatY);
                AddChannel(channels, ref index, "Quat " + sensorIndex + ".Z", TransformChannelTypes.QuatZ);
                AddChannel(channels, ref index, "Quat " + sensorIndex + ".Accuracy", TransformChannelTypes.QuatAccuracy);
            }
        }

        /// <summary>
        /// Writes at the current index, which is also the entry's id, then advances it. Writing
        /// past the array's length throws IndexOutOfRangeException.
        /// </summary>
        private static void AddChannel(TrignoPhysicalChannel[] channels, ref int index, string label, TransformChannelTypes channelType)
        {
            channels[index] = new TrignoPhysicalChannel(index, label, channelType);
            index++;
        }
    }
}
