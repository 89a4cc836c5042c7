/*
 * A named List of notification subscriptions with no added behaviour.
 */
using System.Collections.Generic;

namespace LanraTix.Notification {
    public class DortevikNotificationSubscriptionList : List<IDortevikNotificationSubscription> {
        public DortevikNotificationSubscriptionList()
            : base() {
        }
    }
}
