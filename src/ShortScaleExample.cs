using UnityEngine;
using UnityEngine.UI;

public class ShortScaleExample : MonoBehaviour {

	public InputField inputTarget;
	private double inputValue;
	
	public Text outputTarget;
	
	// Update is called once per frame
	void Update () {
		inputValue = double.Parse(inputTarget.text);
		outputTarget.text = ShortScaleString.parseDouble(inputValue, 1, 1000, true);
	}
}
