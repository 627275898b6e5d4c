/*
 * Holds one measured series: parallel lists of values and timestamps in seconds, plus part indices
 * marking the last point of each part, together with unit, medium, index and name. addProfiles
 * merges two series into a new one, add appends another series in place, timestampExists locates a
 * timestamp within 30 seconds, and the two calculateInterval methods estimate the sampling step
 * from either end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonClasses;

namespace HEMModel
{
    public class Profile
    {
        UnitDlms unit;
        byte medium;
        string profileName;
        List<Double> values;
        List<long> timestamps;
        /// <summary>
        /// Ascending indexes into timestamps and values, each marking the last point of a part;
        /// values[i] belongs to timestamps[i].
        /// </summary>
        List<uint> partIndices;
        byte profileIndex;

        /// <summary>
        /// Stores the given lists themselves, so later changes through the properties or add act on
        /// the caller's lists.
        /// </summary>
        public Profile(UnitDlms unitDlms, byte medium, byte profileIndex, string profileName, List<Double> values, List<long> timestamps, List<uint> partIndices)
        {
            this.unit = unitDlms;
            this.profileName = profileName;
            this.values = values;
            this.timestamps = timestamps;
            this.partIndices = partIndices;
            this.medium = medium;
            this.profileIndex = profileIndex;

        }

        /// <summary>
        /// Returns a new profile combining A and B, every B value multiplied by signFactor and A's
        /// unit, medium, index and name kept. Non-overlapping ranges are concatenated with a part
        /// marker at the seam; overlapping ranges are merged point by point in time order.
        /// </summary>
        public static Profile addProfiles(Profile profileA, Profile profileB, double signFactor, bool join)
        {
            int indexA = 0;
            int indexB = 0;
            int partIndexA = 0;
            int partIndexB = 0;
            long timeA = 0;
            long timeB = 0;
            double valueA = 0;
            double valueB = 0;

            bool doneA = true; //flags ob der letzte Wert von bereich as/B nicht addiert wurde sondern noch gemerzt werden muss, somit nicht leer bleibt

            bool doneB = true;

            List<Double> resultValues = new List<double>();
            List<long> resultTime = new List<long>();
            List<uint> resultPart = new List<uint>();

            // A starts after B ends, so B comes first: with B at 100,200 and A at 300,400 the
            // times are 100,200,300,400, marker 1 closes B's block and A's markers follow shifted
            // by 2.
            if (profileA.Timestamps[0] > profileB.Timestamps[profileB.Timestamps.Count - 1])
            {
                //fügt zuerst B ein, dann Partition, dann a
                for (int i = 0; i < profileB.Values.Count; i++)
                {
                    resultValues.Add(signFactor * profileB.Values[i]);
                }
                resultTime.AddRange(profileB.Timestamps);
                resultPart.AddRange(profileB.PartIndices);

                uint lengthB = (uint)profileB.Timestamps.Count;
                resultPart.Add(lengthB - 1);

                resultValues.AddRange(profileA.Values);
                resultTime.AddRange(profileA.Timestamps);

                for (int i = 0; i < profileA.PartIndices.Count; i++)
                {
                    resultPart.Add(profileA.PartIndices[i] + lengthB);
                }
            }
            else if (profileB.Timestamps[0] > profileA.Timestamps[profileA.Timestamps.Count - 1])
            {
                //fuegt zuerst a ein, dann Partition, dann b
                resultValues.AddRange(profileA.Values);
                resultTime.AddRange(profileA.Timestamps);
                resultPart.AddRange(profileA.PartIndices);
                uint lengthA = (uint)profileA.Timestamps.Count;
                // Marks A's last point as a part end before B's points follow; B's markers are
                // shifted by A's length.
                resultPart.Add(lengthA - 1);

                for (int i = 0; i < profileB.Values.Count; i++)
                {
                    resultValues.Add(signFactor * profileB.Values[i]);
                }

                resultTime.AddRange(profileB.Timestamps);


                for (int i = 0; i < profileB.PartIndices.Count; i++)
                {
                    resultPart.Add(profileB.PartIndices[i] + lengthA);
                }
            }
            else
            {
                // Each pass emits one point and advances A, B or both. doneA and doneB mark a side
                // that has ended or just finished a part, whose value is then not mixed into the
                // other side's points.
                while (indexA < profileA.Timestamps.Count || indexB < profileB.Timestamps.Count)
                {
                    //Werte bekommen, wenn vorhanden
                    if (indexA < profileA.Timestamps.Count)
                    {
                        timeA = profileA.Timestamps[indexA];
                        valueA = profileA.Values[indexA];
                    }
                    if (indexB < profileB.Timestamps.Count)
                    {
                        timeB = profileB.Timestamps[indexB];
                        valueB = profileB.Values[indexB];
                    }

                    if (indexA < profileA.Timestamps.Count)
                    {
                        //merkt, wenn zuende laeuft oder ueberschneidungsfreie Zeiten auch wenn >
                        if ((timeA < profileB.Timestamps[0]) || (indexB >= profileB.Timestamps.Count))
                        {
                            // A points before B's first timestamp, or after B is used up, are
                            // copied unchanged, without signFactor.
                            resultValues.Add(valueA);
                            resultTime.Add(timeA);
                            indexA++;
                            doneA = false;
                            goto end;
                        }
                    }

                    if (indexB < profileB.Timestamps.Count)
                    {
                        if ((timeB < profileA.Timestamps[0]) || (indexA >= profileA.Timestamps.Count))
                        {
                            // Likewise B points before A starts, or after A is used up, are
                            // copied, scaled by signFactor.
                            resultValues.Add(signFactor * valueB);
                            resultTime.Add(timeB);
                            indexB++;
                            doneB = false;
                            goto end;
                        }
                    }
                    if (!join)
                    {
                        // Without join, a side that has not started, or is done while the other
                        // still runs, contributes 0. Trace: A and B both at 100,200 with values
                        // 1,2 and 10,20, signFactor -1: in the first pass both indexes are 0, so
                        // the point at 100 is 0; the second gives 2 - 20 = -18 at 200.
                        if (indexB == 0 || (doneB == true && doneA == false))
                        {
                            valueB = 0;
                        }
                        if (indexA == 0 || (doneA == true && doneB == false))
                        {
                            valueA = 0;
                        }
                    }
                    //fügt Werte bei selber Zeit addiert ein, Zeilenweise wenn unterschiedliche Zeiten vorhanden sind und merkt besondere Dinge
                    if (timeA == timeB)
                    {
                        // With join a shared timestamp takes only B's scaled value: the trace
                        // above with signFactor 1 yields 10 and 20.
                        if (join)
                            valueA = 0;
                        resultValues.Add(valueA + (signFactor * valueB));
                        resultTime.Add(timeA);
                        doneA = false;
                        doneB = false;
                        indexA++;
                        indexB++;
                    }
                    else if (timeA > timeB)
                    {
                        // B's point comes first: it takes B's time and adds A's upcoming value
                        // unless A is done or join is set.
                        if (doneA || join)
                        {
                            valueA = 0;
                        }
                        resultValues.Add(valueA + (signFactor * valueB));
                        resultTime.Add(timeB);
                        doneB = false;
                        indexB++;
                    }
                    else if (timeA < timeB)
                    {
                        // A's point comes first: it takes A's time and adds B's upcoming value
                        // unless B is done or join is set.
                        if (doneB || join)
                        {
                            valueB = 0;
                        }
                        resultValues.Add(valueA + (signFactor * valueB));
                        resultTime.Add(timeA);
                        doneA = false;
                        indexA++;
                    }

                // After each point a side becomes done at its end or right after its marked part
                // end; when both are done while points remain, the last result index becomes a
                // part marker.
                end:
                    {
                        //merkt zeilen bei denen ein Wert = 0 ist
                        if (indexA == profileA.Timestamps.Count)
                        {
                            doneA = true;
                        }
                        if (indexB == profileB.Timestamps.Count)
                        {
                            doneB = true;
                        }
                        //trägt Partitionsmarker ein, wenn in diesem Bereich Partitionsmarker vorhanden war
                        if (profileA.PartIndices.Count > partIndexA && profileA.PartIndices[partIndexA] == indexA - 1)
                        {
                            doneA = true;
                            partIndexA++;
                        }
                        if (profileB.PartIndices.Count > partIndexB && profileB.PartIndices[partIndexB] == indexB - 1)
                        {
                            doneB = true;
                            partIndexB++;
                        }
                        //trägt Partitionsmarker zwischen den Bereichen ein
                        if (doneA == true && doneB == true)
                        {

                            if (indexA != profileA.Timestamps.Count || indexB != profileB.Timestamps.Count)
                            {
                                resultPart.Add((uint)(resultTime.Count - 1));
                            }
                        }
                    }
                }          //end while
            }
            return new Profile(profileA.Unit, profileA.Medium, profileA.profileIndex, profileA.ProfileName, resultValues, resultTime, resultPart);
        }

        /// <summary>
        /// Appends another profile's points after this one's, assuming they lie later in time. The
        /// other profile's partIndices are shifted in place, so its list changes too: with 5 points
        /// here, a marker 2 there becomes 7.
        /// </summary>
        public void add(Profile profile)
        {
            //Zunächst die partitionsMarker allesamt um die neue Anzahl von Werten verschieben
            uint offset = (uint)this.timestamps.Count;
            for (int i = 0; i < profile.partIndices.Count; i++)
            {
                profile.partIndices[i] += offset;
            }
            this.partIndices.AddRange(profile.partIndices);
            this.timestamps.AddRange(profile.timestamps);
            this.values.AddRange(profile.values);
        }

        /// <summary>
        /// Searches linearly for a timestamp within 30 seconds and sets actualIndex to the match or
        /// to the insertion point. With 0,900,1800: 920 matches index 1 and returns true; 1200
        /// returns false with index 2; 2000 gives index 3. An empty list returns false and leaves
        /// actualIndex unchanged.
        /// </summary>
        public bool timestampExists(long timestamp, ref int actualIndex)
        {
            //Array aller Zeiten durchlaufen und actualIndex setzten
            for (int i = 0; i < timestamps.Count; i++)
            {
                //30 Sekunden Toleranz
                if (Math.Abs(timestamp - timestamps[i]) <= 30)
                {
                    actualIndex = i;
                    return true;
                }
                else
                {
                    if (timestamp < timestamps[0])
                    {
                        actualIndex = 0;
                        return false;
                    }
                    if (timestamp > timestamps[timestamps.Count - 1])
                    {
                        actualIndex = timestamps.Count;
                        return false;
                    }
                    // A timestamp beyond the tolerance of both neighbours falls between i and i+1;
                    // i+1 exists because timestamps above the last one returned earlier. One within
                    // the tolerance of i+1 is found in the next pass.
                    if (timestamp > timestamps[i] && timestamp < timestamps[i + 1] - 30)
                    {
                        actualIndex = i + 1;
                        return false;
                    }
                }
            }
            return false;
        }

        public UnitDlms Unit { get { return this.unit; } }

        public byte Medium { get { return this.medium; } }

        public byte ProfileIndex { get { return this.profileIndex; } }

        public string ProfileName { get { return this.profileName; } }

        public List<Double> Values { get { return this.values; } set { this.values = value; } }

        public List<long> Timestamps { get { return this.timestamps; } set { this.timestamps = value; } }

        public List<uint> PartIndices { get { return this.partIndices; } set { this.partIndices = value; } }

        /// <summary>
        /// Returns the first gap from the start that differs by less than 30 from the gap before
        /// it, or 900 when no two neighbouring gaps agree, which includes lists of fewer than three
        /// timestamps. For 0,60,960,1860 the gaps are 60, 900, 900, so the result is 900.
        /// </summary>
        public static long calculateIntervalLeft(List<long> timestamps)
        {
            long previousGap = 0, gap;
            for (int i = 1; i < timestamps.Count; i++)
            {
                gap = timestamps[i] - timestamps[i - 1];
                if (i > 1 && Math.Abs(previousGap - gap) < 30)
                {
                    return previousGap;
                }
                else
                {
                    previousGap = gap;
                }
            }
            return 900;
        }

        /// <summary>
        /// Same rule scanning gaps from the end, so the tail decides: 0,900,1800,1860 gives gaps
        /// 60, 900, 900 from the end and returns 900.
        /// </summary>
        public static long calculateIntervalRight(List<long> timestamps)
        {
            long previousGap = 0, gap;
            for (int i = timestamps.Count - 1; i > 0; i--)
            {
                gap = timestamps[i] - timestamps[i - 1];
                if (i < timestamps.Count - 1 && Math.Abs(previousGap - gap) < 30)
                {
                    return previousGap;
                }
                else
                {
                    previousGap = gap;
                }
            }
            return 900;
        }
    }
}
