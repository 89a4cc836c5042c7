/*
 * Stores an amount together with a unit and converts them to a TimeSpan when asked. A new instance
 * defaults to 0 seconds. XmlIgnore keeps TimeSpan out of XML serialization, so only Value and
 * DurationType are stored.
 */
using System;
using System.Xml.Serialization;

namespace LanraTix.DataLogging
{
    public class Duration
    {
        private const double mDefaultValue = 0;
        private const DurationType mDefaultDurationType = DurationType.Seconds;

        private double mValue;
        private DurationType mDurationType;

        public Duration()
            : this(mDefaultValue, mDefaultDurationType)
        {
        }

        public Duration(double value, DurationType durationType)
        {
            mValue = value;
            mDurationType = durationType;
        }

        [XmlIgnore]
        public TimeSpan TimeSpan
        {
            get
            {
                // Value may be fractional: 1.5 Hours gives 90 minutes. A DurationType outside
                // these four cases reaches the throw below.
                switch (DurationType)
                {
                    case DurationType.Days:
                        return TimeSpan.FromDays(Value);
                    case DurationType.Hours:
                        return TimeSpan.FromHours(Value);
                    case DurationType.Minutes:
                        return TimeSpan.FromMinutes(Value);
                    case DurationType.Seconds:
                        return TimeSpan.FromSeconds(Value);
                }

                throw new DortevikException("Duration Type not defined.");
            }
        }

        public double Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        public DurationType DurationType
        {
            get
            {
                return mDurationType;
            }
            set
            {
                mDurationType = value;
            }
        }
    }
}
