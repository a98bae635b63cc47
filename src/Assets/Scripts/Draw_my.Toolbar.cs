/*
 * Sets up the level editor's toolbar and switches the active drawing tool. Start indexes every
 * button in MenuButtons by name into b, wires each click handler and restores the tool named by
 * GB.tool. Most tool handlers set the GB.tool string, clear GB.pointMarker, raise AddPoint (and
 * sometimes CreateObj), swap the sprite on the group button (Button_draw or Button_switch),
 * highlight it, and pass any object held in GB.Rage to endObject. sel_draw and trigger_switch
 * later re-pick a tool from that sprite's name, so the sprite asset names and the tool strings
 * must stay in step. The preset colour buttons either store the current colour or apply their own,
 * depending on open_draw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Cinemachine;
using UnityEngine.SceneManagement;

public partial class Draw_my : MonoBehaviour {

	void Start () {
		// Indexes 0 and 2 are used, so a non-null GB.music needs at least three entries.
		if( GB.music != null ){
			GB.music [0].volume = 0;
			GB.music [2].volume = 0;
		}
		// Default sizes for new points and lines, reset each time the editor starts.
		point_size = 1;
		line_size = 0.1f;
		point_line_size = 0.2f;
        // When GB.DR2Free is 1, the mission button is hidden and the trigger_switch_* handlers for
        // the extra tools only show the dr_plus popup.
        if (GB.DR2Free == 1)
        {
            Text_MISSION_button.SetActive(false);
        }
		// Buttons are keyed by GameObject name, so two buttons with the same name make Add throw.
		// Every key looked up below must be present, or a KeyNotFoundException ends Start early
		// and leaves the later listeners unwired.
		foreach (Button item in MenuButtons)
		{
			b.Add(item.name, item);
		}
		// The colour of this cached Image is the current colour that the preset buttons read and
		// write.
		ColorButton = b["Button_color"].GetComponent<Image>();
		b["Button_play"].onClick.AddListener(playGame);
        b["Button_rotate"].onClick.AddListener(rotate_object);
		b["Button_move"].onClick.AddListener(move_point);
		b["Button_polygon"].onClick.AddListener(add_polygon);
		b["Button_scale"].onClick.AddListener(scale_object);
		b["Button_color"].onClick.AddListener(color_object);
		b["Button_layer_set"].onClick.AddListener(layer_show);
		b["Button_erase"].onClick.AddListener(remove_obj);
		// Button_foto and Button_makephoto both run MakePhoto.
		b["Button_foto"].onClick.AddListener(MakePhoto);
		b["Button_box"].onClick.AddListener(add_box);
		b["Button_line"].onClick.AddListener(add_line);
		b["Button_circle"].onClick.AddListener(add_circle);
		b["Button_physic"].onClick.AddListener(physic_object);
        b["Button_layer"].onClick.AddListener(layer_object);
        b["Button_grid"].onClick.AddListener(grid_scene);
        b["Button_lock"].onClick.AddListener(lock_object);
        b["Button_create"].onClick.AddListener(end_polygon_button);
        b["Button_setting"].onClick.AddListener(setting);
        b["Button_rename"].onClick.AddListener(rename_level);
        b["Button_duplicate"].onClick.AddListener(duplicate_level);
        b["Button_delete"].onClick.AddListener(delete_level);
        b["Button_addpoint"].onClick.AddListener(add_point);
        b["Button_help"].onClick.AddListener(help_menu);
        b["Button_upload"].onClick.AddListener(upload_level);
        b["Button_exit"].onClick.AddListener(exit_level);
        b["Button_light"].onClick.AddListener(add_light);
		b["Button_pipet"].onClick.AddListener(sel_pipet);
		b["Button_draw"].onClick.AddListener(sel_draw);

		b["Button_makephoto"].onClick.AddListener(MakePhoto);

		b["CancelUpload"].onClick.AddListener(cancel_upload);
		b["OkayUpload"].onClick.AddListener(upload_button);

		b["Button_switch"].onClick.AddListener(trigger_switch);
		b["Button_switch_object"].onClick.AddListener(trigger_switch_object);
		b["Button_switch_camera"].onClick.AddListener(trigger_switch_camera);
		b["Button_switch_mission"].onClick.AddListener(trigger_switch_mission);
		b["Button_switch_sound"].onClick.AddListener(trigger_switch_sound);
		b["Button_switch_checkpoint"].onClick.AddListener(trigger_switch_checkpoint);
		b["Button_switch_weather"].onClick.AddListener(trigger_switch_weather);
		b["Button_switch_fix"].onClick.AddListener(trigger_switch_fix);

		b["ButtonCancelCamera"].onClick.AddListener(CancelCamera);
		b["ButtonAcceptCamera"].onClick.AddListener(AcceptCamera);

		b["Button_BackPhoto"].onClick.AddListener(BackPhoto);

		b["Button_text"].onClick.AddListener(add_text);

		b["Button_preset_c1"].onClick.AddListener(sel_preset_c1);
		b["Button_preset_c2"].onClick.AddListener(sel_preset_c2);
		b["Button_preset_c3"].onClick.AddListener(sel_preset_c3);
		b["Button_preset_c4"].onClick.AddListener(sel_preset_c4);
		b["Button_preset_c5"].onClick.AddListener(sel_preset_c5);
		b["Button_preset_c6"].onClick.AddListener(sel_preset_c6);

		// The wrapping delegates drop the value the event passes, because ValueChangeDEPTH and
		// ValueChangeORDER take no argument.
		DEPTH.onValueChanged.AddListener(delegate { ValueChangeDEPTH(); });
        ORDER.onValueChanged.AddListener(delegate { ValueChangeORDER(); });
        // Normalized time 1 on layer 2 jumps straight to the end of down_menu_show_b, so the menu
        // starts in its final pose without playing the animation.
        CanvasMenu.GetComponent<Animator> ().Play ("down_menu_show_b", 2, 1);
        MenuDraw.SetActive(false);

		load_grid ();

		// This must come before move_point_load and the checks below, because both read
		// text_tool.text rather than GB.tool.
		text_tool.text = GB.tool;
		move_point_load ();

		// Restores the saved tool by running its handler. "light" and "text" are restored here
		// too, but switch tools and any other value are not reselected.
		if (text_tool.text == "polygon") { add_polygon(); }
		if (text_tool.text == "box") { add_box(); }
		if (text_tool.text == "line") { add_line(); }
		if (text_tool.text == "circle") { add_circle(); }
		if (text_tool.text == "light") { add_light(); }
		if (text_tool.text == "text") { add_text(); }
		if (text_tool.text == "pipet") { sel_pipet(); }
		// Passing true also returns Text components on inactive children, and the first one found
		// becomes the label. The "#0" format always prints at least one digit and no decimals, so
		// a fractional 3.6 would show as "4".
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
		text_DEPTH [0].text = GB.Depth.ToString ("#0");
        text_ORDER = ORDER.transform.GetComponentsInChildren<Text>(true);
        text_ORDER[0].text = GB.Order.ToString("#0");
        // Keeps the Objects and Special hierarchies alive when another scene loads.
        DontDestroyOnLoad(Objects);
        DontDestroyOnLoad(Special);
    }

    public void add_layer()
    {

    }

    /// <summary>
    /// add_polygon calls this through Invoke. It hides the draw menu and snaps the same animation
    /// state to its end, as Start does.
    /// </summary>
    public void MenuDraw_false()
    {
        MenuDraw.SetActive(false);
        CanvasMenu.GetComponent<Animator>().Play("down_menu_show_b", 2, 1);
    }

	//Выбор цвета
	public void sel_preset_c1() {
		// With open_draw true, the click saves the current colour into this preset. Otherwise the
		// preset's colour becomes current, and LoadChangeColor then ValueChangeColor are sent to
		// every component on this GameObject.
		if (open_draw) {
			b["Button_preset_c1"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c1"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}

	public void sel_preset_c2() {
		if (open_draw) {
			b["Button_preset_c2"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c2"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}

	public void sel_preset_c3() {
		if (open_draw) {
			b["Button_preset_c3"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c3"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}

	public void sel_preset_c4() {
		if (open_draw) {
			b["Button_preset_c4"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c4"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}

	public void sel_preset_c5() {
		if (open_draw) {
			b["Button_preset_c5"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c5"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}

	public void sel_preset_c6() {
		if (open_draw) {
			b["Button_preset_c6"].GetComponent<Image> ().color = ColorButton.color;
		}
		else{
			ColorButton.color = b["Button_preset_c6"].GetComponent<Image> ().color;
			SendMessage ("LoadChangeColor");
			SendMessage ("ValueChangeColor");
		}
	}



	//рисование
	public void sel_draw() {
		// Plays menu_obj when open_draw is true. Otherwise it closes the add-object menu with
		// menu_obj_b, but only if that menu is showing.
		if (open_draw) {
            CanvasMenu.GetComponent<Animator> ().Play ("menu_obj");
		}else
		if (MenuAddObj.activeSelf) {
			CanvasMenu.GetComponent<Animator> ().Play ("menu_obj_b");
		}

		// The tool is recovered from the sprite that an add_* handler last loaded onto
		// Button_draw. Only polygon and line set CreateObj, while box, circle and text leave it
		// unchanged. A sprite name not listed here (such as the initial one) leaves GB.tool as it
		// was, though the button is still highlighted.
		Image str_button = b ["Button_draw"].GetComponent<Image>();
		if (str_button.sprite.name == "polygon")
		{ 
            GB.tool = "polygon";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1; 
		}
		if (str_button.sprite.name == "rect_b")
		{
            GB.tool = "box";
            GB.pointMarker.Clear();
            AddPoint = 1; 
		}
		if (str_button.sprite.name == "line_b")
		{
            GB.tool = "line";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1;
		}
		if (str_button.sprite.name == "CircleButton")
		{
            GB.tool = "circle";
            GB.pointMarker.Clear();
            AddPoint = 1;
		}
		if (str_button.sprite.name == "Text_b")
		{
			GB.tool = "text";
            GB.pointMarker.Clear();
            AddPoint = 1;
		}
        set_color(b["Button_draw"]);
        // This yellow (255, 198, 0) marks the group button as active and is used by every handler
        // in this file.
        str_image.color = new Color32(255, 198, 0, 255);
        // The Unity bool test on GB.Rage is false both for null and for a destroyed object, so
        // endObject only gets a live one.
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
	}

    /// <summary>
    /// Closes whichever of the add-object or add-switch submenus is active. The tool handlers call
    /// it both through Invoke and directly.
    /// </summary>
    public void MenuAddObj_false()
    {
        if (MenuAddObj.activeSelf)
        {
            CanvasMenu.GetComponent<Animator>().Play("menu_obj_b");
        }
        if (MenuAddSwitch.activeSelf)
        {
            CanvasMenu.GetComponent<Animator>().Play("menu_switch_b");
        }
    }

    public void add_polygon()
    {
        // Invoke finds the method by name on this component and runs it 0.01 s later, not inside
        // the click itself.
        Invoke("MenuDraw_false", 0.01f);
        GB.tool = "polygon";
        set_color(b["Button_polygon"]);

        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;

        Image str_button = b["Button_draw"].GetComponent<Image>();
        // The name of the loaded asset becomes sprite.name, which sel_draw compares with
        // "polygon". Renaming the file under Resources/Sprites/editor breaks that lookup.
        str_button.sprite = Resources.Load("Sprites/editor/polygon", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false", 0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    public void add_box()
    {
        // Unlike polygon and line, box does not set CreateObj.
        GB.tool = "box";
		set_color(b["Button_box"]);

        GB.pointMarker.Clear();
        AddPoint = 1;

        Image str_button = b["Button_draw"].GetComponent<Image>();
        // Loads "rect_b" to match the name sel_draw checks for the box tool.
        str_button.sprite = Resources.Load("Sprites/editor/rect_b", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false", 0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    public void add_line()
    {
        GB.tool = "line";
		set_color(b["Button_line"]);

        GB.pointMarker.Clear();
        AddPoint = 1;
        CreateObj = 1;

        Image str_button = b["Button_draw"].GetComponent<Image>();
        str_button.sprite = Resources.Load("Sprites/editor/line_b", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false", 0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

    public void add_circle()
    {
        GB.tool = "circle";
		set_color(b["Button_circle"]);

        GB.pointMarker.Clear();
        AddPoint = 1;

        Image str_button = b["Button_draw"].GetComponent<Image>();
        // Loads "CircleButton" so that sel_draw maps it back to "circle".
        str_button.sprite = Resources.Load("Sprites/editor/CircleButton", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false", 0.1f);
        set_color(b["Button_draw"]);
        str_image.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
    }

	public void add_text()
	{
		GB.tool = "text";
		set_color(b["Button_text"]);

		GB.pointMarker.Clear();
		AddPoint = 1;

		Image str_button = b["Button_draw"].GetComponent<Image>();
		// Loads "Text_b" so that sel_draw maps it back to "text".
		str_button.sprite = Resources.Load("Sprites/editor/Text_b", typeof(Sprite)) as Sprite;
		Invoke("MenuAddObj_false", 0.1f);
		set_color(b["Button_draw"]);
		str_image.color = new Color32(255, 198, 0, 255);
		if (GB.Rage)
		{
			endObject(GB.Rage.gameObject);
		}
	}

	/// <summary>
	/// Light leaves Button_draw's sprite alone and closes the submenu at once, so sel_draw cannot
	/// reselect light later.
	/// </summary>
	public void add_light()
	{
		GB.tool = "light";
		set_color (b["Button_light"]);
		GB.pointMarker.Clear ();
		AddPoint = 1;


		if (GB.Rage) {
			endObject (GB.Rage.gameObject);
		}
		MenuAddObj_false();
	}

	//Объекты
	public void trigger_switch() {
		// Same opening logic as sel_draw, but for the switch submenu and its menu_switch and
		// menu_switch_b animation states.
		if (open_draw) {
			CanvasMenu.GetComponent<Animator> ().Play ("menu_switch");
		}else
		if (MenuAddSwitch.activeSelf) {
			CanvasMenu.GetComponent<Animator> ().Play ("menu_switch_b");
		}

		Image str_button = b["Button_switch"].GetComponent<Image>();
		// Only the switch-object tool sets CreateObj, matching polygon and line in sel_draw. The
		// other switch names just raise AddPoint. With DR2Free set, the extra switch sprites are
		// never loaded, so these branches only match sprites set in a full build.
		if (str_button.sprite.name == "switch_obj")
		{ 
            GB.tool = "switch object";
            GB.pointMarker.Clear();
            AddPoint = 1;
            CreateObj = 1;
		}

		if (str_button.sprite.name == "switch_cam")
		{ 
            GB.tool = "switch camera";
            GB.pointMarker.Clear();
            AddPoint = 1;
		}
        if (str_button.sprite.name == "switch_mission")
        { 
            GB.tool = "switch mission";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (str_button.sprite.name == "switch_sound")
        { 
            GB.tool = "switch sound";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (str_button.sprite.name == "switch_checkpoint")
        { 
            GB.tool = "switch checkpoint";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }

        if (str_button.sprite.name == "switch_weather")
        { 
            GB.tool = "switch weather";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }
        if (str_button.sprite.name == "switch_fix")
        { 
            GB.tool = "switch fix";
            GB.pointMarker.Clear();
            AddPoint = 1;
        }

		set_color(b["Button_switch"]);
        // This highlights the switch group with str_image_switch, not the draw group's str_image.
        str_image_switch.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
	}

    /// <summary>
    /// Unlike the other switch tools, this one is not gated by DR2Free and does not set CreateObj.
    /// It asks MenuAddObj_false to run both after 0.1 s and right away.
    /// </summary>
    public void trigger_switch_object()
    {
        GB.tool = "switch object";
		set_color(b["Button_switch_object"]);

        GB.pointMarker.Clear();
        AddPoint = 1;

        Image str_button = b["Button_switch"].GetComponent<Image>();
        str_button.sprite = Resources.Load("Sprites/editor/switch_obj", typeof(Sprite)) as Sprite;
        Invoke("MenuAddObj_false", 0.1f);
        set_color(b["Button_switch"]);
        str_image_switch.color = new Color32(255, 198, 0, 255);
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Turns on the blur and sends show_popup an array of message, "no" label, empty middle label
    /// and "yes" label. show_popup must take that order.
    /// </summary>
    public void dr_plus()
    {
        string   str_but3 = "" ,
                 str_but_1 = "no" ,
                 str_but_2 = "yes" ,
                 str = "This tool is only available in Draw Rider 2 Plus, go to the store?";
        GetComponent<RapidBlurEffect> ().enabled = true;
        SendMessage("show_popup", new object[] { str, str_but_1, str_but3, str_but_2 });
    }
	/// <summary>
	/// In the free build only the popup appears and GB.tool is kept, but the GB.Rage object is
	/// still ended and the submenu still closed.
	/// </summary>
	public void trigger_switch_camera()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch camera";
            set_color(b["Button_switch_camera"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_cam", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Follows the same gated pattern as trigger_switch_camera, loading the switch_mission sprite.
    /// </summary>
    public void trigger_switch_mission()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch mission";
            set_color(b["Button_switch_mission"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_mission", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Follows the same gated pattern, loading the switch_sound sprite.
    /// </summary>
    public void trigger_switch_sound()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch sound";
            set_color(b["Button_switch_sound"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_sound", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Follows the same gated pattern, loading the switch_checkpoint sprite.
    /// </summary>
    public void trigger_switch_checkpoint()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch checkpoint";
            set_color(b["Button_switch_checkpoint"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_checkpoint", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Follows the same gated pattern, loading the switch_weather sprite.
    /// </summary>
    public void trigger_switch_weather()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch weather";
            set_color(b["Button_switch_weather"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_weather", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

    /// <summary>
    /// Follows the same gated pattern, loading the switch_fix sprite.
    /// </summary>
    public void trigger_switch_fix()
    {
        if (GB.DR2Free == 1)
        {
            dr_plus();
        }
        else
        {
            GB.tool = "switch fix";
            set_color(b["Button_switch_fix"]);

            GB.pointMarker.Clear();
            AddPoint = 1;

            Image str_button = b["Button_switch"].GetComponent<Image>();
            str_button.sprite = Resources.Load("Sprites/editor/switch_fix", typeof(Sprite)) as Sprite;
            Invoke("MenuAddObj_false", 0.1f);
            set_color(b["Button_switch"]);
            str_image_switch.color = new Color32(255, 198, 0, 255);
        }
        if (GB.Rage)
        {
            endObject(GB.Rage.gameObject);
        }
        MenuAddObj_false();
    }

	/// <summary>
	/// GB.selmov picks the move button's sprite. Values other than 0 or 1 keep the sprite it
	/// already had.
	/// </summary>
	public void move_point_load()
	{
		Image str_button = b["Button_move"].GetComponent<Image>();
		if (GB.selmov == 0) {
			str_button.sprite = Resources.Load ("Sprites/editor/Button_move", typeof(Sprite)) as Sprite;
		}
		if (GB.selmov == 1)
		{
			str_button.sprite = Resources.Load ("Sprites/editor/Button_move_b", typeof(Sprite)) as Sprite;
		}

		// The non-short-circuit | evaluates both comparisons, which is harmless here. The move
		// button is highlighted for either select mode.
		if (text_tool.text == "select" | text_tool.text == "select box") {
			set_color (b["Button_move"]);
			str_image_mov.color = new Color32 (255, 198, 0, 255);
		}
	}
}
