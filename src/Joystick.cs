using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Which stick axes are read, and how the stick is placed.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }
public enum JoystickType { Fixed, Floating, Dynamic }

/*
 * An on-screen stick. A press and each drag turn the pointer's offset from the background's centre,
 * over the background's half size (the radius), into Horizontal and Vertical within the unit
 * circle; the handle sits at that input times the radius. Release puts both back to zero.
 */
public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

	public float Horizontal { get { return input.x; } }
	public float Vertical { get { return input.y; } }

	public AxisOptions axisOptions = AxisOptions.Both;
	[SerializeField] protected RectTransform background;
	public RectTransform handle;

	RectTransform baseRect;
	Vector2 input = Vector2.zero;

	protected virtual void Start()
	{
		baseRect = GetComponent<RectTransform>();
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		OnDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 radius = background.sizeDelta / 2;
		input = (eventData.position - (Vector2)background.position) / radius;
		if (axisOptions == AxisOptions.Horizontal)
			input.y = 0;
		else if (axisOptions == AxisOptions.Vertical)
			input.x = 0;
		HandleInput(input.magnitude, input.normalized, radius, null);
		handle.anchoredPosition = input * radius;
	}

	protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
	{
		if (magnitude > 1)
			input = normalised;
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		input = Vector2.zero;
		handle.anchoredPosition = Vector2.zero;
	}

	protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
	{
		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(baseRect, screenPosition, null, out localPoint);
		return localPoint;
	}
}
