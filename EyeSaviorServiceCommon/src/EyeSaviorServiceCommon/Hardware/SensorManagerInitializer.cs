/*
 * Applies stored settings at startup. Initialize first registers a sensor on the configured serial
 * port, if one was saved. It then replays the saved brightness mode, automatic or manual, to the
 * DisplayPowerController. All input comes from ISettingsService, and nothing is kept between calls
 * beyond the injected services.
 */
using EyeSaviorCommon.Display;
using EyeSaviorCommon.Hardware;
using EyeSaviorCommon.Service;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Service;
using Unity;
using System.Linq;

namespace EyeSaviorServiceCommon.Hardware
{
    public class SensorManagerInitializer
	{
		private ISettingsService _settingsService;
		private ISensorManager _sensorManager;
		private SensorTypesDatabase _sensorTypesDatabase;
		private DisplayPowerController _displayPowerController;

		public SensorManagerInitializer(ISettingsService settingsService, ISensorManager sensorManager, SensorTypesDatabase sensorTypesDatabase, DisplayPowerController displayPowerController)
		{
			_settingsService = settingsService;
			_sensorManager = sensorManager;
			_sensorTypesDatabase = sensorTypesDatabase;
			_displayPowerController = displayPowerController;
           
		}

		public void Initialize()
		{
			// Запуск порта.
			var serialPortInfo = _settingsService.GetValue<SerialPortInfo>(ISettingsServiceConst.ConfiguredSerialPortKey);

            if (serialPortInfo != null)
            {
					// The sensor is named after the port and gets type id 1, the light type from
					// CodeSensorTypesDatabase; if the database has no such type, FirstOrDefault
					// passes null as the type.
					var sensor = new Sensor(serialPortInfo.PortName, _sensorTypesDatabase.GetAllSensorTypes().FirstOrDefault(a => a.Id == 1L));
					_sensorManager.RegisterSensor(sensor, true);
			}
			

			// Brightness is restored only if the auto-brightness flag was saved at least once;
			// otherwise the display controller gets no request.
			if (_settingsService.ContainsKey(ISettingsServiceConst.UseAutoBrightnessKey))
			{
				var useAutoBrightnes = _settingsService.GetValue<bool>(ISettingsServiceConst.UseAutoBrightnessKey);
				// Read regardless of mode, but only the manual branch uses it, and only after
				// confirming the key exists.
				var manualBrightness = _settingsService.GetValue<float>(ISettingsServiceConst.ScreenBrightnessKey);
				var autoBrightnessOffset = _settingsService.GetValue<float>(ISettingsServiceConst.AutoBrightnessOffsetKey);
				
				if (useAutoBrightnes)
				{
					// Auto mode sends the saved offset with ScreenBrightness set to -1, and passes
					// true as the second argument; the manual branch passes false.
					var request = new DisplayPowerRequest()
					{
						ScreenAutoBrightnessAdjustment = autoBrightnessOffset,
						UseAutoBrightness = true,
						ScreenBrightness = -1
					};

					_displayPowerController.RequestPowerState(request, true);
				}
				else
				{
					if (_settingsService.ContainsKey(ISettingsServiceConst.ScreenBrightnessKey))
					{
						// Manual mode sends the saved brightness with a zero auto offset.
						var request = new DisplayPowerRequest()
						{
							ScreenAutoBrightnessAdjustment = 0,
							UseAutoBrightness = false,
							ScreenBrightness = manualBrightness
						};
						_displayPowerController.RequestPowerState(request, false);
					}
				}
			}
		}
	}
}
