/*
 * Checks that CSVImporter.ImportFromCSV turns semicolon-separated step records into a
 * GearBoxProfile, and that a file with any malformed record gives null instead of a partial
 * profile. Each test writes its records to a new temporary file and imports that file.
 */
using System.IO;
using System.Linq;
using HTControl.Common.Entities;
using Xunit;

namespace HTControlEditor.Tests
{
    public class CSVImporterTests
    {
        private static string WriteFile(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ImportFromCSV_ReadsStepsAndEnabledSolenoids()
        {
            // Fields are index, name, duration, one percent per PWM channel, then the Mode bit
            // mask; an empty percent gives that channel no value in the step.
            string path = WriteFile(
                "0;Start;1500;50;;25;;;;;;;;;;;;;;5",
                "1;Shift;2000;60;70;30;;;;;;;;;;;;;;32768",
                "0;Repeated;100;;;;;;;;;;;;;;;;;0");

            GearBoxProfile profile = CSVImporter.ImportFromCSV(path);

            // Only channels 0 and 2 are expected, as set in the first record; the 70 on channel 1
            // in the second record adds no channel.
            Assert.Equal(new[] { 0, 2 }, profile.Solenoids.Select(t => t.Index));
            // The third record repeats index 0 and is expected to be dropped.
            Assert.Equal(2, profile.MainTestScenario.Steps.Count);
            Step first = profile.MainTestScenario.Steps[0];
            Assert.Equal(0, first.Index);
            Assert.Equal("Start", first.PeriodName);
            // 1500 in the file is expected as 1.5 seconds.
            Assert.Equal(1.5f, first.Duration);
            Assert.Equal(5, first.Mode);
            Assert.Equal(new[] { 0, 2 }, first.SolenoidPercentValues.Select(t => (int)t.Index));
            Assert.Equal(new[] { 50f, 25f }, first.SolenoidPercentValues.Select(t => t.PercentValue));
            Step second = profile.MainTestScenario.Steps[1];
            Assert.Equal(1, second.Index);
            Assert.Equal("Shift", second.PeriodName);
            Assert.Equal(2f, second.Duration);
            // 32768 sets only bit 15, the top PWM channel, and still fits a ushort.
            Assert.Equal(32768, second.Mode);
            Assert.Equal(new[] { 60f, 70f, 30f }, second.SolenoidPercentValues.Select(t => t.PercentValue));
        }

        /// <summary>
        /// Cases: one field short, a Mode of -1 that no ushort can hold, and a non-numeric percent.
        /// </summary>
        [Theory]
        [InlineData("0;Start;1500;50;;;;;;;;;;;;;;;5")]
        [InlineData("0;Start;1500;50;;;;;;;;;;;;;;;;-1")]
        [InlineData("0;Start;1500;fifty;;;;;;;;;;;;;;;;5")]
        public void ImportFromCSV_RejectsIncorrectRecord(string badRecord)
        {
            string path = WriteFile("0;Start;1500;50;;;;;;;;;;;;;;;;5", badRecord);

            // The valid first record does not rescue the file: one bad record makes the whole
            // result null.
            Assert.Null(CSVImporter.ImportFromCSV(path));
        }
    }
}
