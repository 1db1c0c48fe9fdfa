/*
 * Draws a two-axis colour-picking square and tracks a pointer-chosen point on it as a 0–1 pair.
 * The texture varies two channels of the colour model chosen by `mode`, while `pickBarValue` fixes
 * the third. Pointer presses and drags map screen points into the rect, store the result in
 * `currentValue`, raise `onValueChanged`, then call `Refresh` to redraw the texture and move the
 * indicator. `Initialize` builds the texture lazily at a quarter of the rect size, at most 512 per
 * side, and `Refresh` calls it itself. `mode`, `pickBarValue` and `lValue` are set from outside
 * and only take effect at the next `Refresh`.
 */
using ColorMode = ColorPickerUtil.ColorPicker.ColorMode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;

namespace ColorPickerUtil
{
 /// <summary>
 /// The `ICanvasElement` callbacks at the end are empty, so the canvas rebuild loop does nothing
 /// with this component beyond calling them.
 /// </summary>
 public class PickArea : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
      [SerializeField] private RectTransform indicator;
      [SerializeField] private Image indicatorImage;

      /// <summary>
      ///   <para>Function definition for a vector2 based event.</para>
      /// </summary>
      public  ColorPickerVector2Event onValueChanged;

      /// <summary>
      /// Picks which pair of channels the two axes vary in `Refresh`; any value outside the listed
      /// cases leaves the texture unchanged.
      /// </summary>
      [HideInInspector] public ColorMode mode;
      /// <summary>
      /// The fixed channel as a 0–1 fraction, scaled in `Refresh`: ×360 for hue, ×100 for Lab
      /// lightness, ×255−128 for Lab a/b, and used directly for saturation, value and RGB.
      /// </summary>
      [HideInInspector] public float pickBarValue;
      /// <summary>
      /// Only read to choose the indicator colour: above 62 it turns black, otherwise white.
      /// </summary>
      [HideInInspector] public float lValue;
      private Texture2D pickTexture;
      private RectTransform pickRect;
      /// <summary>
      /// Each axis stays within 0–1, with 0 meaning the left or bottom edge of `pickRect`, because
      /// the pointer update subtracts `rect.position`.
      /// </summary>
      private Vector2 currentValue;
      /// <summary>
      /// Set on each left press: zero when the press misses the indicator, or the press point in
      /// the indicator's local space when it hits, and then subtracted from every later drag
      /// position.
      /// </summary>
      private Vector2 dragOffset;

      Transform ICanvasElement.transform
    {
      get { return transform; }
    }

      /// <summary>
      /// The setter clamps each axis, e.g. (1.4, −0.2) becomes (1, 0), and redraws, but unlike
      /// pointer input it does not raise `onValueChanged`.
      /// </summary>
      public Vector2 Value
    {
      get { return currentValue; }
      set
      {
        currentValue.x = Mathf.Clamp01(value.x);
        currentValue.y = Mathf.Clamp01(value.y);
        Refresh();
      }
    }

      protected override void OnEnable()
    {
      base.OnEnable();
      Initialize();
      // A quarter-resolution texture keeps the per-pixel loops in `Refresh` cheap, e.g. an 800×600
      // rect gives 200×150 and a 3000-wide rect is capped at 512.
      int width = (int)Mathf.Clamp(pickRect.rect.width * 0.25f, 0.0f, 512f);
      int height = (int)Mathf.Clamp(pickRect.rect.height * 0.25f, 0.0f, 512f);
      // Returning here also skips `Refresh`, so the texture is only redrawn when its size had to
      // change.
      if (pickTexture.width == width && pickTexture.height == height)
        return;
      // The old texture belongs to this component and is freed before being replaced so it does
      // not linger.
      Object.DestroyImmediate(pickTexture);
      pickTexture = new Texture2D(width, height) {
        wrapMode = TextureWrapMode.Clamp
      };
      GetComponent<RawImage>().texture = pickTexture;
      Refresh();
    }

      public void Initialize()
    {
      // A non-null `pickRect` marks the component as already initialised, which makes the repeated
      // calls from `Awake`, `OnEnable` and `Refresh` cheap.
      if (pickRect != null)
        return;
      pickRect = GetComponent<RectTransform>();
      int width = (int)Mathf.Clamp(pickRect.rect.width * 0.25f, 0.0f, 512f);
      int height = (int)Mathf.Clamp(pickRect.rect.height * 0.25f, 0.0f, 512f);
      pickTexture = new Texture2D(width, height) {
        wrapMode = TextureWrapMode.Clamp
      };
      GetComponent<RawImage>().texture = pickTexture;
      // With no transition, `Selectable` never tints this graphic on hover or press.
      transition = Transition.None;
    }

      protected override void Awake()
    {
      base.Awake();
      Initialize();
    }

      protected override void OnDestroy()
    {
      base.OnDestroy();
      // Frees the texture this component created; nothing else releases it.
      Object.DestroyImmediate(pickTexture);
    }

      public override void OnPointerDown(PointerEventData eventData)
    {
      // Right and middle presses are ignored here and in `OnDrag`.
      if (eventData.button != PointerEventData.InputButton.Left)
        return;
      base.OnPointerDown(eventData);
      dragOffset = Vector2.zero;
      // A press on the indicator only records where it was grabbed and keeps the value; a press
      // elsewhere jumps the value straight to the pointer.
      if (RectTransformUtility.RectangleContainsScreenPoint(indicator, eventData.position, eventData.enterEventCamera))
      {
        Vector2 localPoint;
        // If the point cannot be mapped, `dragOffset` stays zero from the reset above.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(indicator, eventData.position, eventData.pressEventCamera, out localPoint))
          return;
        dragOffset = localPoint;
      }
      else
        UpdateFromPointer(eventData, eventData.pressEventCamera);
    }

      public void OnDrag(PointerEventData eventData)
    {
      if (eventData.button != PointerEventData.InputButton.Left)
        return;
      UpdateFromPointer(eventData, eventData.pressEventCamera);
    }

      public void OnInitializePotentialDrag(PointerEventData eventData)
    {
      // Dragging starts on the first movement, so the value follows the pointer without a dead
      // zone.
      eventData.useDragThreshold = false;
    }

      private void UpdateFromPointer(PointerEventData eventData, Camera eventCamera)
    {
      Vector2 localPoint;
      // Points that cannot be projected onto the rect's plane are ignored, and the value and event
      // stay untouched.
      if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(pickRect, eventData.position, eventCamera, out localPoint))
        return;
      // Moves the origin to the rect's bottom-left corner, e.g. a 200×100 rect with centred pivot
      // has `rect.position` (−100, −50), so local (0, 0) becomes (100, 50) and the value becomes
      // (0.5, 0.5).
      localPoint -= pickRect.rect.position;
      currentValue.x = Mathf.Clamp01((localPoint.x - dragOffset.x) / pickRect.rect.width);
      currentValue.y = Mathf.Clamp01((localPoint.y - dragOffset.y) / pickRect.rect.height);
      // Listeners get the new value before the texture and indicator are redrawn.
      onValueChanged.Invoke(currentValue);
      Refresh();
    }

      public   void Refresh()
      {
          Initialize();
          // Puts the indicator at the value scaled back up to the rect's size in pixels.
          indicator.anchoredPosition = new Vector2(currentValue.x * pickRect.rect.width, currentValue.y * pickRect.rect.height);
          // Every case writes one texel per (x, y) with x = index2 and y = index1; each axis
          // fraction is index/size, so the last column or row reaches (size−1)/size rather than 1.
          // E.g. in `HSV_H`, x gives saturation, y gives value, and hue is `pickBarValue`×360.
          switch (mode)
          {
              case ColorMode.HSV_H:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          HsvColor hsv = new HsvColor();
                          hsv.Hue = pickBarValue * 360f;
                          hsv.Saturation = index2 / (float) pickTexture.width;
                          hsv.Value = index1 / (float) pickTexture.height;
                          hsv.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, hsv.ToRgbColorStandard());
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.HSV_S:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          HsvColor hsv = new HsvColor();
                          hsv.Hue = index2 / (float) pickTexture.width * 360f;
                          hsv.Saturation = pickBarValue;
                          hsv.Value = index1 / (float) pickTexture.height;
                          hsv.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, hsv.ToRgbColorStandard());
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.HSV_V:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          HsvColor hsv = new HsvColor();
                          hsv.Hue = index2 / (float) pickTexture.width * 360f;
                          hsv.Saturation = index1 / (float) pickTexture.height;
                          hsv.Value = pickBarValue;
                          hsv.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, hsv.ToRgbColorStandard());
                          ++index2;
                      }
                  }
                  break;
              // The RGB cases write the colour directly with no conversion, and alpha is always 1.
              case ColorMode.RGB_R:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          Color color;
                          color.r = pickBarValue;
                          color.g = index1 / (float) pickTexture.height;
                          color.b = index2 / (float) pickTexture.width;
                          color.a = 1f;
                          pickTexture.SetPixel(index2, index1, color);
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.RGB_G:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          Color color;
                          color.r = index1 / (float) pickTexture.height;
                          color.g = pickBarValue;
                          color.b = index2 / (float) pickTexture.width;
                          color.a = 1f;
                          pickTexture.SetPixel(index2, index1, color);
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.RGB_B:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          Color color;
                          color.r = index2 / (float) pickTexture.width;
                          color.g = index1 / (float) pickTexture.height;
                          color.b = pickBarValue;
                          color.a = 1f;
                          pickTexture.SetPixel(index2, index1, color);
                          ++index2;
                      }
                  }
                  break;
              // Lab lightness spans 0–100 and the a/b channels span −128 to 127, e.g. a fraction
              // of 0 gives −128 and 1 gives 127, before conversion to sRGB.
              case ColorMode.Lab_L:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          LabColor lab = new LabColor();
                          lab.Lightness = pickBarValue * 100f;
                          lab.GreenRed = index2 / (float) pickTexture.width * 255f - 128f;
                          lab.BlueYellow = index1 / (float) pickTexture.height * 255f - 128f;
                          lab.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, lab.ToSrgbColor());
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.Lab_a:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          LabColor lab = new LabColor();
                          lab.Lightness = index1 / (float) pickTexture.height * 100f;
                          lab.GreenRed = pickBarValue * 255f - 128f;
                          lab.BlueYellow = index2 / (float) pickTexture.width * 255f - 128f;
                          lab.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, lab.ToSrgbColor());
                          ++index2;
                      }
                  }
                  break;
              case ColorMode.Lab_b:
                  for (int index1 = 0; index1 < pickTexture.height; ++index1)
                  {
                      int index2 = 0;
                      while (index2 < pickTexture.width)
                      {
                          LabColor lab = new LabColor();
                          lab.Lightness = index1 / (float) pickTexture.height * 100f;
                          lab.GreenRed = index2 / (float) pickTexture.width * 255f - 128f;
                          lab.BlueYellow = pickBarValue * 255f - 128f;
                          lab.Alpha = 1f;
                          pickTexture.SetPixel(index2, index1, lab.ToSrgbColor());
                          ++index2;
                      }
                  }
                  break;
          }
          // `SetPixel` only changes the CPU copy; `Apply` uploads it so the `RawImage` shows the
          // new gradient.
          pickTexture.Apply();
          if (lValue > 62.0)
              indicatorImage.color = Color.black;
          else
              indicatorImage.color = Color.white;
      }

      /// <summary>
      /// Empty, as are the two methods after it, so canvas update stages trigger no redraw from
      /// here.
      /// </summary>
      public void Rebuild(CanvasUpdate executing)
    {
    }

      public void LayoutComplete()
    {
    }

      public void GraphicUpdateComplete()
    {
    }
    }
}
