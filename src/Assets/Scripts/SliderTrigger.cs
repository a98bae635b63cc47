/*
 * Edits settings of the selected RageSpline objects in Draw_my.object_sel through one shared
 * Slider and a set of button panels. SetSwitch stores the pressed button's name in SelectSwitch
 * and reloads every active panel. Each LoadChange method raises the load flag, sets the slider's
 * range and value from the selection, then calls ValueChangeCheckCamera. That method also runs on
 * every slider change: when load is false it writes the slider value into the field that
 * SelectSwitch names, and in every case it rewrites the panel labels. The joint methods link or
 * unlink a selected object named "w" to other selected objects by id and redraw its connector
 * line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Cinemachine;
using UnityEngine.SceneManagement;

public class SliderTrigger : MonoBehaviour
{
	/// <summary>
	/// Sound catalogue indexed by sound_c. Each entry's category text and sound name array supply
	/// the sound labels and the SW_SOUND slider range, so every stored sound_c and sound must index
	/// into it.
	/// </summary>
	[SerializeField] public List<ItemToDrop> SoundList;
	/// <summary>
	/// Last button picked in SetSwitch, which tints it orange. When no UI object is selected it
	/// keeps its previous value.
	/// </summary>
	private GameObject ButtonSwitch;
	/// <summary>
	/// Key that picks which object field the slider edits, taken from the pressed button's
	/// GameObject name, such as "MASS" or "DELAY". An empty string matches no branch, so slider
	/// moves then only refresh labels.
	/// </summary>
	public string SelectSwitch;	
	public Animator Canvas;
	public Text text_slider;
	/// <summary>
	/// Label array of the trigger panel shown most recently. The shared activate, delay and once
	/// labels (indices 0 to 2) are written into that panel. It is null until a trigger panel sets
	/// it, and ValueChangeCheckCamera checks for that before using it.
	/// </summary>
	private Text[] ObjectTextStandart;
	[Header ("Physic")]
	public GameObject SelectPhysic;
	/// <summary>
	/// Every panel has a Button array and a Text array filled in Start. Label code addresses the
	/// Text arrays by position, so the indices follow the order of Text components under each
	/// panel. Each array must hold at least as many entries as the highest index used, for example
	/// 9 in PhysicButtonsText.
	/// </summary>
	private Button[] PhysicButtons;
	private Text[] PhysicButtonsText;
	[Header ("Layer")]
	public GameObject SelectLayer;
	private Button[] LayerButtons;
	private Text[] LayerButtonsText;
	private GameObject Objects;
	private GameObject Special;
	public GameObject Centr;	
	[Header ("Text")]
	public GameObject SelectText;
	private Button[] TextButtons;
	private Text[] TextButtonsText;
	[Header ("Object")]
	public GameObject SelectObject;	
	private Button[] ObjectButtons;
	private Text[] ObjectButtonsText;
	[Header ("Camera")]
	public GameObject SelectTriggerCamera;
	public Slider SLIDER;
	private Button[] CameraButtons;
	private Text[] CameraButtonsText;
	[Header ("Mission")]
	public GameObject SelectTriggerMission;
	private Button[] MissionButtons;
	private Text[] MissionButtonsText;
	[Header ("Sound")]
	public GameObject SelectTriggerSound;
	private Button[] SoundButtons;
	private Text[] SoundButtonsText;
	public string[] Category;
	public string[] SoundName;
	[Header ("Weather")]
	public GameObject SelectTriggerWeather;
	private Button[] WeatherButtons;
	private Text[] WeatherButtonsText;
	[Header ("Fix")]
	public GameObject SelectTriggerFix;
	private Button[] FixButtons;
	private Text[] FixButtonsText;
	[Header ("Player")]
	public GameObject SelectTriggerPlayer;
	private Button[] PlayerButtons;
	private Text[] PlayerButtonsText;
	[Header ("Light")]
	public GameObject SelectTriggerLight;
	private Button[] LightButtons;
	private Text[] LightButtonsText;
	/// <summary>
	/// Raised while a LoadChange method copies object values into the slider. Setting SLIDER.value
	/// there fires the change listener, and this flag stops that call from writing the slider value
	/// back into the objects.
	/// </summary>
	private bool load;
	/// <summary>
	/// Press counter for the joint button, cycling 0, 1, 2 and back to 0. show_trigger_joint
	/// presets it to 1 when the switch is already linked, so the next press unlinks.
	/// </summary>
	private int n_j;
	/// <summary>
	/// True when the current joint press should unlink rather than link.
	/// </summary>
	private bool joint_obj;
	/// <summary>
	/// Set when the scanned selection contains an object named "w".
	/// </summary>
	private bool new_tr;
	/// <summary>
	/// Selected object named "w" whose o1 and o2 values are filled or cleared. It keeps the last
	/// one found, even across calls.
	/// </summary>
	private RageSpline switchObj;
	
	void Start  () 
	{	
		// Looked up by GameObject name, so objects named "Objects" and "Special" must exist for
		// OrderReset and OrderUpdate to work.
		Objects = GameObject.Find("Objects");
		Special = GameObject.Find("Special");
		
		// Every value change runs ValueChangeCheckCamera, including changes made from code in the
		// LoadChange methods and SetSlider.
		SLIDER.onValueChanged.AddListener(delegate { ValueChangeCheckCamera (); });
		// The true argument includes inactive children, so the panels can start hidden and still
		// have their buttons and labels cached.
		CameraButtons = SelectTriggerCamera.GetComponentsInChildren<Button>(true);
		CameraButtonsText = SelectTriggerCamera.GetComponentsInChildren<Text>(true);
		PhysicButtons = SelectPhysic.GetComponentsInChildren<Button>(true);
		PhysicButtonsText = SelectPhysic.GetComponentsInChildren<Text>(true);
		LayerButtons = SelectLayer.GetComponentsInChildren<Button>(true);
		LayerButtonsText = SelectLayer.GetComponentsInChildren<Text>(true);
		TextButtons = SelectText.GetComponentsInChildren<Button>(true);
		TextButtonsText = SelectText.GetComponentsInChildren<Text>(true);
		ObjectButtons = SelectObject.GetComponentsInChildren<Button>(true);
		ObjectButtonsText = SelectObject.GetComponentsInChildren<Text>(true);
		MissionButtons = SelectTriggerMission.GetComponentsInChildren<Button>(true);
		MissionButtonsText = SelectTriggerMission.GetComponentsInChildren<Text>(true);
		SoundButtons = SelectTriggerSound.GetComponentsInChildren<Button>(true);
		SoundButtonsText = SelectTriggerSound.GetComponentsInChildren<Text>(true);
		WeatherButtons = SelectTriggerWeather.GetComponentsInChildren<Button>(true);
		WeatherButtonsText = SelectTriggerWeather.GetComponentsInChildren<Text>(true);
		FixButtons = SelectTriggerFix.GetComponentsInChildren<Button>(true);
		FixButtonsText = SelectTriggerFix.GetComponentsInChildren<Text>(true);
		PlayerButtons = SelectTriggerPlayer.GetComponentsInChildren<Button>(true);
		PlayerButtonsText = SelectTriggerPlayer.GetComponentsInChildren<Text>(true);
		LightButtons = SelectTriggerLight.GetComponentsInChildren<Button>(true);
		LightButtonsText = SelectTriggerLight.GetComponentsInChildren<Text>(true);
	}
		
	public void reset_SelectSwitch ()
	{
	}
		
	/// <summary>
	/// Handler for the property buttons. It records the selected UI object as ButtonSwitch and
	/// takes its name as the switch key. It resets every button in every panel to white, tints the
	/// pressed one orange and reloads each active panel, so labels and slider match the new
	/// property.
	/// </summary>
	public void SetSwitch  () 
	{
		SelectSwitch = string.Empty;
		GameObject obj = EventSystem.current.currentSelectedGameObject;
		if (obj != null) 
		{
			ButtonSwitch = obj;
			SelectSwitch = obj.name;
		}
		// Each panel's buttons and their first child Text, including inactive ones, go back to
		// white before the new highlight is applied.
		foreach (Button item in CameraButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in PhysicButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in ObjectButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in MissionButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}		
		foreach (Button item in SoundButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in WeatherButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in FixButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in PlayerButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in LightButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in LayerButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		}
		foreach (Button item in TextButtons)
		{
			item.GetComponent<Image> ().color = new Color(1,1,1);
			item.GetComponentInChildren<Text> (true).color = new Color(1,1,1);
		} 
		// Orange (1, 0.5, 0) marks the active property. The button's Image and its child Text are
		// both tinted.
		ButtonSwitch.GetComponent<Image> ().color = new Color(1, 0.5f,0);
		ButtonSwitch.GetComponentInChildren<Text> ().color = new Color (1, 0.5f, 0);
		
		// Each active panel reloads. Only the panel whose keys match SelectSwitch sets the
		// slider's maximum and value; the others still reset the minimum to 0 and refresh their
		// labels.
		if (SelectTriggerCamera.activeSelf) 
		{
			show_trigger_cam ();
		}
		if (SelectPhysic.activeSelf) 
		{
			show_physic ();
		}
		if (SelectLayer.activeSelf)
		{
			show_layer ();
		} 
		if (SelectText.activeSelf)
		{
			show_text ();
		} 
		if (SelectObject.activeSelf) 
		{
			show_trigger_object ();
		} 
		if (SelectTriggerMission.activeSelf) 
		{			
			show_trigger_mission ();
		} 
		if (SelectTriggerSound.activeSelf) 
		{			
			show_trigger_sound ();
		} 
		if (SelectTriggerWeather.activeSelf) 
		{			
			show_trigger_weather ();
		}
		if (SelectTriggerFix.activeSelf) 
		{			
			show_trigger_fix ();
		}
		if (SelectTriggerPlayer.activeSelf) 
		{			
			show_player ();
		}
		if (SelectTriggerLight.activeSelf) 
		{			
			show_light ();
		}		
	}
			
	/// <summary>
	/// Moves the slider by val steps. The slider clamps the result to its range, and its listener
	/// writes the new value to the selection through ValueChangeCheckCamera.
	/// </summary>
	public void SetSlider(int val)
	{
		SLIDER.value += val;
	}
	
	/// <summary>
	/// Uses Unity's SendMessage to run set_CamMenu on components of this GameObject. It does so
	/// only when something is selected and no load is in progress.
	/// </summary>
	public void SetCamF(){
		if (Draw_my.object_sel.Count > 0 && !load) {
			SendMessage("set_CamMenu");
			}
	}
	
	/// <summary>
	/// For each selected object with both o1 and o2 non-zero, swaps the two values and redraws the
	/// object's line. tr_invert counts swaps modulo 2: the first swap takes it from 0 to 1, and the
	/// second takes it to 2, which resets it to 0. It is therefore 1 after an odd number of swaps.
	/// </summary>
	public void invertF(){
		if (Draw_my.object_sel.Count > 0 && !load){
			foreach (RageSpline item in Draw_my.object_sel){	
				if (item.o1 != 0 && item.o2 != 0){
					item.tr_invert += 1;
					int n1 = item.o1;
					int n2 = item.o2;				
					item.o1 = n2;
					item.o2 = n1;
					LineRenderer[] lines = item.GetComponentsInChildren <LineRenderer>();
					// lines[1] is the second LineRenderer under the object in hierarchy order. Its
					// three points run from o1's object, through this object, to o2's object in
					// all_object.
					lines [1].SetPosition (0, Draw_my.all_object [item.o1].transform.position);
					lines [1].SetPosition (1, item.transform.position);
					lines [1].SetPosition (2, Draw_my.all_object [item.o2].transform.position);
				if (item.tr_invert == 2){
					item.tr_invert = 0;
						}				
					}
				}
			}
		}
	
	/// <summary>
	/// Shows the current link state on the joint button without changing any links. The scan makes
	/// the object named "w" switchObj, takes the first other id as n1 and the first different id as
	/// n2. If either of switchObj's o1 or o2 equals n1 or n2, the button shows the "on" sprite, n_j
	/// becomes 1 and joint_obj becomes true, so the next ValueChangeJoint press unlinks.
	/// </summary>
	private void show_trigger_joint(Button bt)
	{
		 load = true;
		 new_tr = false;
		 int n1 = -1;
		 int n2 = -1;
		 foreach (RageSpline item in Draw_my.object_sel) 
		 {
			 if (item.name == "w"){
				 new_tr = true;
				 switchObj = item;
				 }
			 else 
			 {
				 if (n1 == -1) 
				 {
					 n1 = item.id;
					 print("ob1 "+n1+" "+n2);
				 }
				 // The n1 != item.id test keeps the item that just set n1 from also setting n2.
				 if (n2 == -1 && n1 != item.id) 
				 {
					 n2 = item.id;					
				 }
			 }
		 }
		
		n_j = 0;
		joint_obj = false;
		Image image = bt.GetComponent<Image>();
		image.sprite = Resources.Load("Sprites/editor/Button_join_off", typeof(Sprite)) as Sprite;
		print("sw "+switchObj.o1+" "+n1+" "+n2);
		if (switchObj.o1 == n1 || switchObj.o1 == n2 || switchObj.o2 == n1 || switchObj.o2 == n2) 
		{
			joint_obj = true;
			n_j = 1;
			image.sprite = Resources.Load("Sprites/editor/Button_join_on", typeof(Sprite)) as Sprite;
		}
		load = false;	
	 }
	
	 /// <summary>
	 /// Deferred step of show_physic, run through Invoke by its method name. Renaming it breaks
	 /// that string call.
	 /// </summary>
	 private void RunAnimPhysic () { 
		 Canvas.Play("menu_animation2");
		 SelectPhysic.SetActive (true);
	}
	
	/// <summary>
	/// Loads the labels first. If the panel is hidden and the animator's current state plays at
	/// speed 1, opening waits 0.3 s through Invoke. Otherwise the panel plays "menu_animation2" and
	/// activates at once. An already visible panel only reloads.
	/// </summary>
	private void show_physic ()
	{ 
		text_slider.text = "Object";
		LoadChangePhysic ();
		if (!SelectPhysic.activeSelf){
			if (Canvas.GetCurrentAnimatorStateInfo(0).speed == 1) 
			{ 
				Invoke ("RunAnimPhysic",0.3f); 
			} else {
				Canvas.Play("menu_animation2");
				SelectPhysic.SetActive (true);
				}
		}		
	}
	
	/// <summary>
	/// Deferred step of show_text, called through Invoke by name.
	/// </summary>
	private void RunAnimText () { 
		 Canvas.Play("menu_animation");
		 SelectText.SetActive (true);
	}
	
	/// <summary>
	/// Uses the same delayed-open rule as show_physic, but with the "menu_animation" clip.
	/// </summary>
	private void show_text ()
	{ 
		text_slider.text = "Text";
		LoadChangeText ();
		if (!SelectText.activeSelf){
			if (Canvas.GetCurrentAnimatorStateInfo(0).speed == 1) 
			{ 
				Invoke ("RunAnimText",0.3f); 
			} else {
				Canvas.Play("menu_animation");
				SelectText.SetActive (true);
				}
		}		
	}
	
	/// <summary>
	/// Deferred step of show_layer, called through Invoke by name.
	/// </summary>
	private void RunAnimLayer () { 
		 Canvas.Play("menu_animation");
		 SelectLayer.SetActive (true);
	}
	/// <summary>
	/// Uses the same delayed-open rule as show_text.
	/// </summary>
	private void show_layer ()
	{
		text_slider.text = "Layer";
		LoadChangeLayer ();
		if (!SelectLayer.activeSelf){
			if (Canvas.GetCurrentAnimatorStateInfo(0).speed == 1) 			
			{ 
				Invoke ("RunAnimLayer",0.3f); 
			} else {
				Canvas.Play("menu_animation");
				SelectLayer.SetActive (true);
				}
		}		
	}
	
	/// <summary>
	/// Opens at once with no delay check. The animation plays only when the panel was hidden, and
	/// SetActive(true) leaves an already visible panel active.
	/// </summary>
	private void show_player ()
	{
		text_slider.text = "Player";
		LoadChangePlayer();
		if (!SelectTriggerPlayer.activeSelf){		
			Canvas.Play("menu_animation");
		}
		SelectTriggerPlayer.SetActive (true);	
	}
	
	/// <summary>
	/// Same pattern as show_player, for the light panel.
	/// </summary>
	private void show_light ()
	{
		text_slider.text = "Light";
		LoadChangeLight();
		if (!SelectTriggerLight.activeSelf){		
			Canvas.Play("menu_animation");
		}
		SelectTriggerLight.SetActive (true);	
	}
	
	/// <summary>
	/// Points ObjectTextStandart at this panel's labels before loading, so the shared activate,
	/// delay and once values are written here.
	/// </summary>
	private void show_trigger_object ()
	{
		ObjectTextStandart = ObjectButtonsText;
		text_slider.text = "Switch Object";
		LoadChangePhysicTr();
		if (!SelectObject.activeSelf) {			
			Canvas.Play("menu_animation2");
		}
		SelectObject.SetActive (true);
	}
	
	/// <summary>
	/// Points ObjectTextStandart at the camera panel before LoadChangeCamera calls
	/// LoadStandartSwitch, which writes through it.
	/// </summary>
	private void show_trigger_cam ()
	{	
		ObjectTextStandart = CameraButtonsText;
		text_slider.text = "Switch Camera";
		LoadChangeCamera ();
		print (SelectTriggerCamera.activeSelf);
		if (!SelectTriggerCamera.activeSelf){			
			Canvas.Play("menu_animation2");			
		}		
		SelectTriggerCamera.SetActive (true);
	}
	
	/// <summary>
	/// Same pattern for the mission panel, opening with "menu_animation".
	/// </summary>
	private void show_trigger_mission ()
	{
		ObjectTextStandart = MissionButtonsText;
		text_slider.text = "Switch Mission";
		LoadChangeMission ();
		if (!SelectTriggerMission.activeSelf){			
			Canvas.Play("menu_animation");			
		}		
		SelectTriggerMission.SetActive (true);		
	}
	
	/// <summary>
	/// Same pattern for the sound panel, opening with "menu_animation2".
	/// </summary>
	private void show_trigger_sound ()
	{
		ObjectTextStandart = SoundButtonsText;
		text_slider.text = "Switch Sound";
		LoadChangeSound ();
		if (!SelectTriggerSound.activeSelf){			
			Canvas.Play("menu_animation2");			
		}		
		SelectTriggerSound.SetActive (true);		
	}
	
	/// <summary>
	/// Same pattern for the weather panel, opening with "menu_animation2".
	/// </summary>
	private void show_trigger_weather ()
	{
		ObjectTextStandart = WeatherButtonsText;
		text_slider.text = "Switch Weather";
		LoadChangeWeather ();
		if (!SelectTriggerWeather.activeSelf){			
			Canvas.Play("menu_animation2");			
		}		
		SelectTriggerWeather.SetActive (true);		
	}
	
	/// <summary>
	/// Leaves ObjectTextStandart unchanged, because LoadChangeFix does not write the shared
	/// activate, delay and once labels.
	/// </summary>
	private void show_trigger_fix ()
	{
		text_slider.text = "Switch Fix";
		LoadChangeFix ();
		if (!SelectTriggerFix.activeSelf){			
			Canvas.Play("menu_animation");			
		}		
		SelectTriggerFix.SetActive (true);		
	}
	
	/// <summary>
	/// Deactivates all eleven panels at once.
	/// </summary>
	private void invoke_hide_trigger ()
	{
		SelectTriggerCamera.SetActive (false);
		SelectPhysic.SetActive (false);
		SelectLayer.SetActive (false);
		SelectText.SetActive (false);
		SelectObject.SetActive (false);
		SelectTriggerMission.SetActive (false);
		SelectTriggerSound.SetActive (false);
		SelectTriggerWeather.SetActive (false);
		SelectTriggerLight.SetActive (false);		
		SelectTriggerFix.SetActive (false);
		SelectTriggerPlayer.SetActive (false);
	}
	
	/// <summary>
	/// Picks "menu_animation_b2" when the physic, object, sound or weather panel is open, and
	/// "menu_animation_b" otherwise. When the animator state reports speed -1, only the six trigger
	/// panels (camera, mission, sound, weather, fix, player) are hidden. In any other case
	/// invoke_hide_trigger hides all of them.
	/// </summary>
	private void hide_trigger ()
	{
		if (SelectPhysic.activeSelf || SelectObject.activeSelf || SelectTriggerSound.activeSelf || SelectTriggerWeather.activeSelf){
			Canvas.Play("menu_animation_b2");
		} 
		else {
			Canvas.Play("menu_animation_b");
		} 
		if (Canvas.GetCurrentAnimatorStateInfo(0).speed == -1) {
			SelectTriggerCamera.SetActive (false);
			SelectTriggerMission.SetActive (false);
			SelectTriggerSound.SetActive (false);
			SelectTriggerWeather.SetActive (false);
			SelectTriggerFix.SetActive (false);
			SelectTriggerPlayer.SetActive (false);
		} 
		else {
			invoke_hide_trigger ();
		}
	}
	
	/// <summary>
	/// Greys the given button's Image when the slider sits at 0 and sets it back to white
	/// otherwise.
	/// </summary>
	public void ColorButton(GameObject go)
	{
		if (SLIDER.value == 0)
		{
			go.GetComponent<Image>().color = new Color (0.5f,0.5f,0.5f);
		}
		else
		{
			go.GetComponent<Image>().color = new Color (1,1,1);
		}		

	}

	
	/// <summary>
	/// Sets the pattern the other LoadChange methods share. It raises load and copies each selected
	/// object's values into the labels. For the property named by SelectSwitch it sets the slider's
	/// range and value, then runs ValueChangeCheckCamera to replace raw codes with words and drops
	/// load. With several objects selected each pass overwrites the previous one, so the last
	/// object's values remain. With an empty selection nothing is loaded.
	/// </summary>
	public void LoadChangeCamera ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{		
			CameraButtonsText [4].text = item.tr_gaz.ToString();
			// The minimum is reset before the maximum and value are set, because Slider clamps its
			// value into [minValue, maxValue]. Setting the value before the range would clip it to
			// the previous property's range.
			SLIDER.minValue = 0;
			// LoadStandartSwitch handles the ACTIVATE_OBJECT, DELAY and ONCE keys. It does not
			// raise load itself and relies on load being raised here.
			LoadStandartSwitch();
			print("LOAD V "+ item.tr_gaz);
			if (SelectSwitch == "GAZ_HEL"){
				text_slider.text = "Accelerate";
				// tr_gaz maps one to one onto slider values 0 to 100. ValueChangeCheckCamera later
				// shows 0 as "Off" and 1 as "Brake".
				SLIDER.maxValue = 100;
				SLIDER.value = item.tr_gaz;
				}			
			if (SelectSwitch == "FOLLOW"){
				text_slider.text = "Follow";
				SLIDER.maxValue = 2;
				SLIDER.value = item.tr_follow;				
				}
			if (SelectSwitch == "CINEMATIC"){
				text_slider.text = "Cinematic";
				SLIDER.maxValue = 2;
				SLIDER.value = item.tr_interface;				
				}
			if (SelectSwitch == "FINISH"){
				text_slider.text = "Finish";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_finish;				
				}
			print("LOAD V2 "+SLIDER.value+" g "+item.tr_gaz);
		}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	public void LoadChangePhysic ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{		
			// The mass label shows the stored mass plus 0.5, so a stored 3 displays "3.5".
			PhysicButtonsText [0].text = (item.mass+0.5f).ToString();
			PhysicButtonsText [1].text = item.friction.ToString();
			PhysicButtonsText [2].text = item.bounce.ToString();
			PhysicButtonsText [3].text = item.coll.ToString();
			PhysicButtonsText [4].text = item.VertexDensity.ToString();
			// A layer 0 object without an SFPolygon gets one, with vertices copied from its
			// collider. The SHADOW branch of ValueChangeCheckCamera enables or disables this
			// component on layer 0 objects.
			SFPolygon sfpol = item.GetComponent<SFPolygon>();
			if (sfpol == null & item.layer == 0){
				sfpol = item.gameObject.AddComponent<SFPolygon>();
				sfpol._CopyVertsFromCollider ();
				}
			SLIDER.minValue = 0;
			// The slider holds twice the mass, so mass 3.5 loads as 7. The range 0 to 1999 covers
			// masses 0 to 999.5.
			if (SelectSwitch == "MASS"){
				text_slider.text = "Mass";
				SLIDER.maxValue = 1999;
				SLIDER.value = item.mass * 2;				
				}
			if (SelectSwitch == "FRICTION"){
				text_slider.text = "Friction";
				SLIDER.maxValue = 100;
				SLIDER.value = item.friction;			
				}
			if (SelectSwitch == "BOUNCE"){
				text_slider.text = "Bounce";
				SLIDER.maxValue = 100;
				SLIDER.value = item.bounce;				
				}
			if (SelectSwitch == "COLLISION"){
				text_slider.text = "Collision";
				SLIDER.maxValue = 3;
				SLIDER.value = item.coll;
				}
			if (SelectSwitch == "SMOOTH"){
				text_slider.text = "Smooth";
				SLIDER.maxValue = 20;
				SLIDER.value = item.VertexDensity;				
				}
			if (SelectSwitch == "SHADOW"){
				text_slider.text = "Shadow";
				SLIDER.maxValue = 1;
				SLIDER.value = item.shadow;				
				}
			if (SelectSwitch == "LIGHT"){
				text_slider.text = "Light";
				SLIDER.maxValue = 1;
				SLIDER.value = item.light;
				}
			if (SelectSwitch == "HIDE"){
				text_slider.text = "Hide";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_hide;				
				}
			if (SelectSwitch == "STAY"){
				text_slider.text = "Stay";
				SLIDER.maxValue = 2;
				SLIDER.value = item.tr_stay;				
				}
			if (SelectSwitch == "KILL"){
				text_slider.text = "Kill";
				SLIDER.maxValue = 3;
				SLIDER.value = item.tr_kill;				
				}					
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// Handles the activate, delay and once properties that all trigger panels share, writing into
	/// whichever label array ObjectTextStandart points at. Delay loads in tenths: tr_delay 2.5
	/// becomes slider 25, and the maximum of 1000 covers delays up to 100.0.
	/// </summary>
	public void LoadStandartSwitch ()
	{	
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			ObjectTextStandart [0].text = item.tr_activate.ToString();
			ObjectTextStandart [1].text = item.tr_delay.ToString();
			ObjectTextStandart [2].text = item.tr_once.ToString();			
			if (SelectSwitch == "ACTIVATE_OBJECT"){
				text_slider.text = "Activate";
				SLIDER.maxValue = 4;
				SLIDER.value = item.tr_activate;				
				}
			if (SelectSwitch == "DELAY"){
				text_slider.text = "Delay";
				SLIDER.maxValue = 1000;
				SLIDER.value = item.tr_delay * 10;				
				}
			if (SelectSwitch == "ONCE"){
				text_slider.text = "Once";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_once;				
				}			
			}
	}
	
	/// <summary>
	/// Fills the object panel's labels at indices 0 to 2 and 4 to 9, then lets LoadStandartSwitch
	/// handle the shared keys before the panel's own keys are checked.
	/// </summary>
	public void LoadChangePhysicTr ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			ObjectButtonsText [0].text = item.tr_activate.ToString();
			ObjectButtonsText [1].text = item.tr_delay.ToString();
			ObjectButtonsText [2].text = item.tr_once.ToString();			
			ObjectButtonsText [4].text = item.tr_mass.ToString();
			ObjectButtonsText [5].text = item.tr_rot.ToString();
			ObjectButtonsText [6].text = item.tr_movex.ToString();
			ObjectButtonsText [7].text = item.tr_movey.ToString();
			ObjectButtonsText [8].text = item.tr_relative.ToString();
			ObjectButtonsText [9].text = item.tr_del.ToString();
			SLIDER.minValue = 0;
			LoadStandartSwitch();
			if (SelectSwitch == "SW_MASS"){
				text_slider.text = "Mass";
				// tr_mass is stored at half the slider value, the same scale as MASS.
				SLIDER.maxValue = 2000;
				SLIDER.value = item.tr_mass * 2;				
				}
			if (SelectSwitch == "ROTATE"){
				text_slider.text = "Rotate";
				// Rotation and movement are stored in tenths, with the slider floor at -510, one
				// step below -500. Slider -510 stores -51, which ValueChangeCheckCamera shows as
				// "Off"; slider 125 stores 12.5.
				SLIDER.minValue = -510;
				SLIDER.maxValue = 500;
				SLIDER.value = item.tr_rot * 10;				
				}
			if (SelectSwitch == "MOVE_X"){
				text_slider.text = "Move x";
				SLIDER.minValue = -510;
				SLIDER.maxValue = 500;
				SLIDER.value = item.tr_movex * 10;				
				}
			if (SelectSwitch == "MOVE_Y"){
				text_slider.text = "Move y";
				SLIDER.minValue = -510;
				SLIDER.maxValue = 500;
				SLIDER.value = item.tr_movey * 10;				
				}
			if (SelectSwitch == "RELATIVE"){
				text_slider.text = "Relative";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_relative;				
				}
			if (SelectSwitch == "OBJECT"){
				text_slider.text = "Object";
				SLIDER.maxValue = 2;
				SLIDER.value = item.tr_del;				
				}				
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// The mission label is the t text of the entry at mission_n in the SaveJSON of the Draw_my on
	/// this GameObject. The slider maximum is Count - 1, so the slider can pick only existing
	/// entries.
	/// </summary>
	public void LoadChangeMission ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			MissionButtonsText [3].text = GetComponent<Draw_my>().SaveJSON.m[item.mission_n].t;
			SLIDER.minValue = 0;
			LoadStandartSwitch();
			if (SelectSwitch == "SW_MISSION"){
				text_slider.text = "Mission";
				SLIDER.maxValue = GetComponent<Draw_my>().SaveJSON.m.Count - 1;
				SLIDER.value = item.mission_n;				
				}		
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	/// <summary>
	/// Previews each selected object's sound on this GameObject's AudioSource. The clip loads from
	/// Resources at "Sounds/fx/&lt;sound_c&gt;/&lt;sound&gt;", so sound_c 2 with sound 5 loads
	/// "Sounds/fx/2/5". Volume and spatialBlend come from sound_v and sound_3D, which the slider
	/// keeps between 0 and 1 in tenths. Stop runs before each PlayOneShot.
	/// </summary>
	public void TestSound()
	{
		foreach (RageSpline item in Draw_my.object_sel)
		{
			AudioSource aud = this.gameObject.GetComponent<AudioSource>();
			AudioClip clip = Resources.Load<AudioClip>("Sounds/fx/"+item.sound_c+"/"+item.sound);
			aud.volume = item.sound_v;
			aud.spatialBlend = item.sound_3D;
			aud.Stop();
			aud.PlayOneShot(clip);
		}
	}
	public void LoadChangeSound ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			// The category and sound labels read SoundList directly, so sound_c must index
			// SoundList and sound must index that entry's sound array.
			SoundButtonsText [3].text = SoundList[item.sound_c].category;
			SoundButtonsText [4].text = SoundList[item.sound_c].sound[item.sound];
			SoundButtonsText [5].text = item.sound_v.ToString();
			SoundButtonsText [6].text = item.sound_3D.ToString();
			SLIDER.minValue = 0;
			LoadStandartSwitch();
			if (SelectSwitch == "SW_SOUND_C"){
				text_slider.text = "Category";
				SLIDER.maxValue = SoundList.Count - 1;
				SLIDER.value = item.sound_c;				
				}	
			if (SelectSwitch == "SW_SOUND"){
				text_slider.text = "Sound";
				// The SW_SOUND range follows the length of the current category's sound array. A
				// category with 4 names gives a range of 0 to 3.
				SLIDER.maxValue = SoundList[item.sound_c].sound.Length - 1;
				SLIDER.value = item.sound;				
				}
			if (SelectSwitch == "SW_SOUND_V"){
				text_slider.text = "Volume";
				SLIDER.maxValue = 10;
				// Volume and 3D load in tenths, so a stored 0.7 becomes slider 7.
				SLIDER.value = item.sound_v * 10;				
				}
			if (SelectSwitch == "SW_SOUND_3D"){
				text_slider.text = "3D";
				SLIDER.maxValue = 10;
				SLIDER.value = item.sound_3D * 10;				
				}
			if (SelectSwitch == "SW_SOUND_L"){
				text_slider.text = "Loop";
				SLIDER.maxValue = 1;
				SLIDER.value = item.sound_l;				
				}
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// The time label at index 3 is filled only by ValueChangeCheckCamera, which formats tr_time as
	/// a clock value.
	/// </summary>
	public void LoadChangeWeather ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			WeatherButtonsText [4].text = item.tr_speed_time.ToString();
			WeatherButtonsText [5].text = item.tr_rain.ToString();
			WeatherButtonsText [6].text = item.tr_lightning.ToString();
			SLIDER.minValue = 0;
			LoadStandartSwitch();
			if (SelectSwitch == "TIME_OF_DAY"){
				text_slider.text = "Time";
				SLIDER.maxValue = 1000;
				SLIDER.value = item.tr_time;				
				}
			if (SelectSwitch == "SPEED"){
				text_slider.text = "Speed";
				SLIDER.maxValue = 100;
				SLIDER.value = item.tr_speed_time;				
				}
			if (SelectSwitch == "RAIN"){
				text_slider.text = "Rain";
				SLIDER.maxValue = 100;
				SLIDER.value = item.tr_rain;				
				}
			if (SelectSwitch == "LIGHTNING"){
				text_slider.text = "Lightning";
				SLIDER.maxValue = 100;
				SLIDER.value = item.tr_lightning;				
				}
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// Loads two on/off properties and writes none of the shared trigger labels.
	/// </summary>
	public void LoadChangeFix ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			FixButtonsText [0].text = item.tr_fix_coll.ToString();
			FixButtonsText [1].text = item.tr_fix.ToString();
			SLIDER.minValue = 0;
			if (SelectSwitch == "COLLISION_FIX"){
				text_slider.text = "Collision";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_fix_coll;				
				}
			if (SelectSwitch == "FIX"){
				text_slider.text = "Fix";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tr_fix;				
				}			
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// The labels and slider come from GB.PLAYER and GB.POSE, not from the selected object, so
	/// every pass writes the same values. The loop still runs only when something is selected.
	/// </summary>
	public void LoadChangePlayer ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			PlayerButtonsText [0].text = GB.PLAYER.ToString();
			PlayerButtonsText [1].text = GB.POSE.ToString();			
			SLIDER.minValue = 0;
			if (SelectSwitch == "PLAYER"){
				text_slider.text = "Player";
				SLIDER.maxValue = 1;
					// When GB.DR2Free is 1 the range shrinks to 0 to 0, so only player 0 can be
					// chosen. Otherwise players 0 and 1 are both allowed.
					if (GB.DR2Free == 1){
						SLIDER.maxValue = 0;
					} 
					else {
						SLIDER.maxValue = 1;
						}
				SLIDER.value = GB.PLAYER;
				}
			if (SelectSwitch == "POSE"){
				text_slider.text = "Pose";
				SLIDER.maxValue = 2;
				SLIDER.value = GB.POSE;				
				}			
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// Loads the light panel. Intensity is shown and loaded at ten times its stored value, so 2.5
	/// appears as 25.
	/// </summary>
	public void LoadChangeLight ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{			
			LightButtonsText [1].text = item.width.ToString();
			LightButtonsText [2].text = item.height.ToString();
			LightButtonsText [3].text = (item.intensity*10).ToString();
			SLIDER.minValue = 0;
			if (SelectSwitch == "POINTLIGHT"){
				text_slider.text = "Tip";
				SLIDER.maxValue = 1;
				SLIDER.value = item.tip;				
				}
			if (SelectSwitch == "WIDTH"){
				text_slider.text = "Width";
				SLIDER.maxValue = 100;
				SLIDER.value = item.width;				
				}
			if (SelectSwitch == "HEIGHT"){
				text_slider.text = "Height";
				SLIDER.maxValue = 100;
				SLIDER.value = item.height;				
				}
			if (SelectSwitch == "INTENSITY"){
				text_slider.text = "Intensity";
				SLIDER.maxValue = 100;
				SLIDER.value = item.intensity*10;
				}
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	public void LoadChangeLayer ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			// For objects named "t", the MeshRenderer's sorting order and layer are copied to the
			// TextMesh child's renderer first, so the text sorts with its shape.
			MeshRenderer rend = item.GetComponent<MeshRenderer>();
			if (item.name == "t"){
				TextMesh text = item.GetComponentInChildren<TextMesh>();
				Renderer tr = text.GetComponent<Renderer>();
				tr.sortingOrder = rend.sortingOrder;
				tr.sortingLayerName = rend.sortingLayerName;
				}
			LayerButtonsText [0].text = item.layer.ToString();
			LayerButtonsText [1].text = rend.sortingOrder.ToString();
			SLIDER.minValue = 0;
			if (SelectSwitch == "DEPTH"){
				text_slider.text = "Depth";
				// Depth is limited to -50 through 100 and order to -1000 through 1000.
				SLIDER.minValue = -50;
				SLIDER.maxValue = 100;
				SLIDER.value = item.layer;
				}
			if (SelectSwitch == "ORDER"){
				text_slider.text = "Order";
				SLIDER.minValue = -1000;
				SLIDER.maxValue = 1000;
				SLIDER.value = rend.sortingOrder;				
				}
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	public void LoadChangeText ()
	{
		load = true;
		foreach (RageSpline item in Draw_my.object_sel) 
		{						
			TextButtonsText [0].text = item.text_alignment.ToString();
			TextButtonsText [1].text = item.text_size.ToString();
			SLIDER.minValue = 0;
			if (SelectSwitch == "ALIGNMENT"){
				text_slider.text = "Alignment";
				SLIDER.minValue = 0;
				SLIDER.maxValue = 2;
				SLIDER.value = item.text_alignment;				
				}
			if (SelectSwitch == "SIZE"){
				text_slider.text = "Size";
				// The size slider starts at 1, so the font size set in ValueChangeCheckCamera
				// (twice this value) is at least 2.
				SLIDER.minValue = 1;
				SLIDER.maxValue = 200;
				SLIDER.value = item.text_size;				
				}
			if (SelectSwitch == "SUB"){
				text_slider.text = "Subtitles";
				SLIDER.maxValue = 1;
				SLIDER.value = item.text_sub;				
				}
			}
		ValueChangeCheckCamera ();
		load = false;
	}
	
	/// <summary>
	/// Toggles the link between the selected "w" object and the other selected objects. The counter
	/// decides the direction: with n_j at 0 a press makes it 1 and links. When show_trigger_joint
	/// has preset n_j to 1, a press makes it 2, unlinks and resets it to 0. Each press runs exactly
	/// one of the two branches, and neither runs during a load.
	/// </summary>
	public void ValueChangeJoint(Button bt)
	{		
		print("joint "+joint_obj+" n "+n_j);
		n_j += 1;
		if (n_j == 1){joint_obj = false;}
		if (n_j == 2){joint_obj = true; n_j = 0;}
		if (joint_obj == false && !load) {			
			new_tr = false;
			Image image = bt.GetComponent<Image>();
			image.sprite = Resources.Load("Sprites/editor/Button_join_on", typeof(Sprite)) as Sprite;
			int n1 = -1;
			int n2 = -1;
			foreach (RageSpline item in Draw_my.object_sel) 
			{
				if (item.name == "w"){
					new_tr = true;
					switchObj = item;
					}
				else 
				{
					if (n1 == -1) 
					{
						n1 = item.id;
					}
					if (n2 == -1 && n1 != item.id) 
					{
						n2 = item.id;					
					}
					if (item.group > 0){
						print("gr "+Draw_my.all_group[item.group].g[0]);	
						}
				}
			}
			// With one other object selected, its id goes into the first free value, where 0
			// counts as free. o2 is filled only when o1 already holds a different id, so a single
			// object never fills both. The switch is added to that object's SwSpine list.
			if ((n1 != -1 && n2 == -1) && new_tr) 
			{					
				// Both endpoints start at the switch's own position, so an end that is still unset
				// collapses onto the switch.
				Vector3 crd1 = new Vector3(switchObj.transform.position.x, switchObj.transform.position.y, switchObj.transform.position.z);
				Vector3 crd2 = new Vector3(switchObj.transform.position.x, switchObj.transform.position.y, switchObj.transform.position.z);
				if (switchObj.o1 == 0) 
				{
					switchObj.o1 = n1;
					crd1 = Draw_my.all_object[n1].transform.position;
				}					
				if (switchObj.o2 == 0 && switchObj.o1 != n1) 
				{
					switchObj.o2 = n1;
					crd2 = Draw_my.all_object[n1].transform.position;
				} 	
				if (switchObj.o1 != 0 && switchObj.o2 != 0) 
				{
					crd1 = Draw_my.all_object[switchObj.o1].transform.position;
					crd2 = Draw_my.all_object[switchObj.o2].transform.position;
				} 				
				Draw_my.all_object [n1].SwSpine.Add (switchObj);
				LineRenderer[] lines = switchObj.GetComponentsInChildren <LineRenderer> ();
				lines [1].SetPosition (0, crd1);
				lines [1].SetPosition (1, switchObj.transform.position);
				lines [1].SetPosition (2, crd2);
				// When only o1 is filled, the line runs from the switch to o1's object, with
				// points 1 and 2 at the same place.
				if (switchObj.o1 != 0 && switchObj.o2 == 0){
					lines [1].SetPosition (0, switchObj.transform.position);
					lines [1].SetPosition (1, crd1);
					lines [1].SetPosition (2, crd1);
					}
				lines [1].startColor = switchObj.fillColor1;
				lines [1].endColor = switchObj.fillColor1;
			}
			print("sss "+n1+" fsdf "+n2);
			// With two different objects selected, both values are overwritten. The switch is
			// added to both objects' SwSpine lists, and the line runs n1, switch, n2, coloured
			// with fillColor1.
			if (new_tr && n1 != -1 && n2 != -1)
			{				
				print("new tr joint");
				switchObj.o1 = n1;
				switchObj.o2 = n2;
				Draw_my.all_object [n1].SwSpine.Add (switchObj);
				Draw_my.all_object [n2].SwSpine.Add (switchObj);
				LineRenderer[] lines = switchObj.GetComponentsInChildren <LineRenderer> ();				
				lines [1].SetPosition (0, Draw_my.all_object [n1].transform.position);
				lines [1].SetPosition (1, switchObj.transform.position);
				lines [1].SetPosition (2, Draw_my.all_object [n2].transform.position);
				lines [1].startColor = switchObj.fillColor1;
				lines [1].endColor = switchObj.fillColor1;
			}
		}
		if (joint_obj == true && !load)
		{
			print("not joint");
			CancelJointSwitch();
			Image image = bt.GetComponent<Image>();
			image.sprite = Resources.Load("Sprites/editor/Button_join_off", typeof(Sprite)) as Sprite;
		}
	}
	
	/// <summary>
	/// Reverses ValueChangeJoint for the current selection, using the same scan to find switchObj,
	/// n1 and n2.
	/// </summary>
	public void CancelJointSwitch()
	{
		new_tr = false;
		int n1 = -1;
		int n2 = -1;
		foreach (RageSpline item in Draw_my.object_sel) 
		{
			if (item.name == "w"){
				new_tr = true;
				switchObj = item;
				}
			else 
			{
				if (n1 == -1) 
				{
					n1 = item.id;
					print("id "+n1);
				}
				if (n2 == -1 && n1 != item.id) 
				{
					n2 = item.id;	
					print("id "+n1);					
				}
			}
		}
		// With one other object selected, each of o1 and o2 that equals its id goes back to 0. The
		// switch is removed from that object's SwSpine list and that end of the line returns to
		// the switch. If the other value is already 0, all three points collapse onto the switch.
		if (n1 != -1 && n2 == -1) 
		{							
			if (switchObj.o1 == n1)
			{
				switchObj.o1 = 0;	
				LineRenderer[] lines = switchObj.GetComponentsInChildren <LineRenderer> ();
				lines [1].SetPosition (0, switchObj.transform.position);
				print("ooooooo1 "+Draw_my.all_object [n1].SwSpine.Count);
				Draw_my.all_object [n1].SwSpine.Remove (switchObj);
				if (switchObj.o2 == 0){
					lines [1].SetPosition (0, switchObj.transform.position);
					lines [1].SetPosition (1, switchObj.transform.position);
					lines [1].SetPosition (2, switchObj.transform.position);
					}
			}
			if (switchObj.o2 == n1)
			{
				switchObj.o2 = 0;	
				LineRenderer[] lines = switchObj.GetComponentsInChildren <LineRenderer> ();
				lines [1].SetPosition (2, switchObj.transform.position);
				print("ooooooo2 "+Draw_my.all_object [n1].SwSpine.Count);
				Draw_my.all_object [n1].SwSpine.Remove (switchObj);
				if (switchObj.o1 == 0){
					lines [1].SetPosition (0, switchObj.transform.position);
					lines [1].SetPosition (1, switchObj.transform.position);
					lines [1].SetPosition (2, switchObj.transform.position);
					}
			}
		}	
		// With two objects selected, if n2 sits in either value, both values are cleared, the
		// switch leaves both objects' lists and the whole line collapses onto the switch.
		if (n2 != -1 && (switchObj.o2 == n2 || switchObj.o1 == n2))
		{
			switchObj.o1 = switchObj.o2 = 0;						
			Draw_my.all_object [n1].SwSpine.Remove (switchObj); Draw_my.all_object [n2].SwSpine.Remove (switchObj);
			LineRenderer[] lines = switchObj.GetComponentsInChildren <LineRenderer> ();
			lines [1].SetPosition (0, switchObj.transform.position);
			lines [1].SetPosition (1, switchObj.transform.position);
			lines [1].SetPosition (2, switchObj.transform.position);
		}
		print("HHHH "+switchObj.o1+"ewe"+switchObj.o2);
	}
	
	/// <summary>
	/// Puts each RageSpline under Objects and Special at the sibling index equal to its renderer's
	/// sortingOrder, so hierarchy order follows drawing order. OrderUpdate does the reverse.
	/// </summary>
	public void OrderReset()
	{
		RageSpline[] spl = Objects.GetComponentsInChildren<RageSpline> (true);
		foreach (RageSpline item in spl) 
		{				
			Renderer rend = item.GetComponent<Renderer> ();
			item.transform.SetSiblingIndex(rend.sortingOrder);				
		}
		spl = Special.GetComponentsInChildren<RageSpline> (true);
		foreach (RageSpline item in spl) 
		{				
			Renderer rend = item.GetComponent<Renderer> ();
			item.transform.SetSiblingIndex(rend.sortingOrder);				
		}
	}
	/// <summary>
	/// Copies each RageSpline's sibling index into its sortingOrder, so the third child gets order
	/// 2. Selected text objects ("t") then copy their sorting onto the TextMesh renderer, and every
	/// selected object is re-parented under Centr.
	/// </summary>
	public void OrderUpdate()
	{		
		RageSpline[] spl = Objects.GetComponentsInChildren<RageSpline> (true);
		foreach (RageSpline item in spl) 
		{				
			Renderer rend = item.GetComponent<Renderer> ();
			rend.sortingOrder = item.transform.GetSiblingIndex ();				
		}
		spl = Special.GetComponentsInChildren<RageSpline> (true);
		foreach (RageSpline item in spl) 
		{				
			Renderer rend = item.GetComponent<Renderer> ();
			rend.sortingOrder = item.transform.GetSiblingIndex ();				
		}
		foreach (RageSpline item in Draw_my.object_sel) 
		{
			Renderer rend = item.GetComponent<Renderer>();	
			print ("PPPP "+rend.sortingOrder);			
			if (item.name == "t"){
				TextMesh text = item.GetComponentInChildren<TextMesh>();
				Renderer tr = text.GetComponent<Renderer>();
				tr.sortingOrder = rend.sortingOrder;
				tr.sortingLayerName = rend.sortingLayerName;
				}
			item.transform.parent = Centr.transform;
		}		
	}
	
	/// <summary>
	/// Runs on every slider change and at the end of every LoadChange method. For each selected
	/// object and each property, it first stores the slider value when SelectSwitch names that
	/// property and load is false, scaling some values as noted below. It then replaces known codes
	/// with words. The property blocks are independent ifs, so each call refreshes the labels of
	/// every panel, and every label array must already be cached.
	/// </summary>
	public void ValueChangeCheckCamera()
	{		
		if (Draw_my.object_sel.Count > 0) 
		{
			foreach (RageSpline item in Draw_my.object_sel) 
			{				
				if (SelectSwitch == "GAZ_HEL" && !load){
					item.tr_gaz = (int)SLIDER.value;
					CameraButtonsText[4].text = SLIDER.value.ToString("#0");					
					}
				// Words replace the number just written: tr_gaz 0 shows "Off" and 1 shows "Brake".
				// Any other value keeps its number, so 40 shows "40".
				if (item.tr_gaz == 0){
					CameraButtonsText[4].text = "Off";
					}
				else if (item.tr_gaz == 1){
					CameraButtonsText[4].text = "Brake";
					}
				if (SelectSwitch == "FOLLOW" && !load){
					item.tr_follow = (int)SLIDER.value;
					CameraButtonsText[5].text = SLIDER.value.ToString("#0");					
					}
				if (item.tr_follow == 0){
					CameraButtonsText[5].text = "Off";
					}
				else if (item.tr_follow == 1){
					CameraButtonsText[5].text = "True";
					}
				else if (item.tr_follow == 2){
					CameraButtonsText[5].text = "False";
					}	
				if (SelectSwitch == "CINEMATIC" && !load){
					item.tr_interface = (int)SLIDER.value;
					CameraButtonsText[6].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_interface == 0){
					CameraButtonsText[6].text = "Off";
					}
				else if (item.tr_interface == 1){
					CameraButtonsText[6].text = "True";
					}
				else if (item.tr_interface == 2){
					CameraButtonsText[6].text = "False";
					}
				if (SelectSwitch == "FINISH" && !load){
					item.tr_finish = (int)SLIDER.value;
					CameraButtonsText[7].text = SLIDER.value.ToString("#0");
					}		
				if (item.tr_finish == 0){
					CameraButtonsText[7].text = "Off";
					}
				else if (item.tr_finish == 1){
					CameraButtonsText[7].text = "On";
					}
				if (SelectSwitch == "MASS" && !load){
					// Halves the slider and rounds to two decimals: slider 7 stores mass 3.5, and
					// the label shows 4 because 0.5 is added for display. A mass of 0 shows
					// "Static".
					float c = (float)Math.Round (SLIDER.value/2,2);	
					item.mass = c;
					print("MMM "+c);
					PhysicButtonsText[0].text = (c+0.5f).ToString();
					}
				if (item.mass == 0){
					PhysicButtonsText[0].text = "Static";
					}	
				if (SelectSwitch == "FRICTION" && !load){
					item.friction = (int)SLIDER.value;
					PhysicButtonsText [1].text = SLIDER.value.ToString("#0");
					}
				if (SelectSwitch == "BOUNCE" && !load){
					item.bounce = (int)SLIDER.value;
					PhysicButtonsText [2].text = SLIDER.value.ToString("#0");
					}
				// Friction and bounce feed the collider's PhysicsMaterial2D. Friction is squared
				// and divided by 100, so 50 gives 25 and 10 gives 1; bounciness is bounce times
				// 0.02, so 50 gives 1.0. The collider is switched off and on so the physics engine
				// picks up the changed material values.
				if ((SelectSwitch == "BOUNCE" || SelectSwitch == "FRICTION") && !load){
					PolygonCollider2D col = item.GetComponent<PolygonCollider2D>();
					PhysicsMaterial2D mat = col.sharedMaterial;
					mat.friction = item.friction * item.friction *0.01f;
					mat.bounciness = item.bounce *0.02f;
					col.enabled = false;
					col.enabled = true;
					}
				if (SelectSwitch == "COLLISION" && !load){
					item.coll = (int)SLIDER.value;
					PhysicButtonsText [3].text = SLIDER.value.ToString("#0");
					}
				if (item.coll == 0){
					PhysicButtonsText [3].text = "All";
					}
				else if (item.coll == 1){
					PhysicButtonsText [3].text = "No";
					}
				else if (item.coll == 2){
					PhysicButtonsText [3].text = "Player";
					}
				else if (item.coll == 3){
					PhysicButtonsText [3].text = "Objects";
					}
				// A new vertex density rebuilds the RageSpline mesh. The code then sends
				// update_line_mes to this GameObject.
				if (SelectSwitch == "SMOOTH" && !load){
					item.VertexDensity = (int)SLIDER.value;
					PhysicButtonsText [4].text = SLIDER.value.ToString("#0");
					item.RefreshMeshInEditor (true, true, false);
					SendMessage ("update_line_mes");	
					}
				// On layer 0 objects, shadow 0 enables the SFPolygon and 1 disables it. The labels
				// follow the same mapping: 0 shows "On" and 1 shows "Off".
				if (SelectSwitch == "SHADOW" && !load){
					item.shadow = (int)SLIDER.value;
					PhysicButtonsText [5].text = SLIDER.value.ToString("#0");				
					if (item.shadow == 0 && item.layer == 0){
						item.GetComponent<SFPolygon>().enabled = true;
						}
					else if (item.shadow == 1 && item.layer == 0){
						item.GetComponent<SFPolygon>().enabled = false;
						}
					}					
				if (item.shadow == 0)	{
					PhysicButtonsText [5].text = "On";
					}
				else if (item.shadow == 1)	{
					PhysicButtonsText [5].text = "Off";
					}
				// light 0 assigns a new material with the SFSoftShadow shader, sets the sorting
				// layer to "z <layer>" and calls editorF.LightZ with the layer and renderer. light
				// 1 assigns a new material with the SFSoftShadowNoLight shader. Each change
				// creates a new Material instance.
				if (SelectSwitch == "LIGHT" && !load){
					item.light = (int)SLIDER.value;
					PhysicButtonsText [6].text = SLIDER.value.ToString("#0");
					if (item.light == 0)
					{
						item.GetComponent<Renderer>().material = new Material( Shader.Find("Sprites/SFSoftShadow") );	
						Renderer trRend = item.GetComponent<Renderer>();
						trRend.sortingLayerName = "z "+item.layer;
						item.layer = item.layer;	
						editorF.LightZ (item.layer, trRend);		
					}					
					else if (item.light == 1)
					{					
						item.GetComponent<Renderer>().material = new Material( Shader.Find("Sprites/SFSoftShadowNoLight") );				
					}
				}
				if (item.light == 0)	{
					PhysicButtonsText [6].text = "On";
					}
				else if (item.light == 1)	{
					PhysicButtonsText [6].text = "Off";
					}				
				if (SelectSwitch == "HIDE" && !load){
					item.tr_hide = (int)SLIDER.value;
					PhysicButtonsText [7].text = SLIDER.value.ToString("#0");
				}
				if (item.tr_hide == 0){
					PhysicButtonsText [7].text = "Off";
					}
				else if (item.tr_hide == 1){
					PhysicButtonsText [7].text = "On";
					}
				if (SelectSwitch == "STAY" && !load){
					item.tr_stay = (int)SLIDER.value;
					PhysicButtonsText [8].text = SLIDER.value.ToString("#0");
				}
				if (item.tr_stay == 0){
					PhysicButtonsText [8].text = "Off";
					}
				else if (item.tr_stay == 1){
					PhysicButtonsText [8].text = "Restart";
					}
				else if (item.tr_stay == 2){
					PhysicButtonsText [8].text = "Checkpoint";
					}
				if (SelectSwitch == "KILL" && !load){
					item.tr_kill = (int)SLIDER.value;
					PhysicButtonsText [9].text = SLIDER.value.ToString("#0");
				}
				if (item.tr_kill == 0){
					PhysicButtonsText [9].text = "Off";
					}
				else if (item.tr_kill == 1){
					PhysicButtonsText [9].text = "Hit";
					}
				else if (item.tr_kill == 2){
					PhysicButtonsText [9].text = "Blade";
					}
				else if (item.tr_kill == 3){
					PhysicButtonsText [9].text = "All";
					}
				// tr_activate has no numeric label: codes 0 to 4 show "Player", "Objects", "All",
				// "Always" and "Player Only".
				if (SelectSwitch == "ACTIVATE_OBJECT" && !load){
					item.tr_activate = (int)SLIDER.value;
					}
				// These labels are written only after a trigger panel has set ObjectTextStandart.
				if (ObjectTextStandart != null){
					if (item.tr_activate == 0){
						ObjectTextStandart [0].text = "Player";
						}
					else if (item.tr_activate == 1){
						ObjectTextStandart [0].text = "Objects";
						}
					else if (item.tr_activate == 2){
						ObjectTextStandart [0].text = "All";
						}
					else if (item.tr_activate == 3){
						ObjectTextStandart [0].text = "Always";
						}
					else if (item.tr_activate == 4){
						ObjectTextStandart [0].text = "Player Only";
						}
					if (SelectSwitch == "DELAY" && !load){						
						// Delay is stored in tenths, so slider 25 becomes 2.5. A delay of 0 shows
						// "Off".
						float d = (float)Math.Round (SLIDER.value*0.1f,2);
						item.tr_delay = d;
						ObjectTextStandart [1].text = d.ToString();
						}
					if (item.tr_delay == 0){
						ObjectTextStandart [1].text = "Off";
						}
					if (SelectSwitch == "ONCE" && !load){
						item.tr_once = (int)SLIDER.value;
						ObjectTextStandart [2].text = SLIDER.value.ToString("#0");
						}
					if (item.tr_once == 0){
						ObjectTextStandart [2].text = "Off";
						}
					else if (item.tr_once == 1){
						ObjectTextStandart [2].text = "On";
						}					
					}
				// Uses the same halving as MASS: slider 1 stores 0.5 and shows "Static", 0 shows
				// "Off", and 7 stores 3.5.
				if (SelectSwitch == "SW_MASS" && !load){					
					float d = (float)Math.Round (SLIDER.value/2,2);
					item.tr_mass = d;
					ObjectButtonsText [4].text = d.ToString();
					}
				if (item.tr_mass == 0){
					ObjectButtonsText [4].text = "Off";
					}	
				if (item.tr_mass == 0.5f){
					ObjectButtonsText [4].text = "Static";					
					}	
				if (SelectSwitch == "ROTATE" && !load){
					float d = (float)Math.Round (SLIDER.value*0.1f,2);
					item.tr_rot = d;
					ObjectButtonsText [5].text = d.ToString();
					}
				// -51 comes from the slider floor of -510 and shows as "Off". Movement on x and y
				// uses the same rule.
				if (item.tr_rot == -51){
					ObjectButtonsText [5].text = "Off";
					}	
				if (SelectSwitch == "MOVE_X" && !load){
					float d = (float)Math.Round (SLIDER.value*0.1f,2);
					item.tr_movex = d;
					ObjectButtonsText [6].text = d.ToString();
					}
				if (item.tr_movex == -51){
					ObjectButtonsText [6].text = "Off";
					}	
				if (SelectSwitch == "MOVE_Y" && !load){
					float d = (float)Math.Round (SLIDER.value*0.1f,2);
					item.tr_movey = d;
					ObjectButtonsText [7].text = d.ToString();
					}
				if (item.tr_movey == -51){
					ObjectButtonsText [7].text = "Off";
					}					
				if (SelectSwitch == "RELATIVE" && !load){
					item.tr_relative = (int)SLIDER.value;
					ObjectButtonsText [8].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_relative == 0){
					ObjectButtonsText [8].text = "Off";
					}
				else if (item.tr_relative == 1){
					ObjectButtonsText [8].text = "On";
					}
				// tr_del has only word labels: 0 "Off", 1 "Add Object", 2 "Delete Object".
				if (SelectSwitch == "OBJECT" && !load){
					item.tr_del = (int)SLIDER.value;
					}
				if (item.tr_del == 0){
					ObjectButtonsText [9].text = "Off";
					}
				else if (item.tr_del == 1){
					ObjectButtonsText [9].text = "Add Object";
					}
				else if (item.tr_del == 2){
					ObjectButtonsText [9].text = "Delete Object";
					}
				
				// The new mission index is looked up in the SaveJSON of this GameObject's Draw_my
				// to show its t text.
				if (SelectSwitch == "SW_MISSION" && !load){					
					item.mission_n = (int)SLIDER.value;
					MissionButtonsText [3].text = GetComponent<Draw_my>().SaveJSON.m[item.mission_n].t;
					}
				
				// Outside the editor and development builds, where Debug.isDebugBuild is false,
				// slider 0 maps to category 1, so category 0 can be chosen only in those builds. A
				// category change resets sound to 0 and shows the new category's first sound name.
				if (SelectSwitch == "SW_SOUND_C" && !load){	
					if (!Debug.isDebugBuild)
					{
						if((int)SLIDER.value == 0){item.sound_c = 1;}
						else {item.sound_c = (int)SLIDER.value;}
					}
					else
					{
						item.sound_c = (int)SLIDER.value;
					}
					SoundButtonsText [3].text = SoundList[item.sound_c].category;
					item.sound = 0;
					SoundButtonsText [4].text = SoundList[item.sound_c].sound[0];
				}	
						
				if (SelectSwitch == "SW_SOUND" && !load){					
					item.sound = (int)SLIDER.value;
					SoundButtonsText [4].text = SoundList[item.sound_c].sound[(int)SLIDER.value];
					}
				// Volume and 3D are stored in tenths, so slider 7 gives 0.7.
				if (SelectSwitch == "SW_SOUND_V" && !load){					
					item.sound_v = SLIDER.value*0.1f;
					SoundButtonsText [5].text = (SLIDER.value*0.1f).ToString();
					}
				if (SelectSwitch == "SW_SOUND_3D" && !load){					
					item.sound_3D = SLIDER.value*0.1f;
					SoundButtonsText [6].text = (SLIDER.value*0.1f).ToString();
					}	
				if (SelectSwitch == "SW_SOUND_L" && !load){
					item.sound_l = (int)SLIDER.value;
					SoundButtonsText [7].text = SLIDER.value.ToString("#0");
					}
				if (item.sound_l == 0){
					SoundButtonsText [7].text = "Off";
					}
				else if (item.sound_l == 1){
					SoundButtonsText [7].text = "On";
					}
					
				if (SelectSwitch == "TIME_OF_DAY" && !load){					
					item.tr_time = (int)SLIDER.value;
					}
				// The label is rebuilt from tr_time on every call and formatted as
				// hours:minutes:seconds through TimeSpan. 86399 seconds prints as 23:59:59.
				float t = item.tr_time/1000 * 86399;
				TimeSpan time = TimeSpan.FromSeconds (t);
				WeatherButtonsText [3].text = string.Format ("{0:00}:{1:00}:{2:00}",time.Hours, time.Minutes, time.Seconds);					
				if (SelectSwitch == "SPEED" && !load){					
					item.tr_speed_time = (int)SLIDER.value;
					WeatherButtonsText [4].text = SLIDER.value.ToString("#0");
					}	
				if (item.tr_speed_time == 0){
					WeatherButtonsText [4].text = "Off";
					}
				if (SelectSwitch == "RAIN" && !load){					
					item.tr_rain = (int)SLIDER.value;
					WeatherButtonsText [5].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_rain == 0){
					WeatherButtonsText [5].text = "Off";
					}	
				if (SelectSwitch == "LIGHTNING" && !load){					
					item.tr_lightning = (int)SLIDER.value;
					WeatherButtonsText [6].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_lightning == 0){
					WeatherButtonsText [6].text = "Off";
					}	
				if (SelectSwitch == "COLLISION_FIX" && !load){					
					item.tr_fix_coll = (int)SLIDER.value;
					FixButtonsText [0].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_fix_coll == 0){
					FixButtonsText [0].text = "Off";
					}	
				else if (item.tr_fix_coll == 1){
					FixButtonsText [0].text = "On";
					}				
				if (SelectSwitch == "FIX" && !load){
					item.tr_fix = (int)SLIDER.value;
					FixButtonsText [1].text = SLIDER.value.ToString("#0");
					}
				if (item.tr_fix == 0){
					FixButtonsText [1].text = "Off";
					}		
				else if (item.tr_fix == 1){
					FixButtonsText [1].text = "On";
					}					
					
				// Choosing a player resets GB.POSE to 0 and sends bike_connect 1 to this
				// GameObject. It then hides Players 0 and 1 in the main camera's SelectPlayer,
				// shows the chosen one and sends it LoadPos with a key such as "p1_pos_0" for
				// player 1, pose 0.
				if (SelectSwitch == "PLAYER" && !load){							
					GB.POSE = 0;
					SendMessage("bike_connect", 1);						
					GB.PLAYER = (int)SLIDER.value;						
					PlayerButtonsText [0].text = SLIDER.value.ToString("#0");
					Camera.main.GetComponent<SelectPlayer>().Players[0].SetActive(false);
					Camera.main.GetComponent<SelectPlayer>().Players[1].SetActive(false);
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SetActive(true);
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage ("LoadPos", "p"+GB.PLAYER+"_pos_"+GB.POSE);
					}	
				// Each pose sends a different bike_connect argument: pose 0 sends 1, pose 1 sends
				// 0 and pose 2 sends 2. The LoadPos key follows the same pattern, so player 0 in
				// pose 2 loads "p0_pos_2".
				if (SelectSwitch == "POSE" && !load){						
					GB.POSE = (int)SLIDER.value;						
					PlayerButtonsText [1].text = SLIDER.value.ToString("#0");
					Camera.main.GetComponent<SelectPlayer>().Players[0].SetActive(false);
					Camera.main.GetComponent<SelectPlayer>().Players[1].SetActive(false);
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SetActive(true);
					Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage ("LoadPos", "p"+GB.PLAYER+"_pos_"+GB.POSE);
					if (GB.POSE == 2){
						SendMessage("bike_connect", 2);						
						}	
					if (GB.POSE == 1){
						int b2 = 0;	
						SendMessage("bike_connect", b2);						
						}
					if (GB.POSE == 0){
						SendMessage("bike_connect", 1);						
						}
					}	
					
				if (SelectSwitch == "DEPTH" && !load){
					// h evaluates to 2, so z is depth / 2: depth 10 gives z 5 and -50 gives -25.
					// Depths of -1 and 1, which would give ±0.5, are placed at ±0.001 instead.
					float h = 2000000.0f/1000000.0f;
					int depth = (int)SLIDER.value;
					item.transform.position = new Vector3(item.transform.position.x,item.transform.position.y,depth/h);				
					if (depth == -1){
						item.transform.position = new Vector3(item.transform.position.x,item.transform.position.y,-0.001f);					
					}
					else if (depth == 1){
						item.transform.position = new Vector3(item.transform.position.x,item.transform.position.y,0.001f);					
					}
					Renderer trRend = item.GetComponent<Renderer>();
					// Uses the sorting layer named "z <depth>", such as "z 10". Text objects copy
					// it to their TextMesh renderer. Other objects go through editorF.LightZ and
					// keep their SFPolygon enabled only at depth 0.
					trRend.sortingLayerName = "z "+depth;
					item.layer = depth;
					if (item.name == "t"){
						TextMesh text = item.GetComponentInChildren<TextMesh>();
						Renderer tr = text.GetComponent<Renderer>();
						tr.sortingOrder = trRend.sortingOrder;
						tr.sortingLayerName = trRend.sortingLayerName;	
						}
					else{
						editorF.LightZ (depth, trRend);		
						if (item.GetComponent<SFPolygon>()){
							if (depth != 0){item.GetComponent<SFPolygon>().enabled = false;}
							else{item.GetComponent<SFPolygon>().enabled = true;}
							}
						}
					LayerButtonsText [0].text = item.layer.ToString();
					}
				// Writes sortingOrder directly. OrderReset and OrderUpdate convert between this
				// value and hierarchy order.
				if (SelectSwitch == "ORDER" && !load){
					Renderer trRend = item.GetComponent<MeshRenderer>();
					trRend.sortingOrder = (int)SLIDER.value;
					LayerButtonsText [1].text = trRend.sortingOrder.ToString();
					}
				// tip 0 loads the "Sprites/Point" cookie with a centred pivot and the point icon.
				// tip 1 loads the "Sprites/Spot" cookie with pivot (0, 0.5), so the rectangle
				// extends to the right of the object's position.
				if (SelectSwitch == "POINTLIGHT" && !load){
					item.tip = (int)SLIDER.value;
					if (item.tip == 0){
					item.gameObject.GetComponent<SFLight>().cookieTexture = Resources.Load ("Sprites/Point", typeof(Texture2D)) as Texture2D;
					item.gameObject.GetComponent<RectTransform>().pivot = new Vector2 (0.5f,0.5f);
					Texture tile = Resources.Load ("Sprites/editor/Button_light", typeof(Texture)) as Texture;
					item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = tile;
					}
					else if (item.tip == 1){
					item.gameObject.GetComponent<SFLight>().cookieTexture = Resources.Load ("Sprites/Spot", typeof(Texture2D)) as Texture2D;
					item.gameObject.GetComponent<RectTransform>().pivot = new Vector2 (0,0.5f);
					Texture tile = Resources.Load ("Sprites/editor/Button_spot", typeof(Texture)) as Texture;
					item.gameObject.GetComponent<MeshRenderer>().material.mainTexture = tile;
					}			
				}
				if (item.tip == 0){
					LightButtonsText [0].text = "Point light";
					}
				else if (item.tip == 1){
					LightButtonsText [0].text = "Spotlight";
					}
				// Width and height set the RectTransform sizeDelta and take the other dimension
				// from the stored field.
				if (SelectSwitch == "WIDTH" && !load){					
					item.width = (int)SLIDER.value;					
					LightButtonsText [1].text = SLIDER.value.ToString("#0");
					item.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (SLIDER.value,item.height);
					item.width = (int)SLIDER.value;
					}
				if (SelectSwitch == "HEIGHT" && !load){					
					item.height = (int)SLIDER.value;					
					LightButtonsText [2].text = SLIDER.value.ToString("#0");
					item.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (item.width,SLIDER.value);
					item.height = (int)SLIDER.value;
					}	
				// The field is first set to the whole slider value and then overwritten with a
				// tenth of it. Slider 25 leaves intensity 2.5 on both the object and its SFLight.
				if (SelectSwitch == "INTENSITY" && !load){					
					item.intensity = (int)SLIDER.value;					
					LightButtonsText [3].text = SLIDER.value.ToString("#0");
					item.gameObject.GetComponent<SFLight>().intensity = SLIDER.value*0.1f;
					item.intensity = SLIDER.value*0.1f;
					}					
				// Alignment codes 0, 1 and 2 select TextAlignment Left, Center and Right on the
				// TextMesh.
				if (SelectSwitch == "ALIGNMENT" && !load){
					item.text_alignment = (int)SLIDER.value;
					TextButtonsText [0].text = SLIDER.value.ToString("#0");
					if(item.text_alignment == 0){item.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Left;}
					if(item.text_alignment == 1){item.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Center;}
					if(item.text_alignment == 2){item.gameObject.GetComponentInChildren<TextMesh>().alignment = TextAlignment.Right;}
					}
				if (item.text_alignment == 0){
					TextButtonsText [0].text = "Left";
					}
				else if (item.text_alignment == 1){
					TextButtonsText [0].text = "Center";
					}
				else if (item.text_alignment == 2){
					TextButtonsText [0].text = "Right";
					}
				// The font size is twice the slider value, so 30 gives 60. RefreshPhysics runs on
				// the RageSpline after the change.
				if (SelectSwitch == "SIZE" && !load){
					item.text_size = (int)SLIDER.value;
					TextButtonsText [1].text = SLIDER.value.ToString("#0");
					item.gameObject.GetComponentInChildren<TextMesh>().fontSize = (int)(SLIDER.value*2);
					item.RefreshPhysics();
					}
				// Subtitles is stored as 0 or 1 and shown as "Off" or "On".
				if (SelectSwitch == "SUB" && !load){
					item.text_sub = (int)SLIDER.value;
					TextButtonsText [2].text = SLIDER.value.ToString("#0");
					}
				if (item.text_sub == 0){
					TextButtonsText [2].text = "Off";
					}
				else if (item.text_sub == 1){
					TextButtonsText [2].text = "On";
					}
			}		
		}		
	}	
}
