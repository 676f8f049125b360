using UnityEngine;
using UnityEngine.UI;

public class ScribbleColorPart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnSliderAction(Slider slider)
    {
        // Slider 0..1 maps to scale 0.5..2.5; value 0.25 gives 1.
        transform.localScale = Vector3.one/2 + new Vector3(slider.value,slider.value,slider.value) * 2;
    }
}
