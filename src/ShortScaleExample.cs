/*
 * Every frame, shows ShortScaleString's formatting of the input field's number, keeping the last
 * value that parsed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShortScaleExample : MonoBehaviour {

	public InputField inputTarget;
	private double inputValue;
	
	public Text outputTarget;
	
	// Update is called once per frame
	void Update () {
		double parsed;
		if (double.TryParse(inputTarget.text, out parsed)) inputValue = parsed;
		outputTarget.text = ShortScaleString.parseDouble(inputValue, 1, 1000, true);
	}
}
