// Stand-in for the OpenHardwareMonitor library (hardware sensors). A plain stand-in for a device:
// Open() finds the processor and gives it one temperature sensor, which reads the machine's first
// thermal zone (/sys/class/thermal) where there is one and has no value elsewhere.
using System;
using System.IO;

namespace OpenHardwareMonitor.Hardware
{
    public enum HardwareType
    {
        CPU,
    }

    public enum SensorType
    {
        Temperature,
    }

    public interface IHardware
    {
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public interface ISensor
    {
        SensorType SensorType { get; }
        IHardware Hardware { get; }
        float? Value { get; }
    }

    public class Computer
    {
        private IHardware[] hardware = new IHardware[0];

        public bool CPUEnabled { get; set; }

        public IHardware[] Hardware => CPUEnabled ? hardware : new IHardware[0];

        public void Open()
        {
            hardware = new IHardware[] { new Processor() };
        }

        public void Close()
        {
            hardware = new IHardware[0];
        }

        private sealed class Processor : IHardware
        {
            public Processor()
            {
                Sensors = new ISensor[] { new ThermalSensor(this) };
            }

            public HardwareType HardwareType => HardwareType.CPU;

            public ISensor[] Sensors { get; }

            public void Update()
            {
                foreach (ThermalSensor sensor in Sensors)
                {
                    sensor.Read();
                }
            }
        }

        private sealed class ThermalSensor : ISensor
        {
            private const string Zone = "/sys/class/thermal/thermal_zone0/temp";

            public ThermalSensor(IHardware hardware)
            {
                Hardware = hardware;
                Read();
            }

            public SensorType SensorType => SensorType.Temperature;

            public IHardware Hardware { get; }

            public float? Value { get; private set; }

            public void Read()
            {
                float milli;
                Value = File.Exists(Zone) && float.TryParse(File.ReadAllText(Zone).Trim(), out milli) ? milli / 1000f : (float?)null;
            }
        }
    }
}
