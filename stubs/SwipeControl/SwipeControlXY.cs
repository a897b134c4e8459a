// Stand-in for the swipe-control asset's SwipeControlXY: a two-axis value dragged by a finger.
// A touch that begins inside the active area (a GUI rect, y down, in the space of `matrix`)
// drags the value by one per pxDistBetweenValues pixels, against the drag and between 0 and
// maxValue; on release it settles on the nearest whole value. smoothValue follows it each frame.
using UnityEngine;

public class SwipeControlXY : MonoBehaviour
{
	// Share of the remaining way smoothValue goes per second (times deltaTime, at most all).
	const float SmoothSpeed = 10f;

	public Vector2 pxDistBetweenValues = new Vector2(100f, 100f);
	public Vector2 maxValue = new Vector2(1f, 1f);
	public Vector2 smoothValue;
	/// <summary>The GUI matrix the active area is drawn with.</summary>
	public Matrix4x4 matrix = Matrix4x4.identity;

	Vector2 value;
	Rect activeArea;
	// The finger dragging the value, else -1.
	int fingerId = -1;
	Vector2 touchStart;
	Vector2 valueAtTouchStart;

	public void SetActiveArea(Rect area)
	{
		activeArea = area;
	}

	/// <summary>The asset's edge rects are for drawing; nothing here uses them.</summary>
	public void CalculateEdgeRectsFromActiveArea(Rect area)
	{
	}

	/// <summary>Puts the value and smoothValue at 0 and drops any drag.</summary>
	public void Setup()
	{
		value = new Vector2(Mathf.Clamp(0f, 0f, maxValue.x), Mathf.Clamp(0f, 0f, maxValue.y));
		smoothValue = value;
		fingerId = -1;
	}

	void Update()
	{
		bool held = false;
		foreach (Touch touch in Input.touches)
		{
			if (fingerId < 0 && touch.phase == TouchPhase.Began && activeArea.Contains(ToArea(touch.position)))
			{
				fingerId = touch.fingerId;
				touchStart = ToArea(touch.position);
				valueAtTouchStart = value;
			}
			if (touch.fingerId != fingerId)
				continue;
			Vector2 drag = ToArea(touch.position) - touchStart;
			value.x = Drag(valueAtTouchStart.x, drag.x, pxDistBetweenValues.x, maxValue.x);
			value.y = Drag(valueAtTouchStart.y, drag.y, pxDistBetweenValues.y, maxValue.y);
			held = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
		}
		// Ended, cancelled or gone from the screen: settle on the nearest whole value.
		if (fingerId >= 0 && !held)
		{
			fingerId = -1;
			value.x = Mathf.Clamp(Mathf.Round(value.x), 0f, maxValue.x);
			value.y = Mathf.Clamp(Mathf.Round(value.y), 0f, maxValue.y);
		}
		smoothValue.x = Follow(smoothValue.x, value.x);
		smoothValue.y = Follow(smoothValue.y, value.y);
	}

	// A screen point (pixels, y up) in the GUI space of the matrix (y down).
	Vector2 ToArea(Vector2 screenPoint)
	{
		Vector3 gui = new Vector3(screenPoint.x, Screen.height - screenPoint.y, 0f);
		return matrix.inverse.MultiplyPoint3x4(gui);
	}

	static float Drag(float start, float dragPixels, float pxPerValue, float max)
	{
		if (pxPerValue == 0f)
			return Mathf.Clamp(start, 0f, max);
		return Mathf.Clamp(start - dragPixels / pxPerValue, 0f, max);
	}

	static float Follow(float current, float target)
	{
		float next = Mathf.Lerp(current, target, SmoothSpeed * Time.deltaTime);
		return Mathf.Abs(target - next) < 0.001f ? target : next;
	}
}
