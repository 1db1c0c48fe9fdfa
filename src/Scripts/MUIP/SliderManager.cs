// Project class (Modern UI Pack, missing from the first commit): the slider element whose Slider the slider input follows.
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    public class SliderManager : MonoBehaviour
    {
        public Slider mainSlider;

        private void Awake()
        {
            if (mainSlider == null)
                mainSlider = GetComponent<Slider>();
        }
    }
}
