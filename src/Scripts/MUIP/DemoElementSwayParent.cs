/*
 * Coordinates the DemoElementSway components on this object's children, whose list order matches
 * the children's sibling order. It can highlight them all, activate one while dissolving the rest,
 * or mark one as the selected window-manager button. Selecting also moves the previously selected
 * name into the helper title, puts the new name in the main title and plays the title animator's
 * states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Michsky.MUIP
{
    public class DemoElementSwayParent : MonoBehaviour
    {
        List<DemoElementSway> elementSways = new List<DemoElementSway>();
        private int previousIndex;
        [SerializeField] private Animator titleAnimator;
        [SerializeField] private TextMeshProUGUI elementTitle;
        [SerializeField] private TextMeshProUGUI elementTitleHelper;

        void Awake()
        {
            // Every direct child adds an entry, so a child without the component adds a null.
            foreach (Transform child in transform)
                elementSways.Add(child.GetComponent<DemoElementSway>());
        }

        IEnumerator HighlightIE(int index)
        {
            yield return new WaitForSeconds(0.1f);
            SetWindowManagerButton(index);
        }

        public void HighlightAll()
        {
            for (int i = 0; i < elementSways.Count; i++)
            {
                elementSways[i].Highlight();
            }
        }

        public void DissolveAll(DemoElementSway sway)
        {
            for (int i = 0; i < elementSways.Count; i++)
            {
                if (elementSways[i] == sway)
                {
                    elementSways[i].Active();
                }
                else
                {
                    elementSways[i].Dissolve();
                }
            }
        }

        public void SetWindowManagerButton(int index)
        {
            // Calls made before Awake fills the list are retried every 0.1 seconds while the list
            // stays empty.
            if (elementSways.Count == 0) { StartCoroutine(HighlightIE(index)); return; }

            for (int i = 0; i < elementSways.Count; i++)
            {
                if (i == index) { elementSways[i].WindowManagerSelect(); }
                else if (elementSways[i].wmSelected == true) { elementSways[i].WindowManagerDeselect(); }
            }

            if (titleAnimator == null)
                return;

            // previousIndex starts at 0, so the first call shows the first child's name here.
            elementTitleHelper.text = elementSways[previousIndex].gameObject.name;
            elementTitle.text = elementSways[index].gameObject.name;
            titleAnimator.Play("Idle");
            titleAnimator.Play("Transition");
            previousIndex = index;
        }
    }
}
