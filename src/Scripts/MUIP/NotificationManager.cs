// Project class (Modern UI Pack, missing from the first commit): one notification that plays its "In" animation and closes after its timer.
using System.Collections;
using UnityEngine;

namespace Michsky.MUIP
{
    public class NotificationManager : MonoBehaviour
    {
        public Animator notificationAnimator;

        // Seconds the notification stays open.
        public float timer = 4f;

        private void Awake()
        {
            if (notificationAnimator == null)
                notificationAnimator = GetComponent<Animator>();
        }

        public void OpenNotification()
        {
            gameObject.SetActive(true);
            if (notificationAnimator != null)
                notificationAnimator.Play("In");
            StopCoroutine("StartTimer");
            StartCoroutine("StartTimer");
        }

        public void CloseNotification()
        {
            if (notificationAnimator != null)
                notificationAnimator.Play("Out");
        }

        private IEnumerator StartTimer()
        {
            yield return new WaitForSeconds(timer);
            CloseNotification();
        }
    }
}
