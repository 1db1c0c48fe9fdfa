/*
 * Switches this ScrollRect off and on around thumbnail drags, and changes how the dragged
 * thumbnails are drawn. BeginDragging and EndDragging set a static flag that all togglers share,
 * and each starts ChangeThumbnailRenderOrder. After the current frame ends, that coroutine gives
 * selected sibling thumbnails onTopMaterial and makes them unmaskable, or puts every sibling back
 * to its default material and masking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectToggler : MonoBehaviour
{
	/// <summary>
	/// Static, so one value is shared by every ScrollRectToggler; while it is true,
	/// TurnOnScrollRect on any instance does nothing.
	/// </summary>
	static bool currentlyDragging;

	/// <summary>
	/// Material given to selected thumbnails during a drag; assigning null later puts back the
	/// default UI material.
	/// </summary>
	public Material onTopMaterial;

	void Start()
	{
	}

	public void TurnOffScrollRect()
	{
		GetComponent<ScrollRect>().enabled = false;
	}

	public void TurnOnScrollRect()
	{
		if (currentlyDragging) return;

		GetComponent<ScrollRect>().enabled = true;
	}

	public void EndDragging()
	{
		currentlyDragging = false;
		StartCoroutine(ChangeThumbnailRenderOrder(false));
	}

	public IEnumerator ChangeThumbnailRenderOrder(bool beginDrag)
	{
		// The material changes are applied only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();
		
		if(beginDrag)
		{
			// The loop walks this object's siblings, that is, all children of its parent, this
			// object included.
			for (int i = 0; i < transform.parent.childCount; i++)
			{
				ImageDrariTec imageDrariTec = transform.parent.GetChild(i).GetComponent<ImageDrariTec>();
				if(imageDrariTec != null)
				{
					// Selected thumbnails get onTopMaterial and become unmaskable so that a mask
					// no longer clips them; unselected ones are put back to default.
					if (ImageSelector.currentlySelected.Contains(imageDrariTec))
					{
						foreach (RawImage rawImage in transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
						{
							rawImage.material = onTopMaterial;
							rawImage.maskable = false;
						}
						foreach (Image image in transform.parent.GetChild(i).GetComponentsInChildren<Image>())
						{
							image.material = onTopMaterial;
							image.maskable = false;
						}
					}
					else
					{
						foreach (RawImage rawImage in transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
						{
							rawImage.material = null;
							rawImage.maskable = true;
						}
						foreach (Image image in transform.parent.GetChild(i).GetComponentsInChildren<Image>())
						{
							image.material = null;
							image.maskable = true;
						}
					}
				}
			}
		}
		else
		{
			// Ending a drag restores every sibling, including children with no ImageDrariTec.
			for (int i = 0; i < transform.parent.childCount; i++)
			{
				foreach (RawImage rawImage in transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
				{
					rawImage.material = null;
					rawImage.maskable = true;
				}
				foreach (Image image in transform.parent.GetChild(i).GetComponentsInChildren<Image>())
				{
					image.material = null;
					image.maskable = true;
				}
			}
		}
	}

	public void BeginDragging()
	{
		currentlyDragging = true;
		StartCoroutine(ChangeThumbnailRenderOrder(true));
	}

}
