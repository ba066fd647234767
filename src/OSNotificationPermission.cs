using UnityEngine;
#if UNITY_EDITOR
#endif

public enum OSNotificationPermission {
   NotDetermined,
   Denied,
   Authorized
};
