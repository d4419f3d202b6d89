/*
 * Demo controller that switches a gun model between an explore mode, where the Horizontal and
 * Vertical axes rotate it, and an action mode, where mouse position sets its yaw and pitch and
 * Space fires through the sibling TommyGun_action component. The OnGUI buttons flip the
 * moveByKeys/moveByMouse pair, set the action script's maintenanceMode, broadcast SetMode to the
 * /GUI object and reset P1 so Update eases the gun's local position again. The S key or the sight
 * button moves the main camera between the MainCamSlot-tagged object and SightCamSlot.
 */
using UnityEngine;
/*this script is just for demo, it allows to control camera by mouse and also the movement of the gun .
basically will allow you  to move the gun by keys and camera by mouse , comparable to first person moves
*/
//MODE : moveByKeys is When you need to explore the gun
//       moveByMouse is when you need interact with the gun to do actions
 [System.Serializable]
public class TommyGun_controls : MonoBehaviour {
public bool moveByKeys=true;
public bool moveByMouse;
public string ExploreText;
public string ActionText;
public Transform SightCamSlot;
/// <summary>
/// P1 times the local-position easing and is reset to 0 on each mode switch; P3 and P2 time the yaw
/// easing while a magazine is mounted or not.
/// </summary>
float P1;
float P2;
float P3;

TommyGun_action actionScript;


   public void Start (){
   // OnGUI and Update use actionScript every frame, so this lookup must succeed before they run.
   actionScript=GetComponent("TommyGun_action") as TommyGun_action;
  
  
  }
  
 public void OnGUI(){
  
  GUI.color=Color.red;
  if(moveByKeys==true){
  
   if(GUI.Button(new Rect(70,120,150,50),">>> ACTION MODE")){
   
   // The MagazineForAction coroutine starts only when no magazine is mounted yet.
   if(actionScript.magazineIsMounted==false){StartCoroutine(actionScript.MagazineForAction());}
   actionScript.ToggleModeParts(false);
   moveByKeys=false;
   moveByMouse=true;
   P1=0;
   actionScript.maintenanceMode=false;
   GameObject.Find("/GUI").BroadcastMessage("SetMode",false,SendMessageOptions.DontRequireReceiver);
   
   }
  GUI.color=Color.white;
   GUI.Label(new Rect(70,220,150,200),ExploreText);
   
   }else{
   
   GUI.color=Color.green;
   
   if(GUI.Button(new Rect(70,120,150,50),"MAINTENANCE <<<")){
   moveByKeys=true;
   moveByMouse=false;
   P1=0;
   actionScript.maintenanceMode=true;
   actionScript.ToggleModeParts(true);
   GameObject.Find("/GUI").BroadcastMessage("SetMode",true,SendMessageOptions.DontRequireReceiver);
   
   // Going back to maintenance always returns the camera to MainCamSlot, with local pose zeroed so
   // it sits exactly on the slot.
   GameObject MainCamSlot=GameObject.FindWithTag("MainCamSlot");
   Camera.main.transform.parent=MainCamSlot.transform;
   Camera.main.transform.localPosition=new Vector3(0,0,0);
   Camera.main.transform.localRotation=Quaternion.Euler(0,0,0);
   
   }
   GUI.color=Color.white;
   GUI.Label(new Rect(70,200,150,200),ActionText);
   GUI.color=Color.red;
   
   if(GUI.Button(new Rect(70,300,150,50),"SIGHT MODE [S]")){
   GameObject MainCamSlot=GameObject.FindWithTag("MainCamSlot");
   // Any parent other than MainCamSlot counts as sight view, so the toggle sends the camera back
   // to the main slot.
   if(Camera.main.transform.parent==MainCamSlot.transform){
   Camera.main.transform.parent=SightCamSlot;
   Camera.main.transform.localPosition=new Vector3(0,0,0);
   Camera.main.transform.localRotation=Quaternion.Euler(0,0,0);
   
   
   }else{
   Camera.main.transform.parent=MainCamSlot.transform;
   Camera.main.transform.localPosition=new Vector3(0,0,0);
   Camera.main.transform.localRotation=Quaternion.Euler(0,0,0);
   }
  }
   
   }//action mode
   
    if(actionScript.maintenanceMode==true){
   // The toggle writes straight into the action script's Recoil field.
   actionScript.Recoil=GUI.Toggle(new Rect(70,180,100,30),actionScript.Recoil," USE RECOIL");
   }
 }
  
  
    public void Update (){
    
    // P1 is never clamped, so after 0.2 seconds the Lerp t reaches 1 and the position snaps to its
    // target every frame.
    P1+= Time.deltaTime*5;
  
 if(actionScript.maintenanceMode==false){
   // Lerping from the current value with a growing t makes the move start fast and settle on 0.05
   // in y and 0.2 in z.
   float pos1= Mathf.Lerp(transform.localPosition.y,0.05f,P1);
      
   transform.localPosition= new Vector3(transform.localPosition.x,pos1 ,transform.localPosition.z) ;
   
   float pos2= Mathf.Lerp(transform.localPosition.z,0.2f,P1);
   
   transform.localPosition= new Vector3(transform.localPosition.x,transform.localPosition.y ,pos2) ;
   
   }else{  //return to center of view
   
   
   float pos1= Mathf.Lerp(transform.localPosition.y,0,P1);
      
   transform.localPosition= new Vector3(transform.localPosition.x,pos1 ,transform.localPosition.z) ;
   
   float pos2= Mathf.Lerp(transform.localPosition.z,0,P1);
   
   transform.localPosition= new Vector3(transform.localPosition.x,transform.localPosition.y,pos2) ;
   
   }
   if(Input.GetKeyDown(KeyCode.Space)){
   
   // Full auto is set only with a magazine mounted; releasing Space starts the ResetActuator
   // coroutine.
   if(actionScript.magazineIsMounted==true){actionScript.ShootFullAuto=true;}
   actionScript.PullTrigger();
   }
   
   if(Input.GetKeyUp(KeyCode.Space)){
   
   
   StartCoroutine(actionScript.ResetActuator());
   }
   
   if(Input.GetKeyDown(KeyCode.S)){
   
   if(actionScript.maintenanceMode==false){
   GameObject MainCamSlot=GameObject.FindWithTag("MainCamSlot");
   if(Camera.main.transform.parent==MainCamSlot.transform){
   Camera.main.transform.parent=SightCamSlot;
   Camera.main.transform.localPosition=new Vector3(0,0,0);
   Camera.main.transform.localRotation=Quaternion.Euler(0,0,0);
   
   
   }else{
   Camera.main.transform.parent=MainCamSlot.transform;
   Camera.main.transform.localPosition=new Vector3(0,0,0);
   Camera.main.transform.localRotation=Quaternion.Euler(0,0,0);
   }
   
   }
   
   }
    if(moveByKeys==true){
   
       float inputH= Input.GetAxis("Horizontal")*5;
       float inputV= Input.GetAxis("Vertical")*3;
       
       // Yaw turns about the world up axis and pitch about the local x axis, by a fixed amount per
       // frame.
       transform.Rotate(0,inputH,0,Space.World);
       transform.Rotate(-inputV,0,0); //Local space
   
   
   }else{ // mouse movements 
     if(moveByMouse==true){
     
     Vector2 pos = Input.mousePosition;
     
     float pos1 = 0;
     if(actionScript.magazineIsMounted==true){
     P2=0;
     P3+= Time.deltaTime*5;
     // pos1 is the yaw at the screen's left edge, easing from 15 to 120 over 0.2 seconds once
     // mounted and back when removed.
     pos1= Mathf.Lerp(15,120,P3);
     }
     if(actionScript.magazineIsMounted==false && actionScript.maintenanceMode==false)
     {
     P3=0;
     P2+= Time.deltaTime*5;
     pos1= Mathf.Lerp(120,15,P2);
     }
    
    
    
    if(actionScript.maintenanceMode==false){
   
     // With pos1 at 120, a cursor at mid-screen gives yaw 180 and the right edge gives 240.
     float pos2= Mathf.Lerp(pos1,240,pos.x/Screen.width);
     
     transform.eulerAngles= new Vector3(transform.eulerAngles.x,pos2 ,transform.eulerAngles.z) ;
     
     // The bottom of the screen gives a pitch of 25, the top gives -25 and mid-height gives 0.
     float pos3= Mathf.Lerp(25,-25,pos.y/Screen.height);
     transform.localEulerAngles= new Vector3(pos3 ,transform.localEulerAngles.y,transform.localEulerAngles.z) ;
     }
     
     }//move by mouse
  }//MODES ends
  
 
 
}
}
