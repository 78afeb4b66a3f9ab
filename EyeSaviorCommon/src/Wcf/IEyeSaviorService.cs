#region Using Derectives

using EyeSaviorCommon.Display;
using EyeSaviorCommon.Hardware;
using System.Collections.Generic;
using System.ServiceModel;

#endregion

namespace EyeSaviorCommon.Wcf {
    /// <summary>
    /// eyeSavior service contract
    /// </summary>
    [ServiceContract]
    public interface IEyeSaviorService {
        /// <summary>
        /// Test service availability
        /// </summary>
        /// <returns>hello string</returns>
        [OperationContract]
        string Hello();

        /// <summary>
        /// Registers a client service
        /// </summary>
        /// <param name="clientServiceName">client service name</param>
        [OperationContract]
        void RegisterClient(string clientServiceName);

        /// <summary>
        /// Retrieve serial port list
        /// </summary>
        /// <returns>serial port list</returns>
        [OperationContract]
        SerialPortInfo[] GetSerialPorts();

        /// <summary>
        /// Get monitors 
        /// </summary>
        /// <returns> monitors array </returns>
        [OperationContract]
        MonitorInfo[] GetMonitors();

        /// <summary>
        /// Retrieve current serial port set up
        /// </summary>
        /// <returns>serial port info</returns>
        [OperationContract]
        SerialPortInfo GetConfiguredSerialPort();

        /// <summary>
        /// Set selected serial port
        /// </summary>
        /// <param name="serialPortInfo">new serial port</param>
        ///  <param name="clientId">client id</param>
        [OperationContract]
        void SetConfiguredSerialPort(SerialPortInfo serialPortInfo, string clientId);

        /// <summary>
        /// Retrieve calibration curve
        /// curve is the continuous chain between two two-dimentional points (lux, brightness percentage)
        /// 100% is one sun brightness directly towards this sun
        /// </summary> 
        /// <returns>calibration curve points</returns>
        [OperationContract]
        CalibrationCurvePoint[] GetCalibrationCurve();

        /// <summary>
        /// Set a new calibration curve points
        /// </summary>
        /// <param name="calibrationCurvePoints">a new calibration curve points</param>
        ///  <param name="clientId">client id</param>
        [OperationContract]
        void SetCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string clientId);

        /// <summary>
        /// Set a new temperature calibration curve points
        /// </summary>
        /// <param name="calibrationCurvePoints">a new calibration curve points</param>
        /// <param name="clientId">client id</param>
        [OperationContract]
        void SetTemperatureCalibrationCurve(CalibrationCurvePoint[] calibrationCurvePoints, string clientId);

        /// <summary>
        /// Retrieve an absolute temperature calibration curve
        /// </summary>
        /// <returns>an absolute temperature calibration curve points</returns>
        [OperationContract]
        CalibrationCurvePoint[] GetTemperatureCalibrationCurve();

        /// <summary>
        /// Request a new display power state
        /// </summary>
        [OperationContract]
        void RequestPowerState(DisplayPowerRequest displayPowerRequest, string clientId);

        /// <summary>
        /// Retrieve manual brightness level. This value is in between 0 end 100, 
        /// Last calculated auto brightness strategy if auto brightness is enabled
        /// </summary>
        [OperationContract]
        float GetManualBrightness();

        /// <summary>
        /// Retrieve an mcurrent auto brightness adjustment. This value is in between 0 end 100, 
        /// 50 is default value, 
        /// Used to alter the auto brightness strategy if auto brightness is enabled.
        /// </summary>
        [OperationContract]
        float GetAutoBrightnessAdjustment();

        /// <summary>
        /// Retrieve auto brightness (checkbox) state. 
        /// </summary>
        [OperationContract]
        bool GetUseAutoBrightness();

        /// <summary>
        /// Check if sensor is online
        /// </summary>
        [OperationContract]
        bool IsSensorOnline();

        /// <summary>
        /// Set selected monitor list
        /// </summary>
        /// <param name="monitorRecords">monitor list</param>
        /// /// <param name="clientId">client id</param>
        [OperationContract]
        void SetSelectedMonitors(List<MonitorRecord> monitorRecords, string clientId);

        /// <summary>
        /// Get selected monitor list
        /// </summary>
        /// <returns>monitor list</returns>
        [OperationContract]
        List<MonitorRecord> GetSelectedMonitors();

        /// <summary>
        /// Current monitor processing state
        /// </summary>
        [OperationContract]
        CurrentValues GetCurrentValues();

        
        /// <summary>
        /// Suspend light processing (watch mode)
        /// </summary>
        /// <param name="isSuspended"></param>
        /// <param name="clientId">client id</param>
        [OperationContract]
        void SuspendProcessing(bool isSuspended, string clientId);

        /// <summary>
        /// Indicates suspended state
        /// </summary>
        [OperationContract]
        bool IsSuspended();

        /// <summary>
        /// Get exposure brightness collection for the current calculated exposure collection
        /// </summary>
        /// <param name="luxArray">luxArray</param>
        /// <returns>cloned array; you can change it</returns>
        [OperationContract]
        ApproximatedValueArrays CalculateBrightnessCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray);
        
        /// <summary>
        /// Calculate values collection
        /// </summary>
        /// <param name="curvePoints">interpolation points</param>
        /// <param name="luxArray">lux array to be calculated</param>
        /// <returns>values collection</returns>
        [OperationContract]
        ApproximatedValueArrays CalculateValuesCollection(CalibrationCurvePoint[] curvePoints, float[] luxArray);

        /// <summary>
        /// Quits the service 
        /// </summary>
        [OperationContract]
        void Quit();
        
        /// <summary>
        /// Cryptocurrency address
        /// </summary>
        [OperationContract]
        Don.CryptoAddress GetCryptoAddress();
        
        /// <summary>
        /// Requests a new cryptosurrency adress
        /// </summary>
        [OperationContract]
        void LoadNewCryptoAddress();

        /// <summary>
        /// Called when the client wants to rescan monitors
        /// </summary>
        /// <param name="clientId">client id</param>
        [OperationContract]
        void ScanMonitors(string clientId);
    }
}
