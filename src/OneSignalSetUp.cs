using UnityEngine;

public class OneSignalSetUp : MonoBehaviour {
        static OneSignal.NotificationOpened m_OnNotificationOpenedDelegate;

    void Start () {
        // Initialize OneSignal with your appId
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

        // Function to be called when a Notification is opened.
        private static void HandleNotificationOpened(OSNotificationOpenedResult result) {
        }
}
