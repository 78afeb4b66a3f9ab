#region Using Directives

using System.ServiceModel;

#endregion

namespace EyeSaviorCommon.Wcf {
    /// <summary>
    /// Tells the client which part of the service state changed, so it can refresh only that part.
    /// </summary>
    public enum DataUpdatedEnum {
        /// <summary>
        /// Used when the change is not specified; the client should reload everything.
        /// </summary>
        AllData,        //data update isn't specified
        SensorState,    //Sensor Connected / Disconnected
        AppStart,       //manager has been started,
        Lux,            //Lux has been changed
        SelectedMonitors, //Selected Monitors (assigned Monitors), updated
        SerialPort,     //Serial port, updated
        CalibrationCurve, //Calibration Curve, updated
        TemperatureCalibrationCurve, //Temperature Calibration Curve, updated
        CurrentMonitorBrightness, //Monitors brightness, absolute level.
        SuspendedState,	//SUSPENDED STATE
        /// <summary>
        /// Raised when the stored donation address changes.
        /// </summary>
        CryptoAddress,	//CRYPTO ADDRESS
        /// <summary>
        /// A second copy of the desktop client was started; the running one shows itself.
        /// </summary>
        ApplicationAlreadyRunning
    }

    /// <summary>
    /// eyeSavior client side service contract
    /// </summary>
    [ServiceContract]
    public interface IEyeSaviorClientService {
        /// <summary>
        /// Notify client side about data is updated
        /// </summary>
        [OperationContract]
        void Notify(DataUpdatedEnum dataUpdated);
    }
}
