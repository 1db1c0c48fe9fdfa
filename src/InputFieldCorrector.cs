/*
 * Clamps the number typed into the attached TMP input field to a range and writes it back, but
 * lets one special value through; Start caches the field, so it must run before CorrectField.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(TMP_InputField))]
public class InputFieldCorrector : MonoBehaviour
{
    private TMP_InputField i2;
    public float minumumValue;
    public float maximumValue = 180;
	public float specialValue;

    void Start()
	{
		i2 = GetComponent<TMP_InputField>();
	}

    public void CorrectField()
    {
        float number = 0;
        Parsers.parseFloat(i2.text, ref number, "CorrectField");

		// The special value is checked before the bounds, so it survives even outside the range:
		// with min 0, max 180 and special -1, the text "-1" stays -1.
		if (number == specialValue) {
		    number = specialValue;	
		}
        else if(number < minumumValue)
        {
            number = minumumValue;
        }
        else if(number > maximumValue)
        {
            number = maximumValue;
        }

        i2.text = number.ToString();
    }
}
