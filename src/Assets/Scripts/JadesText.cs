using UnityEngine;
using UnityEngine.UI;

public class JadesText : MonoBehaviour
{
    private float jades;

    public Text jadeText;

	// Use this for initialization
	void Start ()
    {
        jadeText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Easing toward jades + 0.9 lets the truncated display actually reach the integer. A
        // target of 100.9 shows 100, not a value stuck at 99.
        jades = Mathf.Lerp(jades, (int)EconomyManager.GetInstance().jades + 0.9f, Time.deltaTime * 4.0f);
          jadeText.text = ToolManager.instance.SetNumberFormat((int)jades);
    }
}
