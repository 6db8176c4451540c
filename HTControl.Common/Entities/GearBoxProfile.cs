using System.Collections.Generic;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// A test profile as the .prfl file holds it: the enabled channels and the test steps.
    /// </summary>
    public class GearBoxProfile
    {
        public List<Solenoid> Solenoids = new List<Solenoid>();
        public List<Pressure> Pressures = new List<Pressure>();

        /// <summary>
        /// Parameterless for XmlSerializer.
        /// </summary>
        public GearBoxProfile()
        {
            MainTestScenario = new TestScenario();
        }

        public GearBoxProfile(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool IsNegative { get; set; }

        public TestScenario MainTestScenario { get; set; }
    }

    /// <summary>
    /// The ordered steps of a profile.
    /// </summary>
    public class TestScenario
    {
        public List<Step> Steps { get; set; } = new List<Step>();
    }
}
