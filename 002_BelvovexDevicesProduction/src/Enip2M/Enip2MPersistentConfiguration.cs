namespace Belvovex.Devices.Production.Enip2M
{
    /// <summary>
    /// Snapshot of everything that is saved and loaded for an Enip2M device.
    /// </summary>
    public class Enip2MPersistentConfiguration
    {
        /// <summary>
        /// Производственная конфигурация
        /// </summary>
        public Enip2MProductionConfiguration Production {get; set;}

        /// <summary>
        /// Калибровочная конфигурация
        /// </summary>
        public Enip2MCalibration Calibration {get; set;}
        /// <summary>
        /// Мак-адрес
        /// </summary>
        public string MacAddress {get; set;}
    }
}
