/*
 * Tints the attached Light with onColour or offColour according to the state field, reapplying it
 * every frame so a direct change to state shows by the next frame.
 */
using UnityEngine;

public class IndicatorLight : MonoBehaviour
{
	public Color offColour = Color.red;
	public Color onColour = Color.green;
	public bool state = false;
	private	Light linkedLight;

	void Start()
	{
		linkedLight = GetComponent<Light>();
		SetColour();
	}

	private void Update()
	{
		SetColour();
	}

	public void SetColour()
	{
		switch (state)
		{
			case (false):
				linkedLight.color = offColour;
				break;
			case (true):
				linkedLight.color = onColour;
				break;
		}
	}
}
