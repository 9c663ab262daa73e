/*
 * Holds the device's two analog-input calibration coefficients and readings, and derives
 * replacement coefficients by scaling each current coefficient by the ratio of a user-entered
 * reference value to the measured value. Update loads the coefficients and readings, then
 * recomputes the coefficients for the selected inputs. CalibrationToWrite then packages the
 * results for writing.
 */
using System;
using System.ComponentModel;
using Belvovex.Devices.Enmv3;

namespace Belvovex.Devices.Production.Enmv3
{
    public class Enmv3CalibrationConfigViewModel : INotifyPropertyChanged
    {
        public ushort Coefficient1 { get; private set; }
        public ushort Coefficient2 { get; private set; }
        public double Value1 { get; private set; }
        public double Value2 { get; private set; }

        public double EtalonValue1 { get; set; }
        public double EtalonValue2 { get; set; }

        public ushort CoefficientToWrite1 { get; set; }
        public ushort CoefficientToWrite2 { get; set; }

        public bool ShouldWriteCoefficient1 { get; set; }
        public bool ShouldWriteCoefficient2 { get; set; }

        /// <summary>
        /// Each input not selected for writing is sent as 0 instead of its computed coefficient.
        /// </summary>
        public Enmv3Calibration CalibrationToWrite
        {
            get
            {
                return new Enmv3Calibration
                {
                    AnalogInput1 = ShouldWriteCoefficient1 ? CoefficientToWrite1 : (ushort)0,
                    AnalogInput2 = ShouldWriteCoefficient2 ? CoefficientToWrite2 : (ushort)0
                };
            }
        }

        /// <summary>
        /// Both inputs start selected, so the first Update computes coefficients for both.
        /// </summary>
        public Enmv3CalibrationConfigViewModel()
        {
            ShouldWriteCoefficient1 = true;
            ShouldWriteCoefficient2 = true;

        }

        /// <summary>
        /// The empty default handler lets OnPropertyChanged invoke the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };

        /// <summary>
        /// Recalculation here is silent, so no PropertyChanged is raised for any property during
        /// Update.
        /// </summary>
        public void Update(Enmv3Calibration calibration, Enmv3Measurement measurement)
        {
            Coefficient1 = calibration.AnalogInput1;
            Coefficient2 = calibration.AnalogInput2;

            Value1 = measurement.AnalogInput1;
            Value2 = measurement.AnalogInput2;

            if (ShouldWriteCoefficient1)
            {
                CalculateCoefficientToWrite1(true);
            }

            if (ShouldWriteCoefficient2)
            {
                CalculateCoefficientToWrite2(true);
            }
        }

        /// <summary>
        /// Example: Coefficient1 1000, Value1 4.0, EtalonValue1 5.0 gives 1000 × 1.25 = 1250. If
        /// either rounded value is zero, the previous CoefficientToWrite1 is kept.
        /// </summary>
        public void CalculateCoefficientToWrite1(bool silent = false)
        {
            var value = Math.Round(Value1, 5);
            var etalon = Math.Round(EtalonValue1, 5);

            if (value == 0 || etalon == 0) { return; }
            CoefficientToWrite1 = (ushort)Math.Round(Coefficient1 * (etalon / value));
            if (!silent) { OnPropertyChanged("CoefficientToWrite1"); }
        }

        /// <summary>
        /// Mirrors CalculateCoefficientToWrite1 for the second input.
        /// </summary>
        public void CalculateCoefficientToWrite2(bool silent = false)
        {
            var value = Math.Round(Value2, 5);
            var etalon = Math.Round(EtalonValue2, 5);

            if (value == 0 || etalon == 0) { return; }
            CoefficientToWrite2 = (ushort)Math.Round(Coefficient2 * (etalon / value));
            if (!silent) { OnPropertyChanged("CoefficientToWrite2"); }
        }

        private void OnPropertyChanged(string propertyName) { OnPropertyChanged(new PropertyChangedEventArgs(propertyName)); }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) { PropertyChanged(this, e); }
    }
}
