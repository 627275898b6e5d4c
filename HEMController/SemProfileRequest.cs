/*
 * Reads a profile from a SEM device chosen by serial number and parses the raw bytes into power,
 * current, voltage and optionally idle power profiles. run connects and fetches the bytes, then
 * parses them with parseProfileData. It then lists the start time of each contiguous part and lets
 * the view choose through readoutFinished before storing the slot in the model. The static helpers
 * walk the buffer with one index passed by ref, and each leaves it just past what it consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using SemProtocol;
using HEMModel;
using CommonClasses;

namespace HEMController
{
    public class SemProfileRequest : ProfileRequest, ISemCallback
    {
        private String serialNumber;

        private IControllerToView callbackView;

        private IControllerToModel callbackModel;

        private int profileToUpdate;

        public SemProfileRequest(String serialNumber, IControllerToView callbackView, IControllerToModel callbackModel, int profileToUpdate)
        {
            this.serialNumber = serialNumber;

            this.callbackView = callbackView;
            this.callbackModel = callbackModel;

            this.profileToUpdate = profileToUpdate;
        }

        #region ---------------------- ISemCallback ----------------------

        public void errorOccurred(int errorCode)
        {
            callbackView.errorOccurred(errorCode);
        }

        public void progressChanged(int progress)
        {
            callbackView.progressChanged(progress);
        }

        public bool isCanceled()
        {
            return callbackView.isCanceled();
        }

        #endregion

        /// <summary>
        /// Advances to the next carriage return, requires a line feed right after it, and leaves
        /// the index on the first byte of the next line. A missing line feed throws, which run
        /// reports as a parse error.
        /// </summary>
        public static void gotoNextLine(List<byte> rawData, ref int actualIndex)
        {
            while (rawData[actualIndex] != 0x0D) ++actualIndex;
            ++actualIndex;

            if (rawData[actualIndex] != 0x0A)
            {
                throw new Exception();
            }
            ++actualIndex;
        }

        /// <summary>
        /// Returns the text between the next '(' and the following ')', scanning from actualIndex,
        /// and moves the index past the ')'. Each byte becomes one char; for example, the bytes
        /// '(', '1', '5', ')' give "15".
        /// </summary>
        public static String getNextValue(List<byte> rawData, ref int actualIndex)
        {
            String value = "";

            int i = actualIndex;
            while (rawData[i] != 0x28) ++i;

            int end = i++;
            while (rawData[end] != 0x29) ++end;
            
            actualIndex = end + 1;

            for (int j = i; j < end; ++j)
            {
                value += ((char)rawData[j]).ToString();
            }

            return value;
        }

        /// <summary>
        /// Parses a header row of four bracketed fields: a timestamp, a hex status byte, the
        /// interval in minutes and the number of values per data row. The timestamp text skips its
        /// first character, then reads a two-digit year counted from 2000, followed by month, day,
        /// hour, minute and second.
        /// </summary>
        public static void parseHeaderRow(List<byte> rawData, ref int actualIndex, out long timestamp, out byte status, out byte interval, out int valueRowCount)
        {
            String timeString = getNextValue(rawData, ref actualIndex);
            Int32 year = 2000 + int.Parse(timeString.Substring(1, 2));
            Int32 month = int.Parse(timeString.Substring(3, 2));
            Int32 day = int.Parse(timeString.Substring(5, 2));

            Int32 hour = int.Parse(timeString.Substring(7, 2));
            Int32 minute = int.Parse(timeString.Substring(9, 2));
            Int32 second = int.Parse(timeString.Substring(11, 2));

            DateTime time = new DateTime(year, month, day, hour, minute, second);

            // The parsed time has unspecified kind, which ToUniversalTime treats as local time, so
            // the device clock is taken as local and stored as UTC seconds since the Unix epoch.
            time = time.ToUniversalTime();

            timestamp = (long)(time - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;



            String statusString = getNextValue(rawData, ref actualIndex);
            status = (Byte)int.Parse(statusString, System.Globalization.NumberStyles.HexNumber);



            interval = System.Convert.ToByte(getNextValue(rawData, ref actualIndex));
            valueRowCount = int.Parse(getNextValue(rawData, ref actualIndex));
        }

        /// <summary>
        /// Reads power, current and voltage, plus a fourth value when valueRowCount exceeds 3, so
        /// valueRowCount must be at least 3. If the first fourth field is positive it is used as
        /// is; otherwise the following field is read and stored negated, so the fields (0) (12.5)
        /// give -12.5.
        /// </summary>
        public void parseValueRow(List<byte> rawData, ref int actualIndex, int valueRowCount, out double[] values)
        {
            values = new double[valueRowCount];

            values[0] = double.Parse(getNextValue(rawData, ref actualIndex), CultureInfo.InvariantCulture);

            values[1] = double.Parse(getNextValue(rawData, ref actualIndex), CultureInfo.InvariantCulture);
            values[2] = double.Parse(getNextValue(rawData, ref actualIndex), CultureInfo.InvariantCulture);

            if (valueRowCount > 3)
            {
                double idlePower = double.Parse(getNextValue(rawData, ref actualIndex), CultureInfo.InvariantCulture);
                if (idlePower > 0)
                {
                    values[3] = idlePower;
                }
                else
                {
                    values[3] = -double.Parse(getNextValue(rawData, ref actualIndex), CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// The buffer must start with byte 0x02 and is read line by line until a line starts with
        /// 0x03. Lines starting with 'P' are headers that set the timestamp, status, interval and
        /// row width for the data rows that follow. Each data row gets the current timestamp, which
        /// then advances by the interval. All profiles are built from the same timestamps and
        /// partIndices lists, where each part index is the position of the last sample before a
        /// break.
        /// </summary>
        public ProfileSlot parseProfileData(List<byte> rawData)
        {
            ProfileSlot profileSlot = new ProfileSlot("SEM", Language.getString("controlColorLabelSEM"));

            if (rawData[0] != 0x02)
            {
                throw new Exception();
            }

            int actualIndex = 1;

            long startTimestamp = 0;
            long expectedTimestamp = 0;

            Byte status = 0;
            Byte interval = 0;
            int valueRowCount = 0;

            double[] values = null;

            List<double> powers = new List<double>();
            List<double> currents = new List<double>();
            List<double> voltages = new List<double>();
            List<double> idlePowers = new List<double>();

            List<long> timestamps = new List<long>();

            List<uint> partIndices = new List<uint>();

            while (rawData[actualIndex] != 0x03)
            {
                if (rawData[actualIndex] == (byte)'P')
                {
                    parseHeaderRow(rawData, ref actualIndex, out startTimestamp, out status, out interval, out valueRowCount);
                }
                else
                {
                    // Only the first data row after a header can pass this test, because each row
                    // sets expectedTimestamp to the next start. A break is recorded when a row has
                    // already been read, the header time is more than 120 s past where the
                    // previous rows ended, status bit 0x8 is clear and bit 0x40 is set.
                    if (expectedTimestamp > 0 && startTimestamp - expectedTimestamp > 2 * 60 && (status & 0x8) != 0x8 && (status & 0x40) == 0x40)
                    {
                        // If the last part so far holds a single sample, that sample is dropped
                        // instead of adding a new break, so the existing break covers both gaps;
                        // otherwise the break is placed at the last sample read.
                        if (partIndices.Count == 0 || partIndices[partIndices.Count - 1] + 1 != timestamps.Count - 1)
                        {
                            partIndices.Add((uint)(timestamps.Count - 1));
                        }
                        else
                        {
                            powers.RemoveAt(powers.Count - 1);
                            currents.RemoveAt(currents.Count - 1);
                            voltages.RemoveAt(voltages.Count - 1);
                            if (valueRowCount > 3)
                            {
                                idlePowers.RemoveAt(idlePowers.Count - 1);
                            }
                            timestamps.RemoveAt(timestamps.Count - 1);
                        }
                    }

                    parseValueRow(rawData, ref actualIndex, valueRowCount, out values);


                    powers.Add(values[0]);
                    currents.Add(values[1]);
                    voltages.Add(values[2]);
                    if (valueRowCount > 3)
                    {
                        idlePowers.Add(values[3]);
                    }
                    timestamps.Add(startTimestamp);


                    // interval is in minutes; with an interval of 15, the next row is stamped 900
                    // s later.
                    startTimestamp += interval * 60;
                    expectedTimestamp = startTimestamp;
                }
                gotoNextLine(rawData, ref actualIndex);
            }

            // The same clean-up applies to the final part: a one-sample tail is dropped, then a
            // break that now points at the last sample is removed. Example: 8 samples with breaks
            // [3, 6] lose sample 7, leaving 7 samples, and break 6 is removed, leaving [3].
            if (partIndices.Count > 0 && partIndices[partIndices.Count - 1] + 1 == timestamps.Count - 1)
            {
                powers.RemoveAt(powers.Count - 1);
                currents.RemoveAt(currents.Count - 1);
                voltages.RemoveAt(voltages.Count - 1);
                if (valueRowCount > 3)
                {
                    idlePowers.RemoveAt(idlePowers.Count - 1);
                }
                timestamps.RemoveAt(timestamps.Count - 1);
            }

            if (partIndices.Count > 0 && partIndices[partIndices.Count - 1] == timestamps.Count - 1)
            {
                partIndices.RemoveAt(partIndices.Count - 1);
            }

            Profile powerProfile = new Profile(new UnitDlms(27), 1, 0, 
                Language.getString("semProfilePower"), powers, timestamps, partIndices);
            Profile currentProfile = new Profile(new UnitDlms(33), 1, 1, 
                Language.getString("semProfileCurrent"), currents, timestamps, partIndices);
            Profile voltageProfile = new Profile(new UnitDlms(35), 1, 2, 
                Language.getString("semProfileVoltage"), voltages, timestamps, partIndices);

            profileSlot.addProfile(powerProfile);
            profileSlot.addProfile(currentProfile);
            profileSlot.addProfile(voltageProfile);         

            if (valueRowCount > 3)
            {
                Profile idlePowerProfile = new Profile(new UnitDlms(29), 1, 3, 
                    Language.getString("semProfileIdlePower"), idlePowers, timestamps, partIndices);

                profileSlot.addProfile(idlePowerProfile);
            }

            return profileSlot;
        }

        public override void run()
        {
            ISemAction semConnection = new SemConnection(this);
            try
            {
                semConnection.connect(serialNumber);
            }
            catch (Exception e)
            {
                callbackView.errorOccurred(3);
                return;
            }

            List<byte> rawData;

            try
            {
                rawData = semConnection.requestProfile();
            }
            catch (Exception e)
            {
                return;
            }

            // A null result from requestProfile is treated as a cancellation.
            if (rawData == null)
            {
                callbackView.readoutCanceled(true);
                return;
            }

            ProfileSlot profileSlot;

            try
            {
                profileSlot = parseProfileData(rawData);
            }
            catch (Exception e)
            {
                callbackView.errorOccurred(5);
                return;
            }

            List<uint> partIndices = profileSlot.Profiles[0].PartIndices;
            List<long> timestamps = profileSlot.Profiles[0].Timestamps;

            List<DateTime> partStartTimes = new List<DateTime>();

            // Lists the local start time of each part: the first sample, then the sample after
            // each break. Without breaks the list stays empty.
            if (partIndices.Count > 0)
            {
                DateTime localTime;

                DateTime universalTime = new DateTime(1970, 1, 1);
                universalTime = universalTime.AddSeconds(timestamps[0]);
                localTime = universalTime.ToLocalTime();

                partStartTimes.Add(localTime);

                for (int i = 0; i < partIndices.Count; ++i)
                {
                    universalTime = new DateTime(1970, 1, 1);
                    universalTime = universalTime.AddSeconds(timestamps[(int)partIndices[i] + 1]);
                    localTime = universalTime.ToLocalTime();

                    partStartTimes.Add(localTime);
                }
            }

            // The view returns null to discard the readout, 0 to keep every part, or n to keep
            // only part n, counting from 1.
            object selectedPart = callbackView.readoutFinished(partStartTimes);

            if (selectedPart != null)
            {
                int index = (int)selectedPart - 1;

                if (index >= 0)
                {
                    // Part n runs from the sample after break n-1 (or from 0 for the first part)
                    // up to break n inclusive (or to the end for the last part). Example: with 10
                    // samples and breaks [3, 6], part 2 is samples 4 to 6 (offset 4, count 3) and
                    // part 3 is samples 7 to 9.
                    int offset = 0;
                    if (index > 0)
                    {
                        offset = (int)partIndices[index - 1] + 1;
                    }

                    int count;
                    if (index < partIndices.Count)
                    {
                        count = (int)partIndices[index] - offset + 1;
                    }
                    else
                    {
                        count = timestamps.Count - offset;
                    }

                    for (int i = 0; i < profileSlot.Profiles.Count; ++i)
                    {
                        Profile profile = profileSlot.Profiles[i];

                        profile.Timestamps = profile.Timestamps.GetRange(offset, count);
                        profile.Values = profile.Values.GetRange(offset, count);

                        profile.PartIndices = new List<uint>();

                        profileSlot.Profiles[i] = profile;
                    }
                }

                ProfileData profileData = callbackModel.getProfileData();
                profileData.ProfileSlots[profileToUpdate] = profileSlot;

                callbackModel.profileFinished(profileData);

            }
        }
    }
}
