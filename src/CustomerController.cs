using UnityEngine;

/// <summary>
/// What a drink being served needs to know of a customer; the customers' behaviour is not here.
/// </summary>
public class CustomerController : MonoBehaviour {
	public int seatNumber;
	public bool isFadingIn;
	public bool isFadingOut;
	public bool drinkHighlight;
	public string drinkReceivedName;
	public int drinkReceivedCode;
	public string drinkOrderName;
	public float earningMultiplier;
}
