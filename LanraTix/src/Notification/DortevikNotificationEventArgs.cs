/*
 * Event data naming the subscription that a notification service added, removed or saw change.
 */
namespace LanraTix.Notification
{
    public class DortevikNotificationEventArgs : DortevikItemEventArgs<IDortevikNotificationSubscription>
    {
        public DortevikNotificationEventArgs(IDortevikNotificationSubscription subscription)
            : base(subscription)
        {

        }
    }
}
