/*
 * Reorders this object's direct child thumbnails in the hierarchy by filename or file date,
 * ascending or descending, then shows the one checkmark object that matches the chosen sort. Each
 * sort reads the ImageDrariTec components from the children, sorts a copy with a static comparer,
 * reverses the copy for descending order, and moves each item with SetSiblingIndex. Other helpers
 * return the thumbnails as an array or a list, hide all checkmarks, and forward select-all to a
 * child ImageSelector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ThumbnailSorter : MonoBehaviour
{
    public GameObject dateAscCheck;
    public GameObject dateDescCheck;
    public GameObject nameAscCheck;
    public GameObject nameDescCheck;
    public void SortName(bool isAscending)
    {
        List<ImageDrariTec> imageDrariTecs = new List<ImageDrariTec>();
        for (int i = 0; i < transform.childCount; i++)
        {
            imageDrariTecs.Add(transform.GetChild(i).GetComponent<ImageDrariTec>());
        }
        // The copy is sorted so the original child order stays available for the URL lookup below.
        List<ImageDrariTec> imageDrariTecsCopy = new List<ImageDrariTec>(imageDrariTecs);
        SortImageListByFilename(imageDrariTecsCopy);
        if(isAscending == false)
        {
            imageDrariTecsCopy.Reverse();
        }
        for (int i = 0; i < imageDrariTecsCopy.Count; i++)
        {
            string imageURL = imageDrariTecsCopy[i].imageURL;
            // The first child in the original order whose imageURL matches is the one moved.
            for(int j = 0; j < imageDrariTecs.Count; j++)
            {
                if (imageDrariTecs[j].imageURL.Equals(imageURL))
                {
                    // Setting indices 0, 1, 2 in sorted order leaves the hierarchy matching the
                    // list; for example, sorted [C, A, B] moves C to 0, then A to 1, then B to 2.
                    imageDrariTecs[j].gameObject.transform.SetSiblingIndex(i);
                    break;
                }
            }
        }
        dateAscCheck.SetActive(false);
        dateDescCheck.SetActive(false);
        if (isAscending == false)
        {
            nameDescCheck.SetActive(true);
            nameAscCheck.SetActive(false);
        }
        else
        {
            nameDescCheck.SetActive(false);
            nameAscCheck.SetActive(true);
        }
    }
    public void SortByDate(bool isAscending)
    {
        List<ImageDrariTec> imageDrariTecs = new List<ImageDrariTec>();
        for (int i = 0; i < transform.childCount; i++)
        {
            imageDrariTecs.Add(transform.GetChild(i).GetComponent<ImageDrariTec>());
        }
        List<ImageDrariTec> imageDrariTecsCopy = new List<ImageDrariTec>(imageDrariTecs);
        SortImageListByDate(imageDrariTecsCopy);
        if (isAscending == false)
        {
            imageDrariTecsCopy.Reverse();
        }
        for (int i = 0; i < imageDrariTecsCopy.Count; i++)
        {
            // The date sort moves each sorted component directly, with no URL lookup.
            imageDrariTecsCopy[i].gameObject.transform.SetSiblingIndex(i);
        }
        nameDescCheck.SetActive(false);
        nameAscCheck.SetActive(false);
        if (isAscending)
        {
            dateAscCheck.SetActive(true);
            dateDescCheck.SetActive(false);
        }
        else
        {
            dateAscCheck.SetActive(false);
            dateDescCheck.SetActive(true);
        }
    }
    public ImageDrariTec[] GetImageDrariTecsArray()
    {
        // Unlike the list method, this also searches this object and deeper descendants, not only
        // direct children.
        return GetComponentsInChildren<ImageDrariTec>();
    }
    public List<ImageDrariTec> GetImageDrariTecsList()
    {
        List<ImageDrariTec> imageDrariTecs = new List<ImageDrariTec>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // A child without ImageDrariTec adds a null entry, so the list length always equals
            // childCount.
            imageDrariTecs.Add(this.transform.GetChild(i).GetComponent<ImageDrariTec>());
        }
        return imageDrariTecs;
    }
    public void SelectAllChildrenThumbnails()
    {
        // Only the first ImageSelector found is told to select all.
        GetComponentInChildren<ImageSelector>().SelectAll();
    }
    public static void SortImageListByDate(List<ImageDrariTec> images)
    {
        images.Sort((a, b) =>
        {
            // File dates are read again on every comparison, for both images, rather than once per
            // image.
            DateTime imageADate = FileHelper.getFileDate(a.imageURL);
            DateTime imageBDate = FileHelper.getFileDate(b.imageURL);

            // Returns a negative value when A is earlier, so the earliest file sorts first.
            return DateTime.Compare(imageADate, imageBDate);
        });
    }
    public static void SortImageListByFilename(List<ImageDrariTec> images)
    {
        images.Sort((a, b) =>
        {
            string filenameA = AlbumCommon.getFilenameFromFilenameWithPath(a.imageURL);
            string filenameB = AlbumCommon.getFilenameFromFilenameWithPath(b.imageURL);

            // Case-insensitive ordinal comparison treats "b.jpg" and "B.JPG" as equal and puts
            // "a10.png" before "a2.png", because '1' is lower than '2'.
            return String.Compare(filenameA, filenameB, StringComparison.OrdinalIgnoreCase);
        });
    }
    /// <summary>
    /// Hides all four checkmarks so that no sort shows as active.
    /// </summary>
    public void resetSortingCheckmarksAndBools()
    {
        dateAscCheck.SetActive(false);
        dateDescCheck.SetActive(false);
        nameDescCheck.SetActive(false);
        nameAscCheck.SetActive(false);
    }
}
