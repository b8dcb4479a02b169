/*
 * Dissolves the local avatar, or the vehicle it rides, with a shader effect and then brings it
 * back. StartFadeOut finds the target and scans its renderers into groups keyed by material name
 * and slot. It also spawns a particle effect. One second later it hides the listed objects, asks
 * each group for effect materials and starts the timer. While active, Update calls fade_teleport
 * each frame to drive _FadeRate from 0 to 1. StartFadeIn reuses the same target and materials to
 * run the rate back to 0, after which the original materials and hidden objects are restored.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PlayerTeleportFadeGlobal : MonoBehaviour
{
	/// <summary>
	/// Inspector switch: Update clears it and runs one fade-out, a five-second wait and a fade-in.
	/// </summary>
	public bool tester_demat;

	public Shader shader_teleport;
	/// <summary>
	/// Static copies are filled in Awake from the instance fields; with several instances, the last
	/// one to wake sets them.
	/// </summary>
	public static Shader shader_fade_teleport;

	public Shader shader_teleport_ether;
	public static Shader shader_fade_teleport_ether;
	/// <summary>
	/// Set from the tag of the avatar found by init_fadeobject: true for LocalEther, false for
	/// localAvatar.
	/// </summary>
	public static bool is_demat_ether = false;

	public Texture texture_teleport;
	public static Texture texture_fade_teleport;

	[Header("Objet a teleporter : ")]
	public bool inclure_montures = false;
	public GameObject fadeObject;

	[Header("Noms Objets a desactiver : ")]
	public string[] noms_objs_a_desactiver;
	/// <summary>
	/// Copied from noms_objs_a_desactiver in Start and matched against child names during the scan.
	/// </summary>
	private List<string> liste_noms_objs_a_desactiver = new List<string> ();
	/// <summary>
	/// Holds only named objects that were active at scan time, so the fade-in re-enables nothing
	/// that was already off.
	/// </summary>
	private List<GameObject> liste_objs_a_desactiver = new List<GameObject> ();

	[Header("Groupes de Meshs et leur material: ")]
	public Demat_MeshGroup[] liste_groupes_meshs;

	[Header("Particles : ")]
	public ParticleSystem prefab_fadeOutParticle;
	public ParticleSystem prefab_fadeInParticle;
	/// <summary>
	/// The particle system of the current phase; finir_process destroys it one second after the
	/// phase ends.
	/// </summary>
	private ParticleSystem fadeParticle;

	[Header("Parametres : ")]
	public float rise_power;
	public float twist_power;
	public float spread_power;
	public Color particle_color;
	public float object_height;
	public float object_fade_height;


	/// <summary>
	/// Filled when the fade-out starts; fade_teleport writes _FadeRate to each entry and
	/// StartFadeIn reuses the same list.
	/// </summary>
	private List<Material> fadeMaterials;
	private float fadeTime;
	/// <summary>
	/// Divides the timings in fade_teleport and sets the particle simulation speed; at 1 the rate
	/// ramps over 2 s after a 0.9 s delay.
	/// </summary>
	private float fadeSpeed = 1f;

	private State state;
	private bool active;
	public bool demat_en_cours;

	private MultiSceneControler multiscene_ctrl;

	private enum State
	{
		None,
		FadeOut,
		FadeIn
	}

	void Awake()
	{
		shader_fade_teleport = shader_teleport;
		shader_fade_teleport_ether = shader_teleport_ether;
		texture_fade_teleport = texture_teleport;
	}

	void Start()
	{
		foreach (string nom in noms_objs_a_desactiver) {
			liste_noms_objs_a_desactiver.Add (nom);
		}
	}

	void Update()
	{
		if (tester_demat) {
			tester_demat = false;
			test_fadout_fadein ();
		}

		if (active)
		{
			fade_teleport();
		}
	}

	//////////////////////////////////////////
	/* initialiser la liste de materials a dematerialiser */
	private void init_fadeobject()
	{
		// A vehicle found through the myVehicule tag search takes precedence; otherwise the search
		// falls back to the avatar children, as in the else branch. is_demat_ether keeps its
		// previous value when a vehicle is chosen.
		if (inclure_montures) {
			Transform myvehicule = Tools_modele.findInParents_ContainInTag (transform, "myVehicule");
			GameObject fadeObj = myvehicule != null ? myvehicule.gameObject : null;
			if (fadeObj != null) {
				fadeObject = fadeObj;
			} else {
				fadeObject = Tools_modele.FindInChildrenwithTags (transform.gameObject, new string[]{ "localAvatar", "LocalEther" });
				if (fadeObject != null) {
					if (fadeObject.tag.Equals ("LocalEther")) {
						is_demat_ether = true;
					} else {
						is_demat_ether = false;
					}
				}
			}
		} else {
			fadeObject = Tools_modele.FindInChildrenwithTags (transform.gameObject, new string[]{ "localAvatar", "LocalEther" });
			if (fadeObject) {
				if (fadeObject.tag.Equals ("LocalEther")) {
					is_demat_ether = true;
				} else {
					is_demat_ether = false;
				}
			}
		}
	}

	private void init_liste_materiaux()
	{
		// Both lists are rebuilt on each fade-out so groups and hidden objects from a previous run
		// do not accumulate; the name list from Start is kept.
		liste_groupes_meshs = new Demat_MeshGroup[0];
		liste_objs_a_desactiver = new List<GameObject> ();
		scan_meshs_meterials ();
	}

	private void scan_meshs_meterials()
	{
		scan_recursively_object_meshes_and_materials (fadeObject.transform);
	}

	private void scan_recursively_object_meshes_and_materials(Transform obj)
	{
		// GetComponentsInChildren with true returns the root and every descendant, inactive ones
		// included, so this single loop already covers the whole hierarchy.
		foreach (Transform child in obj.GetComponentsInChildren<Transform>(true)) {
			if (liste_noms_objs_a_desactiver.Contains (child.name)) {
				if (child.gameObject.activeSelf) {
					liste_objs_a_desactiver.Add (child.gameObject);
				}
			} else {
				// Transforms tagged AvSpell are left out of the dissolve; named objects are not
				// scanned for meshes either, though their children still are.
				if (!child.tag.Equals ("AvSpell")) {
					extract_meshes_objet (child);
				}
			}
		}
	}

	private void activer_liste_objets_a_desactiver(bool activer)
	{
		foreach (var go in liste_objs_a_desactiver) {
			go.SetActive (activer);
		}
	}

	private void extract_meshes_objet(Transform obj)
	{
		Material[] mats = get_meshrenderer_materials (obj);
		if (mats != null) {
			// Starts at -1 and is incremented before the null test, so position stays equal to the
			// slot index even past an empty slot: for materials [A, null, B], B is recorded at
			// slot 2.
			int position = -1;
			foreach (Material mat in mats) {
				position++;
				if (mat != null) {
					ajouter_a_liste_groupes_meshs (obj, mat, position);
				}
			}
		}

		Material[] mats_skinned = get_skinnedMeshrenderer_materials (obj);
		if (mats_skinned != null) {
			int position = -1;
			foreach (Material mat in mats_skinned) {
				position++;
				if (mat != null) {
					ajouter_a_liste_groupes_meshs (obj, mat, position);
				}
			}
		}
	}

	/* enregistrer les objets SkinnedMeshRenderer/MeshRenderer et leur materials */
	private void ajouter_a_liste_groupes_meshs(Transform obj , Material mat, int position)
	{
		// Groups are keyed by material name plus slot index: two renderers with a material named
		// Skin in slot 0 share one group, while Skin in slot 1 creates a second.
		bool mat_deja_present = false;
		foreach (Demat_MeshGroup gp in liste_groupes_meshs)
		{
			if (gp.Modele_Material.mat_origine.name.Equals(mat.name) && gp.get_position() == position)
			{
				mat_deja_present = true;
				affecter_mesh_au_groupeMeshs (obj, gp);
				break;
			}
		}
		if (!mat_deja_present)
		{
			// The array grows by copying into a new one a single element longer.
			Demat_MeshGroup nouveau_groupe = new Demat_MeshGroup (mat,position);
			int lg = liste_groupes_meshs.Length;
			var tmp_list_gp = new Demat_MeshGroup [lg + 1];
			if (lg > 0) {
				for (int i = 0; i < lg; i++) {
					tmp_list_gp [i] = liste_groupes_meshs [i];
				}
			}
			tmp_list_gp[lg] = nouveau_groupe;
			liste_groupes_meshs = tmp_list_gp;
			affecter_mesh_au_groupeMeshs (obj, nouveau_groupe);
		}
	}

	private void affecter_mesh_au_groupeMeshs(Transform obj , Demat_MeshGroup groupe_meshs)
	{
		// A transform carrying both renderer types is added to both lists of the group.
		if (obj.GetComponent<SkinnedMeshRenderer> () != null) {
			int lg = groupe_meshs.skinnedmeshs.Length;
			var tmp_list = new SkinnedMeshRenderer[lg+1];
			if (groupe_meshs.skinnedmeshs.Length > 0) {
				for (int i = 0; i < groupe_meshs.skinnedmeshs.Length; i++) {
					tmp_list [i] = groupe_meshs.skinnedmeshs [i];
				}
			}
			tmp_list [lg] = obj.GetComponent<SkinnedMeshRenderer> ();
			groupe_meshs.skinnedmeshs = tmp_list;
		}

		if (obj.GetComponent<MeshRenderer> () != null) {
			int lg = groupe_meshs.meshs.Length;
			var tmp_list = new MeshRenderer[lg+1];
			if (groupe_meshs.meshs.Length > 0) {
				for (int i = 0; i < groupe_meshs.meshs.Length; i++) {
					tmp_list [i] = groupe_meshs.meshs [i];
				}
			}
			tmp_list [lg] = obj.GetComponent<MeshRenderer> ();
			groupe_meshs.meshs = tmp_list;
		}
	}

	private Material[] get_meshrenderer_materials(Transform obj)
	{
		if (obj.GetComponent<MeshRenderer> () != null) {
			return obj.GetComponent<MeshRenderer> ().materials;
		}
		return null;
	}

	private Material[] get_skinnedMeshrenderer_materials(Transform obj)
	{
		if (obj.GetComponent<SkinnedMeshRenderer> () != null) {
			return obj.GetComponent<SkinnedMeshRenderer> ().materials;
		}
		return null;
	}

	//reinitialiser materiaux origine quand dematerialisation terminee
	private void reinitialiser_materiaux_origine()
	{
		foreach (Demat_MeshGroup groupe_mesh in liste_groupes_meshs) {
			groupe_mesh.affecter_material_origine ();
		}
	}

	/* remplacer les materaux en cours par un nouveau materials */
	public void remplacer_materiaux__origine(Texture texture_cible, Material material_remplacement)
	{
		foreach (Demat_MeshGroup groupe_mesh in liste_groupes_meshs) {
			groupe_mesh.remplacer_materiaux__origine (texture_cible, material_remplacement);
		}
	}


	////////////////////
	/* initialiser les materiaux d'effet de dematerialisation */
	private void initialiser_materiaux_dematerialisation()
	{
		fadeMaterials = new List<Material>();
		// position du pied du personnage
		Vector4 position_pied;
		position_pied = new Vector4 ();
		position_pied.x = fadeObject.transform.position.x;
		// The effect base sits 0.2 units below the pivot of the faded object; StartFadeIn
		// recomputes it at the object's new position.
		position_pied.y = fadeObject.transform.position.y - 0.2f;
		position_pied.z = fadeObject.transform.position.z;

		foreach (Demat_MeshGroup groupe_mesh in liste_groupes_meshs)
		{
			var mats = groupe_mesh.affecter_material_demat ();
			foreach(Material mat in mats){
				// Every material starts fully visible at rate 0 and takes its effect parameters
				// from the inspector values.
				mat.SetFloat ("_FadeRate", 0f);
				mat.SetFloat ("_RisePower", rise_power);
				mat.SetFloat ("_TwistPower", twist_power);
				mat.SetFloat ("_SpreadPower", spread_power);
				mat.SetColor (Shader.PropertyToID ("_ParticleColor"), particle_color);
				mat.SetFloat ("_ObjectHeight", object_height);
				mat.SetFloat ("_ObjectFadeHeight", object_fade_height);
				/* calcule la base de l'effet (au niveau des pieds du personnage) */
				mat.SetVector ("_ObjectBasePos", position_pied);

				fadeMaterials.Add (mat);
			}
		}
	}
	////////////////////



	/* effet de dematerialisation */
	private void fade_teleport()
	{
		fadeTime += Time.deltaTime;

		// With fadeSpeed 1 the rate stays at its start value for 0.9 s, then moves linearly over 2
		// s: at fadeTime 1.9 s it is (1.9 - 0.9) / 2 = 0.5, and it reaches its end value at 2.9 s.
		float globalFadeTime = 2f / fadeSpeed;
		float initialDelay = 0.9f / fadeSpeed;

		float rate = 0f;

		switch (state)
		{

		case State.FadeOut:
			
			rate = Mathf.Clamp ((fadeTime - initialDelay) / globalFadeTime, 0f, 1f);
			
			// Clamp returns exactly 1 once the ratio passes it, so the exact comparison holds;
			// clearing active makes this branch run once.
			if (rate == 1f)
			{
				active = false;
				StartCoroutine (finir_process ());
			}
			break;
		case State.FadeIn:
			
			rate = 1f - Mathf.Clamp ((fadeTime - initialDelay) / globalFadeTime, 0f, 1f);
			
			// Ending the fade-in restores the original materials, re-enables the hidden objects
			// and clears demat_en_cours; the final rate 0 is still written below.
			if (rate == 0f)
			{
				active = false;
				StartCoroutine (finir_process ());
				reinitialiser_materiaux_origine ();
				activer_liste_objets_a_desactiver (true);
				demat_en_cours = false;
			}
			break;
		}
			
		foreach (Material material in fadeMaterials) {
			material.SetFloat ("_FadeRate", rate);
		}
	}


	/* supprimer l'emetteur de particule demateri une fois demateri terminee */
	private IEnumerator finir_process()
	{
		// Copied to a local before waiting, so that a particle system created by a later phase
		// during the wait is not the one destroyed.
		ParticleSystem particule = fadeParticle;
		yield return new WaitForSeconds (1f);
		DestroyImmediate(particule.gameObject);
	}


	/* demarrer la dematerialisation de l'objet (en fade out) */
	public void StartFadeOut(MultiSceneControler msctrl = null)
	{
		multiscene_ctrl = msctrl;
		// If no target is found, nothing else happens and demat_en_cours is left unchanged.
		init_fadeobject ();

		// si c'est le joueur local
		if (fadeObject != null) {
			demat_en_cours = true;
			init_liste_materiaux ();
			// The coroutine waits one second before hiding objects and starting the rate, so the
			// particles spawned below start one second ahead of the dissolve.
			StartCoroutine (init_fade_out_avatar ());
			/* instancier effet particule demateri au meme niveau que l'objet */
			Vector3 position_obj = new Vector3 (fadeObject.transform.position.x, fadeObject.transform.position.y - 0.2f, fadeObject.transform.position.z);
			fadeParticle = Instantiate (prefab_fadeOutParticle, position_obj, fadeObject.transform.rotation);
			// Parented to the object's parent rather than to the object itself.
			fadeParticle.transform.parent = fadeObject.transform.parent;

			// mise a jour duree effet particule
			if (fadeParticle != null) {
				// main effect particle system
				var main = fadeParticle.main;
				main.simulationSpeed = fadeSpeed;
				// The returned array includes the root system as well, so every system in the
				// effect runs at fadeSpeed.
				var subparticlesystems = fadeParticle.GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem subparticlesyst in subparticlesystems) {
					// sub effect particle system
					var sub_main = subparticlesyst.main;
					sub_main.simulationSpeed = fadeSpeed;
				}
				fadeParticle.Play (true);
			}
		}
	}

	/* demarrer la rematerialisation de l'objet (en fade in) */
	public void StartFadeIn()
	{
		// Uses the target found by the last StartFadeOut and expects fadeMaterials to have been
		// built by its delayed coroutine.
		if (fadeObject != null) {

			// position du pied du personnage
			Vector4 position_pied;
			position_pied = new Vector4 ();
			position_pied.x = fadeObject.transform.position.x;
			position_pied.y = fadeObject.transform.position.y - 0.2f;
			position_pied.z = fadeObject.transform.position.z;
			foreach (Material material in fadeMaterials) {
				/* calcule la base de l'effet (au niveau des pieds du personnage) */
				material.SetVector ("_ObjectBasePos", position_pied);
			}

			active = true;

			fadeTime = 0f;
			state = State.FadeIn;

			/* instancier effet particule rematerialisation au dessus de l'objet */
			Vector3 position_obj = new Vector3 (fadeObject.transform.position.x, fadeObject.transform.position.y + 2f, fadeObject.transform.position.z);
			fadeParticle = Instantiate (prefab_fadeInParticle, position_obj, fadeObject.transform.rotation);
			fadeParticle.transform.parent = fadeObject.transform.parent;

			// mise a jour duree effet particule
			if (fadeParticle != null) {
				// main effect particle system
				var main = fadeParticle.main;
				main.simulationSpeed = fadeSpeed;
				var subparticlesystems = fadeParticle.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem subparticlesyst in subparticlesystems) {
					// sub effect particle system
					var sub_main = subparticlesyst.main;
					sub_main.simulationSpeed = fadeSpeed;
				}
				fadeParticle.Play (true);
			}
		}
	}

	/* effet de dematerialisation */
	IEnumerator init_fade_out_avatar()
	{
		yield return new WaitForSeconds (1f);
		activer_liste_objets_a_desactiver (false);
		initialiser_materiaux_dematerialisation ();
		// fadeTime is reset here, so the 0.9 s delay in fade_teleport counts from the end of the
		// one-second wait.
		active = true;

		fadeTime = 0f;
		state = State.FadeOut;
	}





	///////////////////
	/* TESTER PARTICULE */
	private void test_fadout_fadein()
	{
		StartCoroutine (fadout_fadein ());
	}
	IEnumerator fadout_fadein()
	{
		StartFadeOut ();
		// Five seconds covers the one-second start delay plus the 2.9 s ramp at fadeSpeed 1.
		yield return new WaitForSeconds (5f);
		StartFadeIn ();
	}
	///////////////////

}
