/*
 * Editor panel and toolbar handlers for Draw_my. Most buttons step a counter (showLayer, showP,
 * showG, lockObj and others) that switches between opening a panel and cancelling the selection.
 * Panels on the same GameObject are reached through SendMessage. The scene is captured with
 * Camera.main into a preview sprite and into a JPG under persistentDataPath/levels, which the
 * upload flow reads back later. Uploading first asks a server whether the level name is taken,
 * then posts the level file and its JPG with WWW coroutines, and exiting hooks sceneUnloaded once
 * to destroy leftover objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public partial class Draw_my : MonoBehaviour {
void layer_show(){
print("sss "+showLayer);
	// showLayer is acted on only at 1 and 2. Starting from 0, the first branch opens SelectLayer
	// and raises the counter to 2, so the second check also runs CancelSelect in the same call.
	showLayer++;
		if(showLayer==1){

			CancelSelect();
			showLayer++;
			SelectLayer.SetActive(true);

		}
		if(showLayer==2){
			CancelSelect();
		}

}
/// <summary>
/// Picks which property panel to show, based on the first selected RageSpline. It reads
/// object_sel[0] without a check, so the selection must hold at least one item.
/// </summary>
void physic_object(){ 
MenuAddObj_false();

	showP++;
tr_on=false;
tr_n=0;
 // With more than one object selected, tr_on ends true only when exactly one of them is named "w".
 // For example, {w, p} gives tr_n=1 and tr_on=true, while {w, w} gives tr_n=2 and tr_on=false.
 if(object_sel.Count>1){
foreach(RageSpline obj in object_sel){ 
if(obj.name=="w"){
tr_on=true;
tr_n++;
if(tr_n>1){
tr_on=false;
}
}
} 
if(tr_on){
SendMessage ("ValueChangeJoint", b["Button_physic"]);
}
}
	if(showP==1){
		
		CancelSelect();
		
		showP++;
SendMessage ("reset_SelectSwitch");

if( object_sel[0].gameObject.name=="PlayerObj" && !tr_on ){
SendMessage ("show_player");
}

if( object_sel[0].gameObject.name=="s" && !tr_on){
SendMessage ("show_light");
}
if( object_sel[0].gameObject.name=="t" && !tr_on){
SendMessage ("show_text");
}
if( object_sel[0].gameObject.name=="p" ||  object_sel[0].gameObject.name=="b" ||  object_sel[0].gameObject.name=="l" || object_sel[0].gameObject.name=="c"){
if(!tr_on){
SendMessage ("show_physic");
}
}
// && binds tighter than |, so !tr_on guards only the right-hand alternative. For a single
// selection tr_on is always false, because it is only set when Count>1.
if((object_sel[0].gameObject.name=="w" && object_sel.Count==1) | (object_sel[0].gameObject.name=="w" && tr_n>1) && !tr_on){
Renderer rend = object_sel[0].GetComponent<Renderer>();

// For "w" objects the panel is chosen by the name of the renderer's main texture. A name matching
// none of these six strings opens no panel.
if(rend.material.mainTexture.name=="gear"){
SendMessage ("show_trigger_object");
}
if(rend.material.mainTexture.name=="switch_cam"){
SendMessage ("show_trigger_cam");
}
if(rend.material.mainTexture.name=="switch_mission"){
SendMessage ("show_trigger_mission");
}
if(rend.material.mainTexture.name=="switch_sound"){
SendMessage ("show_trigger_sound");
}
if(rend.material.mainTexture.name=="switch_weather"){
SendMessage ("show_trigger_weather");
}
if(rend.material.mainTexture.name=="switch_fix"){
SendMessage ("show_trigger_fix");
}


}
}
	if(showP==2){
		CancelSelect();
}

}
void layer_object(){
	if(object_sel[0].gameObject.name!="s"){
		showL++;
			if(showL==1){
				CancelSelect();
				showL++;
SendMessage ("reset_SelectSwitch");
				SendMessage ("show_layer");
				
			}
			if(showL==2){
				CancelSelect();
}
	}

}
/// <summary>
/// Toggles the grid. showG=1 turns it on, and 2 turns it off and resets showG to 0, so presses
/// alternate. load_grid sets showG to match GB.Grid_on, so the next press flips the current state.
/// </summary>
void grid_scene(){

		showG++;
			if(showG==1){
Image img= b ["Button_grid"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/grid_on" , typeof (Sprite)) as Sprite;
GB.Grid_on=true;
}
			if(showG==2){
Image img= b ["Button_grid"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/grid_off" , typeof (Sprite)) as Sprite;
			showG=0;
GB.Grid_on=false;
			}


}
/// <summary>
/// Same two-step toggle as grid_scene, but it also writes locked (1 or 0) to every selected
/// RageSpline. Objects selected later are not updated until the next press.
/// </summary>
void lock_object(){
lockObj++;
				if(lockObj==1){
				
Image img= b ["Button_lock"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/lock_close" , typeof (Sprite)) as Sprite;

foreach(RageSpline rp in object_sel){
rp.locked=1;
}
}
					if(lockObj==2){

Image img= b ["Button_lock"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/lock_open" , typeof (Sprite)) as Sprite;
foreach(RageSpline rp in object_sel){
rp.locked=0;
}

				lockObj=0;
				}

}
/// <summary>
/// Only refreshes the lock icon from lockObj. No object's locked value is changed.
/// </summary>
void load_lock_object(){

				if(lockObj==1){

Image img= b ["Button_lock"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/lock_close" , typeof (Sprite)) as Sprite;
}
				else {
Image img= b ["Button_lock"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/lock_open" , typeof (Sprite)) as Sprite;
}

}
void load_grid(){
if(GB.Grid_on){
Image img= b ["Button_grid"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/grid_on" , typeof (Sprite)) as Sprite;
	showG=1;
}
if(!GB.Grid_on){
Image img= b ["Button_grid"].GetComponent<Image>();

	img.sprite= Resources.Load("Sprites/editor/grid_off" , typeof (Sprite)) as Sprite;
	showG=0;
}


}
/// <summary>
/// Each call adds 0.1 to the caption's CanvasGroup alpha. MakePhotoTim schedules ten calls at 0.03
/// s steps, so alpha goes from 0 to 1 over 0.3 s.
/// </summary>
void FadePhoto(){
		ImageText.transform.GetComponentInParent<CanvasGroup> ().alpha+= 0.1f;

}
void delPhoto(){

// The CanvasGroup lookup is checked here, but FadePhoto uses it without a check.
if (ImageText.transform.GetComponentInParent<CanvasGroup> ()) { 
		ImageText.transform.GetComponentInParent<CanvasGroup> ().alpha=0f;
}
MenuPhoto.SetActive(false);
CanvasMenu.SetActive(true);
Special.SetActive(true);

}
void MakePhoto(){
		// The capture itself runs in MakePhotoTim, half a second after the selection is cancelled.
		cancel_select_object(true);
	Invoke ("MakePhotoTim", .5f);

}
void MakePhotoTim(){
Special.SetActive(false);
MenuPhoto.SetActive(true);
CanvasMenu.SetActive(false);
// The first capture is 320*2 by 180*2, which is 640x360. It becomes the on-screen preview sprite,
// with its pivot at the centre.
int scale = 2;
int width = 320*scale, height = 180*scale;

        RenderTexture rt = new RenderTexture(width, height, 24);
        Camera.main.targetTexture = rt; 
        Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false); 
        Camera.main.Render(); 
        RenderTexture.active = rt; 
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.SetPixels(screenShot.GetPixels(0,0, width, height));
        screenShot.Apply();

        Sprite spr = Sprite.Create(screenShot, new Rect(0, 0, screenShot.width, screenShot.height), new Vector2(0.5f, 0.5f) );
ImagePhoto.sprite = spr;
string lvl_name = Regex.Replace(GB.LevelName, "_" , " ");
		ImageText.text = lvl_name;

CanvasGroup cg = ImageText.transform.GetComponentInParent<CanvasGroup> ();
		ImageText.transform.GetComponentInParent<CanvasGroup> ().alpha=0f;
for(int i=1;i<11;i++){
        Invoke("FadePhoto", .03f*i);
		}

// The photo menu closes at 2.2 s, well after the fade ends at 0.3 s. The sound plays only when
// GB.sound_off is 0.
Invoke("delPhoto", 2.2f);
if(GB.sound_off==0){
	GetComponentInParent<AudioSource> ().Play ();
}
		// The second capture is also 640x360. It is rendered again while Camera.main still targets
		// a texture, and only this one is written to disk.
		scale = 1;
		width = 640*scale;
                height = 360*scale;

        RenderTexture render = new RenderTexture(width, height, 24);
        Camera.main.targetTexture = render;
TextureFormat tFormat;
	tFormat = TextureFormat.RGB24;

        Texture2D baseScreen = new Texture2D(width, height, tFormat, false); 
        Camera.main.Render(); 
        RenderTexture.active = render; 
        baseScreen.ReadPixels(new Rect(0, 0, width, height), 0, 0);

	//reset the references
        Camera.main.targetTexture = null; 
        RenderTexture.active = null; 
		
		byte[] jpg= baseScreen.EncodeToJPG();
// The file name uses GB.LevelName unchanged. UploadFile later reads it as the name with spaces
// turned into underscores, so the two paths agree only when the name has no spaces.
string path = Application.persistentDataPath + "/levels/"+GB.LevelName+".jpg";

    File.WriteAllBytes(path, jpg);
    // screenShot is not destroyed because the preview sprite still uses it.
    Destroy(rt); Destroy(render); Destroy(baseScreen);


}
		public void BackPhoto(){

if (ImageText.transform.GetComponentInParent<CanvasGroup> ()) { 
		ImageText.transform.GetComponentInParent<CanvasGroup> ().alpha=0f;
}

			CanvasMenu.SetActive(true);
			Special.SetActive(true);
MenuPhoto.SetActive(false);
}
		void foto_scene(){
CanvasMenu.SetActive(false);
Special.SetActive(false);
MenuPhoto.SetActive(true);
		}
		void set_CamMenuTim(){
CanvasMenu.SetActive(false);
MenuCamera.SetActive(true);
print("cam pos "+object_sel[0].tr_cam_pos);
// (0,0,-1) marks a trigger with no stored camera, and ResetCamera writes the same value. Such a
// trigger starts from the current main camera position.
if(object_sel[0].tr_cam_pos==new Vector3(0,0,-1) ){
object_sel[0].tr_cam_pos = Camera.main.transform.position;
}
MainCamera.transform.localPosition=new Vector3(object_sel[0].tr_cam_pos.x,object_sel[0].tr_cam_pos.y,0);
// The uniform scale is z divided by -35.5. For example, z=-17.75 gives a scale of 0.5.
MainCamera.transform.localScale= new Vector3 (object_sel[0].tr_cam_pos.z/-35.5f,object_sel[0].tr_cam_pos.z/-35.5f,object_sel[0].tr_cam_pos.z/-35.5f);
		}
		void set_CamMenu(){
Invoke ("set_CamMenuTim", .2f);
		}
		public void ClosedCameraMenu(){
		MenuCamera.SetActive(false);
				CanvasMenu.SetActive(true);
		}
			public void CancelCamera(){
				
// Cancelling only closes the menu. The stored tr_cam_pos is left as it was.
Invoke ("ClosedCameraMenu", .2f);
}
			public void AcceptCamera(){
				
Invoke ("ClosedCameraMenu", .2f);

print("cam pos "+Camera.main.transform.position);
// Camera.main's position is stored, and its z is what set_CamMenuTim later turns back into a
// scale.
object_sel[0].tr_cam_pos = Camera.main.transform.position;
}
			public void ResetCamera(){
				
Invoke ("ClosedCameraMenu", .4f);
MainCamera.transform.localScale= new Vector3 (.2816901498480721f, .2816901498480721f, .2816901498480721f);
object_sel[0].tr_cam_pos = new Vector3(0,0,-1);
}






/// <summary>
/// Makes every Rigidbody2D under both Players entries static, inactive children included, because
/// of the true argument.
/// </summary>
void PlayerStatic(){
Rigidbody2D[] rg  = Camera.main.GetComponent<SelectPlayer> ().Players [0].GetComponentsInChildren<Rigidbody2D> (true);
Rigidbody2D[] rg2 = Camera.main.GetComponent<SelectPlayer> ().Players [1].GetComponentsInChildren<Rigidbody2D> (true);
foreach (Rigidbody2D item in rg) {
				item.bodyType = RigidbodyType2D.Static;

		}
foreach (Rigidbody2D item2 in rg2) {
				item2.bodyType = RigidbodyType2D.Static;

		}
}
/// <summary>
/// Same counter pattern as layer_show. From 0, one call shows the setting panel and also runs the
/// cancel branch.
/// </summary>
public void setting(){
showSetting++;
			
			if(showSetting==1){
				
				CancelSelect();
				showSetting++;
				SendMessage ("show_setting");
			}
			if(showSetting==2){
				CancelSelect();
			}
}


		private IEnumerator loadImage(Image obj, string url){
			
    WWW www = new WWW(url);
    yield return www;

    Sprite load_spr = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
		obj.sprite = load_spr;
														
    
}

void level_no_upload(){
LevelUpload.SetActive(false);

// Underscores become spaces for display, the reverse of the conversion used when uploading.
string lvl_name = Regex.Replace(GB.LevelName, "_" , " ");
object[] arr = new object[] {"Error upload, level "+lvl_name+" already exists", string.Empty, "okay", string.Empty};
SendMessage("show_popup",  arr);
}
void level_ok_upload(){
LevelUpload.SetActive(false);
string lvl_name = Regex.Replace(GB.LevelName, "_" , " ");
object[] arr = new object[] {"Level " + lvl_name + " uploaded successfully", string.Empty, "okay", string.Empty };
SendMessage("show_popup",  arr);
}
        IEnumerator upload_level_php(string url)
        {

WWW www = new WWW (url);
				
			
	   			yield return www;

		    	if(www.error == null)
		    	{        
		            Debug.Log("text: "+ www.text);
		            // The server text "false" means the name is free, and "true" means it is
		            // taken. Any other text without an error shows nothing.
		            if (www.text=="false") {
		            	print("name ok");
						string file_level = Regex.Replace(GB.LevelName, " " , "_");
						StartCoroutine(UploadFile("http://levels.example/editor/upload_lev.php", file_level));
						StartCoroutine(UploadFile("http://levels.example/editor/upload_img.php", file_level+".jpg"));

// The success popup is scheduled 0.1 s later and does not wait for either UploadFile coroutine.
Invoke("level_ok_upload", .1f);
		            }
		            if (www.text=="true") {
		            	print("fail name");
Invoke("level_no_upload", .1f);
		            }
		            


		        } else {
// The reachability check separates a missing connection from a server-side failure. Both cases
// show a popup.
if(Application.internetReachability == NetworkReachability.NotReachable){
	Debug.Log("Error. Check internet connection!");
object[] arr = new object[] {"No Internet connection :(", string.Empty, "okay", string.Empty};
SendMessage("show_popup",  arr);

}else{
object[] arr = new object[] {"There was a problem communicating with servers. Try again later", string.Empty, "okay", string.Empty};
SendMessage("show_popup",  arr);
				Debug.Log("ERROR: "+ www.error);
				}

		    	}
				
        }
IEnumerator UploadFile(string url, string file){
string slashes = "//";
     // "file:" plus "//" forms a file URL to the level folder, which is the same folder
     // MakePhotoTim writes the JPG into.
     WWW localFile =  new WWW("file:"+slashes + Application.persistentDataPath + "/levels/"+file);     

        yield return localFile;
        if(localFile.error == null){
            Debug.Log("Loaded file successfully");
		}
 else {
            Debug.Log("Open file error: "+localFile.error);
            // If the local read fails, nothing is posted.
            yield break; // stop the coroutine here
        }
                    WWWForm postForm = new WWWForm();

        // The bytes go into a multipart form field named "theFile", with the local file name as
        // the upload's file name.
        postForm.AddBinaryData("theFile",localFile.bytes,file);


        WWW upload= new WWW(url,postForm);
        yield return upload;
        if (upload.error == null) {
            Debug.Log("upload done :" + upload.text);
        } else {
            Debug.Log("Error during upload: " + upload.error);
        }
}

void CancelTextupload(){
Delete_blur();
				LevelUpload.SetActive(false);
}
public void cancel_upload(){
	Invoke ("CancelTextupload", .2f);
}
void nologintim(){
SendMessage ("nologin");
}
/// <summary>
/// Without a login, the upload panel closes after 0.2 s and nologin follows at 0.3 s.
/// </summary>
public void upload_button(){


if(string.IsNullOrEmpty(GB.Login)){

cancel_upload();
Invoke ("nologintim", .3f);
				print("login NOO");
}else{

// Spaces in the level and login names are turned into underscores before they go into the query
// string.
string lvl_name = Regex.Replace(GB.LevelName, " " , "_");
string log_name = Regex.Replace(GB.Login, " " , "_");
// SendMessage calls Save synchronously, so it finishes before the name-check request starts.
SendMessage ("Save");
StartCoroutine (upload_level_php ("http://levels.example/editor/new_lev.php?&l="+lvl_name+"&n="+log_name+"&v=0&s=0"));
	}
}
public void upload_level(){
resume_level();
GetComponent<RapidBlurEffect>().enabled=true;
SettingMenu.SetActive(false);
LevelUpload.SetActive(true);
	// The preview goes into the third Image and the level name into the second Text under
	// LevelUpload, so the child order of that panel must stay fixed.
	StartCoroutine(loadImage(LevelUpload.GetComponentsInChildren<Image>()[2], "file://" + Application.persistentDataPath + "/levels/" + GB.LevelName + ".jpg"));
	string lvl_name = Regex.Replace(GB.LevelName, "_" , " ");
LevelUpload.GetComponentsInChildren<Text>()[1].text = lvl_name;

	// The panel is filled first and then closed again when there is no login.
	if(string.IsNullOrEmpty(GB.Login)){

cancel_upload();
Invoke ("nologintim", .3f);
				print("login NOO");	
			}else{
string log_name = Regex.Replace(GB.Login, "_" , " ");
LevelUpload.GetComponentsInChildren<Text>()[2].text = log_name;


	}
}
public void resume_level(){

		PauseMenu.SetActive(false);
		PauseMenuFon.SetActive(false);


	}
	public void rename_level(){
		resume_level();
		GB.keyboard_tip="rename level";
		SendMessage ("TipKeyboard");
		GetComponent<RapidBlurEffect>().enabled=true;
		KeyboardGroup.SetActive(true);
		SettingMenu.SetActive(false);
	}	
	public void duplicate_level(){
		resume_level();
		GB.keyboard_tip="duplicate level";
		SendMessage ("TipKeyboard");
		GetComponent<RapidBlurEffect>().enabled=true;
		KeyboardGroup.SetActive(true);
		SettingMenu.SetActive(false);
	}	
	public void delete_level(){
		resume_level();
// The popup receives a four-element array with the question first.
object[] arr = new object[] {"Are you sure want to remove this level?", "no", string.Empty, "yes"};
		GetComponent<RapidBlurEffect>().enabled=true;
SendMessage("show_popup",  arr);


	}	
public void ValueChangeDEPTH(){
text_DEPTH=DEPTH.transform.GetComponentsInChildren<Text>(true);
// The "#0" format shows the slider value rounded to a whole number.
text_DEPTH[0].text = DEPTH.value.ToString("#0");
GB.Depth=DEPTH.value;
// The depth slider moves MainCamera along z and keeps its x and y.
MainCamera.transform.localPosition = new Vector3 (MainCamera.transform.localPosition.x,MainCamera.transform.localPosition.y,DEPTH.value);
}
public void ValueChangeORDER(){
text_ORDER=ORDER.transform.GetComponentsInChildren<Text>(true);
text_ORDER[0].text = ORDER.value.ToString("#0");
GB.Order=(int)ORDER.value;
sav_order=-2000;

}
void st_polygon_button(){
		// The Unity object check skips the call when GB.Rage is null or destroyed.
		if (GB.Rage) {
				endObject (GB.Rage.gameObject);
		}
}
public void end_polygon_button(){
Invoke("st_polygon_button",.1f);
}
void add_point(){
	// Same counter pattern: from 0, the add-point tool is set and showPoint reaches 2, so the
	// second branch switches the tool back to select in the same call. show_width is sent on every
	// call.
	showPoint++;
	if(showPoint==1){
	GB.tool = "add point"; set_color(b["Button_addpoint"]);
showPoint++;
	
				GB.tool = "add point";
	
			}
			if(showPoint==2){
				GB.tool = "select";
			
text_tool.text=GB.tool;	
				reset_color();
				CancelSelect();
				set_color(b["Button_move"]);
				
				
			}
SendMessage ("show_width");
}
		  public void closed_help(){
		  GetComponent<RapidBlurEffect>().enabled=false;
		  
		  // The settings backdrop is restored only when the settings menu is still open.
		  if(SettingMenu.activeSelf){
		  SettingMenuFon.SetActive(true);
		  }
		  
		  MenuHelpMobile.SetActive(false);
		  }
		  public void help_menu(){
		  GetComponent<RapidBlurEffect>().enabled=true;
		  MenuHelpMobile.SetActive(true);
		  }
		  public void DeleteObj(){
GBgame.load_level=false;
			Destroy(GameObject.Find("Objects"));
			Destroy(GameObject.Find("Special"));
			// The handler removes itself, so it runs once for each subscription made in
			// exit_level.
			SceneManager.sceneUnloaded -= SceneUnloaded;
		  }
		  public void exit_level(){
// Editor state is cleared before the loading canvas is created. GB.LevelName becomes null, so
// later code cannot rely on it until a level is loaded again.
GB.pointMarker.Clear();
count=0;
			AddPoint=0;
			object_sel.Clear();
GB.LevelName=null;
	GB.Perehod="BackGameEditor";
  // This handler calls DeleteObj when a scene unloads, which destroys the "Objects" and "Special"
  // GameObjects found by name.
  SceneManager.sceneUnloaded += SceneUnloaded;
            GameObject obj= (GameObject) Resources.Load("Sprites/CanvasLoading", typeof(GameObject)) ;
			GameObject ob= Instantiate(obj, obj.transform.position, obj.transform.rotation) ;

		  }
void SceneUnloaded(Scene scene)
{
DeleteObj();
  
}
			 void open_draw_sbros(){
		  open_draw=true;
		  
		  }
}
