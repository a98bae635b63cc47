/*
 * Dismembers a 2D skinned ragdoll when its hinge joints are pulled too hard. AddObj, run from the
 * Inspector context menu, fills the public arrays by finding scene objects by name. Start then
 * indexes them into the sk and j dictionaries and records each bone's index. Every frame, Update
 * compares each hinge's reaction force with its threshold and calls Cutter or joint_off for that
 * joint just once. Cutter frees the physics, spawns blood and sound, and rebinds bone weights so
 * two mesh pieces stop sharing bones; both paths start the FadeOut/Fadein slow-motion cycle, which
 * shares Fade_a and vkl.
 */
using UnityEngine;
using Random=UnityEngine.Random;
using UnityEngine.UI;
using System.Linq; //использую для сравнения таблиц вершин и материалов
using System.Collections.Generic; //использую для сравнения таблиц вершин и материалов

public class cutting_anima:MonoBehaviour
{
	
		/// <summary>
		/// Thresholds for each hinge's reactionForce. Update compares only the signed x component
		/// against them, so a pull along negative x never trips a joint.
		/// </summary>
		public float ForceHead;
	
		public float ForceTors;

		public float ForceRArmA;
		public float ForceLArmA;

		public float ForceRArmB;
		public float ForceLArmB;

		public float ForceRArmC;
		public float ForceLArmC;

		public float ForceRLegA;
		public float ForceLLegA;

		public float ForceRLegB;
		public float ForceLLegB;

		public float ForceRLegC;
		public float ForceLLegC;

		public GameObject obj_Tors_b;
		/// <summary>
		/// Detached parts are reparented under this transform by both Cutter and joint_off.
		/// </summary>
		public GameObject Hel;
		/// <summary>
		/// Names looked up by AddObj. Start also reads a SpriteMeshInstance from each of these
		/// objects, so every one must carry both components.
		/// </summary>
		private string[] add_objects=new string[]{"s_head","s_tors_a","s_tors_b","s_arm_r_a",
		"s_arm_r_b","s_arm_r_c","s_arm_l_a","s_arm_l_b","s_arm_l_c","s_leg_r_a","s_leg_r_b",
		"s_leg_r_c","s_leg_l_a","s_leg_l_b","s_leg_l_c","s_cl_tors_a","s_cl_tors_b","s_cl_tors_c",
		"s_cl_tors_d"};
		/// <summary>
		/// These hinge object names also become the keys of j, so Update and Cutter must use
		/// exactly these strings.
		/// </summary>
		private string[] add_physic=new string[]{"head","tors_a","arm_r_a",
		"arm_r_b","arm_r_c","arm_l_a","arm_l_b","arm_l_c","leg_r_a",
		"leg_r_b","leg_r_c","leg_l_a","leg_l_b","leg_l_c"};

		/// <summary>
		/// Sprite objects whose shared materials get _Reff reset to 0 in Start.
		/// </summary>
		private string[] add_veh=new string[]{"rama","coleso zad","coleso pered","ped","pedf","pedp","pedpf","zve"}; 		

		/// <summary>
		/// Values are compared with BoneWeight indices in Cutter, so each must match the bone order
		/// of its skinned mesh.
		/// </summary>
		private Dictionary<string,int> bone_name=new Dictionary<string,int>();
		private Dictionary<string,SkinnedMeshRenderer> sk=new Dictionary<string,SkinnedMeshRenderer>();
		private Dictionary<string,HingeJoint2D> j=new Dictionary<string,HingeJoint2D>();
		private Dictionary<string,SpriteRenderer> veh=new Dictionary<string,SpriteRenderer>();
		private List<int> w0=new List<int>();
		private List<int> obj_2_w0=new List<int>();
		public SkinnedMeshRenderer[] Skin;
		public HingeJoint2D[] joint;
		public SpriteRenderer[] vehspr;
		public AudioSource standart_audio;
		public AudioClip[] blood_audio;
		private float mm;
		/// <summary>
		/// Stays true from the start of a FadeOut until FadeinT brings Fade_a back above 0.99, so a
		/// second cut during slow motion does not start another fade.
		/// </summary>
		private bool vkl = false;
		public GameObject SimpleBlood;
		private float Fade_a = 1f;

		[ContextMenu("Добавить объекты :)")]
	void AddObj()
	{
		// GameObject.Find returns null for a missing or inactive name, and the following
		// GetComponent call then throws.
		Skin=new SkinnedMeshRenderer[add_objects.Length];
		for(int i = 0;i<add_objects.Length;i++)
		{
			GameObject m=GameObject.Find(add_objects[i]);
			Skin[i]=m.GetComponent<SkinnedMeshRenderer>();
			
		}
		
		joint=new HingeJoint2D[add_physic.Length];
		for(int i = 0;i<add_physic.Length;i++)
		{
			GameObject m=GameObject.Find(add_physic[i]);
			joint[i]=m.GetComponent<HingeJoint2D>();
			
		}	
		
		vehspr=new SpriteRenderer[add_veh.Length];
		for(int i = 0;i<add_veh.Length;i++)
		{
			GameObject m=GameObject.Find(add_veh[i]);
			vehspr[i]=m.GetComponent<SpriteRenderer>();
			
		}	

		obj_Tors_b=GameObject.Find("tors_b");				
		
	}

		
	void Start ()
	{
		// The torso mesh numbers its bones 0 to 6, while the arm and left-leg meshes each restart
		// at 0, so a value only means something together with the mesh it is used on.
		bone_name["s_tors_b"]=0;
		bone_name["s_tors_a"]=1;
		bone_name["s_neck"]=2;
		bone_name["s_head"]=3;
		bone_name["s_leg_r_a"]=4;
		bone_name["s_leg_r_b"]=5;
		bone_name["s_leg_r_c"]=6;
		bone_name["s_arm_r_a"]=0;
		bone_name["s_arm_r_b"]=1;
		bone_name["s_arm_r_c"]=2;			
		bone_name["s_arm_l_a"]=0;
		bone_name["s_arm_l_b"]=1;
		bone_name["s_arm_l_c"]=2;
		bone_name["s_leg_l_a"]=0;
		bone_name["s_leg_l_b"]=1;
		bone_name["s_leg_l_c"]=2;

		// Dictionary.Add throws on a duplicate key, so every Skin and joint object needs a
		// distinct name.
		foreach (SkinnedMeshRenderer item in  Skin)
		{	
			
			sk.Add(item.name,item);
			
			item.sharedMaterial=item.gameObject.GetComponent<Anima2D.SpriteMeshInstance>().sharedMaterial;
			// The material is shared, so setting _Reff changes it for every renderer that uses it.
			item.sharedMaterial.SetInt("_Reff",0);
		}
		
		foreach (SpriteRenderer item in vehspr)
		{	
			item.sharedMaterial.SetInt("_Reff",0);
		}		
		foreach (HingeJoint2D item in joint)
		{
			j.Add(item.name,item);
		}
	}

	/// <summary>
	/// Detaches a limb without touching its mesh. The hinge at obj1 is disabled and reparented
	/// under Hel, and the FixedJoint2D on the fix segment is destroyed. Calling FadeOut here does
	/// nothing extra when Cutter already did, because vkl blocks a second start.
	/// </summary>
	void joint_off(string obj1,string fix)
	{
		FadeOut();
		j[obj1].transform.parent=Hel.transform;
		if (GB.blood_off==0)
		{
		ParticleSystem[] blood2;
			// The connected body holds the particle systems for both sides: index 0 is lit for a
			// right limb and index 1 for a left one.
			blood2=j[obj1].connectedBody.gameObject.GetComponentsInChildren<ParticleSystem>(true);		
			if (blood2.Length > 0 )
				{

				if (obj1=="arm_r_a")blood2[0].gameObject.SetActive(true);
				if (obj1=="arm_l_a")blood2[1].gameObject.SetActive(true);
				if (obj1=="leg_r_a")blood2[0].gameObject.SetActive(true);
				if (obj1=="leg_l_a")blood2[1].gameObject.SetActive(true);	
				print ("blood2.Length "+blood2.Length);
				}
		}				
			// Disabling the hinge also fails Update's enabled check, so this joint never triggers
			// again.
			j[obj1].enabled=false;
			Destroy(j[fix].GetComponent<FixedJoint2D>());
	}
	
	/// <summary>
	/// Each call raises Fade_a by 0.1 and applies it as the time scale. The seven calls from Fadein
	/// bring it back near 1, which clears vkl.
	/// </summary>
	void FadeinT()
	{
		Fade_a=Fade_a+0.1f;
			Time.timeScale = Fade_a;
		
			if(Fade_a>0.99f)
			{
				vkl=false;	
			}		
	}
	
		void Fadein()
	{
		for(int i=1;i<8;i++)
		{ 
            // Invoke counts scaled time, so while time is slowed the real spacing between the
            // seven steps is longer than 0.02 s.
            Invoke("FadeinT", 0.02f*i);
        }
	}	
		
	/// <summary>
	/// Each of the seven calls lowers Fade_a by 0.1, moving it from 1 toward 0.3. Once it drops
	/// under 0.3, recovery through Fadein is scheduled 0.5 s later.
	/// </summary>
	void FadeOutT()
	{
		Fade_a=Fade_a-0.1f;
			Time.timeScale = Fade_a;
			if(Fade_a<0.3f)
			{
				Invoke("Fadein", 0.5f);
			}
	}
	
		void FadeOut()
	{		if(!vkl)
	    	{
			vkl=true;
			for(int i=1;i<8;i++)
			{ 
            Invoke("FadeOutT", 0.02f*i);
			} 
		}
	}

	/// <summary>
	/// Splits the body at hinge obj1. mesh1 and mesh2 are the sk keys of the two meshes whose
	/// shared bones are separated. When fix is not empty, it names the segment whose FixedJoint2D
	/// joint_off removes.
	/// </summary>
	void Cutter(string mesh1,string mesh2,string obj1,string fix)
	{	
		FadeOut();
		if (GB.blood_off==0)
		{
		Instantiate(SimpleBlood, new Vector3(j[obj1].transform.position.x,j[obj1].transform.position.y,0),SimpleBlood.transform.localRotation);

		if (GB.sound_off==0){
		// Integer Random.Range excludes its upper bound, so one of clips 0 to 4 plays and
		// blood_audio needs at least five entries.
		standart_audio.PlayOneShot(blood_audio[Random.Range(0,5)],1);}
		}
		
		w0.Clear();
		obj_2_w0.Clear();
		j[obj1].transform.parent=Hel.transform;
		if (GB.blood_off==0)
		{		
		ParticleSystem[] blood;
			blood=j[obj1].GetComponentsInChildren<ParticleSystem>(true);		
			// The leg_r_a piece gets no blood of its own, while the connected body always has its
			// first system lit.
			if (blood.Length > 0 && obj1!="leg_r_a") blood[0].gameObject.SetActive(true);
		
		ParticleSystem[] blood2;
			blood2=j[obj1].connectedBody.gameObject.GetComponentsInChildren<ParticleSystem>(true);		
			if (blood2.Length > 0 ) blood2[0].gameObject.SetActive(true);
		
		}
		j[obj1].enabled=false;

		// Cutting tors_a releases the first two springs on tors_b, so that object needs at least
		// two SpringJoint2D.
		if (obj1=="tors_a")
		{
			SpringJoint2D[] springs=obj_Tors_b.GetComponents<SpringJoint2D>();
			springs[0].enabled=false;
			springs[1].enabled=false;
		}
		
		if (fix != string.Empty)
		{
			joint_off(obj1,fix);
		}

		//выключаем меш 1					
			sk[mesh1].GetComponent<Anima2D.SpriteMeshInstance>().enabled=false;
		//выключаем меш 2
			sk[mesh2].GetComponent<Anima2D.SpriteMeshInstance>().enabled=false;

		//объект 1	
		Mesh mesh00s =sk[mesh1].sharedMesh;
		// Every weight index that points at mesh2's bone is moved to mesh1's bone, with the
		// weights themselves unchanged. For Cutter("s_arm_r_b","s_arm_r_a",...), index 0 becomes 1
		// in s_arm_r_b, and the second loop turns index 1 into 0 in s_arm_r_a, so neither piece
		// follows the other's bone.
		BoneWeight[] w00= mesh00s.boneWeights;
			for(int i=0; i<w00.Length; i++)
			{

				// The head mesh is also bound to torso bones: weights on s_tors_a (1) and s_neck
				// (2) both move to s_head (3).
				if (mesh1=="s_head")
				{
					mesh2="s_neck";
					if(w00[i].boneIndex0==bone_name["s_tors_a"])w00[i].boneIndex0=bone_name[mesh1];
					if(w00[i].boneIndex1==bone_name["s_tors_a"])w00[i].boneIndex1=bone_name[mesh1];
					if(w00[i].boneIndex2==bone_name["s_tors_a"])w00[i].boneIndex2=bone_name[mesh1];
					if(w00[i].boneIndex3==bone_name["s_tors_a"])w00[i].boneIndex3=bone_name[mesh1];
				}

				if(w00[i].boneIndex0==bone_name[mesh2])w00[i].boneIndex0=bone_name[mesh1];
				if(w00[i].boneIndex1==bone_name[mesh2])w00[i].boneIndex1=bone_name[mesh1];
				if(w00[i].boneIndex2==bone_name[mesh2])w00[i].boneIndex2=bone_name[mesh1];
				if(w00[i].boneIndex3==bone_name[mesh2])w00[i].boneIndex3=bone_name[mesh1];
				w0.Add(w00[i].boneIndex0);									
			}

			w0=w0.Distinct().ToList();	
			// Mesh array properties return copies, so the edited weights only take effect through
			// a mesh. Building a new one leaves the original shared mesh unchanged.
			Mesh mm= new Mesh();
			mm.vertices=mesh00s.vertices;
			mm.bindposes= mesh00s.bindposes;
			mm.boneWeights = w00;
			mm.uv = mesh00s.uv;
			mm.triangles=mesh00s.triangles;
			mm.RecalculateNormals();
			sk[mesh1].sharedMesh=mm;

		//объект 2
			if (mesh1=="s_head")
			{
					mesh2="s_tors_a";
			}
		Mesh mesh11s =sk[mesh2].sharedMesh;
		BoneWeight[] w11= mesh11s.boneWeights;
		
				// Only the torso cut passes s_tors_b as mesh1, and it also frees the
				// FrictionJoint2D on tors_b.
				if (mesh1=="s_tors_b")
				{
					obj_Tors_b.GetComponent<FrictionJoint2D>().enabled=false;
				}


		for(int i=0; i<w11.Length; i++)
			{

				if(w11[i].boneIndex0==bone_name[mesh1])w11[i].boneIndex0=bone_name[mesh2];
				if(w11[i].boneIndex1==bone_name[mesh1])w11[i].boneIndex1=bone_name[mesh2];
				if(w11[i].boneIndex2==bone_name[mesh1])w11[i].boneIndex2=bone_name[mesh2];
				if(w11[i].boneIndex3==bone_name[mesh1])w11[i].boneIndex3=bone_name[mesh2];
				obj_2_w0.Add(w11[i].boneIndex0);									
			}

			obj_2_w0=obj_2_w0.Distinct().ToList();	
			Mesh m2= new Mesh();
			m2.vertices=mesh11s.vertices;
			m2.bindposes= mesh11s.bindposes;
			m2.boneWeights = w11;
			m2.uv = mesh11s.uv;
			m2.triangles=mesh11s.triangles;
			m2.RecalculateNormals();
			sk[mesh2].sharedMesh=m2;
	}

	/// <summary>
	/// The arm_r_a, arm_l_a and leg_l_a branches use joint_off only, so those limbs fall away
	/// physically but keep their mesh weights. The other branches go through Cutter.
	/// </summary>
	void Update()
	{
		
		if(j["head"].reactionForce.x > ForceHead && j["head"].enabled == true)
		{
			// Connect_false goes to every component on this GameObject, and the head cut also
			// sends DeadShow to the main camera.
			SendMessage("Connect_false");
				Cutter("s_head","s_tors_a","head",string.Empty);
				Camera.main.SendMessage("DeadShow");
				
		}

		if(j["tors_a"].reactionForce.x > ForceTors&& j["tors_a"].enabled == true)
		{
			SendMessage("Connect_false");
				Cutter("s_tors_b","s_tors_a","tors_a",string.Empty);	
				join.tors = true;
		}
		
		if(j["arm_r_a"].reactionForce.x > ForceRArmA&& j["arm_r_a"].enabled == true)
		{
				// Destroying the springs along the whole arm lets its three segments hang loose
				// once the shoulder hinge is off.
				joint_off("arm_r_a","arm_r_c");	
				Destroy(j["arm_r_a"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_r_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_r_c"].gameObject.GetComponent<SpringJoint2D>());
		}	
		
		if(j["arm_l_a"].reactionForce.x > ForceLArmA&& j["arm_l_a"].enabled == true)
		{
				joint_off("arm_l_a","arm_l_c");	
				Destroy(j["arm_l_a"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_l_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_l_c"].gameObject.GetComponent<SpringJoint2D>());
		}
		
		if(j["arm_r_b"].reactionForce.x > ForceRArmB&& j["arm_r_b"].enabled == true)
		{
				Cutter("s_arm_r_b","s_arm_r_a","arm_r_b","arm_r_c");
				Destroy(j["arm_r_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_r_c"].gameObject.GetComponent<SpringJoint2D>());
				
		}
		
		if(j["arm_l_b"].reactionForce.x > ForceLArmB&& j["arm_l_b"].enabled == true)
		{
				Cutter("s_arm_l_b","s_arm_l_a","arm_l_b","arm_l_c");
				Destroy(j["arm_l_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["arm_l_c"].gameObject.GetComponent<SpringJoint2D>());
				
		}
		
		if(j["arm_r_c"].reactionForce.x > ForceRArmC&& j["arm_r_c"].enabled == true)
		{
				// Here fix equals obj1, so joint_off destroys the FixedJoint2D on this same
				// segment.
				Cutter("s_arm_r_c","s_arm_r_b","arm_r_c","arm_r_c");
				Destroy(j["arm_r_c"].gameObject.GetComponent<SpringJoint2D>());
		}		
		
		if(j["arm_l_c"].reactionForce.x > ForceLArmC&& j["arm_l_c"].enabled == true)
		{
				Cutter("s_arm_l_c","s_arm_l_b","arm_l_c","arm_l_c");
				Destroy(j["arm_l_c"].gameObject.GetComponent<SpringJoint2D>());
		}

		//NOGA
		if(j["leg_r_a"].reactionForce.x > ForceRLegA&& j["leg_r_a"].enabled == true)
		{
				Cutter("s_leg_r_a","s_tors_b","leg_r_a","leg_r_c");	
				Destroy(j["leg_r_a"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_r_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_r_c"].gameObject.GetComponent<SpringJoint2D>());
		}	
		
		if(j["leg_l_a"].reactionForce.x > ForceLLegA&& j["leg_l_a"].enabled == true)
		{
				joint_off("leg_l_a","leg_l_c");	
				Destroy(j["leg_l_a"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_l_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_l_c"].gameObject.GetComponent<SpringJoint2D>());
		}
		
		if(j["leg_r_b"].reactionForce.x > ForceRLegB&& j["leg_r_b"].enabled == true)
		{
				Cutter("s_leg_r_b","s_leg_r_a","leg_r_b","leg_r_c");
				Destroy(j["leg_r_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_r_c"].gameObject.GetComponent<SpringJoint2D>());
		}
		
		if(j["leg_l_b"].reactionForce.x > ForceLLegB&& j["leg_l_b"].enabled == true)
		{
				Cutter("s_leg_l_b","s_leg_l_a","leg_l_b","leg_l_c");
				Destroy(j["leg_l_b"].gameObject.GetComponent<SpringJoint2D>());
				Destroy(j["leg_l_c"].gameObject.GetComponent<SpringJoint2D>());
				
		}
		
		if(j["leg_r_c"].reactionForce.x > ForceRLegC&& j["leg_r_c"].enabled == true)
		{
				Cutter("s_leg_r_c","s_leg_r_b","leg_r_c","leg_r_c");
				Destroy(j["leg_r_c"].gameObject.GetComponent<SpringJoint2D>());
		}		
		
		if(j["leg_l_c"].reactionForce.x > ForceLLegC&& j["leg_l_c"].enabled == true)
		{
				Cutter("s_leg_l_c","s_leg_l_b","leg_l_c","leg_l_c");
				Destroy(j["leg_l_c"].gameObject.GetComponent<SpringJoint2D>());
		}		
	}//UPDATE
}
