/*
 * Button that leaves the gotcha screen: on click it stores the phone or pad game scene name and
 * loads the Loading scene.
 */
using UnityEngine;

public class Gotcha_exit : MonoBehaviour{
    // Use this for initialization
    void Start () {
    
    UIEventListener.Get(gameObject).onClick -= Button_On;
    UIEventListener.Get(gameObject).onClick += Button_On;

    }
    
    void Button_On(GameObject go){
        
    if(TempstaticMemory.isPhone){
        TempstaticMemory.sceneName = "Game";
    }else {
        TempstaticMemory.sceneName = "Game_pad";
    }        
    Application.LoadLevel("Loading");
    }
}
