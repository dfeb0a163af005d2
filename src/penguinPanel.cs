/*
 * Penguin team picker. Child 0 is a separate slot, and children 1 to maxPenguinNumber are teams
 * whose names end in "_N". Initialization labels each child, marks and centres the saved
 * selection, sorts the teams by N, and locks each team whose bit is clear in the special-penguin
 * preferences. Clicking an unlocked team moves the check mark, saves it zero-based and refreshes
 * the status popup; some locked teams open the achievements UI instead.
 */
using UnityEngine;
using System;
using System.Collections;

public class penguinPanel : MonoBehaviour{
    
    ArrayList penguins;
    ArrayList availablePenguins;
    public GameObject penguinStatusPopUp;
    UILabel Name;
    public UILabel countLabel;
    PenguinsData penguin_data;
    public UISprite check;
    StatusController penguinStatus;
    
    void Start () {
        /*Penguin_Panel*/
        penguins = new ArrayList();
        availablePenguins = new ArrayList();
        penguinStatus = penguinStatusPopUp.GetComponent<StatusController>();
        InitPenguinPanelList();
    }
    void InitPenguinPanelList(){
        penguin_data = PenguinsData.getInstance();
                
        // The saved selection is zero-based: -1 selects the child-0 slot, and team i is selected
        // when the stored value is i-1, so the default 0 selects team 1.
        int selectNumber = PlayerPrefs.GetInt ("selectPenguinTeam", 0);
        int allPenguinNumber = penguin_data.maxPenguinNumber;
        // The loop is inclusive, so the panel needs maxPenguinNumber + 1 children: slot 0 plus one
        // for each team.
        for (int i = 0; i <= allPenguinNumber; i++) {
            GameObject tempGo = transform.GetChild(i).gameObject;
            Name = tempGo.transform.FindChild("Label").GetComponent<UILabel>();
            
            if( i == 0) {
                if( selectNumber == -1 ){
                    
                    penguinStatus.setPenguinData(0);
                    
                    check.transform.parent = tempGo.transform;
                    check.transform.localPosition = Vector2.zero;
                    
                    tempGo.GetComponent<UICenterOnClick>().center(); 
                }
            }else{
                UISprite teamImage = transform.GetChild(i).FindChild("Image").GetComponent<UISprite>();
                
                if( selectNumber+1 == i ){
                    
                    penguinStatus.setPenguinData(i);
                    check.transform.parent = tempGo.transform;
                    check.transform.localPosition = Vector2.zero;

                    if(i<32) { tempGo.GetComponent<UICenterOnClick>().center();  } 
                    else transform.GetChild(31).GetComponent< UICenterOnClick >().center();
                }
                teamImage.spriteName = tempGo.name+"_1";
                teamImage.MakePixelPerfect();
                
                if( i == 1 || i == 4 ) teamImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                if( i == 14) teamImage.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                if( i == 24 || i == 26) teamImage.transform.localScale = new Vector3(0.55f, 0.55f, 0.0f);
                
                
                penguins.Add(tempGo);
            }
            Name.text = penguin_data.getTeamName(i);
            
            UIEventListener.Get( tempGo ).onClick += this.SelectPeguin;
        }
        // Sorting by the number after '_' makes list index i stand for team i+1, whatever the
        // child order.
        penguins.Sort(new CompareToName());                
                
        //Special을 확인.
        int bitNumber = PlayerPrefs.GetInt("specialPenguin", 1);
        ushort bitNumberIndexPosition = 1;
        // Only the low bit is tested, then the value shifts right. specialPenguin (default 1, so
        // only the first team starts unlocked) covers indices 0–18, specialPenguin2 covers 19–38
        // and specialPenguin3 covers 39 onward. For example, index 20 reads bit 1 of
        // specialPenguin2.
        for (int i = 0; i < allPenguinNumber; i++) {
            GameObject tempGo = (GameObject)penguins[i];
            
            if(i==39){
                bitNumber = PlayerPrefs.GetInt("specialPenguin3", 0);
            }
            if(i==19){
                bitNumber = PlayerPrefs.GetInt("specialPenguin2", 0);
            }
            
            
            if( (bitNumber & bitNumberIndexPosition ) == 1) {
                tempGo.transform.FindChild("locked").gameObject.SetActive(false);                
                availablePenguins.Add(i);
            }else{
                //lock image
                tempGo.transform.FindChild("locked").gameObject.SetActive(true);               
                
                // Locked entries at these list indices (teams 2, 18, 24 and 29) show the
                // achievement lock and swap the select handler for GoToAchievemnt.
                if( i==1 ||  i==17 || i==23 || i==28 ){
                    tempGo.transform.FindChild("locked").GetComponent<UISprite>().spriteName = "acv_lock";
                    tempGo.GetComponent<UIButton>().normalSprite  = "acv_lock";
                    
                    UIEventListener.Get( tempGo ).onClick -= this.SelectPeguin;
                    UIEventListener.Get( tempGo ).onClick += this.GoToAchievemnt;
                    
                }
            }
            bitNumber = bitNumber >> 1; //비트와이즈 쉬프트(<< , >>)오른쪽으로 쉬프트
        }
        
        // The owned count comes from the OwnPenguinTeam preference, not from availablePenguins.
        countLabel.text = PlayerPrefs.GetInt("OwnPenguinTeam", 1).ToString() + " / " + penguins.Count.ToString();
    }
    
    
    void GoToAchievemnt( GameObject go ){
        GameCenterManager.ShowAchievementsUI();
        
    }
    
    void SelectPeguin(GameObject go){
        // Locked teams ignore the click; the active state of the "locked" child is the only gate.
        if(go.transform.FindChild("locked").gameObject.activeSelf ){
            return;
        }
        
        // Names must look like prefix_N; team 5 is saved as 4 and the status popup is given 5.
        int slectNumber = int.Parse ( go.name.Split ('_')[1] );
        
        check.transform.parent = go.transform;
        check.transform.localPosition =Vector2.zero;
        
        PlayerPrefs.SetInt ("selectPenguinTeam", (slectNumber)-1);
        penguinStatus.setPenguinData(slectNumber);
    }
    
    
    class CompareToName : IComparer{
		/// <summary>
		/// GameObjects are ordered by the integer after the first underscore, so _3 sorts before
		/// _12, the reverse of plain string order.
		/// </summary>
		int IComparer.Compare(object x, object y) {
			int nameNumberx = int.Parse(((GameObject)x).name.Split('_')[1]);
            int nameNumbery = int.Parse(((GameObject)y).name.Split('_')[1]);
            
            if( nameNumberx < nameNumbery ) return -1;
            if( nameNumberx > nameNumbery ) return 1;
            else return 0;
       }
      }
}
