/*
 * Writes the same string into two Text components so both always display identical content.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChanggText : MonoBehaviour {

    public Text ChangeText1;
    public Text ChangeText2;

    public void ChangeText(string ChangeString)
    {
        ChangeText1.text = ChangeString;
        ChangeText2.text = ChangeString;
    }
}
