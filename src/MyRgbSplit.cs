using UnityEngine;

//Camera effect settings
public class MyRgbSplit : MonoBehaviour {
    public float Rnd_amount, visibility;
}
