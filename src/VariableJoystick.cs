/*
 * A joystick placed by its JoystickType: Fixed stays where the scene put it, Floating appears where
 * the pointer goes down and hides on release, and Dynamic also follows the finger once the drag
 * passes MoveThreshold.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VariableJoystick : Joystick {

	[SerializeField] private float moveThreshold = 1;
	public JoystickType joystickType = JoystickType.Fixed;

	protected override void Start()
	{
		base.Start();
		if (joystickType != JoystickType.Fixed)
			background.gameObject.SetActive(false);
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		if (joystickType != JoystickType.Fixed)
		{
			background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
			background.gameObject.SetActive(true);
		}
		base.OnPointerDown(eventData);
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (joystickType != JoystickType.Fixed)
			background.gameObject.SetActive(false);
		base.OnPointerUp(eventData);
	}

	protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
	{
		if (joystickType == JoystickType.Dynamic && magnitude > moveThreshold)
			background.anchoredPosition += normalised * (magnitude - moveThreshold) * radius;
		base.HandleInput(magnitude, normalised, radius, cam);
	}
}
