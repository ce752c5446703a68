/*
 * Key–value row: resets its transform and writes the given key and value strings into two labels.
 */
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityPointItem : MonoBehaviour {

	public UILabel lblKey;
	
	public UILabel lblValue;
	
	public void SetData(string key,string value) {
		ExtraMethods.Reset(transform);
		lblKey.text = key;
		lblValue.text = value;
	}
}
