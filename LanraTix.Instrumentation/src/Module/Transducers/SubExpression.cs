/*
 * Holds a piece of expression text under an ID, together with a compensation type and a flag
 * marking the ID as fixed. A keyed collection indexes these pieces by ID. The parameterless
 * constructor leaves empty strings, the default compensation type and an unfixed ID.
 */
using System;
using System.Collections.ObjectModel;

namespace LanraTix.Instrumentation.Module.Transducers
{
    public class SubExpression
    {
        private bool mFixedID = false;
        private string mID = String.Empty;
        private string mExpression = string.Empty;
        private TransducerCompensationType mCompensationType;

        public SubExpression()
        {
        }

        public SubExpression(string id, string expression, TransducerCompensationType compensationType, bool fixedID)
        {
            mID = id;
            mExpression = expression;
            mCompensationType = compensationType;
            mFixedID = fixedID;
        }
        
        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public string Expression
        {
            get { return mExpression; }
            set { mExpression = value; }
        }

        public TransducerCompensationType CompensationType
        {
            get { return mCompensationType; }
            set { mCompensationType = value; }
        }

        public bool FixedID
        {
            get { return mFixedID; }
            set { mFixedID = value; }
        }
    }

    /// <summary>
    /// Keys come from ID through KeyedCollection's default string comparer, which is ordinal and
    /// case-sensitive, so "s1" and "S1" are distinct keys. Adding a second item with an equal ID
    /// throws ArgumentException, and the key is taken when the item is added, so changing ID
    /// afterwards does not move the item in key lookups.
    /// </summary>
    public class SubExpressionCollection : KeyedCollection<String, SubExpression>
    {
        protected override String GetKeyForItem(SubExpression item)
        {
            return item.ID;
        }
    }
}
