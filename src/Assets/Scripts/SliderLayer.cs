/*
 * Sets the sorting order and depth of the selected shapes in Draw_my.object_sel from two sliders.
 * Sibling index and renderer sortingOrder are kept in step: OrderUpdate copies index to order, and
 * OrderReset copies order to index. OrderUpdate also moves the selection under Centr. ORDER,
 * OrderBack and OrderTop put the selection back under Objects at a new index, then renumber. DEPTH
 * sets each item's z, its sorting layer "z n" and its layer, and refreshes its lighting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

public class SliderLayer : MonoBehaviour
{
	public GameObject SelectLayer;

	public GameObject Objects;

	public GameObject Special;

	public GameObject Centr;

	public UnityEngine.UI.Slider ORDER;

	public UnityEngine.UI.Slider DEPTH;

	/// <summary>
	/// This is true while LoadChangeLayer fills the sliders, so the change handlers don't write
	/// those values back.
	/// </summary>
	bool load;

	/// <summary>
	/// Depth index n gives z = n / size_z, so with 2 a depth of 4 puts the item at z 2.
	/// </summary>
	float size_z = 2;

	UnityEngine.UI.Text[] text_ORDER;

	UnityEngine.UI.Text[] text_DEPTH;

	UnityEngine.UI.Text[] text_b;


	public void OrderReset()
	{
		RageSpline[] root_t = Objects.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			// Each shape is moved to the sibling index equal to its sortingOrder, making the
			// hierarchy match the draw order.
			go_t.transform.SetSiblingIndex( rend.sortingOrder );
		}

		RageSpline[] root_t1 = Special.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t1 )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			go_t.transform.SetSiblingIndex( rend.sortingOrder );
		}
	}

	public void OrderUpdate()
	{
		RageSpline[] root_t = Objects.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			// After this loop, the draw order equals the position among siblings.
			rend.sortingOrder = go_t.transform.GetSiblingIndex();
		}

		RageSpline[] root_t1 = Special.GetComponentsInChildren<RageSpline>( true );
		foreach( RageSpline go_t in root_t1 )
		{
			Renderer rend = go_t.GetComponent<Renderer>();
			rend.sortingOrder = go_t.transform.GetSiblingIndex();
		}


		// Text shapes, named "t", copy their order and layer onto their TextMesh so the text draws
		// with its shape.
		foreach( RageSpline item in Draw_my.object_sel )
		{
			Renderer rend = item.GetComponent<Renderer>();
			print("PPPP "+rend.sortingOrder );

			if( item.name == "t" )
			{
				TextMesh myText = item.GetComponentInChildren<TextMesh>();

				Renderer rend1 = myText.GetComponent<Renderer>();
				rend1.sortingOrder = rend.sortingOrder;
				rend1.sortingLayerName = rend.sortingLayerName;
			}

			// The selection is moved under Centr only after Objects and Special have been
			// renumbered.
			item.transform.parent = Centr.transform;
		}
	}

	void OrderBack()
	{
		// Items are handled from highest order to lowest and each goes first among the siblings.
		// Orders 8 and 5 end as 5 at index 0 and 8 at index 1, so their relative order is kept.
		Draw_my.object_sel = Draw_my.object_sel.OrderByDescending( x => x.GetComponent<Renderer>().sortingOrder ).ToList();


		foreach( RageSpline item in Draw_my.object_sel )
		{
			Renderer rend = item.GetComponent<Renderer>();

			item.transform.parent = Objects.transform;
			item.transform.SetAsFirstSibling();
			print(item.name+" pppp  "+ rend.sortingOrder );
		}
		OrderUpdate();
	}

	void OrderTop()
	{
		// Items are handled from lowest order to highest and each goes last, which keeps their
		// relative order at the top.
		Draw_my.object_sel = Draw_my.object_sel.OrderBy( x => x.GetComponent<Renderer>().sortingOrder ).ToList();

		foreach( RageSpline item in Draw_my.object_sel )
		{
			item.transform.parent = Objects.transform;
			item.transform.SetAsLastSibling();
		}
		OrderUpdate();
	}

	void Start()
	{
		// Objects and Special are looked up by name, which replaces any values set in the
		// inspector.
		Objects = GameObject.Find("Objects");
		Special = GameObject.Find("Special");
		SelectLayer.SetActive(false);
		ORDER.onValueChanged.AddListener(delegate {ValueChangeORDER();});
		text_ORDER = ORDER.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		// The "#0" format shows the slider value as a whole number.
		text_ORDER[0].text = (ORDER.value).ToString("#0");
		DEPTH.onValueChanged.AddListener(delegate {ValueChangeDEPTH();});
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
	}

	void show_layer()
	{
		SelectLayer.SetActive(true);

		// The selection sits under Centr while it is edited, so the highest index it can take back
		// in Objects is the child count plus the selection size minus one; 10 children and 2
		// selected give 11.
		ORDER.maxValue = Objects.transform.childCount + Draw_my.object_sel.Count-1;

			LoadChangeLayer();
	}

	void hide_layer()
	{
		SelectLayer.SetActive(false);
	}

	public void LoadChangeLayer()
	{
		load = true;

		foreach( RageSpline item in Draw_my.object_sel )
		{
			MeshRenderer rend = item.GetComponent<MeshRenderer>();
			// With several items selected, the sliders end on the last item's values.
			ORDER.value = rend.sortingOrder;
			DEPTH.value = item.layer;

			if( item.name == "t" )
			{
				TextMesh myText = item.GetComponentInChildren<TextMesh>();

				Renderer rend1 = myText.GetComponent<Renderer>();
				rend1.sortingOrder = rend.sortingOrder;
				rend1.sortingLayerName = rend.sortingLayerName;
			}
		}

		load = false;
	}

	public void ValueChangeDEPTH()
	{
		if( Draw_my.object_sel.Count > 0 && !load )
		{
			foreach( RageSpline item in Draw_my.object_sel )
			{
				int index = (int)DEPTH.value;
				// The z is index / size_z. Depths -1 and 1 are then moved to ±0.001, so depth 1
				// sits at 0.001 rather than 0.5, while depth 2 stays at 1.
				item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (index) / size_z );

				if( index == -1 )
				{
					item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (-0.001f) );
				}
				if( index == 1 )
				{
					item.transform.position = new Vector3( item.transform.position.x, item.transform.position.y, (0.001f) );
				}


				Renderer rend = item.GetComponent<Renderer>();
				rend.sortingLayerName = "z " + index;
				item.layer = index;
				editorF.LightZ( index, rend );

				if( item.name == "t" )
				{
					TextMesh myText = item.GetComponentInChildren<TextMesh>();

					Renderer rend1 = myText.GetComponent<Renderer>();
					rend1.sortingOrder = rend.sortingOrder;
					rend1.sortingLayerName = rend.sortingLayerName;
				}

				if( item.GetComponent<SFPolygon>() )
				{
					// The SFPolygon component stays on only at depth 0.
					if( DEPTH.value != 0 )
					{
						item.GetComponent<SFPolygon>().enabled = false;
					}
					else
					{
						item.GetComponent<SFPolygon>().enabled = true;
					}
				}
			}
		}

		// The label is refreshed even when nothing is selected.
		text_DEPTH = DEPTH.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_DEPTH[0].text = (DEPTH.value).ToString("#0");
	}

	public void ValueChangeORDER()
	{
		if( Draw_my.object_sel.Count > 0 && !load )
		{
			// Every selected item is moved to the slider's index in ascending order, so later
			// items push earlier ones down. OrderUpdate then renumbers everything and moves the
			// selection back under Centr.
			Draw_my.object_sel = Draw_my.object_sel.OrderBy( x => x.GetComponent<Renderer>().sortingOrder ).ToList();

			foreach( RageSpline item in Draw_my.object_sel )
			{
				Renderer rend = item.GetComponent<MeshRenderer>();

				item.transform.parent = Objects.transform;
				item.transform.SetSiblingIndex( ( int )ORDER.value );
				rend.sortingOrder = ( int )ORDER.value;

			}
			OrderUpdate();
		}
		text_ORDER = ORDER.transform.GetComponentsInChildren<UnityEngine.UI.Text>(true);
		text_ORDER[0].text = (ORDER.value).ToString("#0");
	}

	void Update()
	{
	}

}
