using UnityEngine;
using UnityEngine.UI;

public class FontResizer : MonoBehaviour {
	Text _text;
	public int _baseFontSize = 22;

	// Use this for initialization
	void Start () {
		_text = GetComponent<Text>();
		
		// 640 is the design width, so 1280 px wide at base 22 gives 44.
		float fScale = (float)Screen.width / 640.0f; // 640 = 답(시안) iPhone4 너비.  자동 너비기준 설정 가능.
		float newFontSize = _baseFontSize * fScale;

		_text.resizeTextForBestFit = false;
		// Cast truncates, so 22.9 becomes 22.
		_text.fontSize = (int)newFontSize;
	}
}
