/*
 * Chooses the ice island variant for the stage and keeps the object on the z = 0 plane. Start
 * reads TempstaticMemory.tempskinNumber, so the background script must already have set it in this
 * scene.
 */
using UnityEngine;

public class BoatSelection : MonoBehaviour {
    
    Vector3 icelandPos = new Vector3(-6.43f, 0, 0);
    Vector3 iceland1Scale = new Vector3(18.69326f, 12.45559f, 16.04169f);
    Vector3 icelandScale = new Vector3(18.69326f, 18.69326f, 18.69326f);

    int icelandNumber;
    int stageNumber;
    IceControl icemanager;

    void Awake()
    {
       
    }
    
    void Start()
    {
        IceControl tempice = transform.FindChild("iceCollection").GetComponent<IceControl>();
        stageNumber = TempstaticMemory.tempskinNumber;
        // Cases are 1-based skin numbers. For example, skin 22 activates "ice_04", and skin 10
        // falls to "ice_01".
        switch (stageNumber)
        {
            
            case 25:
            case 7:
            case 8: 
                 tempice.setActiveIceLand("ice_06");
                break;
            case 21:
            case 22:
            case 24:
                tempice.setActiveIceLand("ice_04");
                break;
            default:
                tempice.setActiveIceLand("ice_01");
                break;
        }
    }

    void Update()
    {
        Vector3 temp_Pos = transform.localPosition;
        // Resetting z every frame undoes any depth drift caused by the parent or by physics.
        temp_Pos.z = 0;
        transform.localPosition = temp_Pos;
    }
}
