/*
 * Shows listed notifications one at a time: while updating is enabled, Update activates the
 * current entry and, once its animator's base layer is in the "Wait" state, opens it and starts a
 * coroutine. The coroutine waits, destroys that notification, advances the index and re-enables
 * updating, so entries play in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Michsky.MUIP
{
    [AddComponentMenu("Modern UI Pack/Notification/Notification Stacking")]
    public class NotificationStacking : MonoBehaviour
    {
        // Stacking Settings
        public List<NotificationManager> notifications = new List<NotificationManager>();

        // Updating 
        [HideInInspector] public bool enableUpdating;

        // Helpers
        int iteratorHelper = 0;

        // Resources
        [Header("Settings")]
        public float delay = 1;

        // IEnumerator-dependent methods
        void Update()
        {
            if (enableUpdating == true)
            {
                try
                {
                    // Refer the security check for the line below
                    notifications[iteratorHelper].gameObject.SetActive(true);

                    if (notifications[iteratorHelper].notificationAnimator.GetCurrentAnimatorStateInfo(0).IsName("Wait"))
                    {
                        notifications[iteratorHelper].OpenNotification();
                        StartCoroutine("NotificationCoroutine");
                        // Turning updating off keeps later frames from reopening this entry or
                        // starting a second coroutine while its timer runs.
                        enableUpdating = false;
                    }

                    if (iteratorHelper >= notifications.Count)
                    {
                        enableUpdating = false;
                        iteratorHelper = 0;
                    }
                }

                catch
                {
                    // Any exception, including indexing past the last entry after all have played,
                    // resets the index and empties the list.
                    enableUpdating = false;
                    iteratorHelper = 0;
                    notifications.Clear();
                }
            }
        }

        IEnumerator NotificationCoroutine()
        {
            // With a timer of 3 and a delay of 1, the notification is destroyed after 4 seconds.
            yield return new WaitForSeconds(notifications[iteratorHelper].timer + delay);
            Destroy(notifications[iteratorHelper].gameObject);
            enableUpdating = true;
            iteratorHelper += 1;
            StopCoroutine("NotificationCoroutine");
        }
    }
}
