/*
 * Names a group of transducers. A group's identity is its name, matched without regard to case
 * under the current culture in both Equals and GetHashCode, so hashed collections treat "Left" and
 * "LEFT" as one group. A paired event-argument type carries a group.
 */
using System;
using LanraTix.EventLogging;

namespace LanraTix.Instrumentation.Module.Transducers
{
    public class TransducerGroup
    {
        private string mName = string.Empty;

        public TransducerGroup()
        {

        }

        public TransducerGroup(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// The type test runs first, so a null or non-group argument returns false instead of
        /// throwing.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return ((obj is TransducerGroup) && 
                    (Name.Equals(((TransducerGroup)obj).Name,StringComparison.CurrentCultureIgnoreCase)));
        }

        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class TransducerGroupEventArgs : DortevikItemEventArgs<TransducerGroup>
    {
        public TransducerGroupEventArgs(TransducerGroup group) : base(group)
        {

        }
    }

}
