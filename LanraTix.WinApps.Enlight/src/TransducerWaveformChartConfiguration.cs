/*
 * Holds the settings for a transducer waveform chart: measurement type, selected transducers,
 * history length, update interval and limit display. The constructor gives each setting a default,
 * and the properties read and write the fields without checks.
 */
namespace LanraTix.WinApps.Enlight
{
    public class TransducerWaveformChartConfiguration
    {
        private MeasurementType mSelectedMeasurementType;
        private string[] mSelectedTransducerNames;
        private int mXHistoryCount;
        private uint mUpdateInterval;
        private bool mShowLimits;

        public TransducerWaveformChartConfiguration()
        {
            this.mSelectedMeasurementType = MeasurementType.Wavelength;
            // Starts as an empty array rather than null, so readers can enumerate it before any
            // selection is made.
            this.mSelectedTransducerNames = new string[0];

            this.mXHistoryCount = 1000;
            this.mUpdateInterval = 1;
            this.mShowLimits = false;

        }

        public MeasurementType SelectedMeasurementType 
        { 
            get { return this.mSelectedMeasurementType; }
            set { this.mSelectedMeasurementType = value; }
        }

        public string[] SelectedTransducerNames
        {
            get { return this.mSelectedTransducerNames; }
            // Stores the caller's array reference, so later edits to that array change this
            // configuration too.
            set { this.mSelectedTransducerNames = value; }
        }


        public int XHistoryCount
        {
            get { return this.mXHistoryCount; }
            // Any int is accepted, including zero or negative values.
            set { this.mXHistoryCount = value; }
        }


        public uint UpdateInterval
        {
            get { return this.mUpdateInterval; }
            // Being uint, the interval cannot be negative, but zero is accepted.
            set { this.mUpdateInterval = value; }
        }

        public bool ShowLimits
        {
            get { return this.mShowLimits; }
            set { this.mShowLimits = value; }
        }
    }
}
