/*
 * Keeps a shared static list of phobia buttons so they can be enabled, disabled or recolored
 * together, while each button sends its press to a PhobiaRect to start drawing or delete a
 * rectangle of its kind. X buttons never join the list, so the group calls leave them alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Button))]
public class PhobiaButtonColorChanger : MonoBehaviour {

	static Color highlightedColor = new Color (0.25098039f, 0.49411765f, 0.78823529f, 1);
	static Color pressedColor = new Color (0.14901961f, 0.14901961f, 0.14901961f, 1);

	/// <summary>
	/// Buttons join in Start, so a group call made before a button's Start has run skips it.
	/// </summary>
	static List<PhobiaButtonColorChanger> pbctList = new List<PhobiaButtonColorChanger>();


	private Button button;
	public PhobiaRect phobiaRectManager;
	public PhobiaRect.PhobiaKind phobiaType = PhobiaRect.PhobiaKind.None;
	public bool isXButton = false;

    void Start()
    {
		button = GetComponent<Button>();
		if (!isXButton)
		{
			pbctList.Add(this);
		}
		if (phobiaType.Equals(PhobiaRect.PhobiaKind.None))
		{
			Debug.LogError("phobiaType must be a defined value");
		}
	}

	void OnDestroy()
	{
		pbctList.Remove(this);
	}

	public static void DisableAllPhobiasButtons()
	{
		foreach (PhobiaButtonColorChanger pbct in pbctList)
		{
			pbct.button.interactable = false;
		}
	}

	public void ButtonPressed()
	{
		if (!isXButton)
		{
			HighlightButton();
			phobiaRectManager.CreatingDrawableRectangle(phobiaType);
		}
		else
		{
			phobiaRectManager.DeleteRectangle(phobiaType);
		}
	}

	void HighlightButton()
	{
		// ColorBlock is a struct, so it is copied, edited and assigned back for the change to
		// reach the button.
		ColorBlock cBlock = button.colors;
		cBlock.normalColor = highlightedColor;
		button.colors = cBlock;
	}

	public static void EnableAllPhobiasButtons()
	{
		foreach (PhobiaButtonColorChanger pbct in pbctList)
		{
			pbct.button.interactable = true;
		}
	}

	public static void ResetAllPhobiasButtons()
	{
		foreach (PhobiaButtonColorChanger pbct in pbctList)
		{
			pbct.UnPressButton();
		}
	}

	/// <summary>
	/// Sets the normal color to the dark pressedColor, undoing HighlightButton's blue.
	/// </summary>
	void UnPressButton()
	{
		ColorBlock cBlock = button.colors;
		cBlock.normalColor = pressedColor;
		button.colors = cBlock;
	}
}
