/*
 * Drives a customization menu where the player picks and buys skins, frames, wheels, sprockets,
 * pedals, accessories and characters for the active player object. Choices persist in PlayerPrefs:
 * "coin" holds the balance, "customize" holds a slash-separated list of bought item labels, and
 * "p1_<group>" keys hold the chosen index. Start restores the saved state by hiding bought items'
 * overlays and highlighting saved buttons through SetButton. Clicking a "closed" item routes to
 * SelBuy, which stashes that item in fields, so ShowBuy and PartBuy must run after it. PartBuy
 * then reapplies the choice through the matching Sel method.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;
using UnityEngine.Networking;
using System.Text.RegularExpressions;

public class Customize : MonoBehaviour {

public GameObject UIMAN;
public GameObject PlayerPos;
public GameObject Buy;
public GameObject Lock;
public GameObject ShowPopup;
public GameObject ShowNoMoney;
public GameObject CustomizeMenu;
public GameObject Emily;
public Text coin;
public Text coinall;


	string[] level_list_story = new string[]{"Tualrito","Homalie","Bugforr"};
	
/// <summary>
/// The pending purchase: gr_name, money, idt, btObject and moneyObject are written by SelBuy and
/// read by ShowBuy and PartBuy.
/// </summary>
string gr_name;
string money;
int idt;
/// <summary>
/// Accessory index that SetButton stores under "p1_accessory&lt;n&gt;". SelAccessory sets it before
/// calling SetButton, and Start sets it only for accessory 1.
/// </summary>
int accessory_n;
Button btObject;
GameObject moneyObject;
int shopcoin;
int allcoin;
/// <summary>
/// Makes the camera receive LoadPos only the first time character 1 is selected.
/// </summary>
bool h2 = false;

void Awake () {
	PlayerPos.SetActive(true);
}

[ContextMenu ("GetMoney")]
void GetMoney () {
shopcoin = 0;
allcoin = 0;

		foreach (string file in System.IO.Directory.GetFiles(Application.dataPath+"/Resources/Levels"))
					{

						string file_name = Path.GetFileName(file);

							// Skips images, Unity .meta files and Finder files, leaving only the
							// level assets.
							if (!file_name.Contains(".jpg") & !file_name.Contains(".meta") & !file_name.Contains(".DS")) 
						{
							string fname = Regex.Replace(file_name, ".bytes", string.Empty);

						// Resources.Load takes the path without its extension, so the name with
						// ".bytes" stripped is used here.
						byte[] bytes = Resources.Load<TextAsset>("Levels/"+fname).bytes;
						byte[] dcpybytes = LZMAtools.DecompressLZMAByteArrayToByteArray(bytes);
						string text_body = System.Text.Encoding.UTF8.GetString(dcpybytes);

						SaveClass ms = new SaveClass();
						JsonUtility.FromJsonOverwrite(text_body, ms);


								// Each mission's c field is added to the running level total.
								foreach (mission mm in ms.m) {
									allcoin = allcoin+mm.c;
						}
		} } 
		
// Shop prices come from menu Text objects named "Coin". A label that does not parse adds 0.
Text[] klist = CustomizeMenu.GetComponentsInChildren<Text>();
foreach (Text tt in klist) {
if (tt.name == "Coin") {
int coins;
int.TryParse (tt.text,out coins);
shopcoin += coins;
}
}
print("ALL COIN "+allcoin+"   SHOP COIN "+shopcoin);
}

	void Start () {
	int coinCount = PlayerPrefs.GetInt("coin", 0);

	coin.text = coinCount.ToString();
	
	string coins = PlayerPrefs.GetString("customize", string.Empty);
	
	// An empty "customize" string skips the restore. Each entry is compared against every Text
	// label in the menu.
	if (coins.Length > 1) {
	Text[] btl = CustomizeMenu.GetComponentsInChildren<Text>();
	
	string[] ss =  Regex.Split (coins,"/");
	foreach (string item in ss) {
	
	foreach (Text bt in btl) { 
	if (item == bt.text) {
	// Takes the nearest enclosing Button, then the second Button beneath it (index 0 is the item
	// itself), and hides it so a bought item no longer shows its lock or price.
	bt.GetComponentsInParent<Button>(true)[0].GetComponentsInChildren<Button>(true)[1].gameObject.SetActive(false);
	}  
	}
	}
	}
	
	GridLayoutGroup[] glg = CustomizeMenu.GetComponentsInChildren<GridLayoutGroup>(true);
	foreach (GridLayoutGroup gl in glg) {
		Button[] gr = gl.GetComponentsInChildren<Button>(true);
		
	if (gl.name == "accessory") {
		foreach (Button btn in gr) {
		
	// Only accessory button "1" is restored, and only when its saved flag is 1.
	if (btn.name != "closed" & btn.name == "1" & PlayerPrefs.GetInt("p1_"+gl.name+"1",0) == 1) {
	accessory_n = int.Parse(btn.name);
	SetButton(btn);
	} 
	}
	}
	
	if (gl.name == "skin") {
		foreach (Button btn in gr) {
		
	// Skin falls back to index 0, while every other group falls back to index 1 (see the next
	// block).
	if (btn.name != "closed" & btn.name == PlayerPrefs.GetInt("p1_"+gl.name,0).ToString()) {
	SetButton(btn);
	} 
	}
	}

	if (gl.name != "skin" & gl.name != "accessory") {
		foreach (Button btn in gr) {
		
	if (btn.name != "closed" & btn.name == PlayerPrefs.GetInt("p1_"+gl.name,1).ToString()) {
	SetButton(btn);
	} 
	}
	}
	}
	}

public void SetButton (Button go) {
GridLayoutGroup[] glg = go.GetComponentsInParent<GridLayoutGroup>(true);
if (glg.Length > 0) {
// Accessories toggle independently between grey (off) and orange (on) instead of acting as a
// single choice per group.
if (glg[0].name == "accessory") {
int vis = 0;
if (go.GetComponent<Image>().color == new Color(0.6698113f,0.6698113f,0.6698113f,1)) {
go.GetComponent<Image>().color = new Color (0.8862745f,0.5529412f,0,1);
// vis stops the second check below from turning a just-enabled accessory straight back off.
vis = 1;
PlayerPrefs.SetInt("p1_accessory"+accessory_n,1);
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_accessory",accessory_n);
}
if (go.GetComponent<Image>().color == new Color (0.8862745f,0.5529412f,0,1) & vis == 0) {
go.GetComponent<Image>().color = new Color(0.6698113f,0.6698113f,0.6698113f,1);
PlayerPrefs.SetInt("p1_accessory"+accessory_n,0);
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_accessory_false",accessory_n);
}

 Buy.SetActive(false);
 Lock.SetActive(false);
 
 Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
} else {

// For the other groups, every selectable button is reset to grey and then only the clicked one is
// painted orange, so each group shows one choice.
Button[] gr = glg[0].GetComponentsInChildren<Button>(true);
foreach (Button bt in gr) {
if (bt.name != "closed") {
bt.GetComponent<Image>().color = new Color32(171,171,171,255);
}
}

go.GetComponent<Image>().color = new Color32(226,141,0,255);

 Buy.SetActive(false);
 Lock.SetActive(false);
 
 Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
 }
}	
	}

void Update () {
}

public void SelBuy (Button go) {

// Keeps the price label text, which PartBuy parses later.
money = go.GetComponentInChildren<Text>().text;
moneyObject = go.gameObject;

Buy.SetActive(true);
Lock.SetActive(true);

ContentSizeFitter csf = go.GetComponentInParent<ContentSizeFitter>();
gr_name = csf.name;

// GetComponentsInParent includes the clicked button itself, so index 1 is the enclosing item
// button. Its name is parsed into idt.
Button[] btl = go.GetComponentsInParent<Button>();

int.TryParse(btl[1].name, out idt);
btObject = btl[1];
}
public void ShowBuy (bool vis) {

if (vis) {
int coin = PlayerPrefs.GetInt("coin", 0);
int val;
int.TryParse(money,out val);
	
	// Example: with a balance of 120 and a price of "150", 120 < 150, so the no-money panel opens
	// instead of the purchase popup.
	if (coin >= val) {
		ShowPopup.SetActive(vis);
		} else  {
		ShowNoMoney.SetActive(vis);
		}
} else {
ShowPopup.SetActive(vis);
ShowNoMoney.SetActive(vis);

}
}
public void PartBuy ()  {
ShowPopup.SetActive(false);
// Hiding the price object marks the item as bought for this session. Start restores the same state
// from the "customize" string.
moneyObject.SetActive(false);
int coin = PlayerPrefs.GetInt("coin", 0);
int val;
int.TryParse(money,out val);
coin = coin - val;
PlayerPrefs.SetInt("coin", coin);
this.coin.text = coin.ToString();
string coins = PlayerPrefs.GetString("customize", string.Empty);
string m = btObject.GetComponentInChildren<Text>().text;
			// Appends the bought item's label plus "/", for example "A/" followed by "B/", giving
			// the list that Start splits on "/".
			PlayerPrefs.SetString("customize", coins+m+"/");
			
SetButton(btObject);

// Reapplies the purchase through the group's selector so the new part is saved and sent to the
// player. Other group names get no selector call here.
if (gr_name == "skin") {
SelSkin(idt);
}

if (gr_name == "frame") {
SelFrame(idt);
}

if (gr_name == "wheel") {
SelWheel(idt);
}

if (gr_name == "sprocket") {
SelSprocket(idt);
}
if (gr_name == "pedals") {
SelPedals(idt);
}
}

public void dr_plus () {
UIMAN.SendMessage("show_popup", new object[]{"This item is only available in Draw Rider 2 Plus, go to the store?", "no", string.Empty, "yes"});
}

public void SelSkin (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

// Items marked DR2Plus open the store prompt when the free edition flag is 1; otherwise an
// unlocked item is saved and highlighted, and a "closed" one starts a purchase.
if (currentSelectedGameObject.GetComponent<DR2Plus>() & GB.DR2Free == 1) {
dr_plus ();
} else  if (currentSelectedGameObject.name != "closed") {
PlayerPrefs.SetInt("p1_skin", n);
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}
GB.frame = n;
}

public void SelCharacter (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

if (currentSelectedGameObject.name != "closed") {
SetButton(currentSelectedGameObject.GetComponent<Button>());
}
// Deactivates every player before enabling only the chosen one, so exactly one player stays
// visible.
foreach (GameObject go in Camera.main.GetComponent<SelectPlayer>().Players) {
go.SetActive(false);
}
GB.PLAYER = n;
Camera.main.GetComponent<SelectPlayer>().Players[n].SetActive(true);

// For character 1, the part grids are hidden and only the character grid stays. Any other
// character shows all grids again.
if (GB.PLAYER == 1) {
GridLayoutGroup[] glg = CustomizeMenu.GetComponentsInChildren<GridLayoutGroup>(true);

foreach (GridLayoutGroup gr in glg) {
if (gr.name != "сharacter") {
gr.gameObject.SetActive(false);
}
}
} else {
GridLayoutGroup[] glg = CustomizeMenu.GetComponentsInChildren<GridLayoutGroup>(true);

foreach (GridLayoutGroup gr in glg) {
if (gr.name != "сharacter") {
gr.gameObject.SetActive(true);
}
}
}

if (n == 1 & !h2) {
h2 = true;
Camera.main.gameObject.SendMessage("LoadPos");
}
}

public void SelAccessory (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
// accessory_n is set before SetButton, which reads it to choose the PlayerPrefs key and the
// message argument.
accessory_n = n; 

if (currentSelectedGameObject.name != "closed") {
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}
}

public void SelFrame (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

if (currentSelectedGameObject.GetComponent<DR2Plus>() & GB.DR2Free == 1) {
dr_plus ();
} else  if (currentSelectedGameObject.name != "closed") {
PlayerPrefs.SetInt("p1_frame", n);
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}

// The player receives Set_rama on every branch, including the store prompt and the buy path.
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_rama",n);
}

public void SelWheel (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

if (currentSelectedGameObject.GetComponent<DR2Plus>() & GB.DR2Free == 1) {
dr_plus ();
} else if (currentSelectedGameObject.name != "closed") {
PlayerPrefs.SetInt("p1_wheel", n);
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}

Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_wheel",n);
}

public void SelSprocket (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

if (currentSelectedGameObject.GetComponent<DR2Plus>() & GB.DR2Free == 1) {
dr_plus ();
} else if (currentSelectedGameObject.name != "closed") {
PlayerPrefs.SetInt("p1_sprocket", n);
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}

Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_sprocket",n);
}

public void SelPedals (int n) {
Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("LoadCustamize");
GameObject currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

if (currentSelectedGameObject.GetComponent<DR2Plus>() & GB.DR2Free == 1) {
dr_plus ();
} else if (currentSelectedGameObject.name != "closed") {
PlayerPrefs.SetInt("p1_pedals", n);
SetButton(currentSelectedGameObject.GetComponent<Button>());
} else {
SelBuy(currentSelectedGameObject.GetComponent<Button>());
}

Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].SendMessage("Set_pedals",n);
}


}
