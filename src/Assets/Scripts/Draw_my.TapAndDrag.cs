using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.SceneManagement;
#endif
using Lean;

public partial class Draw_my : MonoBehaviour {

	public void OnFingerTap(LeanFinger finger)
    {
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
		RaycastHit2D hitray = Physics2D.GetRayIntersection(ray);
		RaycastHit2D[] touches = Physics2D.GetRayIntersectionAll(ray);
		
		if (touches != null && touches.Length > 0) hitray = GetObjectTap(touches);

		
		if (hitray.collider != null && !finger.IsOverGui && fingersCount == 0)
		{
			if (GB.tool == "pipet")
			{
				sshot_obj(hitray.collider.GetComponent<RageSpline>());
			}
		}
		
		
		// если выделнение только одного объекта
		if (hitray.collider!=null && !finger.IsOverGui && fingersCount == 0) 
		{
			if (GB.tool=="select box" || GB.tool=="select" || GB.tool == "polygon" || GB.tool == "box" || GB.tool == "line") 
			{
				if (hitray.collider.name == "p_edit" || hitray.collider.name == "b_edit" || hitray.collider.name == "c_edit" || hitray.collider.name == "l_edit")
				{
					tap_obj++;
					Invoke("reset_tap", 0.3f);
					RageSpline _rage = hitray.collider.GetComponent<RageSpline>();
					if (!finger.IsOverGui && tap_obj == 2 && _rage.locked == 0)
					{
						endObject(hitray.collider.gameObject);
					}
				}
				else
				{
					if (AddPoint == 0) //не активированы штукерные инструменты
					{
						if (hitray.collider.name == "PlayerObj" || hitray.collider.name == "PlayerBike" || hitray.collider.name == "p" || hitray.collider.name == "b" || hitray.collider.name == "t" || hitray.collider.name == "l" || hitray.collider.name == "c" || hitray.collider.name == "s" || hitray.collider.name == "w")
						{
							if (GB.tool == "select" | GB.tool == "select box")
							{
								RageSpline _rage = hitray.collider.GetComponent<RageSpline>();
							
							
								draw_line = true;
								select_object(hitray.collider.gameObject);

								if (tap_obj == 0)
								{
									obj_id = hitray.collider.GetInstanceID();
								}
								
								if (obj_id == hitray.collider.GetInstanceID())
								{							
									tap_obj ++;
								}
								else
								{
									obj_id = 0;											
								}
								Invoke("reset_tap", 0.3f);
								if (!finger.IsOverGui && tap_obj == 2 && obj_id == hitray.collider.GetInstanceID() && hitray.collider.name != "s")
								{
									// редактируем объект по Depth
									if (GB.Depth == _rage.layer && _rage.locked == 0 && _rage.group == 0)
									{
										obj_id = 0;
										boxColliderObj = hitray.collider.gameObject;
										AddPoint = 1;
										if (hitray.collider.name == "p") edit_obj("p_edit");
										if (hitray.collider.name == "b") edit_obj("b_edit");
										if (hitray.collider.name == "c") edit_obj("c_edit");
										if (hitray.collider.name == "l") edit_obj("l_edit");
										if (hitray.collider.name == "t") edit_text(boxColliderObj);
									}
									else
									{
										print ("other layer");
										_rage = hitray.collider.GetComponent<RageSpline>();
										GB.Depth = _rage.layer;
										text_DEPTH = DEPTH.transform.GetComponentsInChildren<Text>(true);
										text_DEPTH[0].text = GB.Depth.ToString("#0");
										DEPTH.value = GB.Depth;
										MainCamera.transform.position = new Vector3(hitray.collider.gameObject.transform.position.x, hitray.collider.gameObject.transform.position.y, MainCamera.transform.position.z);
										MainCamera.transform.localPosition = new Vector3(MainCamera.transform.localPosition.x, MainCamera.transform.localPosition.y,GB.Depth);
									}
								}
								// выбран объект на другом слое 
								if (!finger.IsOverGui && tap_obj == 1 && obj_id == hitray.collider.GetInstanceID() && GB.Depth != _rage.layer)
								{
									isSelecting =false;
									cancel_select_object(true);
									print ("отмена выделения");
								}
							}
						}
					}
					
				}
			}
		} 
		
		
		
		
// **********************		Линейка **** Добавление точки polygon		
		if (!finger.IsOverGui && (GB.tool == "polygon" || GB.tool == "select" || GB.tool == "add point")) 
		{
			if (AddPoint == 1 && CreateObj == 0 &&  hitray.collider != null && hitray.collider.name.Contains("edit"))
			{
				if (Input.GetKey (KeyCode.LeftShift) || GB.tool == "add point")
				{

				Vector3 mouse_pos = new Vector3(0, 0, 0);
				Plane plane = new Plane(new Vector3(0, 0, 1), Vector3.zero);
				Ray ray_scene = Camera.main.ScreenPointToRay(Input.mousePosition);
				float d = 0.0f; 
				if (plane.Raycast(ray_scene, out d)){ mouse_pos = ray_scene.GetPoint(d); }
				Vector3 point =  GB.Rage.transform.InverseTransformPoint(mouse_pos);
				point.z = GB.Rage.transform.position.z;

				float insertPosition = GB.Rage.GetNearestSplinePosition(point, 1000);
				GB.Rage.AddPoint(insertPosition);

				GB.Rage.RefreshMesh();

			
				update_line_mes();
				
				GameObject[] allObjects = GameObject.FindGameObjectsWithTag("point");
				foreach (GameObject myObject in allObjects) Destroy(myObject);

					SendMessage("StartObj", 2);
					print ("KKKKKKKKKKKKK");
				}
			}
		}
		
		
		
		
		
		
		
// ********************** Линейка ******* Создание новых объектов
	

		if (!finger.IsOverGui && (GB.tool == "polygon" || GB.tool == "line" || GB.tool == "select")) 
		{
			if (AddPoint == 1 && CreateObj == 1)
			{
				int y = 1;
				if (hitray.collider != null) 
				{
					if (hitray.collider.name.Contains("Point") || hitray.collider.name.Contains("Handle"))
					{
						y = 0;
					}
				}
				if (y == 1) 
				{
					
					draw_line = true;
					
					if (GB.tool == "line")
					{
						beganLine();
					}
					else
					{
						// создание нового полигона после нажатия
						CreatePolygon();
					}
				
					GameObject.Find("HandleIn "+count).GetComponent<RageSpline>().Visible = false;						GameObject.Find("HandleOut "+count).GetComponent<RageSpline>().Visible = false; 				GameObject.Find("HandleIn "+count).GetComponent<PolygonCollider2D>().enabled = false;							GameObject.Find("HandleOut "+count).GetComponent<PolygonCollider2D>().enabled = false; 			GameObject.Find("Point "+count).GetComponent<RageSpline>().VertexDensity = 1;									GameObject.Find("Point "+count).GetComponent<RageSpline>().RefreshMesh();	
					Draw = 0;
					count = count + 1;
				}
			}
		}
		
		if (!finger.IsOverGui && hitray.collider==null) 
		{
			if (GB.tool=="select box" || GB.tool=="select") 
			{
				if (AddPoint == 0)
				{
					isSelecting = false;

					cancel_select_object(true);
				}
			}
		}
    }

	public void update_polygon () {
		// создание нового полигона
		if (count == 0)
		{
			GB.Rage.SetOutControlPositionWorldSpace (0, new Vector3 (mousePos.x, mousePos.y, pos_z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);
		}											
										  
		if (count == 1)
		{
			GB.Rage.SetOutControlPositionWorldSpace (1, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);
			
			LineRenderer lineRender = GB.Rage.gameObject.GetComponent<LineRenderer>();
			lineRender.SetPosition(0, GB.Rage.spline.points[0].point);
			lineRender.SetPosition(1, GB.Rage.spline.points[1].point);
			lineRender.SetPosition(2, GB.Rage.spline.points[1].point);
			lineRender.widthMultiplier = line_size*MainCamera.transform.localScale.x;
			lineRender.startWidth = line_size*MainCamera.transform.localScale.x;
			lineRender.endWidth = line_size*MainCamera.transform.localScale.x;

			PhysicsMaterial2D mat = new PhysicsMaterial2D ();
			mat.name = "m";
			mat.friction = 1f;
			mat.bounciness = 0f;
			PolygonCollider2D col = GB.Rage.GetComponent<PolygonCollider2D>();
			col.sharedMaterial = mat;
		}								
										  
		if (count > 1)											  
		{															  
			GB.Rage.SetOutControlPositionWorldSpace (count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);
		}
		GB.Rage.VertexDensity = 5;
		SendMessage("refreshEdit", GameObject.Find("Point "+count).transform);
	}
	
	
	public void update_box () {
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
		{
			GB.Rage.SetPoint (0, new Vector3 (start_mousePos.x, start_mousePos.y, pos_z));
			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, start_mousePos.y, pos_z));
			GB.Rage.SetPoint (2, new Vector3 (mousePos.x, mousePos.y, pos_z));
			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y, pos_z));
			GB.Rage.RefreshMeshInEditor (true, true, false);
			select_object (boxColliderObj);
		}
	}
	
	
	public void update_boxSel () {
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
		{
			GB.Rage.SetPoint (0, new Vector3 (start_mousePos.x, start_mousePos.y, pos_z));
			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, start_mousePos.y, pos_z));
			GB.Rage.SetPoint (2, new Vector3 (mousePos.x, mousePos.y, pos_z));
			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y, pos_z));
			GB.Rage.RefreshMeshInEditor (true, true, false);
		
			LineRenderer lineRender = GB.Rage.gameObject.GetComponent<LineRenderer>();	

			update_line(lineRender);

			lineRender.widthMultiplier = line_size*MainCamera.transform.localScale.x;
			lineRender.startWidth = line_size*MainCamera.transform.localScale.x;
			lineRender.endWidth = line_size*MainCamera.transform.localScale.x;
		}
	}
	
	public void update_circle () {
		if (mousePos.x != start_mousePos.x && mousePos.y != start_mousePos.y)
		{
			
			float dx = (mousePos.x - start_mousePos.x) * 0.5f;
			float dy = (mousePos.y - start_mousePos.y) * 0.5f;
			
			float dxin = (mousePos.x - start_mousePos.x) * 0.275f;
			float dyin = (mousePos.y - start_mousePos.y) * 0.275f;

			GB.Rage.SetPoint (0, new Vector3 (mousePos.x-dx, start_mousePos.y, pos_z));
			GB.Rage.SetInControlPositionWorldSpace (0, new Vector3 (mousePos.x-dx-dxin, start_mousePos.y, GB.Rage.gameObject.transform.position.z));

			GB.Rage.SetPoint (1, new Vector3 (mousePos.x, mousePos.y-dy, pos_z));
			GB.Rage.SetInControlPositionWorldSpace (1, new Vector3 (mousePos.x, mousePos.y-dy-dyin, GB.Rage.gameObject.transform.position.z));

			GB.Rage.SetPoint (2, new Vector3 (mousePos.x-dx, mousePos.y, pos_z));
			GB.Rage.SetInControlPositionWorldSpace (2, new Vector3 (mousePos.x-dx+dxin, mousePos.y, GB.Rage.gameObject.transform.position.z));

			GB.Rage.SetPoint (3, new Vector3 (start_mousePos.x, mousePos.y-dy, pos_z));
			GB.Rage.SetInControlPositionWorldSpace (3, new Vector3 (start_mousePos.x, mousePos.y-dy+dyin, GB.Rage.gameObject.transform.position.z));
			GB.Rage.VertexDensity = 5;
			GB.Rage.RefreshMeshInEditor (true, true, false);
			select_object (boxColliderObj);
		}
	}
	
	
	public void update_light () {
		GB.Rage.transform.position = new Vector3(mousePos.x, mousePos.y, pos_z);
	}
	public void update_text () {
		GB.Rage.transform.position = new Vector3(mousePos.x, mousePos.y, pos_z);
	}
	public void update_switch () {
		GB.Rage.transform.position = new Vector3(mousePos.x, mousePos.y, pos_z);
	}
	
	//*** создание плавучей линии ***///
	
	public void update_line_add () {
		
		// создание нового полигона
		if (count == 0)
		{
			GB.Rage.SetOutControlPositionWorldSpace (0, new Vector3 (mousePos.x, mousePos.y, pos_z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);

			PhysicsMaterial2D mat = new PhysicsMaterial2D ();
			mat.name = "m";
			mat.friction = 1f;
			mat.bounciness = 0f;
			PolygonCollider2D col = GB.Rage.GetComponent<PolygonCollider2D>();
			col.sharedMaterial = mat;
		}
		
		if (count == 1)
		{
			GB.Rage.SetOutControlPositionWorldSpace (1, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);
			
			LineRenderer lineRender = GB.Rage.gameObject.GetComponent<LineRenderer>();
			lineRender.SetPosition(0, GB.Rage.spline.points[0].point);
			lineRender.SetPosition(1, GB.Rage.spline.points[1].point);
			lineRender.SetPosition(2, GB.Rage.spline.points[1].point);
			lineRender.widthMultiplier = line_size*MainCamera.transform.localScale.x;
			lineRender.startWidth = line_size*MainCamera.transform.localScale.x;
			lineRender.endWidth = line_size*MainCamera.transform.localScale.x;
		}
		
		if (count > 1)
		{
			GB.Rage.SetOutControlPositionWorldSpace (count, new Vector3 (mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));
			GameObject.Find ("Point " + count).transform.localScale = new Vector3 (point_size*MainCamera.transform.localScale.x, point_size*MainCamera.transform.localScale.x, 1.0f);
		}
		
		SendMessage("refreshEdit", GameObject.Find("Point "+count).transform);
	}
	
	public void bike_connect(int val){
				
			// для игрового цикла

		int i = val;
		
		if (i==0){
			// для velo добавить к объекту
			if (!PlayerBike.activeSelf) { 
				PlayerBike.SetActive(true);
				PlayerBike.transform.position = PlayerObj.transform.position;
				
				if (Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponentInChildren<CapsuleCollider2D>() != null)
				{
				Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponentInChildren<CapsuleCollider2D>().gameObject.transform.parent = PlayerBike.transform;
				i=3;
				}
			}
			PlayerObj.GetComponent<RageSpline>().RefreshPhysics();
			PlayerBike.GetComponent<RageSpline>().RefreshPhysics();
		}
		
		if (i==1){
			if (PlayerBike.activeSelf) { 
					PlayerBike.transform.position = PlayerObj.transform.position;
					PlayerBike.GetComponentInChildren<CapsuleCollider2D>().gameObject.transform.parent = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].transform;
					PlayerBike.SetActive(false);
				}
			i=3;
			PlayerObj.GetComponent<RageSpline>().RefreshPhysics();
			PlayerBike.GetComponent<RageSpline>().RefreshPhysics();
		}
		if (i == 2) { 
			PlayerObj.GetComponent<RageSpline>().RefreshPhysics();
			PlayerBike.GetComponent<RageSpline>().RefreshPhysics();
			i=3; 
		}
			
	}
	
	
	public void OnFingerDrag(LeanFinger finger)
    {
		bool h = true;

		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		RaycastHit2D hitray = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
		RaycastHit2D[] touches = Physics2D.GetRayIntersectionAll(ray);
		if (touches != null && touches.Length > 0) hitray = GetObjectTap (touches);
	    
			dragm = true;
// выделение пунктирной рамкой
		if (AddPoint == 0 && !finger.IsOverGui && !Drag.dragging && fingersCount == 0 && draw_line && GB.tool=="select box")
		{
			if (!pointsList.Contains(mousePos_no_grid))
			{
				drawingLine = true;
			}
		}
				
			
			
		if (drag == 0 && fingersCount == 0 && !finger.IsOverGui && draw_line)
		{
			hit_Hangle = false;
			if (hitray.collider != null)
			{
				if (hitray.collider.transform.parent != null && AddPoint == 0 && hitray.collider.transform.parent.name!= "Centr" && (GB.tool=="select"|GB.tool=="select box")) select_object(hitray.collider.gameObject);
		
				// выбираем Players для вра
				if (AddPoint == 0 && (GB.tool=="select"|GB.tool=="select box") && hitray.collider.name == "PlayerObj"|hitray.collider.name == "PlayerBike") select_object(hitray.collider.gameObject);
				
				if (hitray.collider.name.Contains ("Point") == h | hitray.collider.name.Contains ("Handle") == h) hit_Hangle = true;
				
			}
			
			if (hit_Hangle == false && GB.tool=="select box" && drawingLine == true) 
			{	
				beganBoxSel();
			}
			if (AddPoint == 1 & hit_Hangle == false)
			{ // создание нового объекта при попадании в вершину объекта
				if (GB.tool == "polygon") CreatePolygon();
				if (GB.tool == "box") beganBox();
				if (GB.tool == "circle") beganCircle();
				if (GB.tool == "line") beganLine();
			}
			
			drag = 1;
		}

		if (fingersCount == 0 && Lean.LeanTouch.Fingers.Count == 1 && GB.tool=="select box" && drawingLine == true) 
		{	
			update_boxSel();
		}

		if (fingersCount == 0 & Lean.LeanTouch.Fingers.Count == 1 & Draw == 1)
		{
			if (GB.tool == "polygon") update_polygon();
			if (GB.tool == "box") update_box();
			if (GB.tool == "circle") update_circle();
			if (GB.tool == "line") update_line_add();
			if (GB.tool == "light") update_light();
			if (GB.tool == "text") update_text();
			
			if (GB.tool == "switch object" | GB.tool == "switch camera" | GB.tool == "switch mission" | GB.tool == "switch sound"  | GB.tool == "switch checkpoint" | GB.tool == "switch weather" | GB.tool == "switch fix") update_switch();
		}

		
		
// ********** вращение обьекта вокруг центра
		if (!finger.IsOverGui && fingersCount == 0 && GB.tool == "rotate" && draw_line)
		{
			Vector3 targetPosition = Camera.main.WorldToScreenPoint(Centr.transform.position);
			targetPosition = Input.mousePosition - targetPosition;
			float angle = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg-baseAngle;
			
			if (GB.Grid_on)
			{
				float gr = GB.Grid/1.1111112f;
				Centr.transform.localRotation = Quaternion.AngleAxis(Mathf.Round(angle/(gr*40f))*(gr*40f), Vector3.forward);
			}
			else
			{
				Centr.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
			}

			foreach (RageSpline _rs in object_sel)
			{
				LineRenderer _lr = _rs.gameObject.GetComponent<LineRenderer>();	
				update_line(_lr);
			}
		}
		//******//*** выделение пунктирной рамкой *** 
		if ((AddPoint == 0 && !finger.IsOverGui && !Drag.dragging && fingersCount == 0 && draw_line && GB.tool=="select"))
		{
			if (!pointsList.Contains(mousePos_no_grid))
			{
				pointsList.Add(mousePos_no_grid);
				lineDraw.positionCount = pointsList.Count;
				lineDraw.SetPosition(pointsList.Count-1, pointsList[pointsList.Count -1]);
				lineDraw.widthMultiplier = 0.3f*MainCamera.transform.localScale.x;
				lineDraw.startWidth = 0.3f*MainCamera.transform.localScale.x;
				lineDraw.endWidth = 0.3f*MainCamera.transform.localScale.x;
				lineDraw.sortingLayerName = "select";
			}
			
			if (hitray.collider != null)
			{
				// выбираем объекты
				if (hitray.collider.tag == "drag" && hitray.collider.transform.parent.name!= "Centr" && hitray.collider.GetComponent<LineRenderer>() == null) 
				{
					RageSpline _rage = hitray.collider.GetComponent<RageSpline>();
					
					if (GB.Depth == _rage.layer)
					{
						object_sel.Add(_rage);	
						sel_all_objects();
					}
				}									// выбираем Players для выбора
				if (hitray.collider.tag =="player" && hitray.collider.name == "PlayerObj"|hitray.collider.name == "PlayerBike" && hitray.collider.GetComponent<LineRenderer>() == null)
				{
					RageSpline _rage = hitray.collider.GetComponent<RageSpline>();
					
					if (GB.Depth == _rage.layer)
					{
						object_sel.Add(_rage);
						sel_all_objects();
					}
				}
			}
		}
	}
	
	
	
	public void select_object_box(GameObject hitray)
	{
		if (hitray.transform.parent.name != "Centr" && hitray.GetComponent<LineRenderer>() == null && drawingLine == true) 
		{
			RageSpline _rage = hitray.GetComponent<RageSpline>();
			if (GB.Depth == _rage.layer)
			{
				object_sel.Add(_rage);
				sel_all_objects();
			}
		}
	}
	
	public void cancel_object_box(GameObject hitray)
	{
		if (hitray.transform.parent.name == "Centr" && hitray.GetComponent<LineRenderer>() != null && addbeganBoxSel == true && drawingLine == true)
		{
			int g = hitray.GetComponent<RageSpline>().group;
			if (g > 0) 
			{
				object_sel.Remove (hitray.GetComponent<RageSpline>());
				foreach (int _n in all_group[g].g)
				{
					hitray = all_object[_n].gameObject;

					if (hitray.gameObject.name != "PlayerObj" & hitray.gameObject.name != "PlayerBike") 
					{
						if (hitray.gameObject.name == "s" | hitray.gameObject.name == "w") hitray.gameObject.transform.parent = Special.transform; else hitray.gameObject.transform.parent = Objects.transform;
					}
					else 
					{
						hitray.gameObject.transform.parent = null;
					}

					Destroy(hitray.gameObject.GetComponent<LineRenderer>());
					
					Centr.transform.localScale = new Vector3(1, 1, 1);		
					
					object_sel.Remove(hitray.GetComponent<RageSpline>());
				}
			}
			else {			

					if (hitray.gameObject.name != "PlayerObj" & hitray.gameObject.name != "PlayerBike") 
					{
						if (hitray.gameObject.name == "s" | hitray.gameObject.name == "w") hitray.gameObject.transform.parent = Special.transform; else hitray.gameObject.transform.parent = Objects.transform;
					}
					else 
					{
						hitray.gameObject.transform.parent = null;
					}

					Destroy(hitray.gameObject.GetComponent<LineRenderer>());
					Centr.transform.localScale = new Vector3(1, 1, 1);
					object_sel.Remove(hitray.GetComponent<RageSpline>());
				}
		}
	}
}
