/*
 * Pairs one sensor with three per-expression flags (referenced, filtered, inside a sub-expression)
 * and a growable list of integer indexes, all of which can be set freely after construction.
 * Equality and the hash code come from the wrapped sensor.
 */
using System;
using System.Collections.ObjectModel;
using LanraTix.Instrumentation.Module.Sensor;

namespace LanraTix.Instrumentation.Module.Transducers
{
    internal class ExpressionSensor
    {
        private DortevikSensorBase mSensor = null;
        private bool mReferenced = false;
        private bool mFiltered = false;
        private bool mInSubExpression = false;
        /// <summary>
        /// The Indexes property returns this same instance, so callers add to it in place rather
        /// than replacing it.
        /// </summary>
        private Collection<int> mIndexes = new Collection<int>();

        internal ExpressionSensor(DortevikSensorBase sensor)
        {
            mSensor = sensor;
        }

        internal DortevikSensorBase Sensor
        {
            get { return mSensor; }
        }

        internal Collection<int> Indexes
        {
            get { return mIndexes; }
        }

        internal bool Referenced
        {
            get { return mReferenced; }
            set { mReferenced = value; }
        }

        internal bool Filtered
        {
            get { return mFiltered; }
            set { mFiltered = value; }
        }

        internal bool InSubExpression
        {
            get { return mInSubExpression; }
            set { mInSubExpression = value; }
        }

        /// <summary>
        /// The other object is passed straight to the sensor's Equals, so the result is whatever
        /// the sensor's Equals says about that object.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return mSensor.Equals(obj);
        }

        public override int GetHashCode()
        {
            return mSensor.GetHashCode();
        }
    }
}
