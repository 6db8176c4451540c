using System;
using System.Collections.Generic;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// One test step; serializable so that a list of steps can go through the clipboard.
    /// </summary>
    [Serializable]
    public class Step
    {
        public ushort Index { get; set; }

        public string PeriodName { get; set; }

        /// <summary>
        /// In seconds.
        /// </summary>
        public float Duration { get; set; }

        public bool IsPlotted { get; set; }

        public bool PassThrow { get; set; }

        public bool ShowMessage { get; set; }

        public string Message { get; set; }

        public bool IsLoop { get; set; }

        public bool IsLoop2 { get; set; }

        /// <summary>
        /// Bit i set: interpolation on PWM channel i.
        /// </summary>
        public ushort Mode { get; set; }

        /// <summary>
        /// Bit i set: data channel i highlighted.
        /// </summary>
        public ushort PressureHighlightSettings { get; set; }

        public List<SolenoidPercentValueObject> SolenoidPercentValues { get; set; } = new List<SolenoidPercentValueObject>();

        public AOSettings AOSettings { get; set; } = new AOSettings();
    }

    [Serializable]
    public class SolenoidPercentValueObject
    {
        public ushort Index { get; set; }

        public float PercentValue { get; set; }
    }

    /// <summary>
    /// The analog outputs of a step and the time they apply for.
    /// </summary>
    [Serializable]
    public class AOSettings
    {
        public bool IsEnabled { get; set; }

        public int Time { get; set; }

        public List<AnalogOutputSetting> AnalogOutputs { get; set; } = new List<AnalogOutputSetting>();
    }

    [Serializable]
    public class AnalogOutputSetting
    {
        public int Index { get; set; }

        public bool IsEnabled { get; set; }

        public double Value { get; set; }
    }
}
