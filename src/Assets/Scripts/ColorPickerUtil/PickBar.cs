/*
 * A vertical slider that keeps a 0-1 value, moves an indicator along its height, and paints a
 * one-pixel-wide gradient texture for one channel of the current colour mode. Pointer presses and
 * drags turn the cursor height into the value, raise onValueChanged, then call Refresh to move the
 * indicator and repaint. Refresh takes the other two channels from pickAreaValue and mode, which
 * the owning picker sets. Initialize is guarded, so Awake, OnEnable and Refresh may each run
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ColorPickerUtil{
	public class PickBar : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
	{
		//▽▽▽▽▽▽▽▽▽▽ ドラッグ操作（ドラッグした際の初期化時に呼ばれる） ▽▽▽▽▽▽▽▽▽▽
		public void OnInitializePotentialDrag(PointerEventData eventv) {
			// With the threshold off, drag events arrive from the first pointer movement, so the
			// bar follows the cursor at once.
			eventv.useDragThreshold = false;
		}
		//△△△△△△△△△△ ドラッグ操作（ドラッグした際の初期化時に呼ばれる） △△△△△△△△△△
		
		//▽▽▽▽▽▽▽▽▽▽ ドラッグ操作（ドラッグ中） ▽▽▽▽▽▽▽▽▽▽
		public void OnDrag(PointerEventData eventv) {
			// Only the left button moves the value, matching OnPointerDown.
			if(eventv.button != PointerEventData.InputButton.Left){
				return;
			}
			UpdateDrag(eventv, eventv.pressEventCamera);
		}
		//△△△△△△△△△△ ドラッグ操作（ドラッグ中） △△△△△△△△△△
  
		//▽▽▽▽▽▽▽▽▽▽ ドラッグ操作（ドラッグを開始したとき） ▽▽▽▽▽▽▽▽▽▽
		public override void OnPointerDown(PointerEventData eventv) {
			if(eventv.button != PointerEventData.InputButton.Left){
				return;
			}
			// startPosition is reset on every press, so a press on the bar itself has no offset.
			base.OnPointerDown(eventv);
			
			//インジケーターの押下検出
			startPosition = Vector2.zero;
			if(RectTransformUtility.RectangleContainsScreenPoint(indicator, eventv.position, eventv.enterEventCamera)){
				Vector2 vector2;
				// A press on the indicator records where it was grabbed, and later drags subtract
				// that offset so the indicator does not jump to the cursor.
				if(RectTransformUtility.ScreenPointToLocalPointInRectangle(indicator, eventv.position, eventv.pressEventCamera, out vector2)){
					startPosition = vector2;
				}
			//バー側ならジャンプ
			}else{
				// A press outside the indicator jumps the value straight to the pointer.
				UpdateDrag(eventv, eventv.pressEventCamera);
			}
		}
		//△△△△△△△△△△ ドラッグ操作（ドラッグを開始したとき） △△△△△△△△△△

        protected override void Awake()
		{
			base.Awake();
			Initialize();
		}
		
		public void Initialize() {
			if(rectCache != null){
				return;
			}
			rectCache = GetComponent<RectTransform>();
			
			//バーに関わる画像の静的テクスチャ生成
			int height = (int)Mathf.Clamp(rectCache.rect.height * 0.25f, 0f, 512f);
			tex = new Texture2D(1, height);
			tex.wrapMode = TextureWrapMode.Clamp;
			gameObject.GetComponent<RawImage>().texture = tex;
			// With no transition, Selectable state tints do not recolour the gradient.
			transition = Selectable.Transition.None;
		}

		protected override void OnEnable() {
			base.OnEnable();
			Initialize();
			// The bar height may have changed while disabled, so the row count is recomputed and
			// the texture resized only when it differs.
			int height = (int)Mathf.Clamp(rectCache.rect.height * 0.25f, 0f, 512f);
			if(tex.height != height) {
				tex.Resize(1, height);
			}
            
		}
		
      	protected override void OnDestroy() {
			base.OnDestroy();
			// The texture is created at runtime, so it is destroyed here along with the bar.
			UnityEngine.Object.DestroyImmediate(tex);
		}
		
		//▽▽▽▽▽▽▽▽▽▽ Setter,Getter ▽▽▽▽▽▽▽▽▽▽
		public float Value {
			get {
				return this.rate;
			}
			// Setting the value clamps and redraws but does not raise onValueChanged; only pointer
			// input does.
			set {
				this.rate = Mathf.Clamp01(value);
				Refresh();
			}
		}
		//△△△△△△△△△△ Setter,Getter △△△△△△△△△△

		[SerializeField]
		private RectTransform indicator;	//インジケーター
		public ColorPickerFloatEvent onValueChanged;
		[HideInInspector]public ColorPicker.ColorMode mode;
		[HideInInspector]public Vector2 pickAreaValue;
		
		private RectTransform rectCache;
		private Texture2D tex;
		private Vector2 startPosition;	//ドラッグ開始位置
		private float rate;	//0~1の値.Refresh()で再描画する
		
		//▽▽▽▽▽▽▽▽▽▽ バーに表示する画像の再生成 ▽▽▽▽▽▽▽▽▽▽
		public void Refresh() {
			Initialize();
			// The indicator's y position is rate times the bar height; rate 0.5 on a 200-unit bar
			// puts it at 100.
			indicator.anchoredPosition = new Vector2(0f, rate * rectCache.rect.height);
			switch(mode) {
			case ColorPicker.ColorMode.HSV_H:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						HsvColor hsv = new HsvColor();
						// Row i maps to i/height, so the top row falls just short of the maximum:
						// with 100 rows it gets hue 356.4, not 360.
						hsv.Hue = i / (float)tex.height*360;
						hsv.Saturation = 1;
						hsv.Value = 1;
						hsv.Alpha = 1;

						tex.SetPixel(j, i, hsv.ToRgbColorStandard());
					}
				}
				break;
				
			case ColorPicker.ColorMode.HSV_S:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						HsvColor hsv = new HsvColor();
						hsv.Hue = pickAreaValue.x * 360;
						hsv.Saturation = i / (float)tex.height;
						hsv.Value = pickAreaValue.y;
						hsv.Alpha = 1;
						
						tex.SetPixel(j, i, hsv.ToRgbColorStandard());
					}
				}
				break;
				
			case ColorPicker.ColorMode.HSV_V:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						HsvColor hsv = new HsvColor();
						hsv.Hue = pickAreaValue.x * 360;
						hsv.Saturation = pickAreaValue.y;
						hsv.Value = i / (float)tex.height;
						hsv.Alpha = 1;
						
						tex.SetPixel(j, i, hsv.ToRgbColorStandard());
					}
				}
				break;
				
			case ColorPicker.ColorMode.RGB_R:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						Color col = new Color();
						col.r = i / (float)tex.height;
						col.g = pickAreaValue.y;
						col.b = pickAreaValue.x;
						col.a = 1;
						tex.SetPixel(j, i, col);
					}
				}
				break;
				
			case ColorPicker.ColorMode.RGB_G:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						Color col = new Color();
						col.r = pickAreaValue.y;
						col.g = i / (float)tex.height;
						col.b = pickAreaValue.x;
						col.a = 1;
						tex.SetPixel(j, i, col);
					}
				}
				break;
				
			case ColorPicker.ColorMode.RGB_B:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						Color col = new Color();
						col.r = pickAreaValue.x;
						col.g = pickAreaValue.y;
						col.b = i / (float)tex.height;
						col.a = 1;
						tex.SetPixel(j, i, col);
					}
				}
				break;
				
			case ColorPicker.ColorMode.Lab_L:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						LabColor col = new LabColor();
						col.Lightness = i / (float)tex.height*100;
						// pickAreaValue components in 0-1 map to a/b values from -128 to 127.
						col.GreenRed = pickAreaValue.x * 255 - 128;
						col.BlueYellow = pickAreaValue.y * 255 - 128;
						col.Alpha = 1;
						tex.SetPixel(j, i, col.ToSrgbColor());
					}
				}
				break;
				
			case ColorPicker.ColorMode.Lab_a:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						LabColor col = new LabColor();
						col.Lightness = pickAreaValue.y * 100;
						col.GreenRed = i / (float)tex.height*255-128;
						col.BlueYellow = pickAreaValue.x * 255 - 128;
						col.Alpha = 1;
						tex.SetPixel(j, i, col.ToSrgbColor());
					}
				}
				break;
				
			case ColorPicker.ColorMode.Lab_b:
				for(var i=0;i<tex.height;i++){
					for(var j=0;j<tex.width;j++){
						LabColor col = new LabColor();
						col.Lightness = pickAreaValue.y * 100;
						col.GreenRed = pickAreaValue.x * 255 - 128;
						col.BlueYellow = i / (float)tex.height*255-128;
						col.Alpha = 1;
						tex.SetPixel(j, i, col.ToSrgbColor());
					}
				}
				break;
						}
					// Apply uploads the SetPixel changes to the GPU; without it the image would
					// not change.
					tex.Apply();
					}
				//△△△△△△△△△△ バーに表示する画像の再生成 △△△△△△△△△△
				
				
				//▽▽▽▽▽▽▽▽▽▽ バーに表示を押したとき ▽▽▽▽▽▽▽▽▽▽
				void UpdateDrag(PointerEventData eventv, Camera cam) {
					Vector2 localCursor;
					if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectCache, eventv.position, cam, out localCursor)){
						return;
					}
					// Local points are measured from the pivot, so subtracting rect.position makes
					// y count from the bottom edge: on a 200-unit bar with a centred pivot, local
					// y 50 becomes 150, giving rate 0.75.
					localCursor -= rectCache.rect.position;
					
					//バーに押下によるインジケーター移動
					//ScreenPointToLocalPointInRectangle()で取得した相対座標から、クリックした座標を引き値を算出
					rate = Mathf.Clamp01((localCursor.y - startPosition.y) / rectCache.rect.height);
					// Listeners are told before the bar repaints.
					onValueChanged.Invoke(rate);
					Refresh();
				}
				//△△△△△△△△△△ バーに表示を押したとき △△△△△△△△△△
				
				
				public void Rebuild(CanvasUpdate executing) {
				}
				
				public void LayoutComplete() {
				}
				
				public void GraphicUpdateComplete() {
				}
			}
		}
