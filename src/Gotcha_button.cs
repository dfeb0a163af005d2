/*
 * Result screen after a gotcha draw: the apply, share, retry and exit buttons all feed one handler
 * that branches on the clicked object's name. Apply saves the drawn penguin team or skin from
 * TempstaticMemory into PlayerPrefs. Apply and Exit pick the phone or pad game scene name and then
 * load the Loading scene, and Retry reloads Gotcha.
 */
using UnityEngine;

public class Gotcha_button : MonoBehaviour{
    
    
    public GameObject apply_button;
    public GameObject share_button;
    public GameObject retry_button;
    public GameObject exit_button;
    public GameObject ispenguin;
    
    void Start () {
    // Retry is greyed out and its collider disabled when fewer than 15 ducks remain, the amount
    // Gotcha_shot deducts per draw; for example, 14 ducks leaves it unclickable.
    int duck = EncryptIO.GetIntData("duck", EncryptIO.secretKey );
    if (duck < 15)
    {
        retry_button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ready_btn07_dis";
        retry_button.GetComponent<BoxCollider>().enabled = false;
    }

        // Removing before adding keeps Button_On registered once per button, even if the listener
        // already held it.
        UIEventListener.Get(apply_button).onClick  -= Button_On;
        UIEventListener.Get(apply_button).onClick  += Button_On;

        UIEventListener.Get(share_button).onClick -= Button_On;
        UIEventListener.Get(share_button).onClick += Button_On;
        UIEventListener.Get(retry_button).onClick -= Button_On;
        UIEventListener.Get(retry_button).onClick += Button_On;
        UIEventListener.Get(exit_button).onClick  -= Button_On;
        UIEventListener.Get(exit_button).onClick  += Button_On;
        
        share_button.transform.FindChild("Label").GetComponent<UILabel>().text = TempstaticMemory.Share_Button_Name;
        apply_button.transform.FindChild("Label").GetComponent<UILabel>().text = TempstaticMemory.Apply_Button_Name; 
        retry_button.transform.FindChild("Label").GetComponent<UILabel>().text = TempstaticMemory.Retry_Button_Name;
    }


    void Button_On(GameObject go){
        if(go.name == "Apply"){
            // Whether ispenguin is active decides which prize kind is saved; the team is already
            // stored zero-based in tempPenguinTeam.
            if( ispenguin.activeSelf){
                PlayerPrefs.SetInt("selectPenguinTeam" , TempstaticMemory.tempPenguinTeam);
            }else{
                // The assignment updates the in-memory skinNumber and the saved one to the same
                // value.
                PlayerPrefs.SetInt("skinNumber",  TempstaticMemory.skinNumber =  TempstaticMemory.tempskinNumber);
            }

            if(TempstaticMemory.isPhone){
                TempstaticMemory.sceneName = "Game";
            }else {
                TempstaticMemory.sceneName = "Game_pad";
            }
            Application.LoadLevel("Loading");
        }
        if(go.name == "Share"){
           go.GetComponent< TestScreenShot >().SendMessage("ShareProcess", SendMessageOptions.DontRequireReceiver);
        }
        if(go.name == "Retry"){
            Application.LoadLevel("Gotcha");
        }
        if(go.name ==  "Exit"){
            if(TempstaticMemory.isPhone){
                TempstaticMemory.sceneName = "Game";
            }else {
                TempstaticMemory.sceneName = "Game_pad";
            }        
            Application.LoadLevel("Loading");
        }
    }
}
