namespace DalneTec.SST.Common
{
    /// <summary>
    /// Represents various calibration state/actions
    /// </summary>
    public enum System5CalibrationActions
    {
        /// <summary>
        /// Initial State
        /// </summary>
        Exit,

        /// <summary>
        /// Actual camera field view
        /// </summary>
        FieldCalibrationStarted,

        /// <summary>
        /// Blackbody view
        /// </summary>
        LabCalibrationStarted,

        /// <summary>
        /// Estimated as Field Based correction factor(scaled and offset)
        /// </summary>
        CalculateCorrectionFactor,

        /// <summary>
        /// Go back to the start point of the state,
        /// could go back to Field Calibrate start State
        /// or to the Lab Calibrate Start State
        /// </summary>
        GoBack,

        /// <summary>
        /// Apply the correction based on the field calibration
        /// </summary>
        ApplyCorrection
    }
}
