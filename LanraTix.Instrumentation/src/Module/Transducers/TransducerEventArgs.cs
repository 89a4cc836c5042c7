/*
 * Event-argument types for transducer events: one carries only the transducer, one adds which
 * property changed, and an internal variant fixes the changed property to ID and also keeps the ID
 * held before the change.
 */
namespace LanraTix.Instrumentation.Module.Transducers
{
    public class TransducerEventArgs : DortevikItemEventArgs<Transducer>
    {
        public TransducerEventArgs(Transducer transducer) : base (transducer)
        {
        }
    }

    public class TransducerChangedEventArgs : DortevikItemChangedEventArgs <Transducer, TransducerChangedItem>
    {
        public TransducerChangedEventArgs(Transducer transducer, TransducerChangedItem transducerChangedItem)
            : base (transducer, transducerChangedItem)
        {
        }
    }

    internal class TransducerIDChangedEventArgs : TransducerChangedEventArgs
    {
        private string mOriginalID;

        /// <summary>
        /// ChangedItem is always TransducerChangedItem.ID here, so handlers that check for an ID
        /// change receive this subtype and can read OriginalID after a cast.
        /// </summary>
        public TransducerIDChangedEventArgs(Transducer transducer, string originalID)
            : base(transducer, TransducerChangedItem.ID)
        {
            mOriginalID = originalID;
        }

        public string OriginalID
        {
            get { return mOriginalID; }
        }
    }
}
