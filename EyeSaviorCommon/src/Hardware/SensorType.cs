namespace EyeSaviorCommon.Hardware
{
    /// <summary>
    /// A kind of sensor hardware that a driver factory knows by its id.
    /// </summary>
    public class SensorType
    {
        public long Id { get; private set; }

        public SensorKind SensorKind { get; private set; }

        public string Description { get; private set; }

        public SensorType(long id, SensorKind sensorKind, string description)
        {
            Id = id;
            SensorKind = sensorKind;
            Description = description;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
