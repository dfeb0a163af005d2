/*
 * Popup view whose SetPopupData shows a skin's preview sprite and name; skinController fills it
 * for skins that are not yet available.
 */
using UnityEngine;

public class skinPopUpController : MonoBehaviour {
    public UISprite bgSprite;
    public UILabel stageName;
    
    public void SetPopupData(string spriteName, string Name){
        bgSprite.spriteName = spriteName;
        stageName.text = Name;
    }
	
	void setDescription() {
	}
    
    
    // Update is called once per frame
    void Update () {
    
    }
}
