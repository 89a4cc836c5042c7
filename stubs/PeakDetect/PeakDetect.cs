// Stand-in for the native peakdetect.dll (searchForPeaks / searchForValleys) that SM125Module
// calls to find the peaks of a spectrum on the host. Written in C# from the parameters the
// module passes; SM125Module's two imports call these methods instead of the DLL.
using System;

namespace PeakDetect
{
    public static class PeakDetectLibrary
    {
        /// <summary>
        /// Finds peaks: runs of points above the level limit (relativeThreshold dB below the highest
        /// point, or threshold when relativeThreshold is 0) that are at least width nm wide; each
        /// gives the power-weighted centre of its points within widthLevel dB of its top, and its top
        /// level.
        /// </summary>
        public static void SearchForPeaks(double[] responseData, int count, double wavelengthStart, double wavelengthDelta, double width, double threshold,
            double widthLevel, double relativeThreshold, int maxPeaks, out int numberOfPeaksFound, double[] peakWavelengths, double[] peakLevels)
        {
            Search(responseData, count, wavelengthStart, wavelengthDelta, width, threshold, widthLevel, relativeThreshold, maxPeaks, 1.0,
                out numberOfPeaksFound, peakWavelengths, peakLevels);
        }

        /// <summary>
        /// Finds valleys the same way on the spectrum turned upside down; the levels are the bottoms.
        /// </summary>
        public static void SearchForValleys(double[] responseData, int count, double wavelengthStart, double wavelengthDelta, double width, double threshold,
            double widthLevel, double relativeThreshold, int maxPeaks, out int numberOfPeaksFound, double[] peakWavelengths, double[] peakLevels)
        {
            Search(responseData, count, wavelengthStart, wavelengthDelta, width, -threshold, widthLevel, relativeThreshold, maxPeaks, -1.0,
                out numberOfPeaksFound, peakWavelengths, peakLevels);
        }

        private static void Search(double[] data, int count, double start, double delta, double width, double threshold, double widthLevel,
            double relativeThreshold, int maxPeaks, double sign, out int found, double[] wavelengths, double[] levels)
        {
            found = 0;
            count = Math.Min(count, data.Length);
            maxPeaks = Math.Min(maxPeaks, Math.Min(wavelengths.Length, levels.Length));
            if (count == 0 || delta <= 0)
            {
                return;
            }

            double highest = double.NegativeInfinity;
            for (int i = 0; i < count; i++)
            {
                highest = Math.Max(highest, sign * data[i]);
            }
            double limit = relativeThreshold != 0.0 ? highest - Math.Abs(relativeThreshold) : threshold;
            int minimumPoints = Math.Max(1, (int)Math.Round(width / delta));

            int index = 0;
            while (index < count && found < maxPeaks)
            {
                if (sign * data[index] <= limit)
                {
                    index++;
                    continue;
                }
                int first = index;
                int top = index;
                while (index < count && sign * data[index] > limit)
                {
                    if (sign * data[index] > sign * data[top])
                    {
                        top = index;
                    }
                    index++;
                }
                if (index - first < minimumPoints)
                {
                    continue;
                }

                double topLevel = sign * data[top];
                double weightSum = 0.0, weightedPosition = 0.0;
                for (int i = first; i < index; i++)
                {
                    double level = sign * data[i];
                    if (topLevel - level <= Math.Abs(widthLevel))
                    {
                        double weight = Math.Pow(10.0, (level - topLevel) / 10.0);
                        weightSum += weight;
                        weightedPosition += weight * i;
                    }
                }
                wavelengths[found] = start + delta * (weightedPosition / weightSum);
                levels[found] = data[top];
                found++;
            }
        }
    }
}
