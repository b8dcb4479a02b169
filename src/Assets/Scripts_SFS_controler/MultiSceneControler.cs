/*
 * Drives scene changes for a Unity client, either locally in single-player mode or through a
 * SmartFoxServer extension in multiplayer. A change starts in charger_scene or a teleport helper
 * that looks the scene up in liste_scenes, and sets scene_en_chargement; in multiplayer the
 * server's CSc reply starts initier_chargement_scene, while single-player goes straight to
 * charger_scene_monoplayer. Both paths fade the player out, show a loading image with muted audio,
 * keep the player or its vehicle across the load, apply scene options and call Load_Scene_unity,
 * optionally after downloading an AssetBundle. OnSceneLoaded then spawns locally or joins the
 * room, and fermer_panel_image closes the panel and clears scene_en_chargement; a timer does the
 * same with a warning if loading stalls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine.Networking;

[System.Serializable]
public class SceneObject
{
	[Header("Nom reel de  la scene (dans UNITY) :")]
	public string nom_scene_UNITY;
	[Header("Nom de la scene affiche dans le menu  :")]
	public string nom_scene_AFFICHEENGAME;
	[Header("Scenes complementaires :")]
	public bool inclure_scenes_complementaire;
	public string[] nom_scenes_complementaires_UNITY;
	[Header("Image de chargement PC+WebGL :")]
	public Sprite image_chargement_scene_PC_WebGL;
	[Header("Image de chargement Android :")]
	public Sprite image_chargement_scene_Android;
	[Header("Options de scene :")]
	public bool option_particuliere_pour_la_scene;
	public SceneInterfaceProperties options_scene;

	/// <summary>
	/// True only when per-scene options are enabled and they ask for terrain generation; the
	/// &amp;&amp; short-circuit means options_scene is not read when the flag is off.
	/// </summary>
	public bool is_generation_aleatoire_terrain()
	{
		if(option_particuliere_pour_la_scene && options_scene.generation_aleatoire_terrain)
		return true;

		return false;
	}
}

[System.Serializable]
public class SceneInterfaceProperties
{
	[Header("Inclure dans le menu Scene:")]
	public bool inclure_dans_menu_scenes_tous=true;
	public bool inclure_dans_menu_scenes_unitor;
	public bool inclure_dans_menu_scenes_centralisateurs;
	[Header("Est un loft :")]

	public bool est_un_loft;
	[Header("Entree avec mot de passe :")]
	public bool mot_de_passe;
	[Header("Telechargement AssetBundle :")]
	public bool telechargement_scene_assetbundle;
	[Header("Generation aleatoire de terrain :")]
	public bool generation_aleatoire_terrain;
	[Header("Activation interface :")]
	[Header("Activer fly :")]
	public bool activer_fly = true;
	[Header("Menu Centralize :")]
	public bool Menu_Centralize_actif;
	[Header("Menu SceneTeleport")]
	public bool Menu_SceneTeleport_actif;
	[Header("Menu Anims :")]
	public bool Menu_Anims_actif;
	[Header("Menu Effects :")]
	public bool Menu_Effects_actif;
	public bool Menu_OBE_actif;
	public bool Menu_SpellsClassiques_actif;
	public bool Menu_SpellsAvatarAActiver_actif;
	public bool Menu_Spells_Perso_actif;
	[Header("Menu Vestiaire :")]
	public bool Menu_Vestiaire_actif;
	public string[] liste_noms_vestiaires;
	[Header("Menu Mounts :")]
	public bool Menu_Mounts_actif;
}


/// <summary>
/// Component that owns the scene-change state machine; it must sit next to
/// TerrainGeneratorController, SpellController and VesselController, which it fetches with
/// GetComponent.
/// </summary>
public class MultiSceneControler : MonoBehaviour
{
	[Header("Urls des serveurs assetbundle :")]
	public string url_assetbundle_1="http://203.0.113.10:8080/assetbundles/";
	public string url_assetbundle_2="http://203.0.113.10:8080/assetbundles/";
	public string url_assetbundle_3="http://203.0.113.10:8080/assetbundles/";

	[Header("Temporisation Image chargement scene (secondes)")]
	public int temporisation_chargement_scene=1;
	[Header("Duree max timer detection scene non chargee (secondes)")]
	public int duree_timer_detection_SceneNonChargee=12;
	[Header("Image de chargement par defaut PC+WebGL :")]
	public Sprite image_chargement_defaut_PC_WebGL;
	[Header("Image de chargement par defaut Android :")]
	public Sprite image_chargement_defaut_Android;
	[Header("Options scenes par defaut")]
	public SceneInterfaceProperties options_scenes_defaut;
	[Header("Liste des scenes :")]
	public SceneObject[] liste_scenes;


	/// <summary>
	/// Loading canvas found by name in Awake; its PanelLoading component supplies the panel and the
	/// progress and error texts.
	/// </summary>
	GameObject CanvasLoadingImage;
	GameObject panel_image_chargement;
	Text text_loading_progress;
	Text text_error;
	Sprite image_chargement;
	Sprite image_chargement_defaut;
	string nom_scene=string.Empty;
	/// <summary>
	/// Room joined by init_scene in multiplayer once the new Unity scene has loaded; it is set just
	/// before each load.
	/// </summary>
	string nom_room=string.Empty;

	bool option_particuliere_pour_la_scene;
	/// <summary>
	/// Options of the scene being loaded, applied by Activer_Options_scene; charger_scene replaces
	/// null with options_scenes_defaut.
	/// </summary>
	SceneInterfaceProperties options_scene;
	SmartFox smartFox;

	bool is_android;
	/// <summary>
	/// AssetBundle of the last downloaded scene, kept so the next download can unload it first.
	/// </summary>
	AssetBundle current_bundle;
	/// <summary>
	/// Guard against overlapping changes: charger_scene and ChargerFormalScene_Obe set it,
	/// fermer_panel_image clears it, and the pilot branch of initier_chargement_scene clears it
	/// after forwarding the order to passengers.
	/// </summary>
	bool scene_en_chargement = false;
	/// <summary>
	/// Handle of the running timer_scene_loading, so each new load stops the previous timer before
	/// starting its own.
	/// </summary>
	Coroutine timer_chargement;

	bool dematerialisation=false;
	/// <summary>
	/// Set only when a fade-out actually started, so fermer_panel_image fades the player back in
	/// only in that case.
	/// </summary>
	bool dematerialisation_en_cours = false;
	bool order_from_pilot_vessel = false;

	/// <summary>
	/// Remote name display state saved by ouvrir_panel_chargement before hiding names, restored
	/// when the panel closes.
	/// </summary>
	bool nom_remotes_affiches=true;
	/// <summary>
	/// Audio volume saved before muting during loading, restored by fermer_panel_image.
	/// </summary>
	float current_sound_level = 1f;

	public bool is_scene_en_chargement()
	{
		return scene_en_chargement;
	}

	public bool is_order_from_pilot_vessel()
	{
		return order_from_pilot_vessel;
	}

	void Awake()
	{
		// With a live SmartFox connection both server replies and scene-loaded events are handled;
		// without one, only single-player multiscene mode listens for scene loads, and smartFox
		// stays null.
		if(SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents();
		}
		else if(StaticSwitches.multiscene_on && StaticSwitches.mode_monoplayer)
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		if(StaticSwitches.multiscene_on)
		{
			CanvasLoadingImage = GameObject.Find("CanvasLoadingImage");
			if(CanvasLoadingImage!=null)
			{	
				panel_image_chargement = CanvasLoadingImage.GetComponent<PanelLoading>().get_Panel_loading();
			}
		}

		is_android=false;
		if(is_android)
		image_chargement_defaut = image_chargement_defaut_Android;
		else
		image_chargement_defaut = image_chargement_defaut_PC_WebGL;
	}

	void Update()
	{
		// SmartFox queues its events until ProcessEvents is called, so this call is what makes
		// OnExtensionResponse run, on the main thread, once per frame.
		if(smartFox!=null)
		smartFox.ProcessEvents();
	}

	void SubscribeEvents()
	{
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		if(StaticSwitches.multiscene_on)
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	// Use this for initialization
	void Start ()
	{
	}

	//////
	IEnumerator generer_terrain(string nom_scene)
	{
		// Starts theme generation, then polls every 0.5 seconds at most 10 times, so init_scene
		// runs after about 5 seconds even if generation has not finished.
		TerrainGeneratorController tgc = GetComponent<TerrainGeneratorController>();
		tgc.generer_theme(nom_scene);

		int countdown = 10;

		while(!tgc.is_generation_finished() && countdown>0)
		{
			yield return new WaitForSeconds(0.5f);
			countdown--;
		}

		init_scene(nom_scene);
	}	
	///
	void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		// Additive loads of complementary scenes and the initial multiscene scene are ignored, so
		// setup runs once per single-mode scene change.
		if(mode==LoadSceneMode.Single && !scene.name.Equals(SFS_Login.nom_scene_initiale_multiscene))
		{
			SceneObject sc = get_scene_UNITY(scene.name);
			// generation de terrain
			if(sc!=null && sc.is_generation_aleatoire_terrain())
			{
				StartCoroutine(generer_terrain(scene.name));
			}
			else
				init_scene(scene.name);
		}

	}

	void init_scene(string nom_scene)
	{
		// In single-player the player is spawned and the panel closed right away, then scene
		// mounts and vessels are placed; in multiplayer the panel stays until other code reacts to
		// the room join.
		if(StaticSwitches.mode_monoplayer)
		{
			// sur mono player on n'attend pas la reponse du serveur pour charger la scene ni pour afficher le localplayer
			PlayersSpawnController psc = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<PlayersSpawnController>();
			psc.SpawnLocalPlayer();
			fermer_panel_chargement_et_rematerialiser_joueur();

			// instanciation de montures scene
			SpellController spls = GetComponent<SpellController>();
			spls.instancier_spellMontures_scene(nom_scene);

			// instanciation vessels scene
			VesselController vssctrl = GetComponent<VesselController>();
			vssctrl.get_liste_positions_vessels_scenes().instancier_vessels_scene(nom_scene,this);
		}
		else
		{
			// Joins the room stored by the last load; the room name came from the server's CSc
			// reply.
			smartFox.Send(new JoinRoomRequest(nom_room));
		}
	}
	///





	public void ChargerFormalScene_Obe() 
	{
		// Sets the loading flag before sending, so charger_scene calls are ignored and a CSc reply
		// is accepted while this request is pending.
		scene_en_chargement=true;
		ISFSObject objOut = new SFSObject();
		objOut.PutUtfString("cmd", "formal_sc");
		smartFox.Send(new ExtensionRequest("formal_sc", objOut));
	}

	/// <summary>
	/// Ignored while another change is in progress. In multiplayer only the scene name is sent; the
	/// actual loading waits for the server's CSc reply with the room and AssetBundle server number.
	/// </summary>
	public void charger_scene(string scene_name,SceneInterfaceProperties options , bool demat, bool order_from_pilot_vessel=false)
	{
		if(scene_en_chargement==false)
		{
			this.order_from_pilot_vessel = order_from_pilot_vessel;
			dematerialisation = demat;
			options_scene = options;
			if(options_scene==null) options_scene = options_scenes_defaut;

			scene_en_chargement=true;
			if(StaticSwitches.mode_monoplayer)
			StartCoroutine(charger_scene_monoplayer(scene_name, string.Empty));
			else 
			{
				ISFSObject objOut = new SFSObject();
				objOut.PutUtfString("cmd", "CSc");
				objOut.PutUtfString("scene", scene_name);
				smartFox.Send(new ExtensionRequest("CSc", objOut));
			}
		}
	}

	/// <summary>
	/// Single-player version of the load: fade out for 4 seconds when dematerialising, show the
	/// scene's loading image, mute audio, then load directly with no room and no AssetBundle
	/// download.
	/// </summary>
	public IEnumerator charger_scene_monoplayer(string scene_name, string parametre="")
	{
		// ouverture masque d'imposterY
		if(panel_image_chargement!=null)
		{	
			// we teleport first
			if(dematerialisation)
			{
				GameObject local_player = GameObject.Find("LocalPlayer");

				PlayerTeleportFadeGlobal teleport_script = local_player.GetComponent<PlayerTeleportFadeGlobal>();
				if(teleport_script!=null)
				{
					teleport_script.StartFadeOut(null);
					dematerialisation_en_cours = true;
				}
				yield return new WaitForSeconds(4);
			}

			Sprite image = get_image_chargement_scene(scene_name);
			panel_image_chargement.GetComponent<Image>().sprite = image;
			// Moves the panel to the end of its parent so it draws over the other interface
			// elements.
			panel_image_chargement.transform.SetAsLastSibling();
			panel_image_chargement.SetActive(true);
			text_loading_progress = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_loading_progress();
			text_loading_progress.text=string.Empty;
			text_error = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_Error();
			text_error.text=string.Empty;

			current_sound_level = AudioListener.volume;
			AudioListener.volume =  0.0f;

			yield return new WaitForSeconds(0.1f);
		}

		GameObject localplayer = GameObject.Find("LocalPlayer");
		// A player seated in a vehicle is kept through the vehicle object; otherwise the player
		// object itself is kept across the single-mode load.
		GameObject Vehicule = VehiculeSeatController.vehicule_linked_to_player;
		if(Vehicule!=null)
		{
			DontDestroyOnLoadManager.DontDestroyOnLoad(Vehicule);
		}
		else
			DontDestroyOnLoadManager.DontDestroyOnLoad(localplayer);

		string scene_to_load = scene_name;
		string room_to_load=null;	
		
		DontDestroyOnLoadManager.destroy_list__objects_to_destroy();

		// cas formal pour Obe :
		if(parametre.Equals("formal_obe"))
		{
			options_scene = get_options_scene_UNITY(scene_to_load);
			if(options_scene==null)
			{
				options_scene = options_scenes_defaut;
			}
		}

		nom_scene = scene_to_load;
		nom_room = room_to_load;

		try
		{
			if(options_scene!=null)
				Activer_Options_scene();

			Load_Scene_unity(scene_to_load);

		} catch(System.Exception ex)
		{
			Debug.LogException(ex);
			fermer_panel_chargement_et_rematerialiser_joueur();
		}
	}


	/// <summary>
	/// Scenes not in liste_scenes are not loaded and start no timer. The main scene replaces the
	/// current one, then each complementary scene is added on top.
	/// </summary>
	void Load_Scene_unity(string nom_scene_unity)
	{
		SceneObject so = get_scene_UNITY(nom_scene_unity);
		if(so!=null)
		{
			SceneManager.LoadScene(nom_scene_unity);

			// chargements des scenes complementaires
			if(so.inclure_scenes_complementaire)
			{
				foreach(string scene_comp in so.nom_scenes_complementaires_UNITY)
				{
					SceneManager.LoadScene(scene_comp,LoadSceneMode.Additive);
				}
			}
			if(timer_chargement!=null)
			StopCoroutine(timer_chargement);
			// The timer uses the menu name so a possible warning shows the name players know.
			timer_chargement = StartCoroutine(timer_scene_loading(duree_timer_detection_SceneNonChargee,so.nom_scene_AFFICHEENGAME));
		}
	}


	/// <summary>
	/// Sends one object message to the passengers of the local player's vessel plus the local user,
	/// carrying room, scene and the AssetBundle flag; the local id is filtered from the passenger
	/// list, unknown ids are skipped, and the local user is appended once at the end.
	/// </summary>
	void faire_changer_scene_passagers(string room, string scene)
	{
		// on recupere la liste des passagers du vehicule du joueur local
		GameObject Vehicule_local_player = VehiculeSeatController.vehicule_linked_to_player;
		List<int> liste_passagers = Vehicule_local_player.GetComponent<VesselControllerScript>().get_liste_passagers();

		List<User> usersList = new List<User>();
		//filter out my self & passagers :
		if(liste_passagers.Count>0)
		{
			foreach(int sfs_id in liste_passagers)
			{
				if(sfs_id != StaticSwitches.sfs_id)
				{
					User user = smartFox.UserManager.GetUserById(sfs_id);
					if(user!=null)
					usersList.Add(user);
				}
			}
		}
		usersList.Add(smartFox.MySelf);

		ISFSObject objOut = new SFSObject();
		objOut.PutUtfString("_cmd", "CSc");
		objOut.PutUtfString("_room", room);
		objOut.PutUtfString("_scene", scene);
		objOut.PutBool("_assetbundle", options_scene.telechargement_scene_assetbundle);

		smartFox.Send(new ObjectMessageRequest(objOut,smartFox.LastJoinedRoom,usersList));
	}

	/// <summary>
	/// Returns the matching scene's image for the platform, even if that sprite is empty; the
	/// default image is used only when no scene has this Unity name.
	/// </summary>
	Sprite get_image_chargement_scene(string nom_scene)
	{
		Sprite image= image_chargement_defaut;
		if(liste_scenes.Length>0)
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene))
			{
				if(is_android)
				return sc.image_chargement_scene_Android;
				else
				return sc.image_chargement_scene_PC_WebGL;
			}
		}

		return image;
	}



	public void fermer_panel_chargement_et_rematerialiser_joueur()
	{
		StartCoroutine(fermer_panel_image());
	}
	/// <summary>
	/// Waits temporisation_chargement_scene seconds, hides the panel, restores volume, fades the
	/// player in if a fade-out ran, then clears the loading flag so a new change can start.
	/// </summary>
	IEnumerator fermer_panel_image()
	{
		yield return new WaitForSeconds(temporisation_chargement_scene);
		GameObject CanvasLoadingImage = GameObject.Find("CanvasLoadingImage");
		if(CanvasLoadingImage!=null)
		{	
			GameObject panel_image_chargement = CanvasLoadingImage.GetComponent<PanelLoading>().get_Panel_loading();
			panel_image_chargement.SetActive(false);
		}

		AudioListener.volume = current_sound_level;

		if(dematerialisation_en_cours)
		{
			GameObject local_player = GameObject.Find("LocalPlayer");

			PlayerTeleportFadeGlobal teleport_script = local_player.GetComponent<PlayerTeleportFadeGlobal>();
			if(teleport_script!=null)
			{
				teleport_script.StartFadeIn();
			}
			
			dematerialisation_en_cours = false;
		}
		scene_en_chargement=false;
		Profil_avatar.display= nom_remotes_affiches;
	}


	/// <summary>
	/// Does nothing when the panel is already shown, so repeated calls do not overwrite the saved
	/// volume and name display with the muted values.
	/// </summary>
	public void ouvrir_panel_chargement(string scene)
	{
		// ouverture masque d'imposterY
		if(panel_image_chargement.activeSelf==false)
		{	
			Sprite image = get_image_chargement_scene(scene);
			panel_image_chargement.GetComponent<Image>().sprite = image;
			panel_image_chargement.transform.SetAsLastSibling();
			panel_image_chargement.SetActive(true);
			text_loading_progress = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_loading_progress();
			text_loading_progress.text=string.Empty;
			text_error = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_Error();
			text_error.text=string.Empty;

			nom_remotes_affiches = Profil_avatar.display;
			Profil_avatar.display = false;

			current_sound_level = AudioListener.volume;
			AudioListener.volume =  0.0f;
		}
	}


	/// <summary>
	/// Started by the CSc reply. If the local player pilots a vessel in transit and this load was
	/// not ordered by a pilot, the order is forwarded to everyone aboard instead and the flag is
	/// cleared; otherwise the load proceeds and order_from_pilot_vessel is reset at the end.
	/// </summary>
	IEnumerator initier_chargement_scene(string scene,string room,string parametre,int no_serveur)
	{
		string scene_to_load = scene;
		string room_to_load = room;	

		// si le joueur local est le pilote il ordonne aux passagers de se rendre sur les nouvelles scenes
		VesselController vssctrl = GetComponent<VesselController>();
		if(vssctrl.is_local_player_pilot_of_vesselInTranslation() && !order_from_pilot_vessel)
		{
			faire_changer_scene_passagers(room_to_load, scene_to_load);
			scene_en_chargement=false;
		}
		else
		{

			// ouverture  et demats 
			if(panel_image_chargement!=null)
			{	
				// we teleport first
				if(dematerialisation)
				{
					GameObject local_player = GameObject.Find("LocalPlayer");

					PlayerTeleportFadeGlobal teleport_script = local_player.GetComponent<PlayerTeleportFadeGlobal>();
					if(teleport_script!=null)
					{
						teleport_script.StartFadeOut(null);
						dematerialisation_en_cours = true;
					}
					yield return new WaitForSeconds(4);
				}		
				
				ouvrir_panel_chargement(scene);
				// Short pause so the loading image is drawn before the blocking scene load.
				yield return new WaitForSeconds(0.1f); // temporisation afficher image de chargement
			}
			
			GameObject localplayer = GameObject.Find("LocalPlayer");
			GameObject Vehicule = VehiculeSeatController.vehicule_linked_to_player;

			if(Vehicule==null)
			{
				DontDestroyOnLoadManager.DontDestroyOnLoad(localplayer);
			}
			else
				DontDestroyOnLoadManager.DontDestroyOnLoad(Vehicule);

			
			DontDestroyOnLoadManager.destroy_list__objects_to_destroy();

			// cas formal pour Obe :
			if(parametre.Equals("formal_obe"))
			{
				// Unlike the single-player path there is no fallback here: an unlisted scene gives
				// null options, which skips the AssetBundle branch and Activer_Options_scene.
				options_scene = get_options_scene_UNITY(scene_to_load);
			}

			if(options_scene!=null && options_scene.telechargement_scene_assetbundle)
			{
				// The download coroutine sets the scene and room names and loads the scene itself
				// once the bundle arrives.
				StartCoroutine(Download_Scene_(scene_to_load, room_to_load, no_serveur));
			}
			else
			{
				nom_scene = scene_to_load;
				nom_room = room_to_load;

				try
				{
					if(options_scene!=null)
						Activer_Options_scene();

					Load_Scene_unity(scene_to_load);

				} catch(System.Exception ex)
				{
					Debug.LogException(ex);
					fermer_panel_chargement_et_rematerialiser_joueur();
				}
			}
			order_from_pilot_vessel=false;
		} // fin else
	}

	/// <summary>
	/// Downloads the scene bundle from the server chosen by no_serveur (1, 2 or 3, anything else
	/// uses the first). The URL is server URL + product name + "/" + platform + "/" + the
	/// lowercased scene name.
	/// </summary>
	IEnumerator Download_Scene_(string scene_to_load, string room_to_load, int no_serveur)
	{
		string plateforme = "Mac";
		string url_serveur_assetbundle;
		switch(no_serveur)
		{
			case 1:url_serveur_assetbundle=url_assetbundle_1; break;
			case 2:url_serveur_assetbundle=url_assetbundle_2; break;
			case 3:url_serveur_assetbundle=url_assetbundle_3; break;
			default:url_serveur_assetbundle=url_assetbundle_1; break;
		}
		string nom_base = Application.productName;
		string AssetURL= url_serveur_assetbundle + nom_base +"/" + plateforme+"/";

		scene_to_load = scene_to_load.ToLower();
		string sceneURL = AssetURL + scene_to_load;
		UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(sceneURL);
		AsyncOperation request = www.SendWebRequest();

		// progress_bar
		int progress_percent=0;
		text_loading_progress.text="0 %";
		while (!request.isDone)
		{
			// Progress is shown as a whole percentage, for example request.progress 0.456 gives 45
			// %.
			progress_percent = (int)(request.progress*100);
			text_loading_progress.text=string.Empty + progress_percent + " %"; 
			yield return null;
		}

		if (www.isNetworkError || www.isHttpError)
		{
			text_error.text="Problem during the loading of scene : " + scene_to_load + "\n   ( " + www.error + " )"; 

			// On a network or HTTP error the message stays in the error text while the panel
			// closes after the usual delay.
			fermer_panel_chargement_et_rematerialiser_joueur();
		}
		else
		{
			text_loading_progress.text="100 %"; 

			// The previous bundle is unloaded before taking the new one.
			clear_actual_bundle();
			current_bundle = DownloadHandlerAssetBundle.GetContent(www);

			// now we get the scene name = filename without extension and we load the scene
			string[] path_scenes=current_bundle.GetAllScenePaths();
			// The scene to load is the first scene path in the bundle without folder or extension;
			// Load_Scene_unity only loads it when that name is registered in liste_scenes.
			string nom_scene_to_load = Path.GetFileNameWithoutExtension(path_scenes[0]);
			nom_scene = scene_to_load;
			nom_room = room_to_load;

			try
			{
				if(options_scene!=null)
					Activer_Options_scene();

				Load_Scene_unity(nom_scene_to_load);

			} catch(System.Exception ex)
			{
				Debug.LogException(ex);
				fermer_panel_chargement_et_rematerialiser_joueur();
			}
		}
		www.Dispose();
	}



	void clear_actual_bundle()
	{
		if(current_bundle!=null)
		{
			// Unload(true) also destroys objects loaded from the bundle, and the download cache is
			// cleared with it.
			current_bundle.Unload(true);
			Caching.ClearCache();
			current_bundle=null;
		}
	}



	//// access from menus
	public void teleport_to_scene(int room_id)
	{
		//teleportation menu => envoi cmd au serveur 
		ISFSObject objOut = new SFSObject();
		// Menu teleport by room id: the server answers with the scene to load.
		objOut.PutUtfString("cmd", "CScR");
		objOut.PutInt("roomID", room_id); 
		smartFox.Send(new ExtensionRequest("CScR", objOut));
	}

	/// <summary>
	/// Finds the first scene with this menu name and loads it with its own or default options and a
	/// fade-out; an unknown name is only logged.
	/// </summary>
	public void teleport_to_scene(string nom_scene_affiche) // used from interface local (Fly) - no server community
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_AFFICHEENGAME.Equals(nom_scene_affiche))
			{
				string scene_to_load = sc.nom_scene_UNITY;

				SceneInterfaceProperties options = options_scenes_defaut;
				if(sc.option_particuliere_pour_la_scene)
					options = sc.options_scene;

				bool demat=true;

				charger_scene(scene_to_load, options, demat, false);				

				return;
			}
		}
		
		Debug.Log("la scene dont le nom est : " + nom_scene_affiche + "  n a pas ete trouvee dans le multiscene controller");
		return;
	}

	///        vvvvv   without .unity extension  vvvvv

	// on teleporte le joueur sur cette scene : a partir du nom reel uniquement
	public void teleport_to_scene_nom_reel(string nom_scene)
	{
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene))
			{
				string scene_to_load = sc.nom_scene_UNITY;

				SceneInterfaceProperties options = options_scenes_defaut;
				if(sc.option_particuliere_pour_la_scene)
					options = sc.options_scene;

				bool demat=true;

				charger_scene(scene_to_load,options, demat);
				return;
			}
		}
		
		Debug.Log("la scene dont le nom est : " + nom_scene + "  n a pas ete trouvee dans le multiscene controller");
		return;
	}

	/// <summary>
	/// Returns the AssetBundle flag of the scene's own or default options, and false for an
	/// unlisted scene.
	/// </summary>
	bool get_opt_telechargement_assetbundle(string nom_scene_UNITY)
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene_UNITY))
			{
				SceneInterfaceProperties options = options_scenes_defaut;
				if(sc.option_particuliere_pour_la_scene)
					options = sc.options_scene;

				return options.telechargement_scene_assetbundle;
			}
		}
		return false;
	}


	/// <summary>
	/// Returns the index of the first exact match or -1 when absent or the list is empty; for
	/// example "B" in ["A","B","B"] gives 1.
	/// </summary>
	public int get_index_scene(string nom_scene, string[] liste_noms)
	{
		int indice=-1;
		if(liste_noms.Length>0)
		{	
			for(int i=0;i<liste_noms.Length;i++)
			{
				string nom = liste_noms[i];
				if(nom.Equals(nom_scene))
				{	
					indice=i;
					break;
				}
			}
		}

		return indice;
	}

	/// <summary>
	/// Linear search returning the first entry with this Unity name, or null.
	/// </summary>
	public SceneObject get_scene_UNITY(string nom_scene_UNITY)
	{
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene_UNITY))
			{
				return sc;
			}
		}
		return null;
	}


	/// <summary>
	/// Returns null for an unlisted scene and the shared defaults for a listed scene without its
	/// own options, so callers can tell the two apart.
	/// </summary>
	public SceneInterfaceProperties get_options_scene_UNITY(string nom_scene_UNITY)
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene_UNITY))
			{
				if(sc.option_particuliere_pour_la_scene)
				{
					SceneInterfaceProperties options = sc.options_scene;
					return options;
				}
				else
					return options_scenes_defaut;
			}
		}
		return null;
	}

	public SceneInterfaceProperties get_options_scene_AFFICHEE(string nom_scene_AFFICHEE)
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_AFFICHEENGAME.Equals(nom_scene_AFFICHEE))
			{
				if(sc.option_particuliere_pour_la_scene)
				{
					SceneInterfaceProperties options = sc.options_scene;
					return options;
				}
				else
					return options_scenes_defaut;
			}
		}
		return null;
	}


	/// <summary>
	/// Maps a menu name to the Unity name of the first matching entry, or null.
	/// </summary>
	public string get_nom_scene_UNITY(string nom_scene_AFFICHEE)
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_AFFICHEENGAME.Equals(nom_scene_AFFICHEE))
			{
				string nom_reel = sc.nom_scene_UNITY;
				return nom_reel;
			}
		}
		return null;
	}

	public string get_nom_scene_AFFICHEE(string nom_scene_UNITY)
	{
		// on recupere le nom a affiche
		foreach(SceneObject sc in liste_scenes)
		{
			if(sc.nom_scene_UNITY.Equals(nom_scene_UNITY))
			{
				string nom_affiche = sc.nom_scene_AFFICHEENGAME;
				return nom_affiche;
			}
		}
		return null;
	}


	///

	public void Activer_Options_scene()
	{
		// Applies options to the interface and local player: closes drop-down menus only when the
		// current controller is exactly the PC type, then lets it update its buttons and sets
		// whether flying is allowed.
		if(options_scene==null) options_scene = options_scenes_defaut;

		// 1.  Interface : fermeture des menus deroulants et modification des boutons

		GameObject GlobalInterfaceController = GameObject.FindWithTag("GlobalInterfaceController");
		global::GlobalInterfaceController InterfaceCtrl_Script = GlobalInterfaceController.GetComponent<global::GlobalInterfaceController>();
		InterfaceMenuController cur_inter_controller = InterfaceCtrl_Script.current_interface_controller;
		if(cur_inter_controller.GetType().Equals(typeof(InterfaceMenuController_PC)))
		{
			((InterfaceMenuController_PC)cur_inter_controller).fermer_menus();
		}
		cur_inter_controller.MAJ_options_scene(options_scene);

		// 2. local player : play spell effects

		MoveController movectrl = GameObject.Find("LocalPlayer").GetComponent<MoveController>();
		movectrl.activate_fly = options_scene.activer_fly;
	}


	////////////////////////@@@@@@@@@@@@@@@@@@@@@@@@@@

	IEnumerator timer_scene_loading(int secondes, string nom_scene_en_chargement)
	{
		yield return new WaitForSeconds(secondes);

		if(scene_en_chargement==true)
		{
			fermer_panel_chargement_et_rematerialiser_joueur();			
			
			GameObject GlobalInterfaceController = GameObject.FindWithTag("GlobalInterfaceController");
			InterfaceMenuController cur_inter_controller = GlobalInterfaceController.GetComponent<global::GlobalInterfaceController>().current_interface_controller;
			cur_inter_controller.warn_scene_not_loaded(nom_scene_en_chargement);
		}
	}


	public void OnExtensionResponse(BaseEvent evt)
	{
		// Every extension reply carries its command name under "cmd" and its payload under
		// "params".
		string cmd = (string)evt.Params["cmd"];
		ISFSObject dataObj = (SFSObject)evt.Params["params"];


		switch(cmd)
		{
			case "CSc": // changement de scene
				// A CSc reply is only acted on while a change requested by this client is pending.
				if(scene_en_chargement==true)
				{
					string room = dataObj.GetUtfString("room");
					string scene = dataObj.GetUtfString("scene");
					int no_serv = dataObj.GetInt("no_serv");
					string parametre = dataObj.GetUtfString("parametre");
					StartCoroutine(initier_chargement_scene(scene,room,parametre,no_serv));
				}
			break;

			case "CScCtz": // sceneteleportcenter
				// Server-ordered teleport by Unity scene name; it goes through charger_scene, so
				// it is ignored while another load is in progress.
				string nom_scene = dataObj.GetUtfString("scene");
				teleport_to_scene_nom_reel(nom_scene);
			break;
		}
	}
}
