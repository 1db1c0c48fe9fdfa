/*
 * Coroutine that puts a texture into a RawImage. It reuses a texture already cached on the
 * ImageDrariTec; otherwise it loads a picture through ImageLoader or, for a video URL, uses a
 * bundled clapper texture. Oversized results are scaled down, assigned and cached back on the
 * ImageDrariTec. numLoadingImages is raised after the null check and lowered on each later exit,
 * so it counts loads in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.VideoioModule;

public partial class LocalGallery : MonoBehaviour
{
    IEnumerator loadImage(RawImage imageToPutTextureIn, float delayLoadingSeconds, ImageDrariTec imageDrariTec, string url, bool adjustThumb = false)
    {
        if (imageToPutTextureIn == null)
        {
            yield break;
        }
        numLoadingImages++;

        if (delayLoadingSeconds > 0)
        {
            yield return new WaitForSeconds(delayLoadingSeconds);
        }

        // The delay gives the target time to be destroyed. Leaving here undoes the earlier
        // increment.
        if (imageToPutTextureIn.IsDestroyed())
        {
            numLoadingImages--;
            yield break;
        }

        // A texture cached by an earlier call is reused without loading. Only rawImageFull gets
        // its aspect ratio adjusted.
        if (imageDrariTec && imageDrariTec.image)
        {
            imageToPutTextureIn.texture = imageDrariTec.image;
            if (imageToPutTextureIn.texture != null && imageToPutTextureIn == rawImageFull)
            {
                AdjustMainScreenAspectRatio(imageToPutTextureIn);
            }
            Debug.Log("loadImage: leaving early as imageDrariTec.image is already there! texture not null "
                + (imageToPutTextureIn.texture != null) + ", 2nd condition " + (imageToPutTextureIn == rawImageFull));
            numLoadingImages--;
            yield break;
        }

        // Mirror wrap mode marks the texture as not yet loaded. The wait loop below ends only once
        // myTexture's wrap mode is something other than Mirror.
        Texture2D myTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
        myTexture.wrapMode = TextureWrapMode.Mirror;
        myTexture.filterMode = FilterMode.Bilinear;

        Debug.Log(Time.frameCount + " loadImage called for " + url + " with imageToPutTextureIn: " + imageToPutTextureIn.gameObject.name);

        if (!isVideo(url))
        {
            StartCoroutine(ImageLoader.loadImageIntoTextureSimple(imageFromFile =>
            {
                myTexture = imageFromFile;
            }, url, myTexture, imageDrariTec));

            // Reaching countMax frames only logs a message once. The loop keeps waiting after
            // that.
            int count = 0;
            int countMax = 1500;

            while (myTexture.wrapMode == TextureWrapMode.Mirror)
            {
                yield return null; // wait for next frame
                count++;
                if (count == countMax)
                {
                    Debug.Log("loadImage. Download is slow or broken: " + url);
                }
            }
        }
        else
        {
            // The placeholder is destroyed before it is replaced, so it is not left behind unused.
            if (myTexture != null)
            {
                Destroy(myTexture);
            }

            string min = "Textures/clapper2";

            myTexture = Resources.Load<Texture2D>(min);
        }

        // Scaling keeps the aspect ratio and happens only for readable textures. In the landscape
        // case, 4096x3000 gives uau = 0.5, so the height becomes 1500 and the width becomes
        // maxTextureWidth. Square images take the portrait branch, which scales by 1300 / height.
        if (myTexture.width > maxTextureWidth || myTexture.height > maxTextureHeight)
        {
            Debug.Log("loadImage. Width or height needs resize. This should only happen if OpenCV loading fails, but WebRequest works: " + myTexture.width + " x " + myTexture.height);

            if (myTexture.isReadable)
            {
                if (myTexture.width > myTexture.height)
                {
                    float uau = (2048.0f / myTexture.width);
                    int width = maxTextureWidth;
                    int height = (int)(myTexture.height * uau);
                    TextureScaler.ScaleWithLinearRows(myTexture, width, height);
                }
                else
                {
                    float uau = (1300.0f / myTexture.height);
                    int width = (int)(myTexture.width * uau);
                    int height = maxTextureHeight;
                    TextureScaler.ScaleWithLinearRows(myTexture, width, height);
                }
            }
        }

        if (!imageToPutTextureIn)
        {
            Debug.Log("loadImage has no valid imageToPutTextureIn for " + url);
        }
        else
        {
            // The rotation is reset and rawImageFull is shown whatever the target is. The parent's
            // Button, if there is one, is made clickable.
            imageToPutTextureIn.texture = myTexture;
            imageToPutTextureIn.gameObject.transform.rotation = Quaternion.identity;
            rawImageFull.gameObject.SetActive(true);
            Button button = imageToPutTextureIn.gameObject.transform.parent.GetComponent<Button>();
            if (button)
            {
                Debug.Log("button.interactable = true !!");
                button.interactable = true;
            }
            Debug.Log("rawImageFull " + rawImageFull.name + ", imageToPutTextureIn " + imageToPutTextureIn.name);
            if (imageToPutTextureIn.texture != null && imageToPutTextureIn == rawImageFull)
            {
                Debug.Log("loadImage in imageToPutTextureIn == rawImageFull. Will enable rawImageFull now! " + url);
                AdjustMainScreenAspectRatio(imageToPutTextureIn);
                rawImageFull.color = Color.white;
            }
            if (adjustThumb)
            {
                AdjustThumbnailAspectRatio(imageToPutTextureIn);
            }

            Debug.Log("making image opaque in loadImage");
            // An alpha of 38 is far above 1, so the image is drawn fully opaque.
            imageToPutTextureIn.color = new Vector4(38, 38, 38, 38);
        }
        // Caching the texture lets the next call for this ImageDrariTec take the early return.
        if (imageDrariTec)
        {
            imageDrariTec.image = myTexture;
        }
        numLoadingImages--;
    }
}
