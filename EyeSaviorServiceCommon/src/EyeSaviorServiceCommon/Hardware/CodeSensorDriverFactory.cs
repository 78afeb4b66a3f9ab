/*
 * Gives sensor type id 1, the light type defined in CodeSensorTypesDatabase, a
 * WithProtocolSerialDriver; every other type gets null.
 */
using EyeSaviorCommon.Hardware;

namespace EyeSaviorServiceCommon.Hardware
{
	public class CodeSensorDriverFactory : SensorDriversFactory
	{
		public override ISensorDriver CreateSensorDriverInstance(Sensor sensor)
		{
		    if (sensor.SensorType.Id == 1L)
		    {
		        return new WithProtocolSerialDriver(sensor);
            }

			return null;
		}
	}
}
