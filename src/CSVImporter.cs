/*
 * Builds a GearBoxProfile from a semicolon-delimited file in which each row is one step. VerifyCSV
 * first reads the whole file and checks the field count and the numeric columns. Only if that
 * passes does ImportFromCSV read the file again, taking the enabled solenoid channels from the
 * first row and a Step from every row. A failed check returns null instead of a partial profile,
 * and a file with no rows passes the check and yields a profile without steps.
 */
using HTControl.Common.Entities;
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.FileIO;

namespace HTControlEditor
{
    static class CSVImporter
    {
        internal static GearBoxProfile ImportFromCSV(string filePath)
        {
            GearBoxProfile profile = new GearBoxProfile("New profile");
            // Only the first row decides which solenoid channels are enabled; later rows can carry
            // values in other columns without adding channels.
            bool isFirstStepRecord = true;

            if (!VerifyCSV(filePath))
            {
                return null;
            }

            using (TextFieldParser parser = new TextFieldParser(filePath))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(";");

                while (!parser.EndOfData)
                {
                    var fields = parser.ReadFields();

                    if (isFirstStepRecord)
                    {
                        GetEnabledCurrents(fields, ref profile.Solenoids);
                        isFirstStepRecord = false;
                    }

                    Step step = GetStepFromRecord(fields);
                    if (step != null)
                    {
                        // When two rows share an index, the first one read is kept and later ones
                        // are dropped.
                        if (!profile.MainTestScenario.Steps.Exists((t) => { return t.Index == step.Index; }))
                        {
                            profile.MainTestScenario.Steps.Add(step);
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return profile;
        }

        /// <summary>
        /// Expects the 20-field layout that VerifyCSV checks: index, period name, duration, sixteen
        /// channel percentages in fields 3 to 18, and mode in field 19.
        /// </summary>
        private static Step GetStepFromRecord(string[] fields)
        {
            Step result = new Step();
            result.Index = ushort.Parse(fields[0]);
            result.PeriodName = fields[1];
            // Dividing by a float avoids integer division: a field of 2500 gives 2.5, and 750
            // gives 0.75.
            result.Duration = int.Parse(fields[2]) / 1000f;
            for (ushort i = 0; i < 16; i++)
            {
                // Blank channel cells are skipped, so the step lists only the channels that have
                // values, each keeping its zero-based channel number.
                if (!string.IsNullOrWhiteSpace(fields[i + 3]))
                {
                    result.SolenoidPercentValues.Add(new SolenoidPercentValueObject() { Index = i, PercentValue = float.Parse(fields[i + 3]) });
                }
            }
            result.Mode = ushort.Parse(fields[19]);
            
            return result;
        }

        private static void GetEnabledCurrents(string[] fields, ref List<Solenoid> solenoids)
        {
            for (ushort i = 0; i < 16; i++)
            {
                if (!string.IsNullOrWhiteSpace(fields[i + 3]))
                {
                    solenoids.Add(new Solenoid() { Index = i });
                }
            }
        }

        private static bool VerifyCSV(string filePath)
        {
            bool result = true;

            using (TextFieldParser parser = new TextFieldParser(filePath))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(";");

                while (!parser.EndOfData)
                {
                    var fields = parser.ReadFields();
                    // Any row with more or fewer than 20 fields fails the whole file.
                    if (fields.Length != 20)
                    {
                        result = false;
                        break;
                    }
                    float output_float;
                    int output_int;
                    ushort output_ushort;
                    // These checks use the same parse methods and culture as GetStepFromRecord, so
                    // a row that passes here does not throw there.
                    result = result &&
                        ushort.TryParse(fields[0], out output_ushort) &&
                        int.TryParse(fields[2], out output_int) &&
                        ushort.TryParse(fields[19], out output_ushort);

                    for (int i = 3; i < 19; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(fields[i]))
                        {
                            result = result && float.TryParse(fields[i], out output_float);
                        }
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }

            return result;
        }
    }
}
