namespace HTControl.Common.Entities
{
    /// <summary>
    /// A PWM (solenoid valve) channel of a profile.
    /// </summary>
    public class Solenoid
    {
        public int Index { get; set; }

        public string DisplayName { get; set; }

        public string PreferredColor { get; set; }

        public float MaxPWM { get; set; }

        public float Tolerance { get; set; }

        public ushort Frequency { get; set; }

        public double ExpectedTestValue { get; set; }

        public bool IsDC { get; set; }
    }
}
