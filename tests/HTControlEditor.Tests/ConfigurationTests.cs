/*
 * Round-trips a fully populated GearBoxProfile through XmlSerializer and
 * Configuration.OpenProfile, then checks every field of the profile, its two channel lists, its
 * step, and the step's percent values and analog outputs. The file is written with the same
 * serializer type that OpenProfile reads with, so any property that stops serializing fails one of
 * the tuple comparisons below.
 */
using System.IO;
using System.Xml.Serialization;
using HTControl.Common.Entities;
using Xunit;

namespace HTControlEditor.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void OpenProfile_ReadsWhatSaveFileAsWrites()
        {
            GearBoxProfile saved = new GearBoxProfile("Gearbox A") { IsNegative = true };
            saved.Solenoids.Add(new Solenoid() { Index = 3, DisplayName = "Valve", PreferredColor = "#FF0000FF", MaxPWM = 3, Tolerance = 10, Frequency = 1000, ExpectedTestValue = 1.5, IsDC = true });
            saved.Pressures.Add(new Pressure() { Index = 1, DisplayName = "Line", PreferredColor = "#FFA52A2A", MaxValue = 25, Tolerance = 5, CommentString = "main" });
            // IsLoop stays false beside a true IsLoop2, so a mix-up between the two flags would
            // fail the check below.
            Step step = new Step() { Index = 0, PeriodName = "Start", Duration = 1.5f, IsPlotted = true, PassThrow = true, Message = "Go", IsLoop2 = true, Mode = 5, PressureHighlightSettings = 2 };
            step.SolenoidPercentValues.Add(new SolenoidPercentValueObject() { Index = 3, PercentValue = 40 });
            step.AOSettings.IsEnabled = true;
            step.AOSettings.Time = 250;
            step.AOSettings.AnalogOutputs.Add(new AnalogOutputSetting() { Index = 2, IsEnabled = true, Value = 4.5 });
            saved.MainTestScenario.Steps.Add(step);
            string path = Path.GetTempFileName();
            // The writer is disposed before OpenProfile runs, so the XML is flushed and the file
            // is no longer held open.
            using (TextWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(GearBoxProfile)).Serialize(writer, saved);
            }

            GearBoxProfile opened = Configuration.OpenProfile(path);

            Assert.Equal("Gearbox A", opened.Name);
            Assert.True(opened.IsNegative);
            Solenoid sol = Assert.Single(opened.Solenoids);
            // Comparing one tuple checks all fields at once; casts such as (ushort)1000 give both
            // tuples the same element types.
            Assert.Equal((3, "Valve", "#FF0000FF", 3f, 10f, (ushort)1000, 1.5, true), (sol.Index, sol.DisplayName, sol.PreferredColor, sol.MaxPWM, sol.Tolerance, sol.Frequency, sol.ExpectedTestValue, sol.IsDC));
            Pressure press = Assert.Single(opened.Pressures);
            Assert.Equal((1, "Line", "#FFA52A2A", 25f, 5f, "main"), (press.Index, press.DisplayName, press.PreferredColor, press.MaxValue, press.Tolerance, press.CommentString));
            Step read = Assert.Single(opened.MainTestScenario.Steps);
            // Mode 5 and PressureHighlightSettings 2 are bit masks and must come back as the same
            // ushort values.
            Assert.Equal(((ushort)0, "Start", 1.5f, true, true, "Go", false, true, (ushort)5, (ushort)2), (read.Index, read.PeriodName, read.Duration, read.IsPlotted, read.PassThrow, read.Message, read.IsLoop, read.IsLoop2, read.Mode, read.PressureHighlightSettings));
            SolenoidPercentValueObject percent = Assert.Single(read.SolenoidPercentValues);
            Assert.Equal(((ushort)3, 40f), (percent.Index, percent.PercentValue));
            Assert.Equal((true, 250), (read.AOSettings.IsEnabled, read.AOSettings.Time));
            AnalogOutputSetting output = Assert.Single(read.AOSettings.AnalogOutputs);
            Assert.Equal((2, true, 4.5), (output.Index, output.IsEnabled, output.Value));
        }
    }
}
