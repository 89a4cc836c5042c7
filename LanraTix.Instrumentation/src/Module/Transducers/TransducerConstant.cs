/*
 * Defines a named numeric constant whose identity is its name alone, compared without regard to
 * case under the current culture, plus a subclass that records when a value was created. Because
 * the subclass inherits Equals and GetHashCode, two history entries with the same name are equal
 * even if their values and times differ.
 */
using System;

namespace LanraTix.Instrumentation.Module.Transducers
{
    public class TransducerConstant
    {
        public const string FormatSpecifier = "G";
        private string mName = string.Empty;
        private double mValue = 0.0;

        public TransducerConstant()
        {

        }

        public TransducerConstant(string name, double value)
        {
            mName = name;
            mValue = value;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public double Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        /// <summary>
        /// Value is not compared, so ("Gain", 2.0) equals ("GAIN", 5.0). The argument is cast
        /// without a check, so another type throws InvalidCastException and null throws
        /// NullReferenceException.
        /// </summary>
        public override bool Equals(object obj)
        {
            return String.Equals(Name, ((TransducerConstant)obj).Name, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The hash ignores case under the current culture, as Equals does, so names differing
        /// only in case hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name);
        }
    }

    public class TransducerConstantHistoryEntry : TransducerConstant
    {
        private DateTime mCreateDateTime;

        public TransducerConstantHistoryEntry()
        {
        }
        public TransducerConstantHistoryEntry(String name, double value, DateTime createDateTime)
            : base(name, value)
        {
            mCreateDateTime = createDateTime;
        }

        public DateTime CreateDateTime
        {
            get { return mCreateDateTime; }
            set { mCreateDateTime = value; }
        }
    }
}
