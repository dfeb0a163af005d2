/*
 * Applies the font chosen at load time to every label in the scene during Awake, then upper-cases
 * each label's text in Start.
 */
using UnityEngine;

public class LabelFontChanger : MonoBehaviour {

    void Awake()
    {
        UILabel[] labels = GameObject.FindObjectsOfType(typeof(UILabel)) as UILabel[];
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].trueTypeFont = TempstaticMemory.Font_Name;
        }
    }

    void Start()
    {
        UILabel[] labels = GameObject.FindObjectsOfType(typeof(UILabel)) as UILabel[];
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = labels[i].text.ToUpper();
        }

    }
}
