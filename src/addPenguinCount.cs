using UnityEngine;
using System.Collections;

/// <summary>
/// Shows "+N" on this object's label for a moment.
/// </summary>
public class addPenguinCount : MonoBehaviour {
	public float showTime = 1f;

	public void setCount(int count) {
		gameObject.SetActive(true);
		GetComponent<UILabel>().text = "+" + count;
		StopCoroutine("HideCount");
		StartCoroutine("HideCount");
	}

	IEnumerator HideCount() {
		yield return new WaitForSeconds(showTime);
		gameObject.SetActive(false);
	}
}
