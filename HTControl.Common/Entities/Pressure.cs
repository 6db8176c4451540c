namespace HTControl.Common.Entities
{
    /// <summary>
    /// A data (pressure) channel of a profile.
    /// </summary>
    public class Pressure
    {
        public int Index { get; set; }

        public string DisplayName { get; set; }

        public string PreferredColor { get; set; }

        public string CommentString { get; set; }

        public float MaxValue { get; set; }

        public float Tolerance { get; set; }
    }
}
