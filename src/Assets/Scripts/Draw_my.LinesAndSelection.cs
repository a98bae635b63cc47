/*
 * Builds line and polygon RageSpline objects point by point from touch input, manages the editor's
 * multi-object selection, and picks objects and colours under the pointer. beganLine and
 * CreatePolygon branch on the shared count: the first tap creates an "l_edit" or "p_edit" object
 * at mousePos, the second sets its second point and selects it, and later taps append points,
 * while endObject passes the finished object to add_obj. Selection state lives in object_sel:
 * select_object fills it, and sel_all_objects expands groups, sets tool buttons, recentres the
 * Centr pivot and parents unlocked objects to it. cancel_select_object and reset_centr detach the
 * objects from Centr again. Selected objects get a LineRenderer outline, which update_line keeps
 * in step with the shape.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Lean;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Cinemachine;

public partial class Draw_my : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////////////////
    public void beganLine()  {
        // Runs only for the line tool with exactly one finger down. count is read as the number of
        // points already placed and is not changed here. The first tap builds the spline, the
        // second finishes the first segment and selects it, and each later tap appends a point.
        if ((GB.tool == "line" && LeanTouch.Fingers.Count == 1)) {
            Draw = 1;
            CreateObj = 1;
            // First tap: both points start at the same position, so the spline has zero length
            // until the next tap moves point 1. Physics is a Line locked to the appearance, with
            // mass 0, friction 10 and bounce 0.
            if (count == 0) {
                boxColliderObj = new GameObject();
                boxColliderObj.name = "l_edit";  
                boxColliderObj.transform.position = new Vector3(0, 0, pos_z);   
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth; 
                GB.Rage.SetOutlineColor1(ColorButton.color);
                GB.Rage.fill = RageSpline.Fill.None;
                GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, pos_z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, pos_z));              
                GB.Rage.VertexDensity = 5;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0.1f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Line);
                GB.Rage.LockPhysicsToAppearence = true;      
                GB.Rage.RefreshMeshInEditor(true,true,true);
                gameObject.SendMessage("StartObj",1); 
                Renderer render = GB.Rage.GetComponent<Renderer>();
                render.sortingLayerName = "z " + GB.Rage.layer;
                // sav_order is -2000 when nothing was selected, because cancel_select_object sets
                // it. In that case the new object takes GB.Order; otherwise it reuses the sorting
                // order of the last selected object.
                if (sav_order == -2000) render.sortingOrder = GB.Order; else render.sortingOrder = sav_order;
                editorF.LightZ(GB.Rage.layer,render);
                // The material is copied so that changes on this object do not reach others
                // sharing the original. For a non-zero depth a second copy gets _Reff set to 0.
                render.material = new Material(render.material);
                render.material.name = "newMat";
                if (GB.Depth != 0) {
                    render.material = new Material(render.material);
                    render.material.SetInt ("_Reff", 0);
                }
                GB.Rage.id = GetId(GB.Rage);               
                GB.Rage.mass = 0f;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;      
            }

            // Second tap: the outline is switched on only now. select_object sets the outline
            // widths to 0, so the widths are set again after it, to line_size times the camera's x
            // scale.
            if (count == 1) {
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, 0f)); 
                GB.Rage.SetOutline(RageSpline.Outline.Free);
                select_object(GB.Rage.gameObject);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();  
                lineadd.widthMultiplier= line_size*MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size*MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size*MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                gameObject.SendMessage("addPoint",true);
                MenuDraw.SetActive(true);
                MenuObj.SetActive(false);
                // Plays the menu show animation only when the current state on animator layer 2
                // runs at speed -1.
                if (CanvasMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2).speed == -1) CanvasMenu.GetComponent<Animator>().Play("down_menu_show");
                gameObject.SendMessage("show_width");
            }

            // Later taps: the new point goes at index count, and its in-control handle is placed
            // at the tap in world space, at the object's z.
            if (count > 1) {
                GB.Rage.AddPoint(count,new Vector3(mousePos.x, mousePos.y, 0f));
                GB.Rage.SetInControlPositionWorldSpace(count,new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z));                
                gameObject.SendMessage("addPoint",true);
            }
            update_polygon();
        }

        // This step sits outside the tool and finger check. Once more than two point markers
        // exist, the marker at index count is added to GB.vert and the mesh is rebuilt, so
        // pointMarker must hold more than count entries.
        if ((GB.pointMarker.Count>2)&&(GB.tool=="line")) {
            GB.vert.Add(GB.pointMarker[count].transform.position);
            CreateMesh();
        }   
    }

    /// <summary>
    /// Polygon counterpart of beganLine with the same count-driven steps, but the spline is filled
    /// instead of outlined and each point gets a control handle at (0,0,z). Fill stays None until
    /// the second tap switches it to Solid, so a single point never shows a filled shape. Unlike
    /// the line path, it does not send show_width.
    /// </summary>
    public void CreatePolygon()  {
        print(GB.tool+"    NNNNNNNNNNN   "+mousePos);
        if ((GB.tool == "polygon") && LeanTouch.Fingers.Count == 1){
            Draw = 1;
            CreateObj = 1;
            if (count == 0) {
                boxColliderObj = new GameObject(); boxColliderObj.name = "p_edit";             
                boxColliderObj.transform.position = new Vector3(0, 0, pos_z);
                GB.Rage = boxColliderObj.AddComponent<RageSpline>();
                GB.Rage.layer = (int)GB.Depth;
                GB.Rage.SetFillColor1(ColorButton.color);
                GB.Rage.SetFill(RageSpline.Fill.None);
                GB.Rage.SetPoint(0, new Vector3(mousePos.x, mousePos.y, pos_z), 
                    new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, pos_z),
                    new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));
                // With vertex density 1 and outline width 0, the shape is drawn by its fill only.
                // Physics is a Polygon locked to the appearance.
                GB.Rage.VertexDensity = 1;
                GB.Rage.SetOutline(RageSpline.Outline.None);
                GB.Rage.SetOutlineWidth(0f);
                GB.Rage.corners = RageSpline.Corner.Beak;
                GB.Rage.antiAliasingWidth = 0f;
                GB.Rage.SetPhysics(RageSpline.Physics.Polygon);
                GB.Rage.LockPhysicsToAppearence = true;               
                GB.Rage.RefreshMeshInEditor(true,true,false);
                gameObject.SendMessage("StartObj",1);                
                Renderer r = GB.Rage.GetComponent<Renderer>();
                r.sortingLayerName = "z "+GB.Rage.layer;
                if (sav_order == -2000) r.sortingOrder = GB.Order; else r.sortingOrder = sav_order;
                editorF.LightZ(GB.Rage.layer,r);
                r.material = new Material(r.material);
                r.material.name = "newMat";
                if(GB.Depth !=0)
                {
                    r.material = new Material(r.material);
                    r.material.SetInt ("_Reff", 0);
                }
                GB.Rage.id = GetId(GB.Rage);
                GB.Rage.mass = 0;
                GB.Rage.friction = 10;
                GB.Rage.bounce = 0;
            }

            if (count == 1) {
                GB.Rage.SetPoint(1, new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z), 
                    new Vector3(0, 0, GB.Rage.gameObject.transform.position.z));               
                select_object(GB.Rage.gameObject);
                LineRenderer lineadd = GB.Rage.gameObject.GetComponent<LineRenderer>();
                lineadd.widthMultiplier= line_size*MainCamera.transform.localScale.x;
                lineadd.startWidth = line_size*MainCamera.transform.localScale.x;
                lineadd.endWidth = line_size*MainCamera.transform.localScale.x;
                lineadd.sortingLayerName = "select";
                gameObject.SendMessage("addPoint",true);
                MenuDraw.SetActive(true);
                MenuObj.SetActive(false);
                if (CanvasMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2).speed == -1) CanvasMenu.GetComponent<Animator>().Play("down_menu_show");
                GB.Rage.SetFill(RageSpline.Fill.Solid);
            }

            // The outline is forced off again on every added point before the point is appended at
            // index count.
            if (count > 1) {
                GB.Rage.SetOutline(RageSpline.Outline.None);                
                GB.Rage.AddPoint(count,new Vector3(mousePos.x, mousePos.y, GB.Rage.gameObject.transform.position.z), 
                    new Vector3(0,0,GB.Rage.gameObject.transform.position.z));
                gameObject.SendMessage("addPoint",true);
            }
            update_polygon();
        }
    }

    private void reset_tap() {
        tap_obj = 0;
    }

    ///////////////////////////////////////////////////////////////////////////////////////
    private void update_line_mes() { //update_line при выделении объекта
        foreach (RageSpline sel in object_sel) {
            LineRenderer lin = sel.gameObject.GetComponent<LineRenderer>();
            update_line(lin);
        }
    }

    /// <summary>
    /// Rebuilds a selection outline in the LineRenderer's local space. Lines ("l", "l_edit") follow
    /// the spline's sampled vertices from GetSplits over the whole 0..1 range. Other shapes follow
    /// the PolygonCollider2D points. In both branches, positions are written only when the object
    /// has a PolygonCollider2D.
    /// </summary>
    private void update_line(LineRenderer lineadd) {
        PolygonCollider2D pcol = lineadd.gameObject.GetComponent<PolygonCollider2D>();
        RageSpline rs = lineadd.gameObject.GetComponent<RageSpline>();
        lineadd.sortingLayerName = "select";
        if ((lineadd.name == "l") || (lineadd.name == "l_edit")) {
            RageSpline.RageVertex[] spv = rs.GetSplits(rs.GetVertexCount(), 0f, 1f);
            lineadd.positionCount = spv.Length;
            if (pcol) {
                for (int w = 0; w < spv.Length; w++) {
                    lineadd.SetPosition(w, new Vector3(spv[w].position.x, spv[w].position.y, 0f)); //Создаю линию по местам
                }
            }
        } else {
            int w = 0;
            if (pcol) {
                lineadd.positionCount = pcol.points.Length; //Сколько мест кто создал
                foreach (Vector2 spv in pcol.points) { //Для каждого места
                    lineadd.SetPosition(w, new Vector3(spv.x, spv.y, 0f)); //Создаю линию по местам
                    w++;
                }
            }
        }

        // While an object is being drawn, the outline covers the spline only up to 1 -
        // 1/pointCount, with that share of vertices removed. Example: 20 vertices and 4 points
        // give 20 - 5 = 15 splits over 0..0.75, so the last quarter of the curve is not outlined.
        // Lines still use the full range.
        if ((CreateObj == 1) && (count > 0)) {
            RageSpline.RageVertex[] spv = rs.GetSplits(rs.GetVertexCount() - Mathf.FloorToInt(rs.GetVertexCount() * 1f / rs.GetPointCount()), 0f, (1f - 1f / rs.GetPointCount()));
            if ((lineadd.name == "l") || (lineadd.name == "l_edit")) {
                spv = rs.GetSplits(rs.GetVertexCount(), 0f, 1f); 
            }
            lineadd.positionCount = spv.Length;
            if (pcol) {
                for (int w = 0; w < spv.Length; w++) {
                    lineadd.SetPosition(w, new Vector3(spv[w].position.x, spv[w].position.y, 0f)); //Создаю линию по местам
                }
            }
        }
    }

    /// <summary>
    /// Draws a closed rectangle around the mesh bounds, using five positions with the first corner
    /// repeated at the end. It does not set positionCount, so the renderer must already allow at
    /// least five positions.
    /// </summary>
    private void update_line_old(LineRenderer lineadd) {
        Mesh mesh = lineadd.gameObject.GetComponent<MeshFilter>().mesh;
        lineadd.SetPosition(0, new Vector3(mesh.bounds.min.x, mesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(1, new Vector3(mesh.bounds.max.x, mesh.bounds.max.y, 0.0f));
        lineadd.SetPosition(2, new Vector3(mesh.bounds.max.x, mesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(3, new Vector3(mesh.bounds.min.x, mesh.bounds.min.y, 0.0f));
        lineadd.SetPosition(4, new Vector3(mesh.bounds.min.x, mesh.bounds.max.y, 0.0f));
        lineadd.widthMultiplier = line_size * MainCamera.transform.localScale.x;
        lineadd.startWidth = line_size * MainCamera.transform.localScale.x;
        lineadd.endWidth = line_size * MainCamera.transform.localScale.x;
    }

    /// <summary>
    /// Finalises a selection: it expands a grouped object to its whole group, enables or disables
    /// tool buttons by the kinds of objects present, and moves Centr to the centre of their
    /// combined bounds. It then parents unlocked objects to Centr and adds an outline to each
    /// object lacking one. object_sel must be non-empty on entry, because its first and last
    /// elements and the first sorted bound are read before any count check.
    /// </summary>
    private void sel_all_objects() {
        var gr = true;
        isSelecting = true;
        if ((CreateObj == 0) & (object_sel[0].gameObject.name!="PlayerBike"))  {
            MenuObj.SetActive(true);
            if (CanvasMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2).speed == -1) CanvasMenu.GetComponent<Animator>().Play("down_menu_show");
        }          
        find_light = false;
        find_switch = false;
        find_object = false;
        find_text = false;
        find_player = false; 
        // Only the most recently added object is checked for a group. If its group id is above 0,
        // it is removed and every member listed in all_group[gr_id].g is appended from all_object.
        // Example: a last object in group 3 with members 4, 7 and 9 leaves object_sel ending with
        // all_object[4], [7] and [9].
        int gr_id = object_sel[object_sel.Count-1].group;
        if (gr_id >0) {
            object_sel.RemoveAt(object_sel.Count-1);
            foreach (int osel in all_group[gr_id].g) {
                object_sel.Add(all_object[osel]);
            }
        }
        // Every object is detached from Centr first, so moving Centr to the new centre below does
        // not drag the objects with it.
        foreach (RageSpline osel in object_sel)  {
            Renderer r = osel.GetComponent<Renderer>();
            if (osel.gameObject.name!="PlayerObj" & osel.gameObject.name!="PlayerBike") {
                if ((osel.gameObject.name=="s")|(osel.gameObject.name=="w")) osel.gameObject.transform.parent = Special.transform; else osel.gameObject.transform.parent = Objects.transform; 
            } else osel.gameObject.transform.parent = null;
            if (osel.gameObject.name=="PlayerBike") CanvasMenu.GetComponent<Animator>().Play("down_menu_show_b",2,1); //СЛУЧАЙНО НАЙДЕННЫЙ КОСТЫЛЬ. ПРЯТАЮ КНОПКИ MOTOR
            // groupVectors is summed here and reset to zero after use. Only its averaged z
            // survives into Centr's position.
            groupVectors += r.bounds.center;
            if (osel.name=="s") find_light = true;
            if (osel.name=="w") find_switch = true;
            if (osel.name=="t") find_text = true;
            if ((osel.name=="b")|(osel.name=="c")|(osel.name=="p")|(osel.name=="l")) find_object = true;
            if (osel.gameObject.name=="PlayerObj") find_player = true;
        }
        b["Button_layer"].interactable = true;
        b["Button_lock"].interactable = true;
        b["Button_erase"].interactable = true;
        Image imp = b["Button_physic"].GetComponent<Image>();
        imp.sprite = Resources.Load("Sprites/editor/physic", typeof(Sprite)) as Sprite;
        // These rules only ever disable buttons. A light with an object or switch disables Physic
        // and Scale, and any switch disables Rotate. A switch with an object or light also
        // disables Scale and sends show_trigger_joint, and a light or text disables Scale. A
        // player disables Scale, Layer, Lock, Erase and Rotate. Physic, Rotate and Scale are
        // re-enabled only by cancel_select_object.
        if ((find_light == gr) & ((find_object == gr) | (find_switch == gr))) { //Отключаем клавишу Physic если нашли ранее Light и (Object или Switch)
            b["Button_physic"].interactable = false;
            b["Button_scale"].interactable = false; //Отключаем клавишу Scale если найден свет и объект или свитч
        }
        if (find_switch) {
            b["Button_rotate"].interactable = false;  //Отключаем клавишу Rotate если найден свитч
        }
        if ((find_switch == gr) & ((find_object == gr) | (find_light == gr))) { //Отключаем клавиши Rotate и Scale
            b["Button_rotate"].interactable = false;    
            b["Button_scale"].interactable = false;
            gameObject.SendMessage("show_trigger_joint",b["Button_physic"]);
        }
        if ((find_light == gr) | (find_text == gr)) { //Отключаем клавишу Scale если найден свет или текст
            b["Button_scale"].interactable = false;
        }
        if (find_player) { //Отключаем все клавиши для игрока
            b["Button_scale"].interactable = false;
            b["Button_layer"].interactable = false;
            b["Button_lock"].interactable = false;
            b["Button_erase"].interactable = false;
            b["Button_rotate"].interactable = false;
        }
        // The union of all renderer bounds is found by sorting every min and max. Example: x
        // ranges 0..2 and 5..9 give minx 0, maxx 9, width 9 and centerX 9 - 4.5 = 4.5.
        float minx = 0; float maxx = 0; float miny = 0; float maxy = 0;
        List<float> spisx = new List<float>();
        List<float> spisy = new List<float>();
        foreach (RageSpline osel in object_sel) { //Сортирую по x и y и нахожу min max
            Renderer r = osel.GetComponent<Renderer>();
            spisx.Add(r.bounds.min.x); spisx.Add(r.bounds.max.x);
            spisy.Add(r.bounds.min.y); spisy.Add(r.bounds.max.y);           
        }
        spisx.Sort(); spisy.Sort();
        minx = spisx[0]; maxx = spisx[spisx.Count-1];
        miny = spisy[0]; maxy = spisy[spisy.Count-1];
        float ww = maxx-minx; float hh = maxy-miny;
        float ww05 = ww * 0.5f;
        float hh05 = hh * 0.5f;
        float centerX = maxx - ww05;
        float centerY = maxy - hh05;
        if (object_sel.Count != 0) {
            Vector3 vecstr = groupVectors / object_sel.Count;
            vecstr.x = centerX;
            vecstr.y = centerY;            
            // Drag.reset is cleared when Centr already sits at the computed centre.
            if (Centr.transform.position == vecstr) Drag.reset = false;
            Centr.transform.position = vecstr;
        }
        groupVectors = new Vector3(0,0,0);
        foreach (RageSpline osel in object_sel) { //Сохраняем цвет объекта в палитре, показываем его зацвет, локер, выделяем объекты   
            // Only unlocked objects become children of Centr, so moving, rotating or scaling Centr
            // transforms them together while locked ones stay put. After the loop, sav_order,
            // ColorButton and lockObj hold the last object's values.
            if (osel.locked == 0) osel.gameObject.transform.SetParent(Centr.transform); //Группирую выбранные объекты
            Renderer r = osel.GetComponent<Renderer>();
            sav_order = r.sortingOrder;           
            ColorButton.color = osel.fillColor1;          
            if ((osel.name == "l") || (osel.name == "l_edit")) ColorButton.color = osel.outlineColor1;
            lockObj = osel.locked;
            load_lock_object();
            // An outline is added only when one is missing, and locked objects get a grey outline
            // instead of white. For non-line shapes positionCount starts at vertexCount + 1, and
            // update_line replaces it when a PolygonCollider2D is present.
            if (osel.gameObject.GetComponent<LineRenderer>() == null) {
                LineRenderer lineadd = osel.gameObject.AddComponent<LineRenderer>();
                lineadd.material = new Material(Shader.Find("Sprites/Default"));
                lineadd.useWorldSpace = false;
                lineadd.startColor = Color.white;
                lineadd.endColor = Color.white;
                if (osel.locked == 1) {
                    lineadd.startColor = new Color(0.7f, 0.7f, 0.7f);
                    lineadd.endColor = new Color(0.7f, 0.7f, 0.7f);
                }
                lineadd.startWidth = 0.3f;
                lineadd.endWidth = 0.3f;
                lineadd.numCapVertices = 10;
                if (osel.name == "l") {
                    update_line(lineadd);
                } else {
                    lineadd.positionCount = (osel.vertexCount + 1);
                    update_line(lineadd);
                }
            }
        }
    }

    /// <summary>
    /// Clears the whole selection. It restores the buttons that sel_all_objects may have disabled
    /// and resets sav_order to the -2000 value checked when new objects are created. It then
    /// detaches every object from Centr, removes its outline and returns Centr to unit scale with
    /// no rotation. Destroy removes the outlines at the end of the frame, not at once.
    /// </summary>
    private void cancel_select_object(bool hidemenu) {
        b["Button_physic"].interactable = true; //Вернуть кнопки Physic Rotate Scale  
        b["Button_rotate"].interactable = true;
        b["Button_scale"].interactable = true;
        sav_order = -2000;
        isSelecting = false;
        foreach (RageSpline osel in object_sel)  {
            Renderer r = osel.GetComponent<Renderer>();
            if (osel.gameObject.name!="PlayerObj" & osel.gameObject.name!="PlayerBike") {
                if ((osel.gameObject.name=="s")|(osel.gameObject.name=="w")) osel.gameObject.transform.parent = Special.transform; else osel.gameObject.transform.parent = Objects.transform; 
            } else osel.gameObject.transform.parent = null;
            Destroy(osel.gameObject.GetComponent<LineRenderer>());
        }
        Centr.transform.localScale = new Vector3(1f, 1f, 1f);
        Centr.transform.localRotation = Quaternion.identity;
        object_sel.Clear();
        CancelSelect();
        if (hidemenu) CanvasMenu.GetComponent<Animator>().Play("down_menu_show_b",2,1);  //СЛУЧАЙНО НАЙДЕННЫЙ КОСТЫЛЬ. ПРЯТАЮ КНОПКИ MOTOR
    }

    /// <summary>
    /// Detaches the selection before resetting Centr's scale, so the objects keep their current
    /// world size. It then rebuilds the selection through sel_all_objects. Centr's rotation is not
    /// reset here.
    /// </summary>
    private void reset_centr() {
        foreach (RageSpline osel in object_sel) {//Разъединяю выбранные объекты для перемасштабирования
            Renderer r = osel.GetComponent<Renderer>();
            if (osel.gameObject.name!="PlayerObj" & osel.gameObject.name!="PlayerBike") {
                if ((osel.gameObject.name=="s")|(osel.gameObject.name=="w")) osel.gameObject.transform.parent = Special.transform; else osel.gameObject.transform.parent = Objects.transform; 
            } else osel.gameObject.transform.parent = null;
        }
        Centr.transform.localScale = new Vector3(1f, 1f, 1f);
        sel_all_objects();
        print("RESET CENTR");
    }

    /// <summary>
    /// Selects a tapped RageSpline whose tag is drag, player or Untagged and whose layer equals the
    /// current depth. Nothing happens when draw_line is false. Without LeftShift the previous
    /// selection is dropped first; with it, the object is added to the selection.
    /// </summary>
    private void select_object(GameObject hitray) {
        if (hitray.tag == "drag" || hitray.tag == "player" || hitray.tag=="Untagged") {
            if (draw_line) {                                   
                RageSpline rs = hitray.GetComponent<RageSpline>();  //Если обьект с компонентом RageSpline
                if (rs!=null && (int)GB.Depth==rs.layer) {  //И слой равен текущей глубине
                    isSelecting = true;
                    if (!Input.GetKey(KeyCode.LeftShift)) { //Если не нажат Shift
                        foreach (RageSpline osel in object_sel) { //То отключаем выделение предыдущих объектов
                            if (osel.gameObject.name!="PlayerObj" & osel.gameObject.name!="PlayerBike") {
                                Renderer r = osel.GetComponent<Renderer>();
                                if ((osel.gameObject.name=="s")|(osel.gameObject.name=="w")) osel.gameObject.transform.parent = Special.transform; else osel.gameObject.transform.parent = Objects.transform; 
                            } else osel.gameObject.transform.parent = null;
                            // DestroyImmediate is needed because sel_all_objects, called later in
                            // the same frame, adds an outline only where
                            // GetComponent<LineRenderer>() returns null. A deferred Destroy would
                            // leave the old component in place for that check.
                            DestroyImmediate(osel.gameObject.GetComponent<LineRenderer>());
                        }
                        Centr.transform.localScale = new Vector3(1f, 1f, 1f);
                        Centr.transform.localRotation = Quaternion.identity;
                        object_sel.Clear();                
                    }
                    CancelSelect();
                    object_sel.Add(rs); //Список выделенных объектов
                    sel_all_objects(); //Выделить всю группу
                    // The new outline starts at zero width; beganLine and CreatePolygon set their
                    // own widths after this call.
                    LineRenderer lineadd = rs.gameObject.GetComponent<LineRenderer>();
                    lineadd.widthMultiplier= 0;
                    lineadd.startWidth = 0 ;
                    lineadd.endWidth = 0;
                    update_line(lineadd);
                }                  
            }       
        } 
    }

    /// <summary>
    /// Chooses which hit a tap refers to. hits must be non-empty, and hits[0] is returned when
    /// nothing matches. Pass one keeps the spline on the current depth with the highest
    /// sortingOrder above 0 whose z is not greater than the best so far. A collider whose name
    /// contains Point or Handle, or is w or s, overrides that choice and stops spline matching; the
    /// last such hit wins. Pass two, skipped after such a hit, lets any spline on the current depth
    /// with a smaller z replace the choice.
    /// </summary>
    private RaycastHit2D GetObjectTap(RaycastHit2D[] hits) {
        RaycastHit2D hitray = hits[0];
        int maxOrder = 0;
        float minZ = 999;
        foreach (RaycastHit2D h in hits) {
            if (!end_find) {
                RageSpline rs = h.collider.GetComponent<RageSpline>();
                if (rs!=null) {
                    Renderer r = rs.GetComponent<Renderer>();
                    if ((h.collider.transform.position.z<=minZ) && (rs.layer == GB.Depth) && (r.sortingOrder>maxOrder)) {
                        maxOrder = r.sortingOrder;
                        hitray = h;
                        minZ = h.collider.transform.position.z;
                    }   
                }
            }
            if (h.collider.name.Contains("Point") || h.collider.name.Contains("Handle") || h.collider.name == "w" || h.collider.name == "s") {
                hitray = h;
                end_find = true;
            }
        }
        // Example: take A (order 5, z 0) and B (order 2, z -1). Pass one picks A and sets minZ to
        // 0, and B fails on order. Pass two picks B because -1 < 0, so a smaller z beats a higher
        // order.
        foreach (RaycastHit2D h in hits) {
            if (!end_find) {
                RageSpline rs = h.collider.GetComponent<RageSpline>();
                if (rs!=null) {
                    if ((h.collider.transform.position.z<minZ) && (rs.layer == GB.Depth)) {
                        minZ=h.collider.transform.position.z;
                        hitray = h;
                    }   
                }
            }
        }
        // end_find is a field, so it is cleared before returning, ready for the next tap.
        end_find = false;    
        return hitray;
    }

    /// <summary>
    /// Called when drawing ends. It maps the edit names p_edit, b_edit, c_edit and l_edit to the
    /// add_obj types p, b, c and l; any other name registers nothing. AddPoint and CreateObj are
    /// cleared only when a select tool is active.
    /// </summary>
    public void endObject(GameObject selobject) {
        if (selobject.name == "p_edit") add_obj("p");
        if (selobject.name == "b_edit") add_obj("b");
        if (selobject.name == "c_edit") add_obj("c");
        if (selobject.name == "l_edit") add_obj("l");
        draw_line = true;
        if ((GB.tool=="select")|(GB.tool=="select box")) {
            AddPoint = 0; CreateObj = 0;
        }
        MenuDraw.SetActive(false);
        gameObject.SendMessage("hide_width");
    }

    ///////////////////////////////////////////////////////////////////////////////////////
    IEnumerator sshot()
    {
        // Runs as a coroutine: it samples the screen pixel under Input.mousePosition, in screen
        // coordinates, into ColorButton, sends LoadChangeColor, then frees the texture.
        Texture2D tex = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);// Create a new Texture2D
        // ReadPixels copies from the current render target, so the read waits until the frame has
        // finished rendering.
        yield return new WaitForEndOfFrame();      
        tex.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
        tex.Apply();    
        int x = Mathf.FloorToInt(mousePos.x);
        int y = Mathf.FloorToInt(mousePos.y);      
        Color theColor = tex.GetPixel((int)Input.mousePosition.x,(int)Input.mousePosition.y);   
        ColorButton.color = theColor;
        this.SendMessage("LoadChangeColor");
        Destroy(tex);
    }

    /// <summary>
    /// Takes the colour from an object instead of the screen. It uses the fill colour by default,
    /// the outline colour for lines and the SFLight colour for lights ("s"); later checks override
    /// earlier ones.
    /// </summary>
    void sshot_obj(RageSpline rs)
    {
        ColorButton.color = rs.GetFillColor1();
        if ((rs.name == "l") || (rs.name == "l_edit")) ColorButton.color = rs.GetOutlineColor1();
        if (rs.name == "s") ColorButton.color = rs.GetComponent<SFLight>().color;
        this.SendMessage("LoadChangeColor");
        this.SendMessage("ValueChangeColor");
    }

    /// <summary>
    /// Opens the text keyboard for a text object. enter_edit_text writes back to the textEditSel
    /// set here, so edit_text must run first.
    /// </summary>
    public void edit_text(GameObject textEdit) {
        print("textEdit");        
        textEditSel = textEdit;
        KeyboardText.text = textEdit.GetComponentInChildren<TextMesh>().text;
        GetComponent<RapidBlurEffect>().enabled = true;
        KeyboardTextGroup.SetActive(true);
    }

    private void cancel_menu_fon() {
        SettingMenuFon.SetActive(true);
    }

    /// <summary>
    /// Writes the keyboard text into the object's TextMesh and calls RefreshPhysics on its
    /// RageSpline after the change. When the settings menu is open, its background is reactivated
    /// 0.2 s later through Invoke.
    /// </summary>
    public void enter_edit_text() {
        textEditSel.GetComponentInChildren<TextMesh>().text = KeyboardText.text;
        textEditSel.GetComponent<RageSpline>().RefreshPhysics();
        AddPoint = 0;         
        KeyboardTextGroup.SetActive(false);
        GetComponent<RapidBlurEffect>().enabled = false;
        if (SettingMenu.activeSelf) Invoke("cancel_menu_fon",0.2f);
    }

    /// <summary>
    /// Runs the same closing steps as enter_edit_text without applying the text, leaving the
    /// TextMesh unchanged.
    /// </summary>
    public void closed_edit_text() {
        AddPoint = 0;            
        KeyboardTextGroup.SetActive(false);
        GetComponent<RapidBlurEffect>().enabled = false;
        if (SettingMenu.activeSelf) Invoke("cancel_menu_fon",0.2f);
    }
}
