using UnityEngine;
using UnityEngine.UI;

public class GalleryPropertiesThumbnailManager : MonoBehaviour
{
    [SerializeField]
    private GameObject Input2;
    [SerializeField]
    private GameObject Input3;

    [SerializeField]
    private Button buttonPlus;
    [SerializeField]
    private Button buttonMinus;
    [SerializeField]
    private LayoutElement layoutElement;

    private enum ThumbnailState
    {
        One,
        Two,
        Three,
        Zero
    }

    /// <summary>
    /// Starts as One, the enum's first member and so its default value; the plus and minus handlers
    /// step it between One, Two and Three.
    /// </summary>
    private ThumbnailState currentState;

    /// <summary>
    /// Preferred heights grow by 40 per visible input, so the layout element fits one, two or three
    /// input rows.
    /// </summary>
    private const float OneInputHeight = 40, TwoInputsHeight = 80, ThreeInputsHeight = 120;


    public void MinusButtonPressed()
    {
        // Removing a row always leaves room to add one back, so plus is re-enabled before the
        // state is checked; in state One no case matches and only this line takes effect.
        buttonPlus.interactable = true;
        switch (currentState)
        {
            case ThumbnailState.Two:
                Input2.SetActive(false);
                currentState = ThumbnailState.One;
                layoutElement.preferredHeight = OneInputHeight;
                // One is the lowest state these handlers reach, so minus is disabled there.
                buttonMinus.interactable = false;
            break;
            case ThumbnailState.Three:
                Input3.SetActive(false);
                currentState = ThumbnailState.Two;
                layoutElement.preferredHeight = TwoInputsHeight;
        break;
        }
    }

    void Start()
    {
        
    }

    public void PlusButtonPressed()
    {
        // Adding a row always leaves one to remove; in state Three no case matches and only this
        // line takes effect.
        buttonMinus.interactable = true;
        switch (currentState)
        {
            case ThumbnailState.One:
                Input2.SetActive(true);
                currentState = ThumbnailState.Two;
                layoutElement.preferredHeight = TwoInputsHeight;
            break;
            case ThumbnailState.Two:
                Input3.SetActive(true);
                currentState = ThumbnailState.Three;
                layoutElement.preferredHeight = ThreeInputsHeight;
                // Three is the top state, so plus stays disabled until minus is pressed.
                buttonPlus.interactable = false;
        break;
        }
    }
}
