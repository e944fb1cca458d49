using UnityEngine;

public class ColorHelperThingScript : MonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float value;

    // Use this for initialization
    void Start()
    {

    }



    // Update is called once per frame
    void Update()
    {
        // Copies the inspector slider into the static value every frame.
        ColorHelper.debugValue = value;
    }
}
