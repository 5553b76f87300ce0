/*
 * Keeps this object active only on Amazon when isAmazon is set, otherwise only on other markets; a
 * missing AdsManager counts as non-Amazon.
 */
using UnityEngine;

public class AmazonSwitcher  : MonoBehaviour {

	public bool isAmazon;

	void Start () {
		if (AdsManager.Instance) {
			if (AdsManager.Instance.market == Market.Amazon) {
				gameObject.SetActive (isAmazon);
			} else {
				gameObject.SetActive (!isAmazon);
			}
		} else {
			gameObject.SetActive (!isAmazon);
		}
	}
	

	void Update () {
		
	}
}
