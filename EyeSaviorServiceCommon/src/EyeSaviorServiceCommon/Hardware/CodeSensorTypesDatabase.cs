/*
 * Fixed in-code catalogue with one light sensor type, id 1, built once in the constructor.
 */
using System.Collections.Generic;
using EyeSaviorCommon.Hardware;
using Resources;

namespace EyeSaviorServiceCommon.Hardware
{
	public class CodeSensorTypesDatabase : SensorTypesDatabase
	{
		private List<SensorType> _sensorTypes;
		public CodeSensorTypesDatabase()
		{
			_sensorTypes = new List<SensorType>
			{
				new SensorType(1L, SensorKind.LIGHT, StringTable.GetText19()),
			};

		}

		public override List<SensorType> GetAllSensorTypes()
		{
			// Each call returns the same list instance, so a caller that changes it changes what
			// later callers see.
			return _sensorTypes;
		}
	}
}
