/*
 * Runs a looping carousel over this object's child images, with one indicator dot per image. A
 * float Offset, measured in image gaps, positions every image. Update eases Offset toward the
 * active image, wraps each image into a repeating strip, auto-advances ActiveImage every
 * SwitchDelay seconds and recolors the dots when it changes. OnDrag moves Offset directly and
 * resets the timer, and OnEndDrag hands control back to the easing.
 */
#pragma warning disable 0649
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageCarousel : MonoBehaviour, IDragHandler, IEndDragHandler {
	public float ImageGap, DotGap;
	public float Offset;
	public Image DotPrefab;
	private Image[] Dots;
	public int ActiveImage;
	public int LastActiveImage = -1;
	private Transform[] Images;
	public Color[] DotColors;
	public bool Dragging;
	public float SwitchTime, SwitchDelay;
	void Start() {
		int count = transform.childCount;
		Images = new Transform[count];
		Dots = new Image[count];
		RectTransform rectTransform = (RectTransform)transform;
		float centerX = (rectTransform.offsetMin.x + rectTransform.offsetMax.x) * 0.5f;
		for (int i = 0; i < count; i++) {
			Images[i] = transform.GetChild(i);
			// Dots are centered on the rect's midpoint: with 4 images and DotGap 20 they sit at
			// centerX -40, -20, 0 and +20.
			Vector3 pos = new Vector3(centerX + (i - 0.5f * count) * DotGap, rectTransform.offsetMin.y, 0);
			Dots[i] = Instantiate(DotPrefab, pos, Quaternion.identity);
			Dots[i].transform.SetParent(transform.parent, true);
			Dots[i].transform.localPosition = pos;
			Dots[i].color = DotColors[0];
		}
	}
	
	void Update() {
		// Fix image offset until drag or timer is over
		if (!Dragging) {
			// Image i sits at i + Offset (wrapped), so Offset = count - ActiveImage brings the
			// active image to 0. The two checks below pick the nearer equivalent target: with 4
			// images, ActiveImage 0 and Offset 0.3, the target becomes 0 instead of 4.
			float target = Images.Length - ActiveImage;

			if (ActiveImage == 0 && Offset <= 1.5f)
				target = 0;
			if (ActiveImage == 1 && Offset <= 0.5f)
				target = -1;

			// Exponential easing that closes 8·deltaTime of the remaining gap each frame.
			Offset += 8 * Time.deltaTime * (target - Offset);
		}

		// Update images positions
		for (int i = 0; i < Images.Length; i++) {

			// Wrapped into [-1, count-1): with 4 images, Offset 3.2 puts image 2 at 5.2, then at
			// 1.2.
			float position = i + Offset;
			while (position >= Images.Length - 1) position -= Images.Length;
			while (position < -1) position += Images.Length;

			Images[i].localPosition = new Vector3(position * ImageGap, 0, 0);
		}

		// Repeat carousel
		if (Offset > Images.Length)
			Offset -= Images.Length;
		if (Offset < 0)
			Offset += Images.Length;

		// Change active photo
		if (SwitchTime >= SwitchDelay) {
			ActiveImage = (ActiveImage + 1) % Images.Length;
			// Subtracting instead of zeroing keeps the leftover time, so the interval doesn't
			// drift.
			SwitchTime -= SwitchDelay;
		}

		// LastActiveImage starts at -1 so the dots get colored on the first frame.
		if (LastActiveImage != ActiveImage) {

			foreach(Image dot in Dots){
				dot.color = DotColors[0];
			}

			Dots[ActiveImage].color = DotColors[1];
		}
		SwitchTime += Time.deltaTime;
		LastActiveImage = ActiveImage;
	}

	public void OnDrag(PointerEventData eventData) {
		Offset += eventData.delta.x / ImageGap;
		// This inverts the easing target: with 4 images and Offset 1.4, rounding gives 1 and
		// ActiveImage becomes 3.
		ActiveImage = (Images.Length - Mathf.RoundToInt(Offset)) % Images.Length;
		while (ActiveImage < 0) ActiveImage += Images.Length;
		Dragging = true;
		SwitchTime = 0f;
	}

	public void OnEndDrag(PointerEventData eventData) {
		Dragging = false;
	}
}
